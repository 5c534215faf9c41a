using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// The config-driven check of an imported bid bill against the tender bill (BQCheckConfig.xml): the rules of
    /// BQItemCheckHelper2 (符合性检查 and 计算性检查) run over the two databases, and their errors fill the HTML
    /// report template, which is saved as the result page. The template's "%检查结果%" mark (or, without it, the
    /// end of its body) takes the error table.
    /// </summary>
    public class BQItemCheckHelper
    {
        private readonly string FZBDBpath;
        private readonly string FTBDBpath;
        private readonly string FTemplateFile;
        private readonly string FSaveFile;
        private readonly string FConfigFile;

        public BQItemCheckHelper(string ZBDBpath, string TBDBpath, string TemplateFile, string SaveFile, string ConfigFile)
        {
            FZBDBpath = ZBDBpath;
            FTBDBpath = TBDBpath;
            FTemplateFile = TemplateFile;
            FSaveFile = SaveFile;
            FConfigFile = ConfigFile;
            if (File.Exists(FSaveFile)) File.Delete(FSaveFile);
        }

        /// <summary>True when neither check finds an error; the report is written either way.</summary>
        public bool ImportTBDataCheck()
        {
            var helper = new BQItemCheckHelper2(FZBDBpath, FTBDBpath, FConfigFile);
            helper.BeforeCheck();
            var consistent = helper.ConsistentCheck();
            var calculate = helper.CalculateCheck();

            var rows = new StringBuilder();
            rows.Append("<table style='border-collapse:collapse;width:100%'>");
            rows.Append(Row(true, "序号", "单项工程", "单位工程", "错误定位", "编码", "错误描述", "招标内容/系统计算", "投标内容"));
            foreach (var e in consistent)
                rows.Append(Row(false, e.序号, e.单项工程, e.单位工程, e.错误定位, e.编码, e.错误描述, e.招标内容, e.投标内容));
            foreach (var e in calculate)
                rows.Append(Row(false, e.序号, e.单项工程, e.单位工程, e.错误定位, e.编码, e.错误描述, e.系统计算, e.投标内容));
            rows.Append("</table>");

            var html = File.Exists(FTemplateFile) ? File.ReadAllText(FTemplateFile, Encoding.UTF8) : "<html><body></body></html>";
            if (html.Contains("%检查结果%"))
                html = html.Replace("%检查结果%", rows.ToString());
            else if (html.Contains("</body>"))
                html = html.Replace("</body>", rows + "</body>");
            else
                html += rows;
            File.WriteAllText(FSaveFile, html, Encoding.UTF8);
            return consistent.Count == 0 && calculate.Count == 0;
        }

        private static string Row(bool head, params string[] cells)
        {
            var tag = head ? "th" : "td";
            return "<tr>" + string.Concat(cells.Select(c => $"<{tag} style='border:solid windowtext 1.0pt;'>{WebUtility.HtmlEncode(c ?? "")}</{tag}>")) + "</tr>";
        }
    }
}
