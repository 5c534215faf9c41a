/*
 * Validation attribute that accepts exactly one selected entry. It counts entries the same way
 * MultiSelect does, but rejects both zero and more than one with a single message.
 */
using TORVIVO.Framework;
using TORVIVO.CompanyPkg;
using System;
using System.Collections;
using System.Collections.Generic;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 单选验证
    /// </summary>
    [AttributeUsage(AttributeTargets.Property|AttributeTargets.Field, AllowMultiple = true)]
    public class SingleSelect : TORVIVO.Framework.ValidatorAttribute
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
        /// Exactly one selection is required. A JSON string counts all its elements, and a
        /// collection counts only BRIRALINModel items marked 是否选中.
        /// </summary>
        public override string Validate(object value)
        {
            if (value == null)
            {
                return this.ErrorMsg ?? "不能为空，请选择";
            }
            else
            {
                // Values that are neither strings nor collections leave num at 0 and fail.
                int num = 0;
                if (value is string)
                {
                    ICollection<object> collection0 = TORVIVO.Framework.JsonHelper.DeserializeObject<ICollection<object>>(value as string);
                    if (collection0 == null)
                    {
                        return this.ErrorMsg ?? "非列表数据，请检查";
                    }
                    // For JSON, a one-element array passes, while "[]" or a two-element array
                    // fails.
                    num = collection0.Count;
                }
                if (value is ICollection)
                {
                    ICollection collection1 = value as ICollection;
                    if (collection1 == null)
                    {
                        return this.ErrorMsg ?? "非企业库列表数据，请检查";
                    }
                    // Three BRIRALINModel items with one flagged count as 1 and pass.
                    foreach (object item in collection1)
                    {
                        if (item is BRIRALINModel && ((item as BRIRALINModel).是否选中 == true))
                        {
                            num++;
                        }
                    }
                }
                // This single test rejects both too few and too many selections.
                if (num != 1)
                {
                    return this.ErrorMsg ?? "只能选择一条数据，请修改";
                }
                return string.Empty;
            }
        }

    }
}
