/*
 * Loads and applies field validation rules. Init fills a map of validators keyed by class name and
 * loads two rule lists: user rules from 示范文本/Rules.xml and standard rules from StandardRules.xml
 * beside the module. FindRule picks one rule through a fixed order of lookups. FindExecuteRule
 * evaluates that rule's IsEnabled expression, then runs each validator named in Rules in turn and
 * returns the first error message, or an empty string. All state is static and shared, and Init
 * must have run before lookups. In debug mode, FindRule and ContainsRule call Init again on every
 * call.
 */
using TORVIVO.Framework;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TORVIVO.ComnBidderV5 {
  public static class ValidateHelper {
    /// <summary>
    ///  标准校验规则
    /// </summary>
    public static List<DataRule> listComRules { private set; get; } = new List<DataRule>();
    /// <summary>
    /// 用户制订校验规则
    /// </summary>
    public static List<DataRule> listUserRules { private set; get; } = new List<DataRule>();
    /// <summary>
    /// 全部校验器
    /// </summary>
    public static Dictionary<string, ValidatorAttribute> dicValidators { private set; get; } = new Dictionary<string, ValidatorAttribute>();
    /// <summary>
    /// 启用中文双字符计算字节数
    /// </summary>
    public static bool IsChineseTwoChar { get; set; } = false;//默认不启用

    public static void Init() {
      dicValidators = LoadValidators();
      listUserRules = LoadRulesFromXml(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", "Rules.xml"));
      listComRules = LoadRulesFromXml(Path.Combine(Path.GetDirectoryName(ServiceManager.Region.模块), "StandardRules.xml"));
    }

    /// <summary>
    /// A missing file yields an empty list, but a file whose root is not a Rules element throws.
    /// XmlResolver is null, so external references in the file are not resolved while loading.
    /// </summary>
    private static List<DataRule> LoadRulesFromXml(string xmlpath) {
      if (!File.Exists(xmlpath)) return new List<DataRule>();
      XmlDocument doc = new XmlDocument();
      doc.XmlResolver = null;
      doc.Load(xmlpath);
      var item = doc.SelectSingleNode("Rules") as XmlNode;
      if (item == null) throw new Exception("数据规则文件损坏,无法解析！");

      var list = new List<DataRule>();
      foreach (XmlElement xn in item.SelectNodes("Item")) {
        list.Add(new DataRule {
          Name = xn.ReadAttribute("Name"),
          Source = xn.ReadAttribute("Source"),
          Rules = xn.ReadAttribute("Rules"),
          IsEnabled = xn.ReadAttribute("IsEnabled"),
        });
      }
      return list;
    }

    /// <summary>
    /// Keys are type names and AddOrUpdate replaces on collision. Sources are added in order: the
    /// two built-ins, the executing assembly, the RModule assembly, then the template module. A
    /// later source can therefore override an earlier one, for example an exported class named
    /// Required.
    /// </summary>
    private static Dictionary<string, ValidatorAttribute> LoadValidators() {
      Dictionary<string, ValidatorAttribute> dic = new Dictionary<string, ValidatorAttribute>();
      //添加特例规则，自己实现的功能验证规则，本规则集的规则内容不能修改
      dic.AddOrUpdate("Required", new RequiredAttribute());
      dic.AddOrUpdate("IDCode", new IDCodeValidateAttribute());
      LoadValidatorsFromAssembly(Assembly.GetExecutingAssembly(), ref dic);
      LoadValidatorsFromAssembly(ServiceManager.RModule.GetType().Assembly, ref dic);

      // The template module is scanned only when its path is set, differs from 模块, and the file
      // exists.
      if (string.IsNullOrEmpty(ServiceManager.Region.范本模块)) return dic;
      else if (ServiceManager.Region.模块 == ServiceManager.Region.范本模块) return dic;
      else if (!File.Exists(ServiceManager.Region.范本模块)) return dic;
      else {
        LoadValidatorsFromAssembly(Assembly.LoadFile(ServiceManager.Region.范本模块), ref dic);
        return dic;
      }
    }
    /// <summary>
    /// 根据源及名称搜索出用户制订规则
    /// </summary>
    /// <param name="source"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static DataRule FindRule(string source, string pageId, string name) {
      // Every lookup requires an equal Source, and the first match wins, in this order: user
      // pageId.name, user name, user one-star wildcard, standard name, user pageId.ALL, user ALL.
      if (ServiceManager.IsDebug) {
        Init();
      }
      //查询完全匹配名称规则
      var rule = listUserRules.FirstOrDefault(p => (p.Source == source && p.Name == $"{pageId}.{name}"));
      if (rule != null) return rule;
      //查询去掉页码部分的规则
      rule = listUserRules.FirstOrDefault(p => (p.Source == source && p.Name == name));
      if (rule != null) return rule;
      //查询是否有匹配 * (通配符)的规则
      rule = listUserRules.FirstOrDefault(p => p.Source == source && p.Name.Count(c => c == '*') == 1 && name.StartsWith(p.Name.Split('*')[0]) && name.EndsWith(p.Name.Split('*')[1]));
      // Wildcard example: Name "Price*Total" matches "PriceUnitTotal" and also "PriceTotal", since
      // only the prefix and suffix are compared.
      if (rule != null) return rule;


      // Standard rules are matched only by exact name, after all specific user forms but before
      // the user ALL catch-alls.
      rule = listComRules.FirstOrDefault(p => p.Source == source && p.Name == name);
      if (rule != null) return rule;
      //查询去掉输入控件部分的规则
      rule = listUserRules.FirstOrDefault(p => (p.Source == source && p.Name == $"{pageId}.ALL"));
      if (rule != null) return rule;

      rule = listUserRules.FirstOrDefault(p => (p.Source == source && p.Name == $"ALL"));
      if (rule != null) return rule;

      // Null means no rule applies; FindExecuteRule then reports no error.
      return null;
    }


    /// <summary>
    /// Counts only exact name matches in either list; pageId is not used. A name covered only by a
    /// wildcard or ALL rule returns false here even though FindRule finds a rule.
    /// </summary>
    public static bool ContainsRule(string source, string pageId, string name) {
      if (ServiceManager.IsDebug) {
        Init();
      }
      //查询完全匹配名称规则
      var rule = listUserRules.FirstOrDefault(p => (p.Source == source && p.Name == name));
      if (rule != null) return true;
      rule = listComRules.FirstOrDefault(p => p.Source == source && p.Name == name);
      if (rule != null) return true;
      return false;
    }

    public static string FindExecuteRule(string source, string pageId, string name, object value) {
      var baseRule = FindRule(source, pageId, name);
      // An empty result means the value passed or that no rule applies.
      if (baseRule == null || baseRule.Rules.IsNullOrEmpty()) return "";
      if (!baseRule.IsEnabled.IsNullOrEmpty()) {
        // IsEnabled is an expression evaluated by CalculatorHelper, with variables read from the
        // current DataModel. If it does not evaluate to true, the rule is skipped entirely.
        if (!CalculatorHelper.Evaluate(baseRule.IsEnabled, (read, args) => ((DataModel)DataModel<DModel>.Current).ReadValue(read, "")).ToSafeBoolean()) return "";
      }
      // Rules is a comma-separated list of validator keys that are trimmed and run in order.
      // Example: "Required, MaxLength20" stops at Required when it fails. An unknown key throws
      // instead of being ignored.
      foreach (var rule in baseRule.Rules.Split(',')) {
        var key = rule.Trim();
        if (!dicValidators.ContainsKey(key)) throw new Exception($"配置了不识别的校验规则[{key}]");
        // The validator instances in dicValidators are shared by all rules, so ItemName and the
        // double-width setting are set again before every Validate call.
        dicValidators[key].ItemName = name;
        if (dicValidators[key] is MinLengthAttribute) (dicValidators[key] as MinLengthAttribute).IsChineseTwoChar = IsChineseTwoChar;
        if (dicValidators[key] is MaxLengthAttribute) (dicValidators[key] as MaxLengthAttribute).IsChineseTwoChar = IsChineseTwoChar;
        var res = dicValidators[key].Validate(value);
        if (!string.IsNullOrEmpty(res)) return res;
      }
      return "";
    }

    /// <summary>
    /// Only public, non-abstract classes deriving from ValidatorAttribute are taken. Each is
    /// created through Activator, which needs a public parameterless constructor, and is keyed by
    /// its simple type name.
    /// </summary>
    private static void LoadValidatorsFromAssembly(Assembly asm, ref Dictionary<string, ValidatorAttribute> dic) {
      foreach (Type exportedType in asm.GetExportedTypes()) {
        if (!(exportedType == null || !exportedType.IsClass || !exportedType.IsPublic) && !exportedType.IsAbstract) {
          if (typeof(ValidatorAttribute).IsAssignableFrom(exportedType)) {
            //获取实例
            var instance = Activator.CreateInstance(exportedType) as ValidatorAttribute;
            if (instance == null) {
              continue;
            }
            //添加实例到列表中
            dic.AddOrUpdate(exportedType.Name, instance);
          }
        }
      }
    }
  }
}
