/*
 * Maps opening-record field codes to Chinese labels. It reads KBFields.json in the current
 * solution's 示范文本 folder first and otherwise uses a built-in table of English codes.
 */
using System.IO;
using System.Collections.Generic;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    public class TorleToComn
    {
        /// <summary>
        /// 转换开标序列
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string ConvertOpeningSort(string code, string text)
        {
            // When the file exists, its dictionary decides alone: a code not in it returns text,
            // and the switch below is never reached.
            var path = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "KBFields.json");
            if (System.IO.File.Exists(path)) {
                var dict = JsonHelper.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(path, System.Text.Encoding.UTF8));
                return dict.ContainsKey(code) ? dict[code] : text;
            }
            // Matching is case-sensitive; e.g. "tenderPrice" gives 投标总价, while "TenderPrice" falls
            // through to text.
            switch (code)
            {
                case "projectName":
                    return "项目名称";
                case "bidCode":
                    return "招标编号";
                case "paragraphCodeAndName":
                    return "标段号及名称";
                case "companyName":
                    return "投标人";
                case "priceType":
                    return "报价方式";
                case "tenderPrice":
                    return "投标总价";
                case "date":
                    return "工期";
                case "margin":
                    return "保证金";
                case "quality":
                    return "质量目标";
                case "manager":
                    return "项目负责人";
                case "managerID":
                    return "项目负责人ID";
            }
            // Unlisted codes return the caller's text unchanged.
            return text;
        }
    }
}
