/*
 * Helpers for bid documents, exposed as static members of a non-static class. They produce safe
 * file names, guess a file type from the head of Base64 text, write Base64 content to a file, and
 * translate codes into Chinese labels. Unlike EpointComn.Base64StrToFile, the writer here does not
 * compare the content type with the target extension. ConvertOpeningSort prefers KBFields.json in
 * the solution work directory. ConvertPriceSort and ConvertUnitSort accept only fixed numeric
 * codes and throw for any others.
 */
using System;
using System.IO;
using System.Collections.Generic;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
	public class FenroNiaComn
    {
        public class FileExt
        {
            public const string PDF = ".pdf";
            public const string DOCX = ".docx";
            public const string DOC = ".doc";
            public const string XLS = ".xls";
            public const string XLSX = ".xlsx";
            public const string HTML = ".html";
            public const string XML = ".xml";
            public const string JPG = ".jpg";
        }
        /// <summary>
        /// 可用的路径
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetSafeFileName(string fileName)
        {
            // Opening brackets of either width become underscores and closing brackets are removed
            // before ToSafeFileName('_'); e.g. "清单(A)" becomes "清单_A".
            return fileName.Replace("（", "_").Replace("(", "_").Replace("）", "").Replace(")", "").ToSafeFileName('_');
        }
        /// <summary>
        /// 文件类型
        /// </summary>
        /// <param name="base64Str"></param>
        /// <returns></returns>
        public static string GetFileExt(string base64Str)
        {
            // Null or whitespace-only input is treated as PDF, and trimming keeps padding out of
            // the prefix comparison.
            var fileStr = base64Str?.Trim();
            if (string.IsNullOrEmpty(fileStr)) return FileExt.PDF;
            // Only the first ten characters are examined; an unmatched prefix falls back to HTML.
            string frontStr = fileStr.Substring(0, 10);
            if (frontStr.StartsWith(@"UEs"))
            {
                return FileExt.DOCX;
            }
            if (frontStr.StartsWith(@"0M8R4"))
            {
                return FileExt.DOC;
            }
            if (frontStr.StartsWith(@"JVBERi0"))
            {
                return FileExt.PDF;
            }
            return FileExt.HTML;
        }
        /// <summary>
        /// Returns false only for null or empty input; otherwise it decodes the text and writes it
        /// whatever extension outPath carries.
        /// </summary>
        public static bool Base64StrToFile(string base64Str, string outPath)
        {
            if (string.IsNullOrEmpty(base64Str)) return false;
            // The folder is created first so that the FileStream can be opened under a new path.
            GFileHelper.DirectoryCreate(System.IO.Path.GetDirectoryName(outPath));
            byte[] bytes = Convert.FromBase64String(base64Str);
            // FileMode.Create replaces any existing file at outPath.
            using (FileStream fs = new FileStream(outPath, FileMode.Create, FileAccess.Write))
            {
                fs.Write(bytes, 0, bytes.Length);
                fs.Flush();//这一行可有可无，文件流在关闭的时候会自动彻底清空流中的字节
            }
            return true;
        }
        /// <summary>
        /// 转换开标序列
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string ConvertOpeningSort(string code, string text)
        {
            // When 示范文本/KBFields.json exists, its dictionary decides alone: a code missing from it
            // returns text, and the built-in switch is not consulted.
            var path = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "KBFields.json");
            if (System.IO.File.Exists(path))
            {
                var dict = JsonHelper.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(path, System.Text.Encoding.UTF8));
                return dict.ContainsKey(code) ? dict[code] : text;
            }
            // Built-in labels, matched case-sensitively; e.g. "Tbdw", "Dwmc" and "Tbr" all give
            // 投标人.
            switch (code)
            {
                case "Tbzj":
                    return "投标总价";
                case "Gq":
                case "GongQi":
                    return "工期";
                case "Bzj":
                    return "保证金";
                case "Tbdw":
                case "Dwmc":
                case "Tbr":
                    return "投标人";
                case "Zlyq":
                case "Zlcn":
                case "Zlmb":
                    return "质量目标";
                case "Xmjl":
                case "Xmzj":
                case "XMJL":
                    return "项目负责人";
                case "Sqwtr":
                    return "授权委托人";
                case "Fl":
                    return "费率";
                case "Pm":
                    return "平米报价";
                case "Fdz":
                    return "浮动幅度";
                case "Zbj":
                    return "总价报价";
                case "Tbzjdx":
                    return "投标报价大写";
                case "jlfwf":
                    return "施工监理服务费";
            }
            // Unlisted codes return text unchanged.
            return text;
        }
        /// <summary>
        /// 转换报价序列到文字
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string ConvertPriceSort(string code)
        {
            // Null or empty code gives an empty label rather than an exception; e.g. "2" gives
            // 综合费率.
            if (string.IsNullOrEmpty(code)) return "";
            switch (code)
            {
                case "1":
                    return "人民币价格";
                case "2":
                    return "综合费率";
                case "3":
                    return "综合单价";
                case "4":
                    return "下浮率";
                default:
                    // Any other code, such as "5", throws with the unrecognised value in the
                    // message, so callers must handle the exception.
                    throw new Exception($"招标文件传入了不能识别的报价类型{code}");
            }
        }
        /// <summary>
        /// 转换报价单位到文字
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string ConvertUnitSort(string code)
        {
            // Empty input gives an empty string; "2" has no entry, so it throws like any other
            // unlisted value.
            if (string.IsNullOrEmpty(code)) return "";
            switch (code)
            {
                case "1":
                    return "元";
                case "3":
                    return "%";
                case "4":
                    return "元/平方米";
                case "5":
                    return "元/立方米";
                case "6":
                    return "元/米";
                case "7":
                    return "元/吨";
                case "8":
                    return "元/千克";
                default:
                    // The message names the unrecognised unit code for the caller.
                    throw new Exception($"招标文件传入了不能识别的报价单位{code}");
            }
        }
    }
}
