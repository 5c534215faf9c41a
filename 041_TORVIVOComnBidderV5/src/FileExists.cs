/*
 * Validation attribute that passes only when the value, taken as a path relative to the current
 * solution's work directory, names an existing file.
 */
using TORVIVO.Framework;
using System;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 文件存在
    /// </summary>
    [AttributeUsage(AttributeTargets.Property|AttributeTargets.Field, AllowMultiple = true)]
    public class FileExists : TORVIVO.Framework.ValidatorAttribute
    {
        /// <summary>
        /// Uses the same order value, 1100, as the other validators in this namespace.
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
          var  relativy = value.ToSafeString("");
            
            // Blank or whitespace-only values fail before any disk access; a set ErrorMsg replaces
            // either default message.
            if (string.IsNullOrEmpty(relativy) || string.IsNullOrEmpty(relativy.Trim()))
            {
                return this.ErrorMsg ?? "不能为空，请导入";
            }
            if (!System.IO.File.Exists(System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, relativy)))
                return this.ErrorMsg ?? "文件不存在，请导入";
            return string.Empty;
        }
    }
}
