/*
 * Keeps two static string-to-string maps loaded from JSON files in the current solution's 示范文本
 * folder: 范本.json and 企业库对照.json. Each Init method replaces its map only when its file exists, so
 * a missing file leaves the earlier content in place, initially an empty dictionary. The files are
 * read as UTF-8.
 */
using TORVIVO.Framework;
using System.Collections.Generic;

namespace TORVIVO.ComnBidderV5 {
  public static class G7EnumDic {
    public static Dictionary<string, string> 范本 { private set; get; } = new Dictionary<string, string>();
    public static Dictionary<string, string> 范本企业库对照表 { private set; get; } = new Dictionary<string, string>();

    public static void InitTemplates() {
      var folder = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本");
      var file = System.IO.Path.Combine(folder, "范本.json");
      if (System.IO.File.Exists(file))
        范本 = System.IO.File.ReadAllText(file, System.Text.Encoding.UTF8).DeserializeObject<Dictionary<string, string>>();
    }

    public static void InitTemplateVSQYKDatas() {
      var folder = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本");
      var file = System.IO.Path.Combine(folder, "企业库对照.json");
      if (System.IO.File.Exists(file))
        范本企业库对照表 = System.IO.File.ReadAllText(file, System.Text.Encoding.UTF8).DeserializeObject<Dictionary<string, string>>();
    }
  }
}
