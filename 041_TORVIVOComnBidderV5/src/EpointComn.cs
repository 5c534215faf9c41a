/*
 * Static helpers for bid files. They turn names into file-system-safe names, guess a file type
 * from the start of Base64 text, and write Base64 content to disk only when that guessed type
 * matches the target extension. They also map opening-field codes to display labels. GetFileExt
 * feeds the check in Base64StrToFile, and ConvertOpeningSort consults KBFields.json under the
 * current solution's work directory before falling back to its built-in table.
 */
using System;
using System.IO;
using System.Collections.Generic;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    public static class EpointComn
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
            // Full-width and ASCII opening brackets become underscores and closing brackets are
            // dropped before the framework's ToSafeFileName runs with '_'; e.g. "报告（一）.pdf"
            // becomes "报告_一.pdf" before that pass.
            return fileName.Replace("（", "_").Replace("(", "_").Replace("）", "").Replace(")", "").ToSafeFileName('_');
        }
        /// <summary>
        /// 文件类型
        /// </summary>
        /// <param name="base64Str"></param>
        /// <returns></returns>
        public static string GetFileExt(this string base64Str)
        {
            // Trimming keeps surrounding whitespace out of the prefix test; null or blank input is
            // reported as PDF.
            var fileStr = base64Str?.Trim();
            if (string.IsNullOrEmpty(fileStr)) return FileExt.PDF;
            // Only the first ten characters are compared against the known Base64 prefixes, and
            // anything unrecognised falls through to HTML.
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
        /// Returns false without writing when the input is empty or when its guessed extension
        /// differs, ignoring case, from outPath's; e.g. content with the PDF prefix aimed at
        /// "a.docx" is refused.
        /// </summary>
        public static bool Base64StrToFile(this string base64Str, string outPath)
        {
            if (string.IsNullOrEmpty(base64Str)) return false;
            if (GetFileExt(base64Str).ToLower() != System.IO.Path.GetExtension(outPath).ToLower()) return false;
            // The target directory is created first so that opening the FileStream does not fail
            // on a missing folder.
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
            // If 示范文本/KBFields.json exists in the work directory, that dictionary alone decides
            // the label: a code missing from it returns text, and the switch below is skipped.
            var path = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "KBFields.json");
            if (System.IO.File.Exists(path))
            {
                var dict = JsonHelper.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(path, System.Text.Encoding.UTF8));
                return dict.ContainsKey(code) ? dict[code] : text;
            }
            // Fallback table where several codes share one label, e.g. "Gq" and "GongQi" both give
            // 工期; matching is case-sensitive, so "xmjl" matches nothing while "Xmjl" and "XMJL"
            // do.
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
            // Codes not in the table return the caller's text unchanged.
            return text;
        }
    }
}
