/*
 * Exposes the intelligent-review rules and rule parameters for envelopes 1 and 2 by parsing two
 * XML strings stored in the current data model into lists of attribute dictionaries. The rule XML
 * is parsed once into PSGZ and the parameter XML once into GZCSZ, on the first read of the
 * matching list properties. ReadEvalRuleChilds and ReadEvalParamChilds query those cached nodes,
 * so a rule list and a parameter list property must be read before them. Each returned dictionary
 * carries an envelope key "信封", which the lookup methods put into data-model keys of the form
 * 智能评审数据_信封{n}_... to read values.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 广联达智能评审数据接口类
    /// </summary>
    public class G8BraletorDataInterfaceModel : G8ComnDataInterfaceModel
    {
        /// <summary>
        /// Cached root element 智能评审规则组 of the rule-group XML, shared by both rule list properties
        /// and ReadEvalRuleChilds; it is set once and never cleared, so a later change to the
        /// stored string is not re-parsed.
        /// </summary>
        private XmlNode PSGZ = null;
        /// <summary>
        /// Cached root element 智能评审规则参数列表组 of the parameter XML, shared by both parameter list
        /// properties and ReadEvalParamChilds; like PSGZ it is parsed once and never refreshed.
        /// </summary>
        private XmlNode GZCSZ = null;

        #region 信封1智能评审规则
        /// <summary>
        /// 智能评审数据_评审规则组 拆分 信封1的【智能评审规则信息】
        /// </summary>
        public List<Dictionary<string, string>> 信封1_智能评审规则列表
        {
            get
            {
                // A missing or empty stored value returns an empty list at once, before the cache
                // is touched or any XML is parsed.
                if (((DataModel)DataModel<DModel>.Current).ReadValue("智能评审数据_评审规则组", null).IsNullOrEmpty()) return new List<Dictionary<string, string>>();
                if (PSGZ == null)
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(((DataModel)DataModel<DModel>.Current).ReadValue("智能评审数据_评审规则组", null));
                    // The root is picked by element name; if the document root has another name,
                    // PSGZ stays null.
                    PSGZ = doc.SelectSingleNode("智能评审规则组");
                }

                var result = new List<Dictionary<string, string>>();
                // Selects each 规则信息 element under a 智能评审规则 whose 信封 attribute is '1'.
                foreach (XmlElement item in PSGZ.SelectNodes("智能评审规则[@信封='1']/规则信息"))
                {
                    // Keeps a rule only if at least one of its parameter nodes has 所属系统='BID'; for
                    // example, a rule whose parameters all belong to another system is skipped.
                    if (item.SelectNodes("智能评审规则参数信息[@所属系统='BID']").Count <= 0) continue;
                    // The fixed "信封" entry lets ReadRuleData and ReadEvalRuleChilds later rebuild
                    // keys and XPath queries for the same envelope.
                    result.Add(new Dictionary<string, string>
                    {
                        { "信封"  , "1"},
                        { "规则编号"  , item.ReadAttribute("规则编号") },
                        { "规则名称"    , item.ReadAttribute("规则名称") },
                        { "评审项标识码"    , item.ReadAttribute("评审项标识码") },
                        { "规则表达式描述"   , item.ReadAttribute("规则表达式描述") },
                        { "规则表达式"  , item.ReadAttribute("规则表达式") },
                        { "是否为招标自定义规则"    , item.ReadAttribute("是否为招标自定义规则") },
                        { "标签编号"    , item.ReadAttribute("标签编号") },
                        { "是否是承诺规则"    , item.ReadAttribute("是否是承诺规则") },
                        { "业务规则计算公式"  ,  item.ReadAttribute("业务规则计算公式")}
                    });
                }
                return result;
            }
        }

        /// <summary>
        /// Same parsing and BID filter as the envelope 1 list, but it selects rules with 信封='2' and
        /// stamps "2" into each dictionary.
        /// </summary>
        public List<Dictionary<string, string>> 信封2_智能评审规则列表
        {
            get
            {
                if (((DataModel)DataModel<DModel>.Current).ReadValue("智能评审数据_评审规则组", null).IsNullOrEmpty()) return new List<Dictionary<string, string>>();
                if (PSGZ == null)
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(((DataModel)DataModel<DModel>.Current).ReadValue("智能评审数据_评审规则组", null));
                    PSGZ = doc.SelectSingleNode("智能评审规则组");
                }

                var result = new List<Dictionary<string, string>>();
                foreach (XmlElement item in PSGZ.SelectNodes("智能评审规则[@信封='2']/规则信息"))
                {
                    if (item.SelectNodes("智能评审规则参数信息[@所属系统='BID']").Count <= 0) continue;
                    result.Add(new Dictionary<string, string>
                    {
                        { "信封"  , "2"},
                        { "规则编号"  , item.ReadAttribute("规则编号") },
                        { "规则名称"    , item.ReadAttribute("规则名称") },
                        { "评审项标识码"    , item.ReadAttribute("评审项标识码") },
                        { "规则表达式描述"   , item.ReadAttribute("规则表达式描述") },
                        { "规则表达式"  , item.ReadAttribute("规则表达式") },
                        { "是否为招标自定义规则"    , item.ReadAttribute("是否为招标自定义规则") },
                        { "标签编号"    , item.ReadAttribute("标签编号") },
                        { "是否是承诺规则"    , item.ReadAttribute("是否是承诺规则") },
                        { "业务规则计算公式"  , item.ReadAttribute("业务规则计算公式")}
                    });
                }
                return result;
            }
        }
        /// <summary>
        /// 智能评审数据_评审规则参数列表组 里面 智能评审规则参数信息,他的所属规则所属信封为1的智能评审规则参数列表
        /// </summary>
        public List<Dictionary<string, string>> 信封1_智能评审规则参数列表
        {
            get
            {
                if (((DataModel)DataModel<DModel>.Current).ReadValue("智能评审数据_评审规则参数列表组", null).IsNullOrEmpty()) return new List<Dictionary<string, string>>();
                if (GZCSZ == null)
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(((DataModel)DataModel<DModel>.Current).ReadValue("智能评审数据_评审规则参数列表组", null));
                    GZCSZ = doc.SelectSingleNode("智能评审规则参数列表组");
                }
                var result = new List<Dictionary<string, string>>();

                // Unlike the rule lists, the BID filter here applies to each parameter node
                // itself, so each returned row is one BID parameter.
                foreach (XmlElement item in GZCSZ.SelectNodes("智能评审规则参数列表[@信封='1']/智能评审规则参数信息[@所属系统='BID']"))
                {
                    result.Add(new Dictionary<string, string>
                    {
                        { "信封"  , "1"},
                        { "参数编号" , item.ReadAttribute("参数编号")},
                        { "参数名称" , item.ReadAttribute("参数名称")},
                        { "参数值类型" , item.ReadAttribute("参数值类型")},
                        { "参数来源" , item.ReadAttribute("参数来源")},
                        { "所属系统" , item.ReadAttribute("所属系统")},
                        { "所属规则" , item.ReadAttribute("所属规则")},
                        { "值格式" , item.ReadAttribute("值格式")}
                    });
                }
                return result;
            }
        }
        /// <summary>
        /// 智能评审数据_评审规则参数列表组 里面 智能评审规则参数信息,他的所属规则所属信封为2的智能评审规则参数列表
        /// </summary>
        public List<Dictionary<string, string>> 信封2_智能评审规则参数列表
        {
            get
            {
                if (((DataModel)DataModel<DModel>.Current).ReadValue("智能评审数据_评审规则参数列表组", null).IsNullOrEmpty()) return new List<Dictionary<string, string>>();
                if (GZCSZ == null)
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(((DataModel)DataModel<DModel>.Current).ReadValue("智能评审数据_评审规则参数列表组", null));
                    GZCSZ = doc.SelectSingleNode("智能评审规则参数列表组");
                }
                var result = new List<Dictionary<string, string>>();
                foreach (XmlElement item in GZCSZ.SelectNodes("智能评审规则参数列表[@信封='2']/智能评审规则参数信息[@所属系统='BID']"))
                {
                    result.Add(new Dictionary<string, string>
                    {
                        { "信封"  , "2"},
                        { "参数编号" , item.ReadAttribute("参数编号")},
                        { "参数名称" , item.ReadAttribute("参数名称")},
                        { "参数值类型" , item.ReadAttribute("参数值类型")},
                        { "参数来源" , item.ReadAttribute("参数来源")},
                        { "所属系统" , item.ReadAttribute("所属系统")},
                        { "所属规则" , item.ReadAttribute("所属规则")},
                        { "值格式" , item.ReadAttribute("值格式")}
                    });
                }
                return result;
            }
        }

        /// <summary>
        /// 读取规则的承诺响应点数据
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public string ReadRuleData(Dictionary<string, string> dic)
        {
            // Reads the commitment list for the envelope, for example key 智能评审数据_信封1_投标承诺, with
            // "[]" as the default.
            var dics = DataModel<DModel>.Current.ReadListValue($"智能评审数据_信封{dic["信封"]}_投标承诺", "[]");
            if (dics == null) return null;
            // Finds the first commitment whose 响应点 equals the rule name and returns its 是否响应, with
            // "true" as the fallback; returns null when no commitment matches.
            return dics.FirstOrDefault(p=>p["响应点"]==dic["规则名称"])?.TryGetValue("是否响应", "true");
        }
        #endregion

        /// <summary>
        /// 根据规则,读取规则所属规则的参数列表
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public List<Dictionary<string, string>> ReadEvalRuleChilds(Dictionary<string, string> dic)
        {
            var result = new List<Dictionary<string, string>>();
            // Queries the cached PSGZ, so a rule list property must have been read first; it
            // returns every parameter of the rule with this number, whatever its 所属系统.
            foreach (XmlElement item in PSGZ.SelectNodes($"智能评审规则[@信封='{dic["信封"]}']/规则信息[@规则编号='{dic["规则编号"]}']/智能评审规则参数信息"))
                result.Add(new Dictionary<string, string> {
                        { "参数编号" , item.ReadAttribute("参数编号")},
                        { "参数名称" , item.ReadAttribute("参数名称")},
                        { "参数值类型" , item.ReadAttribute("参数值类型")},
                        { "参数来源" , item.ReadAttribute("参数来源")},
                        { "所属系统" , item.ReadAttribute("所属系统")},
                        { "所属规则" , item.ReadAttribute("所属规则")},
                        { "值格式" , item.ReadAttribute("值格式")}
                });
            return result;
        }
        /// <summary>
        /// 读取智能评审数据,根据智能评审规则参数列表的参数名称
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public string ReadEvalParamData(Dictionary<string, string> dic) { return ((DataModel)DataModel<DModel>.Current).ReadValue($"智能评审数据_信封{dic["信封"]}_{BraletorComn.ConvertEvalSort(dic["参数编号"], dic["参数名称"])}", null); }

        /// <summary>
        /// Builds the same key as the single-value ReadEvalParamData, from the envelope plus
        /// BraletorComn.ConvertEvalSort of the parameter number and name, but reads the stored
        /// value as a list of rows, defaulting to "[]".
        /// </summary>
        public List<Dictionary<string, string>> ReadEvalParamDataList(Dictionary<string, string> dic) { return DataModel<DModel>.Current.ReadListValue($"智能评审数据_信封{dic["信封"]}_{BraletorComn.ConvertEvalSort(dic["参数编号"], dic["参数名称"])}", "[]"); }
        /// <summary>
        /// 根据智能评审规则参数信息,读取智能评审数据的内容
        /// </summary>
        /// <param name="data"></param>
        /// <param name="chd"></param>
        /// <returns></returns>
        public string ReadEvalParamData(Dictionary<string, string> data, Dictionary<string, string> chd)
        {
            // chd is an attribute record from ReadEvalParamChilds; its 属性名 picks the field to read
            // from the data row, and a missing field gives an empty string.
            return data.TryGetValue(chd["属性名"], "");
        }
        /// <summary>
        /// 根据智能评审参数列表的属性记录内容,读取智能评审参数的属性信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public List<Dictionary<string, string>> ReadEvalParamChilds(Dictionary<string, string> dic)
        {
            var result = new List<Dictionary<string, string>>();
            // Uses the cached GZCSZ, so a parameter list property must have been read first; it
            // walks 属性记录/属性 under the parameter with this number in the given envelope.
            foreach (XmlElement item in GZCSZ.SelectNodes($"智能评审规则参数列表[@信封='{dic["信封"]}']/智能评审规则参数信息[@参数编号='{dic["参数编号"]}']/属性记录/属性"))
                result.Add(new Dictionary<string, string> {
                        { "属性名" , item.ReadAttribute("属性名")},
                        { "属性值类型" , item.ReadAttribute("属性值类型")},
                        { "值格式" , item.ReadAttribute("值格式")}
                });
            return result;
        }
    }
}
