/*
 * Validation attribute that requires at least one selection and sets no upper limit. A null value,
 * a JSON string that deserializes to null, or a count of zero each produce an error. A set
 * ErrorMsg overrides every default message.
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
    public class MultiSelect : TORVIVO.Framework.ValidatorAttribute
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
        /// BRIRALINModel items whose 是否选中 is true. Other item types are ignored.
        /// </summary>
        public override string Validate(object value)
        {
            if (value == null)
            {
                return this.ErrorMsg ?? "不能为空，请选择";
            }
            else
            {
                // num stays 0 for values that are neither strings nor collections, so those values
                // fail the minimum check.
                int num = 0;
                if (value is string)
                {
                     // A null deserialization result returns the non-list message before counting.
                     ICollection<object> collection0 =  TORVIVO.Framework.JsonHelper.DeserializeObject<ICollection<object>>(value as string);
                    if (collection0 == null)
                    {
                        return this.ErrorMsg ?? "非列表数据，请检查";
                    }
                      num = collection0.Count;
                }
                // Only flagged BRIRALINModel items add to the count, so a list of five unselected
                // entries gives 0 and fails.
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
                // e.g. JSON "[1,2]" counts 2 and passes, while "[]" counts 0 and fails.
                if (num < 1)
                {
                    return this.ErrorMsg ?? "至少选择一条数据，请选择";
                }
                return string.Empty;
            }
        }

    }
}
