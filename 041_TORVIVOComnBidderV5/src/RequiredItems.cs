/*
 * Validation attribute that requires a non-empty list, given either as JSON text or as a
 * collection. Unlike the selection validators, it counts every element and reads no selection
 * flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 列表集合最小长度验证规则
    /// </summary>
    [AttributeUsage(
        (AttributeTargets.Property | AttributeTargets.Field), 
        AllowMultiple = true
    )]
    public class RequiredItems : Framework.ValidatorAttribute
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

        public override string Validate(object value)
        {
            if (value == null)
                return this.ErrorMsg ?? "不能为空，请选择";
            // JSON text must deserialize to a collection with at least one element; "[]" fails
            // with the empty-list message.
            if (value is string)
            {
                ICollection<object> collection0 = TORVIVO.Framework.JsonHelper.DeserializeObject<ICollection<object>>(value as string);
                if (collection0 == null)
                {
                    return this.ErrorMsg ?? "非列表数据，请检查";
                }
                if (collection0.Count < 1)
                {
                    return this.ErrorMsg ?? "列表数据不能为空，请检查";
                }
            }
            // Collections are judged by Count alone, so one item of any type is enough to pass.
            if (value is ICollection)
            {
                ICollection collection0 = value as ICollection;
                if (collection0 == null)
                {
                    return this.ErrorMsg ?? "非列表数据，请检查";
                }
                if (collection0.Count < 1)
                {
                    return this.ErrorMsg ?? "列表数据不能为空，请检查";
                }
            }
            // Values that are neither strings nor collections, such as a number, pass with no
            // error.
            return string.Empty;
        }
    }
}
