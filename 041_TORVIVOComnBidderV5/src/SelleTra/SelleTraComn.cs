/*
 * Turns a server-returned field code into the label shown in the review order. It prefers a
 * KBFields.json map in the current solution's 示范文本 folder and otherwise uses eleven built-in
 * codes. Any code matched by neither returns the given text.
 */
using System.Collections.Generic;
using System.Text;

namespace TORVIVO.ComnBidderV5.SelleTra
{
    /// <summary>
    /// 通用方法
    /// </summary>
    public class SelleTraComn
    {
        /// <summary>
        /// 格式化服务器返回的类型文本
        /// </summary>
        /// <param name="text">        
        /// 
        /// 主要用于验证文件，显示在“评审顺序”中
        /// 不同地区的验证文件有变动也无需修改客户端代码，只需增加服务器返回的 code属性值、以及需输出的 text属性值</param>
        public static string ConvertOpeningSort(string code, string text)
        {
            var path = System.IO.Path.Combine(TORVIVO.Framework.ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "KBFields.json");
            if (System.IO.File.Exists(path))
            {
                // The file is read and parsed again on every call, so edits to it take effect at
                // once.
                var idtable = TORVIVO.Framework.JsonHelper.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(path, Encoding.UTF8));
                // When the file exists, the built-in switch is skipped entirely. For example, if
                // "bidCode" is missing from the JSON, the caller gets text back rather than its
                // built-in label.
                return idtable.ContainsKey(code) ? idtable[code] : text;
            }
            else
            {
                //标准化文件需要的解析列
                switch (code)
                {
                    case "projectName": return "项目名称";
                    case "bidCode": return "招标编号";
                    case "paragraphCodeAndName": return "标段号及名称";
                    case "companyName": return "投标人";
                    case "priceType": return "报价方式";
                    case "tenderPrice": return "投标总价";
                    case "date": return "工期";
                    case "margin": return "保证金";
                    case "quality": return "质量目标";
                    case "manager": return "项目负责人";
                    case "managerID": return "项目负责人ID";
                }
            }

            return text;
        }
    }
}
