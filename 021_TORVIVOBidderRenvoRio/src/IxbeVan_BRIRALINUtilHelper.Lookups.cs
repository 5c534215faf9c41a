/*
 * Turns stored raw values into display text: compact date strings become formatted dates, codes
 * become names through the category lists in _TypeDatas, and a URL yields its extension. Both
 * lookup methods match an entry's 代码 within a named category and return its 名称.
 */
using TORVIVO.Bidder.SelnoMex;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TORVIVO.Bidder.RenvoRio
{
    /// <summary>
    /// 数据提取相关帮助方法
    /// </summary>
    public partial class IxbeVan_BRIRALINUtilHelper
    {

        /// <summary>
        /// 时间格式化
        /// </summary>
        /// <returns></returns>
        public string FormatDateTime(object key)
        {
            string date = string.Empty;
            string strValue = Convert.ToString(key);
            if (strValue.IsNullOrEmpty())
                return "";
            // Eight characters is a date only; a malformed one yields "" instead of an exception,
            // and "d" uses the current culture's short date pattern.
            if (strValue.Length == 8)
            {
                string ss = "yyyyMMdd";
                DateTime dtDt;
                //处理不规范的时间格式的问题
                if (DateTime.TryParseExact(strValue, ss, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtDt))
                {
                    date = dtDt.ToString("d");
                }
                else
                {
                    date = "";
                }
            }
            else
            {
                // Any other length must match yyyyMMddHHmmss exactly, otherwise ParseExact throws
                // and nothing here catches it.
                string ss = "yyyyMMddHHmmss";
                date = DateTime.ParseExact(strValue, ss, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss");
            }
            return date;
        }

        /// <summary>
        /// 置值资质序列
        /// </summary>
        /// <returns></returns>
        public string GetGALMEVANTypeValueByKey(object key)
        {
            try
            {
                string strKey = Convert.ToString(key);
                if (strKey.IsNullOrEmpty())
                    return "";
                // Key "010203" looks up "01" in 资质序列, "02" in 资质行业 and "03" in 资质专业; characters
                // after the sixth are ignored.
                var l1 = strKey.Substring(0, 2);
                var l2 = strKey.Substring(2, 2);
                var l3 = strKey.Substring(4, 2);
                // An unmatched code contributes an empty name, so the result can look like "A--C".
                return
                    _TypeDatas["资质序列"].FirstOrDefault(p => p.代码 == l1)?.名称 + "-" +
                    _TypeDatas["资质行业"].FirstOrDefault(p => p.代码 == l2)?.名称 + "-" +
                    _TypeDatas["资质专业"].FirstOrDefault(p => p.代码 == l3)?.名称;
            }
            catch (Exception)
            {
                // A key shorter than six characters makes Substring throw, giving "" here.
                return "";
            }
        }

        /// <summary>
        /// 置值转化
        /// </summary>
        /// <returns></returns>
        public string GetTypeValueByKey(string type, object key)
        {
            string strKey = Convert.ToString(key);
            if (strKey.IsNullOrEmpty())
                return "";
            var strValue = _TypeDatas[type].FirstOrDefault(p => p.代码 == strKey)?.名称;
            if (string.IsNullOrEmpty(strValue))
            {
                // Only attachment types fall back to a generic label.
                if (type == "附件类型")
                    strValue = "附件";
                else
                    strValue = "";
            }
            return strValue;
        }

        /// <summary>
        /// 附件类型转化
        /// </summary>
        /// <returns></returns>
        private string GetFileTypeByURL(string url)
        {
            var fileType = url;
            int i = fileType.IndexOf('?');
            if (i >= 0)
                fileType = fileType.Substring(0, i);
            i = fileType.LastIndexOf('.');
            // For "x/a.pdf?v=1" the query is cut first, leaving "pdf"; with no dot, i is -1 and
            // the whole string remains.
            fileType = fileType.Substring(i + 1, fileType.Length - i - 1);
            return fileType;
        }
    }
}
