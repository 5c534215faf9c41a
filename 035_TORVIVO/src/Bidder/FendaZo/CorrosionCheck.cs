/*
 * Defines three field validators for the deposit section. Each one checks the current model's
 * 保证金类型 (deposit type) first. It applies only when that type is 银行保函 (bank guarantee), 保险保单
 * (insurance policy) or 担保 (guarantee), and otherwise returns an empty message. Two of them run
 * built-in validators in sequence. The third checks an imported file name against the solution's
 * work directory. All three report Order 1100.
 */
using System;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.FendaZo
{


    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field, AllowMultiple = true)] 
    public class NT_Tbbh_Money : TORVIVO.Framework.ValidatorAttribute
	{
        public override int Order
        {
            get
            {
                return 1100;
            }
        }
		public override string Validate(object value)
		{
		    // Any other deposit type, including null, passes with an empty message.
		    if (DataModel<DModel>.Current.保证金类型 != "银行保函"
		        && DataModel<DModel>.Current.保证金类型 != "保险保单"
		        && DataModel<DModel>.Current.保证金类型 != "担保")
                return string.Empty;

			// The checks run in this order and stop at the first non-empty message, so a missing
			// value reports only the Required message.
			ValidatorAttribute[] attrs = new ValidatorAttribute[] { new RequiredAttribute(), new Decimal13_2(), new GreaterEqual0() };

			foreach (var attr in attrs)
			{
				string msg = attr.Validate(value);
				if (!string.IsNullOrEmpty(msg))
					return msg;
			}

			return string.Empty;
		}
	}

    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field, AllowMultiple = true)] 
    public class NT_Tbbh_Required : TORVIVO.Framework.ValidatorAttribute
    {
        public override int Order
        {
            get
            {
                return 1100;
            }
        }
        /// <summary>
        /// Same gate as the money validator, but only checks that a value is present.
        /// </summary>
        public override string Validate(object value)
        {
            if (DataModel<DModel>.Current.保证金类型 != "银行保函" 
                && DataModel<DModel>.Current.保证金类型 != "保险保单"
                && DataModel<DModel>.Current.保证金类型 != "担保")
                return string.Empty;
            
            ValidatorAttribute[] attrs = new ValidatorAttribute[] {  new RequiredAttribute() };

            foreach (var attr in attrs)
            {
                string msg = attr.Validate(value);
                if (!string.IsNullOrEmpty(msg))
                    return msg;
            }

            return string.Empty;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field, AllowMultiple = true)] 
    public class GuaranteePaymentDocumentExists : ValidatorAttribute
    {
        public override int Order
        {
            get
            {
                return 1100;
            }
        }
        public override string Validate(object value)
        {
            if (DataModel<DModel>.Current.保证金类型 != "银行保函"
                && DataModel<DModel>.Current.保证金类型 != "保险保单"
                 && DataModel<DModel>.Current.保证金类型 != "担保")
                return string.Empty;
            string filename = value.ToSafeString();
            // A name made only of spaces counts as empty, just like an empty string.
            if (string.IsNullOrEmpty(filename) || string.IsNullOrEmpty(filename.Trim()))
            {
                // A configured ErrorMsg replaces both default Chinese messages.
                return ErrorMsg ?? "不能为空，请导入";
            }
            else if (!System.IO.File.Exists(
                System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, filename)))
                return ErrorMsg ?? "文件不存在，请导入";
            return string.Empty;
        }
    }
}
