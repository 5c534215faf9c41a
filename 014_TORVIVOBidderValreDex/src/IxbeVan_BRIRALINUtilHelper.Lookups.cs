/*
 * Lookup helpers that turn stored codes into display text, mostly by reading the shared _TypeDatas
 * tables, whose entries map a 代码 code to a 名称 name. Dates are reformatted directly, qualification
 * codes are split and resolved against three tables, and attachment URLs yield their file
 * extension.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
namespace TORVIVO.Bidder.ValreDex
{
    /// <summary>
    /// 福建省建筑业数字化企业云库工具平台,附加字段
    /// </summary>
    public partial class IxbeVan_BRIRALINUtilHelper
    {


        /// <summary>
        /// 格式化时间
        /// </summary>
        /// <returns></returns>
        public string FormatDateTime(object key)
        {
            string result = string.Empty;
            string strKey = Convert.ToString(key);
            if (strKey.IsNullOrEmpty()) return "";
            // An 8-character value is treated as a date only, so an unparseable one returns empty
            // instead of throwing.
            if (strKey.Length == 8)
            {
                string format = "yyyyMMdd";
                DateTime dt;
                if (DateTime.TryParseExact(strKey, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    // "d" is the current culture's short date pattern, so the output varies with
                    // the machine's culture.
                    result = dt.ToString("d");
                }
                else
                {
                    result = "";
                }
            }
            else
            {
                string format = "yyyyMMddHHmmss";
                // Any other length must match the 14-digit pattern exactly or ParseExact throws
                // FormatException.
                result = DateTime.ParseExact(strKey, format, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss");
            }
            return result;
        }
        /// <summary>
        /// 根据资质序列行业专业 和行业专业取得相应的中文值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetGALMEVANTypeValueByKey(object key)
        {
            try
            {
                var strKey = Convert.ToString(key);
                if (strKey.IsNullOrEmpty())
                    return "";

                // The code is read as three two-character groups; a key shorter than six
                // characters makes Substring throw, and the catch turns that into an empty result.
                var sub1 = strKey.Substring(0, 2);
                var sub2 = strKey.Substring(2, 2);
                var sub3 = strKey.Substring(4, 2);

                //两个作为一组
                var strKey1 = _TypeDatas["资质序列"].FirstOrDefault(p => p.代码 == sub1)?.名称;
                var strKey2 = _TypeDatas["资质行业"].FirstOrDefault(p => p.代码 == sub2)?.名称;
                var strKey3 = _TypeDatas["资质专业"].FirstOrDefault(p => p.代码 == sub3)?.名称;
                // A code missing from its table adds nothing, so the result can be "--" or have
                // empty segments.
                return strKey1 + "-" + strKey2 + "-" + strKey3;
            }
            catch (Exception e)
            {
                return "";
            }
        }
        /// <summary>
        /// 返回值
        /// </summary>
        /// <param name="type"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetTypeValueByKey(string type, object key)
        {
            var strKey = Convert.ToString(key);
            if (strKey.IsNullOrEmpty())
                return "";
            var res = _TypeDatas[type].FirstOrDefault(p => p.代码 == strKey)?.名称;
            if (string.IsNullOrEmpty(res))
            {
                // Attachments with an unknown code fall back to the generic label "附件".
                if (type == "附件类型")
                    res = "附件";
                else
                    res = "";
            }
            return res;
        }
        private string GetFileTypeByURL(string url)
        {
            string str = url;
            int num = str.IndexOf('?');
            if (num >= 0)
                str = str.Substring(0, num);
            // With no dot, num is -1 and the whole string is returned; "a/b.pdf?x=1" yields "pdf".
            num = str.LastIndexOf('.');
            str = str.Substring(num + 1, str.Length - num - 1);
            return str;
        }
    }


}
