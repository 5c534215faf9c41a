/*
 * Validation attribute for a consortium selection. It counts the selected entries and always
 * requires at least one. Unless DModel.Current reports 是否接受联合体 as "是", it also allows at most one.
 */
using TORVIVO.Framework;
using TORVIVO.CompanyPkg;
using System;
using System.Collections;
using System.Collections.Generic;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 多选验证
    /// </summary>
    [AttributeUsage(AttributeTargets.Property|AttributeTargets.Field, AllowMultiple = true)]
    public class LhtMultiSelect : TORVIVO.Framework.ValidatorAttribute
    {
        /// <summary>
        /// Shares the order value 1100 with the other validators here.
        /// </summary>
        public override int Order
        {
            get
            {
                return 1100;
            }
        }

        /// <summary>
        /// A JSON string counts every element, whether selected or not. A collection counts only
        /// BRIRALINModel items whose 是否选中 is true. Any other value type counts 0 and fails as "at least
        /// one".
        /// </summary>
        public override string Validate(object value)
        {
            // Null fails at once with the empty-value message.
            if (value == null)
            {
                return this.ErrorMsg ?? "不能为空，请选择";
            }
            else
            {
                int num = 0;
                // A string is not an ICollection, so at most one of the two counting branches
                // runs.
                if (value is string)
                {
                    ICollection<object> collection0 =  TORVIVO.Framework.JsonHelper.DeserializeObject<ICollection<object>>(value as string);
                    // A null deserialization result is reported as non-list data before any count
                    // is taken.
                    if (collection0 == null)
                    {
                        return this.ErrorMsg ?? "非列表数据，请检查";
                    }
                    num = collection0.Count;
                }
                if (value is ICollection)
                {
                    ICollection collection1 = value as ICollection;
                    if (collection1 == null)
                    {
                        return this.ErrorMsg ?? "非企业库列表数据，请检查";
                    }
                    foreach (object item in collection1)
                    {
                        if (item is BRIRALINModel && ((item as BRIRALINModel).是否选中 == true))
                        {
                            num++;
                        }
                    }
                }
                // The flag is read by name from the current model, and any value other than "是"
                // caps the count at one; e.g. two selected items with the flag "否" fail here.
                if (DModel.Current.ReadValue("是否接受联合体", null) != "是" && num > 1)
                {
                    return this.ErrorMsg ?? "招标不接受联合体，仅能选择一条数据，请选择";
                }
                else
                if (num < 1)
                {
                    return this.ErrorMsg ?? "至少选择一条数据，请选择";
                }
                return string.Empty;
            }
        }

    }
}
