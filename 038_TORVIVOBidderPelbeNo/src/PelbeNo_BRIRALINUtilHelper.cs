/*
 * Builds QYK企业 and QYK人员 object graphs from JSON text, and merges a freshly fetched QYK企业 with an
 * earlier one so that earlier selections carry over. InitQYKQYInfo and InitQYKQYInfoByCA create a
 * QYK企业 stamped with the given CA序列号. They then pass the JSON to static Set* methods, which fill
 * scalar fields, 企业资质 and 智能评材料列表 entries. InitQYKRYInfo then builds staff from person and
 * person-qualification JSON, copying 唯一标识, 企业名称 and CA序列号 from that finished QYK企业. Many builders
 * read 是否联合体投标 and 投标牵头单位 from DModel.Current to set the 是否牵头单位 value inside each serialised 备注.
 * The InitBRIRALIN_* methods instead map flat string dictionaries keyed by upper-case column
 * names, and give "" for any missing key.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TORVIVO.Bidder.PelbeNo
{
    /// <summary>
    /// Holds a BRIRALINConfig for GetValidateCode. The merge and import methods use no instance
    /// state, and their static helpers keep all per-call data in locals and in the objects passed
    /// to them.
    /// </summary>
    public class PelbeNo_BRIRALINUtilHelper
    {
        public string _SysDate { get; set; }
        public BRIRALINConfig _BRIRALINConfig { get; set; }
        public string DanWeiGuid { get; set; }
        public string Node_DanWeiType { get; set; }
        /// <summary>
        /// The config is stored as given, with no null check. GetValidateCode dereferences it, so a
        /// null config fails only when a code is computed.
        /// </summary>
        public PelbeNo_BRIRALINUtilHelper(BRIRALINConfig briralinConfig)
        {
            _BRIRALINConfig = briralinConfig;
        }
        /// <summary>
        /// Wraps OrgData and the configured SN in fixed delimiters and returns the MD5 that
        /// MD5Helper.GetMD5FromString computes over that text. For example, OrgData "abc" and SN
        /// "X1" give the hashed input "##abc##00**X1**". A change to the literal pattern changes
        /// every code produced, so codes made before and after the change no longer match.
        /// </summary>
        public string GetValidateCode(string OrgData, string sn)
        {
            string MD5Data = string.Format("##{0}##00**{1}**", OrgData, _BRIRALINConfig.SN);
            return MD5Helper.GetMD5FromString(MD5Data);
        }

        #region 全流程库企业合并
        /// <summary>
        /// Carries the user's earlier selections from destBRIRALIN into the freshly fetched sourceBRIRALIN.
        /// Items are paired by 唯一标识, and items with no match in destBRIRALIN keep their fetched state.
        /// The method returns destBRIRALIN, not sourceBRIRALIN.
        /// </summary>
        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {
            // 企业资质 has no nested lists merged here, so this one call is all it gets. The lists
            // below are first merged as a whole and then, item by item, into their nested lists.
            sourceBRIRALIN.企业资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业资质);
            sourceBRIRALIN.项目负责人.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目负责人);

            // For each fetched 项目负责人 that also exists in destBRIRALIN, three nested lists are
            // merged. FirstOrDefault means that when destBRIRALIN holds two entries with the same
            // 唯一标识, only the first one's selections carry over. An entry without a match keeps its
            // nested lists untouched.
            foreach (var sorceItem in sourceBRIRALIN.项目负责人)
            {
                var destItem = destBRIRALIN.项目负责人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                }
            }
            // 项目管理人员 and, below, 项目主要人员 merge only their 基本证件 list at the nested level.
            sourceBRIRALIN.项目管理人员.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目管理人员);
            foreach (var sorceItem in sourceBRIRALIN.项目管理人员)
            {
                var destItem = destBRIRALIN.项目管理人员.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                }
            }
            sourceBRIRALIN.项目主要人员.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目主要人员);
            foreach (var sorceItem in sourceBRIRALIN.项目主要人员)
            {
                var destItem = destBRIRALIN.项目主要人员.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                }
            }

            // 企业经营资质 merges a nested list named 附件列表. The four lists that follow merge a nested
            // list named 附件 instead.
            sourceBRIRALIN.企业经营资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业经营资质);
            foreach (var sorceItem in sourceBRIRALIN.企业经营资质)
            {
                var destItem = destBRIRALIN.企业经营资质.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件列表.MergeBRIRALIN_SelectedItem(destItem.附件列表);
                }
            }
            sourceBRIRALIN.正在施工项目和新承接项目情况.MergeBRIRALIN_SelectedItem(destBRIRALIN.正在施工项目和新承接项目情况);
            foreach (var sorceItem in sourceBRIRALIN.正在施工项目和新承接项目情况)
            {
                var destItem = destBRIRALIN.正在施工项目和新承接项目情况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }

            sourceBRIRALIN.企业业绩.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业业绩);
            foreach (var sorceItem in sourceBRIRALIN.企业业绩)
            {
                var destItem = destBRIRALIN.企业业绩.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }

            sourceBRIRALIN.财务状况.MergeBRIRALIN_SelectedItem(destBRIRALIN.财务状况);
            foreach (var sorceItem in sourceBRIRALIN.财务状况)
            {
                var destItem = destBRIRALIN.财务状况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }
            // 企业信誉 and 诉讼仲裁 are merged only at the top level; no nested list of theirs is touched.
            sourceBRIRALIN.企业信誉.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业信誉);
            sourceBRIRALIN.诉讼仲裁.MergeBRIRALIN_SelectedItem(destBRIRALIN.诉讼仲裁);
            sourceBRIRALIN.各类证书列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.各类证书列表);
            foreach (var sorceItem in sourceBRIRALIN.各类证书列表)
            {
                var destItem = destBRIRALIN.各类证书列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
                }
            }

            return destBRIRALIN;
        }
        #endregion

        #region 本地接口

        /// <summary>
        /// Builds a QYK企业 from up to three JSON strings in briralinObject. Each null or empty part
        /// is skipped, so a briralinObject with every part empty yields a record that holds only
        /// CA序列号. The order matters: the title on the line after the three calls copies 企业名称, which
        /// only SetCorpCredInfo sets in this path. Any failure reaches the caller as a plain
        /// Exception.
        /// </summary>
        public QYK企业 InitQYKQYInfo(PelbeNo_BRIRALINInfo briralinObject,string CANO)
        {
            QYK企业 briralinData = new QYK企业();
            // Assigned before any Set* call, because each one compares CA序列号 with the lead unit's
            // 锁序列号 and copies it into every attachment entry it adds.
            briralinData.CA序列号 = CANO;
            try
            {
                Dictionary<string, string> EntErrorInfo = new Dictionary<string, string>();
                // Two handlers wrap the work. The inner one logs a fixed failure line and
                // rethrows. The outer one then logs message, source, stack trace, target site and
                // inner exception, and throws a new Exception with a prefixed message. Callers
                // therefore receive only that message text, not the original exception type.
                try
                {
                    //基本信息
                    if(!string.IsNullOrEmpty(briralinObject.CorpInfo))
                       SetCorpInfo(briralinObject.CorpInfo,briralinData);
                    //获取企业证书
                    if (!string.IsNullOrEmpty(briralinObject.CorpCredInfo))
                         SetCorpCredInfo(briralinObject.CorpCredInfo,briralinData);
                    //获取企业资质
                    if (!string.IsNullOrEmpty(briralinObject.CorpQuaInfo))
                        SetCorpQuaInfo(briralinObject.CorpQuaInfo, briralinData);

                    // 企业名称 is set only by SetCorpCredInfo in this path. When CorpCredInfo is
                    // empty, the title gets whatever a new QYK企业 holds for 企业名称.
                    briralinData.企业库标题 = briralinData.企业名称;
                    ServiceManager.LoggerFacade.Error($"初始化企业信息：A0基本信息同步成功");
                }
                catch (Exception)
                {
                    ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步失败");
                    throw;
                }

            }
            catch (Exception ex)
            {
                ServiceManager.LoggerFacade.Error(ex.Message + "    " + ex.Source + "    " + ex.StackTrace + "   " + ex.TargetSite + "   " + ex.InnerException);
                throw new Exception("初始化企业信息失败：" + ex.Message);
            }
            return briralinData;
        }

        /// <summary>
        /// 基本信息
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <param name="企业信息"></param>
        private static void SetCorpInfo(string jsonStr, QYK企业 企业信息)
        {
            // Copies the entity's base fields from one CorpInfo JSON object. It then appends three
            // entries to 智能评材料列表, for 营业执照, 安全生产许可证 and 基本账户开户许可证, whether or not a matching
            // attachment exists. When no attachment of a type is found, the ?. lookups leave that
            // entry's 获取地址 and 文件后缀 null. A JSON string that does not deserialise throws, and
            // InitQYKQYInfo wraps that.
            CorpInfo opObj = JsonHelper.DeserializeObject<CorpInfo>(jsonStr);
            //企业关键信息索引
            //企业基本信息
            企业信息.法人ID = opObj.legalPersonId;
            企业信息.法人名称 = opObj.legalName;
            企业信息.法定代表人身份证号 = opObj.legalPersonCardNum;
            企业信息.省份 = opObj.registerProvince;
            企业信息.所属城市 = opObj.registerCity;
            企业信息.企业库法定代表人姓名 = opObj.legalRepresent;
            企业信息.法定代表人姓名 = opObj.legalRepresent;
            企业信息.基本账户开户银行 = opObj.basicBank;
            企业信息.基本账户银行账号 = opObj.basicAccountNo;
            企业信息.基本账户户名 = opObj.basicAccountName;
            企业信息.联系人 = opObj.legalContact;
            企业信息.联系电话 = opObj.legalContactPhone;
            企业信息.电子邮件 = opObj.legalEmail;
           
            企业信息.资信等级 = opObj.creditRate;
            企业信息.成立日期 = opObj.establishmentDate;
            // Dates are parsed with DateTime.Parse under the current culture and rewritten as
            // yyyy/MM/dd. An empty value becomes "", and a value that cannot be parsed throws
            // FormatException. In .NET formats '/' stands for the culture's date separator, so the
            // trailing Replace turns a culture that prints yyyy-MM-dd back into yyyy/MM/dd.
            企业信息.安全生产许可证有效期至 =opObj.safetyPermitEndDate.IsNullOrEmpty()?"": DateTime.Parse(opObj.safetyPermitEndDate).ToString("yyyy/MM/dd").Replace("-", "/");
            企业信息.统一社会信用代码 = opObj.socialCreditCode;
            // 营业执照号码 takes the same socialCreditCode value as 统一社会信用代码.
            企业信息.营业执照号码 = opObj.socialCreditCode;
            企业信息.营业执照起始日期 = opObj.licenseStartDate.IsNullOrEmpty() ? "" : DateTime.Parse(opObj.licenseStartDate).ToString("yyyy/MM/dd").Replace("-", "/"); 
            // A validity of "1" marks the licence as long-term. The end date is then the fixed
            // far-future literal, and licenseEndDate is not read. Any other value, including null,
            // falls back to licenseEndDate; the literal "1" comparison does not throw on null.
            if ("1".Equals(opObj.validity)) //长期
                企业信息.营业执照失效日期 = "2124/12/31";
            else
                企业信息.营业执照失效日期 = opObj.licenseEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(opObj.licenseEndDate).ToString("yyyy/MM/dd").Replace("-", "/");
            //是否联合体投标
            bool ldt = DModel.Current.ReadValue("是否联合体投标") == "是";
            // ifFirst is "true" only when 是否联合体投标 reads "是" and the unit stored in 投标牵头单位 has the
            // same 锁序列号 as this record's CA序列号. 投标牵头单位 is deserialised even when that flag is off.
            // The && short-circuit keeps the deserialised object from being dereferenced in that
            // case.
            联合体信息 ltSelectedItem = JsonHelper.DeserializeObject<联合体信息>(DModel.Current.ReadValue("投标牵头单位"));
            string ifFirst = ldt && ltSelectedItem.锁序列号 == 企业信息.CA序列号 ? "true" : "false";
            // 备注 is a dictionary serialised to a JSON string, so its key names become part of the
            // stored data and must stay stable. 有效期止 reuses 营业执照失效日期 computed above, so long-term
            // licences show the far-future date here while the entry's own 有效期 stays "". 单位标识
            // copies 企业信息.唯一标识 as it is at this moment; nothing in this import path assigns it
            // first.
            企业信息.智能评材料列表.Add(new QYK附件 { CA序列号 = 企业信息.CA序列号, 是否选中 = true, 材料名称 = "营业执照", 有效期 = "", 文件类型 = "营业执照", 获取地址 = opObj.attachmentInfoExtendVOList.FirstOrDefault(p => p.certificateType == "营业执照附件")?.attachmentPath, 备注 = new Dictionary<string, string>()
                {
                    ["单位标识"] = 企业信息.唯一标识,
                    ["是否牵头单位"] = ifFirst,
                    ["企业名称"] = opObj.legalName,
                    ["法定代表人"] = opObj.legalRepresent,
                    ["有效期止"] = 企业信息.营业执照失效日期,
                    ["社会统一信用代码"] = opObj.socialCreditCode,
                    ["文件后缀"] = opObj.attachmentInfoExtendVOList.FirstOrDefault(p => p.certificateType == "营业执照附件")?.suffix
                }.SerializeObject()
            });
            // Here the entry's 有效期 and the 有效期止 key carry the same reformatted
            // safetyPermitEndDate. That date is parsed separately for each of its uses in this
            // method, so an unparsable value throws at its first use, when the entity's
            // 安全生产许可证有效期至 is set.
            企业信息.智能评材料列表.Add(new QYK附件
            {
                CA序列号 = 企业信息.CA序列号,
                是否选中 = true,
                材料名称 = "安全生产许可证",
                有效期 = opObj.safetyPermitEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(opObj.safetyPermitEndDate).ToString("yyyy/MM/dd").Replace("-", "/"),
                文件类型 = "安全生产许可证",
                获取地址 = opObj.attachmentInfoExtendVOList.FirstOrDefault(p => p.certificateType == "法人基本信息-安全生产许可证OCR附件")?.attachmentPath,
                备注 = new Dictionary<string, string>()
                {
                    ["单位标识"] = 企业信息.唯一标识,
                    ["是否牵头单位"] = ifFirst,
                    ["企业名称"] = opObj.legalName,
                    ["有效期止"] = opObj.safetyPermitEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(opObj.safetyPermitEndDate).ToString("yyyy/MM/dd").Replace("-", "/"),
                    ["文件后缀"] = opObj.attachmentInfoExtendVOList.FirstOrDefault(p => p.certificateType == "法人基本信息-安全生产许可证OCR附件")?.suffix
                }.SerializeObject()
            });

            // This entry has no expiry. It stores the entity name under 基本账号开户许可证企业名称 rather than
            // 企业名称.
            企业信息.智能评材料列表.Add(new QYK附件
            {
                CA序列号 = 企业信息.CA序列号,
                是否选中 = true,
                材料名称 = "基本账户开户许可证",
                有效期 = "",
                文件类型 = "基本账户开户许可证",
                获取地址 = opObj.attachmentInfoExtendVOList.FirstOrDefault(p => p.certificateType == "法人基本信息-对公账号附件")?.attachmentPath,
                备注 = new Dictionary<string, string>()
                {
                    ["单位标识"] = 企业信息.唯一标识,
                    ["是否牵头单位"] = ifFirst,
                    ["基本账号开户许可证企业名称"] = opObj.legalName,
                    ["法定代表人"] = opObj.legalRepresent,
                    ["文件后缀"] = opObj.attachmentInfoExtendVOList.FirstOrDefault(p => p.certificateType == "法人基本信息-对公账号附件")?.suffix
                }.SerializeObject()
            });
        }
        /// <summary>
        /// 证书
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <param name="企业信息"></param>
        private static void SetCorpCredInfo(string jsonStr, QYK企业 企业信息)
        {
            // Reads a list of CorpCredInfo records, takes 企业名称 from one chosen record, and adds
            // one QYK各类证书 per record to 各类证书.
            var  objs = JsonHelper.DeserializeObject<List<CorpCredInfo>>(jsonStr);

            // Records with a null or empty personName are dropped before sorting, and the one with
            // the largest validityEndDate is chosen. If every record lacks a name, or the list is
            // empty, certData is null.
            var certData = objs.Where(t=>!string.IsNullOrEmpty(t.personName)).OrderByDescending(t => t.validityEndDate).FirstOrDefault(); //取有效期最大的记录

            // A null certData gives an empty 企业名称, and the caller's 企业库标题 is then also "".
            企业信息.企业名称 = certData != null?certData.personName:"";

            // Every record in objs gets an entry, including those dropped from the name choice.
            // Each entry takes 审核通过时间 from the chosen record (null when none was chosen), and
            // every other field shown is "".
            foreach (var obj in objs)
            {
                QYK各类证书 各类证书Item = new QYK各类证书
                {
                    序号 = "",
                    证书名称 = ""  ,
                    所在单位 = "",
                    审核通过时间 = certData?.validityStartDate,
                    备注 = "",
                    文件类型 = "",
                    服务器文件名 ="",
                };
                企业信息.各类证书.Add(各类证书Item);
            }
        }
        /// <summary>
        /// For each qualification certificate in objData.data, adds one 智能评材料列表 entry per
        /// sub-qualification, then one QYK企业资质. Its 资质证书类型 and 资质证书等级 join the sub-entries' values
        /// with a full-width "；".
        /// </summary>
        private static void SetCorpQuaInfo(string jsonStr, QYK企业 企业信息)
        {
            var objData = JsonHelper.DeserializeObject<CorpQuaInfo>(jsonStr);
            foreach (CorpQua obj in objData.data)
            {
                string qualType = string.Empty;
                string qualGrade = string.Empty;
                //是否联合体投标
                bool ldt = DModel.Current.ReadValue("是否联合体投标") == "是";
                // The lead-unit check is recomputed for every certificate, reading DModel.Current
                // each time. Nothing in the loop changes CA序列号, so within one call every
                // certificate uses the same two stored values.
                联合体信息 ltSelectedItem = JsonHelper.DeserializeObject<联合体信息>(DModel.Current.ReadValue("投标牵头单位"));
                string ifFirst = ldt && ltSelectedItem.锁序列号 == 企业信息.CA序列号 ? "true" : "false";

                foreach (EntrepriseQualSubInfo qua in obj.entrepriseQualSubInfo)
                {
                    // The first value starts the string and later values are appended after "；";
                    // for example, types "A" then "B" give "A；B". If the first value is empty, the
                    // next value starts the string, so "" then "B" gives "B". An empty value after
                    // a non-empty one still adds the separator, so "A" then "" gives "A；".
                    // qualGrade below follows the same rule.
                    if (!string.IsNullOrEmpty(qualType))
                    {
                       qualType = qualType + "；" + qua.qualificationsType;
                    }
                    else
                    {
                       qualType = qua.qualificationsType;
                    }
                    if (!string.IsNullOrEmpty(qualGrade))
                    {
                        qualGrade = qualGrade + "；" + qua.qualificationsGrade;
                    }
                    else
                    {
                        qualGrade = qua.qualificationsGrade;
                    }
                    // Every sub-entry gets its own attachment entry, but all share the
                    // certificate's qualCertNo, end date and 资质证书OCR扫描件 attachment. A certificate
                    // with two sub-entries therefore yields two entries pointing at one file, with
                    // different 材料名称 and 备注 values.
                    企业信息.智能评材料列表.Add(new QYK附件
                    {
                        材料编码 = obj.qualCertNo,
                        材料名称 = qua.qualName,
                        有效期 = obj.qualCertEndDate.IsNullOrEmpty()?"":DateTime.Parse(obj.qualCertEndDate).ToString("yyyy/MM/dd").Replace("-", "/"),
                        文件类型 = "企业资质",
                        获取地址 = obj.attachmentInfoExtendVOList.FirstOrDefault(p => p.certificateType == "资质证书OCR扫描件")?.attachmentPath,
                        CA序列号 = 企业信息.CA序列号,
                        备注 = new Dictionary<string, string>()
                        {
                            ["单位标识"] = 企业信息.唯一标识,
                            ["是否牵头单位"] = ifFirst,
                            ["企业名称"] = obj.legalName,
                            ["法定代表人"] = obj.legalRepresent,
                            ["专业分工"] = "",
                            ["资质专业"] = qua.qualificationsMajor,
                            ["资质类别"] = qua.qualificationsCategory,
                            ["资质类型"] = qua.qualificationsType,
                            ["等级"] = qua.qualificationsGrade,
                            ["有效期止"] = obj.qualCertEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(obj.qualCertEndDate).ToString("yyyy/MM/dd").Replace("-", "/"),
                            ["文件后缀"] = obj.attachmentInfoExtendVOList.FirstOrDefault(p => p.certificateType == "资质证书OCR扫描件")?.suffix
                        }.SerializeObject()
                    });
                }

                // Built after the inner loop so that it carries the fully joined type and grade
                // strings. A certificate with no sub-entries still gets one QYK企业资质, with both
                // joined strings left as string.Empty.
                QYK企业资质 qyqyzz = new QYK企业资质
                {
                    资质证书编号 = obj.qualCertNo,
                    证书ID = obj.qualId,
                    法人ID = obj.enterpriseId,
                    社会统一信用代码 = obj.socialCreditCode,
                    法人代码 = obj.legalCode,
                    法人数据状态 = obj.enterpriseDataStatus,
                    发证日期 = obj.issueDate.IsNullOrEmpty() ? "" : DateTime.Parse(obj.issueDate).ToString("yyyy/MM/dd").Replace("-", "/"),
                    发证机关 = obj.issueUnit,
                    资质证书失效日期 =obj.qualCertEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(obj.qualCertEndDate).ToString("yyyy/MM/dd").Replace("-", "/"),
                    是否长期有效 = obj.validity,
                    资质证书类型 = qualType,
                    资质证书等级 = qualGrade,
                };
                // Added after that certificate's attachment entries, so 企业资质 keeps the certificate
                // order of objData.data.
                企业信息.企业资质.Add(qyqyzz);
                
            }
        }

        /// <summary>
        /// Builds the staff list for one entity from the person JSON and the person-qualification
        /// JSON. An empty string leaves a newly constructed result object in place of the parsed
        /// one, and its data is passed on unchanged. Failures are logged and rethrown in two steps,
        /// as in InitQYKQYInfo, and reach the caller as a plain Exception with a prefixed message.
        /// </summary>
        public G7BRIRALINCollection<QYK人员> InitQYKRYInfo(PelbeNo_BRIRALIN_PractitionersInfo briralinParObject, QYK企业 briralinData)
        {
            G7BRIRALINCollection<QYK人员> perList = new G7BRIRALINCollection<QYK人员>();
            try
            {
                Dictionary<string, string> EntErrorInfo = new Dictionary<string, string>();
                try
                {
                    //项目经理
                    BRIRALIN_PractitionersResult perInfoObj = new BRIRALIN_PractitionersResult();
                    BRIRALIN_PractitionersQuaResult perQuaInfoObj = new BRIRALIN_PractitionersQuaResult();
                    if(!string.IsNullOrEmpty(briralinParObject.EntreprisePersonInfo))
                    {
                        perInfoObj = JsonHelper.DeserializeObject<BRIRALIN_PractitionersResult>(briralinParObject.EntreprisePersonInfo);
                    }
                    if (!string.IsNullOrEmpty(briralinParObject.EntreprisePersonQuaInfo))
                    {
                        perQuaInfoObj = JsonHelper.DeserializeObject<BRIRALIN_PractitionersQuaResult>(briralinParObject.EntreprisePersonQuaInfo);
                    }
                    // briralinData must already be initialised, because staff copy its 唯一标识, 企业名称 and
                    // CA序列号.
                    perList = SetPersonInfo(perInfoObj.data, perQuaInfoObj.data, briralinData);
                    ServiceManager.LoggerFacade.Error($"初始化企业信息：A0基本信息同步成功");
                }
                catch (Exception)
                {
                    ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步失败");
                    throw;
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LoggerFacade.Error(ex.Message + "    " + ex.Source + "    " + ex.StackTrace + "   " + ex.TargetSite + "   " + ex.InnerException);
                throw new Exception("初始化企业信息失败：" + ex.Message);
            }
            return perList;
        }

        /// <summary>
        /// Creates one QYK人员 per practitioner with Parallel.ForEach. Completed people are added as
        /// their iterations finish, so perList does not keep the input order, and nothing may rely
        /// on position. ifFirst is computed once before the loop and shared read-only by all
        /// iterations.
        /// </summary>
        private static G7BRIRALINCollection<QYK人员> SetPersonInfo(List<BRIRALIN_PractitionersJson> practitionersList, List<BRIRALIN_PractitionersQuaJson> practitionersQuaList, QYK企业 briralinData)
        {
            G7BRIRALINCollection<QYK人员> perList = new G7BRIRALINCollection<QYK人员>();
            //是否联合体投标
            bool ldt = DModel.Current.ReadValue("是否联合体投标") == "是";
            联合体信息 ltSelectedItem = JsonHelper.DeserializeObject<联合体信息>(DModel.Current.ReadValue("投标牵头单位"));
            string ifFirst = ldt && ltSelectedItem.锁序列号 == briralinData.CA序列号 ? "true" : "false";
            // Each iteration has its own perItem and PerQuaList. practitionersQuaList is only
            // read. perList is the one shared object written to, which is why its Add takes a
            // lock.
            Parallel.ForEach(practitionersList, item =>
            {
                QYK人员 perItem = new QYK人员();
                perItem.企业ID = briralinData.唯一标识;
                perItem.人员ID = item.personId;
                perItem.姓名 = item.personName;
                // Birthday uses the literal format yyyy-MM-dd, with dashes, unlike the yyyy/MM/dd
                // used for the entity's dates.
                perItem.Birthday = item.birthdate.ToString("yyyy-MM-dd");
                perItem.年龄 = CalculateAge(item.birthdate).ToString();
                perItem.性别 = item.sex;
                perItem.身份证号 = item.idCard;
                perItem.企业名称 = briralinData.企业名称;
                perItem.学历 = item.personEdu;
                // Uses the same 单位标识 and 是否牵头单位 keys as the entity's attachments, and adds the
                // entity name under 投标人名称.
                perItem.项目管理人员备注 = new Dictionary<string, string>()
                {
                    ["单位标识"] = briralinData.唯一标识,
                    ["是否牵头单位"] = ifFirst,
                    ["投标人名称"] = briralinData.企业名称
                }.SerializeObject();
                //人员信息获取
                //人员证件获取
                //资质成绩获取
                G7BRIRALINCollection<QYK人员资质> PerQuaList = new G7BRIRALINCollection<QYK人员资质>();
                //获取人员业绩及业绩相关附件
                perItem.业绩情况 = SetpersonelMerits(item, ref PerQuaList);
                //获取人员证书及证书附件
                var perQualList = practitionersQuaList.FindAll(t => t.personId == item.personId);
                // Only qualification rows whose personId equals this practitioner's are passed on.
                // A practitioner with none still gets the attachments that SetQualification
                // collects from the person's own lists.
                perItem.资质情况 = SetQualification(item, perQualList, perItem, briralinData.CA序列号);
                // PerQuaList was filled by SetpersonelMerits, with one entry per performance
                // attachment. Appending it here puts those entries after all of the person's own
                // qualification entries in 资质情况.
                perItem.资质情况.AddRange(PerQuaList);
                lock (perList)
                {
                    perList.Add(perItem);
                }

            });
            // The returned collection holds one QYK人员 per practitioner that completed. If any
            // iteration throws, Parallel.ForEach raises an AggregateException and the method
            // returns nothing.
            return perList;
        }

        /// <summary>
        /// Counts whole years from birthDate to today. It takes the year difference and subtracts
        /// one when this year's birthday has not yet come. For example, someone born in June of
        /// year Y is 29 on the day before their June birthday in year Y+30, and 30 from that
        /// birthday on. For a 29 February birth, AddYears lands on 28 February in non-leap years,
        /// so the age rises on that day.
        /// </summary>
        public static int CalculateAge(System.DateTime birthDate)
        {
            DateTime now = DateTime.Today; // 使用DateTime.Today 获取当前日期，忽略了时分秒
            int age = now.Year - birthDate.Year;
            if (now < birthDate.AddYears(age))
                age--;
            return age;
        }

        /// <summary>
        /// Collects one person's qualification entries from two sources. The first is the person's
        /// qualification rows, each giving up to two entries (qualification and registration
        /// certificate). The second is the attachments in the person's title, education, insurance
        /// and safety lists. As a side effect, it appends every row's qualName to
        /// personObj.执业资格证书名称.
        /// </summary>
        private static G7BRIRALINCollection<QYK人员资质> SetQualification(BRIRALIN_PractitionersJson person, List<BRIRALIN_PractitionersQuaJson> practitionersQuaList, QYK人员 personObj, string CaNum)
        {
            //首先初始化一个 List<QYK人员资质>对象，用于存储 此单位下人员的证件信息
            List<QYK人员资质> personQua = new List<QYK人员资质>();
            //是否联合体投标
            bool ldt = DModel.Current.ReadValue("是否联合体投标") == "是";
            联合体信息 ltSelectedItem = JsonHelper.DeserializeObject<联合体信息>(DModel.Current.ReadValue("投标牵头单位"));
            // Compared with CaNum, the entity's CA序列号 passed in by SetPersonInfo. The result
            // therefore matches the ifFirst that SetPersonInfo computed for the same entity.
            string ifFirst = ldt && ltSelectedItem.锁序列号 == CaNum ? "true" : "false";

            #region 特殊证件
            // This loop runs sequentially, so entries from qualification rows come first in the
            // result, in row order.
            foreach (var item in practitionersQuaList) 
            {
                // Only the first attachment of each of the two types is used. A row with neither
                // type adds no entry, but its qualName is still appended below.
                var P_ZYQG = item.attachmentInfo.FirstOrDefault(t => t.certificateType == "执业人员资格OCR附件");
                var P_ZYRY = item.attachmentInfo.FirstOrDefault(t => t.certificateType == "执业人员资格注册证书OCR附件");
                
                // The qualification entry keeps the row's certEndDate and the type 执业资格. Its 备注
                // records 类别及等级 and 专业类别, using "--" when majorType is empty, and an explicit null
                // 证件号.
                if (P_ZYQG != null)
                {
                    P_ZYQG.certificateType = "执业人员资格OCR附件"; //执业人员资格附件
                    personQua.Add(GetQYK人员资质(item, person, P_ZYQG,item.certEndDate, "执业资格", new Dictionary<string, string>()
                    {
                        ["单位标识"] = personObj.企业ID,
                        ["是否牵头单位"] = ifFirst,
                        ["类别及等级"] = item.qualTypeDesc,
                        ["专业类别"] = item.majorType.IsNullOrEmpty() ? "--" : item.majorType,
                        ["姓名"] = personObj.姓名,
                        ["证件号"] = null
                    }.SerializeObject()));
                }

                // The registration entry passes null as certEndDate, so GetQYK人员资质 leaves 证书失效日期
                // null. Its 专业类别 comes from registerMajorType, again with "--" when that is empty,
                // and it also records 注册单位.
                if (P_ZYRY != null)//有注册证书
                {
                    P_ZYRY.certificateType = "执业人员资格注册证书OCR附件";
                    personQua.Add(GetQYK人员资质(item, person, P_ZYRY,null, "注册证书", new Dictionary<string, string>()
                    {
                        ["单位标识"] = personObj.企业ID,
                        ["是否牵头单位"] = ifFirst,
                        ["专业类别"] = item.registerMajorType.IsNullOrEmpty() ? "--" : item.registerMajorType,
                        ["注册单位"] = item.registerMajorUnit
                    }.SerializeObject()));
                }

                // Appended with a half-width ";" for every row, with or without attachments; for
                // example, names "A" then "B" give "A;B". personObj belongs to the current
                // SetPersonInfo iteration only, so this write does not need a lock.
                if (personObj.执业资格证书名称.IsNullOrEmpty()) personObj.执业资格证书名称 = item.qualName; else personObj.执业资格证书名称 = personObj.执业资格证书名称 + ";" + item.qualName;
            }
                #endregion

                #region 其他证件
                // These nested parallel loops each add to personQua under its lock, so their
                // entries follow the qualification-row entries in no fixed order. Each passes a
                // new, empty BRIRALIN_PractitionersQuaJson, so 资质等级, 资质专业 and 证书编号 come from that
                // empty row. 资质类型 and 备注 take GetQYK人员资质's defaults, null and "".
                Parallel.ForEach(person.titleInformation, titleInf =>
                {
                    Parallel.ForEach(titleInf.attachmentInfo, attInf =>
                    {
                        var quaItem = GetQYK人员资质(new BRIRALIN_PractitionersQuaJson(), person, attInf);
                        lock (personQua) personQua.Add(quaItem);
                    });
                });
                Parallel.ForEach(person.educationInformation, titleInf =>
                {
                    Parallel.ForEach(titleInf.attachmentInfo, attInf =>
                    {
                        var quaItem = GetQYK人员资质(new BRIRALIN_PractitionersQuaJson(), person, attInf);
                        lock (personQua) personQua.Add(quaItem);
                    });
                });
                // Only endowmentInsurance and safetyProduction pass an end date, insuredEndDate
                // and validEndDate, which GetQYK人员资质 reformats. Title, education and
                // socialInsurance entries get the default "" as 证书失效日期.
                Parallel.ForEach(person.endowmentInsurance, titleInf =>
                {
                    Parallel.ForEach(titleInf.attachmentInfo, attInf =>
                    {
                        var quaItem = GetQYK人员资质(new BRIRALIN_PractitionersQuaJson(), person, attInf,titleInf.insuredEndDate);
                        lock (personQua) personQua.Add(quaItem);
                    });
                });
                Parallel.ForEach(person.socialInsurance, titleInf =>
                {
                    Parallel.ForEach(titleInf.attachmentInfo, attInf =>
                    {
                        var quaItem = GetQYK人员资质(new BRIRALIN_PractitionersQuaJson(), person, attInf);
                        lock (personQua) personQua.Add(quaItem);
                    });
                });
                Parallel.ForEach(person.safetyProduction, titleInf =>
                {
                    Parallel.ForEach(titleInf.attachmentInfo, attInf =>
                    {
                        var quaItem = GetQYK人员资质(new BRIRALIN_PractitionersQuaJson(), person, attInf,titleInf.validEndDate);
                        lock (personQua) personQua.Add(quaItem);
                    });
                });
                #endregion

            // The list is copied into a G7BRIRALINCollection for the return. SetPersonInfo then
            // appends the merit entries to that collection.
            G7BRIRALINCollection<QYK人员资质> perQuaList = new G7BRIRALINCollection<QYK人员资质>();
            perQuaList.AddRange(personQua);
            return perQuaList;

        }
        /// <summary>
        /// Builds one QYK人员资质 from a qualification row, the person and one attachment. A non-empty
        /// certEndDate is parsed with Convert.ToDateTime and rewritten as yyyy-MM-dd, while null or
        /// "" is stored as passed; text that does not parse throws FormatException. 资格证书名称 is the
        /// attachment's certificateType, so the entry is named by attachment kind, and an empty
        /// majorType becomes "--".
        /// </summary>
        private static QYK人员资质 GetQYK人员资质(BRIRALIN_PractitionersQuaJson item, BRIRALIN_PractitionersJson person, AttachmentInfo P_qua,string certEndDate ="", string qualType=null ,string jsonStr="")
        {
            if (!string.IsNullOrEmpty(certEndDate))
                certEndDate = Convert.ToDateTime(certEndDate).ToString("yyyy-MM-dd");
            return new QYK人员资质
            {
                证书失效日期 = certEndDate,
                人员ID = person.personId,
                人员姓名 = person.personName,
                资格证书名称 = P_qua.certificateType,
                获取地址 = P_qua.attachmentPath,
                资质类型 = qualType, 
                资质等级 = item.qualTypeDesc,
                资质专业 = item.majorType.IsNullOrEmpty() ? "--" : item.majorType,
                证书编号 = item.certNo,
                备注 = jsonStr
            };
        }
        /// <summary>
        /// Makes a qualification entry for a performance attachment. 证书编号 holds the meritsId, and
        /// SetpersonelMerits stores the same meritsId as the 项目编号 of the matching QYK人员业绩. That
        /// shared value links the attachment to its performance row.
        /// </summary>
        private static QYK人员资质 GetBRIRALINPerQuaByMerits(string MeritsId, BRIRALIN_PractitionersJson person, AttachmentInfo P_qua,string qualType)
        {
            return
                     new QYK人员资质
                     {
                         人员ID = person.personId,
                         人员姓名 = person.personName,
                         资格证书名称 = P_qua.certificateType,
                         获取地址 = P_qua.attachmentPath,
                         资质类型 = qualType,
                         证书编号 = MeritsId,
                     };
        }
        /// <summary>
        /// Returns one QYK人员业绩 per performance record and, through list, adds one 人员业绩
        /// qualification entry per attachment. A record whose attachmentInfo is null or empty is
        /// still returned, but adds nothing to list.
        /// </summary>
        private static G7BRIRALINCollection<QYK人员业绩> SetpersonelMerits(BRIRALIN_PractitionersJson person, ref G7BRIRALINCollection<QYK人员资质> list)
        {
            List<QYK人员业绩> meritsList = new List<QYK人员业绩>();
            foreach (var merits in person.personelMeritsList)
            {
                // 工期 turns each date's dashes into "/" and joins the two with "-", so yyyy-MM-dd
                // and yyyy-MM-dd become yyyy/MM/dd-yyyy/MM/dd. Calling Replace on a null date
                // throws NullReferenceException. 发包人及联系电话 is "name,phone", and just "," when both
                // parts are null.
                var meritsItem = new QYK人员业绩
                {
                    项目编号 = merits.meritsId,
                    工期 = $"{merits.startWorkDate.Replace("-", "/")}-{merits.beCompletedDate.Replace("-", "/")}",
                    项目名称 = merits.projectName,
                    发包人及联系电话 = $"{merits.employerName ?? ""},{merits.employerPhone ?? ""}"
                };
                meritsList.Add(meritsItem);
                if (merits.attachmentInfo == null || !(merits.attachmentInfo.Count > 0)) continue;
                foreach (var perMer in merits.attachmentInfo)
                {
                    list.Add(GetBRIRALINPerQuaByMerits(merits.meritsId, person, perMer, "人员业绩"));
                }

            }
            G7BRIRALINCollection<QYK人员业绩> meritsResult = new G7BRIRALINCollection<QYK人员业绩>();
            meritsResult.AddRange(meritsList);
            return meritsResult;
        }

        /// <summary>
        /// Maps a JSON array of string dictionaries to one QYK正在施工项目和新承接项目情况 per dictionary, with
        /// "" for each missing key. ZJGCInfo is turned into text with ToString, so it must already
        /// be the JSON string. Any failure inside the try, including a null argument, is rethrown
        /// as an Exception whose message is prefixed and built by TypeExtension.Message.
        /// </summary>
        private G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> InitBRIRALIN_QYZJGC(object ZJGCInfo)
        {
            G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> zjgcList = new G7BRIRALINCollection<QYK正在施工项目和新承接项目情况>();
            try
            {
                var ZJGCDataList = ZJGCInfo.ToString().DeserializeObject<List<Dictionary<string, string>>>();
                foreach (var dic in ZJGCDataList)
                {
                    QYK正在施工项目和新承接项目情况 zjgcItem = new QYK正在施工项目和新承接项目情况();
                    zjgcItem.唯一标识 = dic.ContainsKey("ID") ? dic["ID"].ToSafeString() : "";
                    zjgcItem.项目名称 = dic.ContainsKey("CONTRACTNO") ? dic["CONTRACTNO"].ToSafeString() : "";
                    zjgcItem.合同编号 = dic.ContainsKey("CONTRACTNO") ? dic["CONTRACTNO"].ToSafeString() : "";
                    zjgcItem.发包人名称 = dic.ContainsKey("SENDERNAME") ? dic["SENDERNAME"].ToSafeString() : "";
                    zjgcItem.发包人地址 = dic.ContainsKey("SENDERADDRESS") ? dic["SENDERADDRESS"].ToSafeString() : "";
                    zjgcItem.发包人联系人及电话 = dic.ContainsKey("SENDERPHONE") ? dic["SENDERPHONE"].ToSafeString() : "";
                    zjgcItem.项目所在地 = dic.ContainsKey("PRJADDRESS") ? dic["PRJADDRESS"].ToSafeString() : "";
                    zjgcItem.项目负责人 = dic.ContainsKey("PRJMANAGER") ? dic["PRJMANAGER"].ToSafeString() : "";
                    zjgcItem.技术负责人 = dic.ContainsKey("TECHSUPEREMP") ? dic["TECHSUPEREMP"].ToSafeString() : "";
                    // The price stays text and the unit is the fixed 万元. A CONTRACTPRICE of "120"
                    // gives 中标价数字 "120" and 中标价 "120万元", while a missing price gives 中标价 "万元".
                    string cjprice = dic.ContainsKey("CONTRACTPRICE") ? dic["CONTRACTPRICE"].ToSafeString() : "";
                    zjgcItem.中标价数字 = cjprice;
                    zjgcItem.中标价单位 = "万元";
                    zjgcItem.中标价 = cjprice + "万元";
                    zjgcItem.合同金额 = cjprice;
                    zjgcItem.开工日期 = dic.ContainsKey("BEGINTIME") ? dic["BEGINTIME"].ToSafeString() : "";
                    zjgcItem.计划竣工日期 = dic.ContainsKey("FINISHTIME") ? dic["FINISHTIME"].ToSafeString() : "";
                    zjgcItem.工程状态 = dic.ContainsKey("PRJINTRODUCE") ? dic["PRJINTRODUCE"].ToSafeString() : "";
                    zjgcItem.承担的工作 = dic.ContainsKey("BEARJOB") ? dic["BEARJOB"].ToSafeString() : "";
                    zjgcItem.总监理工程师及电话 = dic.ContainsKey("MONITORPHONE") ? dic["MONITORPHONE"].ToSafeString() : "";
                    zjgcItem.工程质量 = dic.ContainsKey("QUAJUDGERESULT") ? dic["QUAJUDGERESULT"].ToSafeString() : "";


                    zjgcList.Add(zjgcItem);
                }
            }
            catch (Exception ex)
            {
                throw (new Exception("正在施工项目和新承接项目情况实例化对象失败：" + TypeExtension.Message(ex)));
            }
            return zjgcList;

        }
        /// <summary>
        /// Builds QYK人员 from a person array and attaches the qualification rows whose ID equals the
        /// person's 唯一标识, which is taken from RECID. An empty PersonsQuaInfo gives an empty
        /// qualification list, so every person then has no qualification rows added. Failures are
        /// rethrown with a prefixed message built from ex.Message.
        /// </summary>
        private G7BRIRALINCollection<QYK人员> InitBRIRALIN_QYRY(object QYRYInfo, string PersonsQuaInfo)
        {
            G7BRIRALINCollection<QYK人员> RYList = new G7BRIRALINCollection<QYK人员>();
            try
            {
                var RYDataList = QYRYInfo.ToString().DeserializeObject<List<Dictionary<string, string>>>();
                var PersonsQuaDataList = PersonsQuaInfo.IsNullOrEmpty() ? new List<Dictionary<string, string>>() : PersonsQuaInfo.ToString().DeserializeObject<List<Dictionary<string, string>>>();

                #region 人员信息
                foreach (var dic in RYDataList)
                {
                    QYK人员 RYItem = new QYK人员();
                    RYItem.唯一标识 = dic.ContainsKey("RECID") ? dic["RECID"].ToSafeString() : "";
                    RYItem.姓名 = dic.ContainsKey("NAME") ? dic["NAME"].ToSafeString() : "";
                    RYItem.年龄 = dic.ContainsKey("AGE") ? dic["AGE"].ToSafeString() : "";
                    RYItem.性别 = dic.ContainsKey("SEX") ? dic["SEX"].ToSafeString() : "";
                    RYItem.身份证号 = dic.ContainsKey("IDCARDNO") ? dic["IDCARDNO"].ToSafeString() : "";
                    RYItem.职称 = dic.ContainsKey("CNEMPFUNCTION") ? dic["CNEMPFUNCTION"].ToSafeString() : "";
                    RYItem.职务 = dic.ContainsKey("CNPOSITIONID") ? dic["CNPOSITIONID"].ToSafeString() : "";
                    RYItem.职务年限 = dic.ContainsKey("CAREER") ? dic["CAREER"].ToSafeString() : "";
                    RYItem.毕业学校 = dic.ContainsKey("SCHOOL") ? dic["SCHOOL"].ToSafeString() : "";
                    RYItem.学历 = dic.ContainsKey("CNLEARNING") ? dic["CNLEARNING"].ToSafeString() : "";
                    RYItem.所学专业 = dic.ContainsKey("SPECIALITY") ? dic["SPECIALITY"].ToSafeString() : "";
                    RYItem.毕业年限 = dic.ContainsKey("GRADUCATIONTIME") ? dic["GRADUCATIONTIME"].ToSafeString() : "";
                    RYItem.项目管理人员养老保险 = dic.ContainsKey("SOCIALSECURITYNO") ? dic["SOCIALSECURITYNO"].ToSafeString() : "";
                    // Stamped with the current DateTime ticks, so each person's lastupdt reflects
                    // when it was built.
                    RYItem.lastupdt = DateTime.Now.Ticks;
                    #region 资质成绩

                    // The filter reads p["ID"] through the indexer, so a qualification dictionary
                    // without an ID key throws KeyNotFoundException, which the catch wraps. Each
                    // person re-scans the whole qualification list, so the cost grows with people
                    // times rows.
                    foreach (var QuaDic in PersonsQuaDataList.Where(p => p["ID"] == RYItem.唯一标识))
                    {
                        QYK人员资质 QuaItem = new QYK人员资质();
                        QuaItem.是否选中 = true;
                        QuaItem.人员姓名 = QuaDic.ContainsKey("NAME") ? QuaDic["NAME"].ToSafeString() : "";
                        QuaItem.证书编号 = QuaDic.ContainsKey("CARDID") ? QuaDic["CARDID"].ToSafeString() : "";
                        QuaItem.资质专业 = QuaDic.ContainsKey("PROFESSIONALNAME") ? QuaDic["PROFESSIONALNAME"].ToSafeString() : "";
                        QuaItem.发证机关 = "";
                        QuaItem.注册证书号 = "";
                        QuaItem.资质等级 = QuaDic.ContainsKey("APTITUDEDES") ? QuaDic["APTITUDEDES"].ToSafeString() : "";
                        QuaItem.资质类型 = QuaDic.ContainsKey("APTITUDENAME") ? QuaDic["APTITUDENAME"].ToSafeString() : "";
                        QuaItem.是否选中 = new g7bool(true);
                        // A row is kept only if at least one of the six fields is non-empty, and
                        // concatenating them tests all six at once: six empty strings give "" and
                        // the row is dropped. lastupdt_ZZQK is stamped for every matched row, kept
                        // or dropped.
                        if (!string.IsNullOrEmpty(QuaItem.证书编号 + QuaItem.资质专业 + QuaItem.发证机关 + QuaItem.注册证书号 + QuaItem.资质等级 + QuaItem.资质类型))
                            RYItem.资质情况.Add(QuaItem);
                        RYItem.lastupdt_ZZQK = DateTime.Now.Ticks;
                    }

                    #endregion
                    RYList.Add(RYItem);
                }

                #endregion
            }
            catch (Exception ex)
            {
                throw (new Exception("企业人员实例化对象失败：" + ex.Message));
            }
            return RYList;

        }
        /// <summary>
        /// Replaces RY.业绩情况 with rows parsed from json. There is no try/catch here, so
        /// deserialisation and lookup errors reach the caller unwrapped. RY's earlier performance
        /// rows are discarded even when json yields none.
        /// </summary>
        public void InitBRIRALIN_RYYJ(QYK人员 RY, string json)
        {

            RY.业绩情况 = new G7BRIRALINCollection<QYK人员业绩>();

            var items = json.DeserializeObject<List<Dictionary<string, string>>>();

            foreach (var dic in items)
            {
                QYK人员业绩 yjItem = new QYK人员业绩();
                yjItem.是否选中 = true;
                yjItem.唯一标识 = dic.ContainsKey("ID") ? dic["ID"].ToSafeString() : "";
                yjItem.承担职务 = dic.ContainsKey("DUTY") ? dic["DUTY"].ToSafeString() : "";
                yjItem.项目名称 = dic.ContainsKey("PRJNAME") ? dic["PRJNAME"].ToSafeString() : "";
                yjItem.发包人及联系电话 = dic.ContainsKey("TEL") ? dic["TEL"].ToSafeString() : "";
                string yjqzsj = dic.ContainsKey("BEGINTIME") ? dic["BEGINTIME"].ToSafeString() : "";
                // BEGINTIME holds a range split on '~': "a~b" gives 开工日期 "a" and 交工日期 "b", while
                // "a" alone leaves 交工日期 "". String.Split returns at least one element, so 开工日期 is
                // set even when BEGINTIME is missing. Parts after the second are ignored, but 起止日期
                // keeps the raw string.
                string[] yjqzArry = yjqzsj.Split('~');
                if (yjqzArry.Count() > 0) yjItem.开工日期 = yjqzArry[0]; else yjItem.开工日期 = "";
                if (yjqzArry.Count() > 1) yjItem.交工日期 = yjqzArry[1]; else yjItem.交工日期 = "";
                yjItem.起止日期 = yjqzsj;
                // The same all-fields-empty filter as the qualification builders applies, here
                // over the six performance fields.
                if (!string.IsNullOrEmpty(yjItem.承担职务 + yjItem.项目名称 + yjItem.发包人及联系电话 + yjItem.开工日期 + yjItem.交工日期 + yjItem.起止日期))
                    RY.业绩情况.Add(yjItem);
            }
            // Stamped once after the loop, including when json produced no rows.
            RY.lastupdt_YJQK = DateTime.Now.Ticks;
        }
        /// <summary>
        /// Replaces RY.资质情况 with rows parsed from json using the CERTIFICATENO, SEPCIALITY,
        /// SENDUNIT and REGISTNO keys. Rows whose six fields are all empty are dropped, and
        /// lastupdt_ZZQK is stamped once at the end. There is no try/catch, so errors reach the
        /// caller unwrapped.
        /// </summary>
        public void InitBRIRALIN_RYZZ(QYK人员 RY, string json)
        {
            RY.资质情况 = new G7BRIRALINCollection<QYK人员资质>();

            var items = json.DeserializeObject<List<Dictionary<string, string>>>();

            foreach (var dic in items)
            {
                QYK人员资质 QualItem = new QYK人员资质();
                QualItem.是否选中 = true;
                QualItem.人员姓名 = dic.ContainsKey("NAME") ? dic["NAME"].ToSafeString() : "";
                QualItem.证书编号 = dic.ContainsKey("CERTIFICATENO") ? dic["CERTIFICATENO"].ToSafeString() : "";
                QualItem.资质专业 = dic.ContainsKey("SEPCIALITY") ? dic["SEPCIALITY"].ToSafeString() : "";
                QualItem.发证机关 = dic.ContainsKey("SENDUNIT") ? dic["SENDUNIT"].ToSafeString() : "";
                QualItem.注册证书号 = dic.ContainsKey("REGISTNO") ? dic["REGISTNO"].ToSafeString() : "";
                QualItem.资质等级 = dic.ContainsKey("QUARANDNAME") ? dic["QUARANDNAME"].ToSafeString() : "";
                QualItem.资质类型 = dic.ContainsKey("QUATYPENAME") ? dic["QUATYPENAME"].ToSafeString() : "";
                QualItem.是否选中 = new g7bool(true);
                if (!string.IsNullOrEmpty(QualItem.证书编号 + QualItem.资质专业 + QualItem.发证机关 + QualItem.注册证书号 + QualItem.资质等级 + QualItem.资质类型))
                    RY.资质情况.Add(QualItem);
            }
            RY.lastupdt_ZZQK = DateTime.Now.Ticks;
        }
        /// <summary>
        /// This is the same as InitBRIRALIN_RYZZ but with this source's column names. 发证机关 and 注册证书号 are
        /// always "".
        /// </summary>
        public void InitBRIRALIN_RYZZ_BS(QYK人员 RY, string json)
        {
            RY.资质情况 = new G7BRIRALINCollection<QYK人员资质>();

            foreach (var dic in json.DeserializeObject<List<Dictionary<string, string>>>())
            {
                QYK人员资质 QualItem = new QYK人员资质();
                QualItem.是否选中 = true;
                QualItem.人员姓名 = dic.ContainsKey("NAME") ? dic["NAME"].ToSafeString() : "";
                QualItem.证书编号 = dic.ContainsKey("CARDID") ? dic["CARDID"].ToSafeString() : "";
                QualItem.资质专业 = dic.ContainsKey("PROFESSIONALNAME") ? dic["PROFESSIONALNAME"].ToSafeString() : "";
                QualItem.发证机关 = "";
                QualItem.注册证书号 = "";
                QualItem.资质等级 = dic.ContainsKey("APTITUDEDES") ? dic["APTITUDEDES"].ToSafeString() : "";
                QualItem.资质类型 = dic.ContainsKey("APTITUDENAME") ? dic["APTITUDENAME"].ToSafeString() : "";
                QualItem.是否选中 = new g7bool(true);
                if (!string.IsNullOrEmpty(QualItem.证书编号 + QualItem.资质专业 + QualItem.发证机关 + QualItem.注册证书号 + QualItem.资质等级 + QualItem.资质类型))
                    RY.资质情况.Add(QualItem);
            }
            RY.lastupdt_ZZQK = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Maps financial rows and returns them sorted by 年份, descending. The sort runs on the
        /// stored strings when the new collection is built from the query. Four-digit years
        /// therefore come newest first, and a row missing CURRENTYEAR (年份 "") sorts after them.
        /// QYID is not read by the mapping.
        /// </summary>
        private G7BRIRALINCollection<QYK企业财务状况> InitBRIRALIN_CWZK(object CWZKInfo, string QYID)
        {
            G7BRIRALINCollection<QYK企业财务状况> CWZKList = new G7BRIRALINCollection<QYK企业财务状况>();
            try
            {
                var CWZKDataList = CWZKInfo.ToString().DeserializeObject<List<Dictionary<string, string>>>();
                foreach (var dic in CWZKDataList)
                {
                    QYK企业财务状况 CWItem = new QYK企业财务状况();
                    CWItem.年份 = dic.ContainsKey("CURRENTYEAR") ? dic["CURRENTYEAR"].ToSafeString() : "";
                    CWItem.注册资金 = dic.ContainsKey("REGISTERFUND") ? dic["REGISTERFUND"].ToSafeString() : "";
                    CWItem.净资产 = dic.ContainsKey("PURITYFUND") ? dic["PURITYFUND"].ToSafeString() : "";
                    CWItem.总资产 = dic.ContainsKey("FUNDSUM") ? dic["FUNDSUM"].ToSafeString() : "";
                    CWItem.固定资产 = dic.ContainsKey("FIXEDFUND") ? dic["FIXEDFUND"].ToSafeString() : "";
                    CWItem.流动资产 = dic.ContainsKey("FLOWFUND") ? dic["FLOWFUND"].ToSafeString() : "";
                    CWItem.流动负债 = dic.ContainsKey("FLOWENGAGESUM") ? dic["FLOWENGAGESUM"].ToSafeString() : "";
                    CWItem.负债合计 = dic.ContainsKey("ENGAGESUM") ? dic["ENGAGESUM"].ToSafeString() : "";
                    CWItem.营业收入 = dic.ContainsKey("INCOMESUM") ? dic["INCOMESUM"].ToSafeString() : "";
                    CWItem.净利润 = dic.ContainsKey("PURITYBEHALF") ? dic["PURITYBEHALF"].ToSafeString() : "";
                    CWZKList.Add(CWItem);
                }
            }
            catch (Exception ex)
            {
                throw (new Exception("企业财务状况实例化对象失败：" + TypeExtension.Message(ex)));
            }
            return new G7BRIRALINCollection<QYK企业财务状况>(from p in CWZKList orderby p.年份 descending select p);

        }
        /// <summary>
        /// Same shape as InitBRIRALIN_QYZJGC, mapping to QYK企业业绩. 中标金额及单位 likewise appends the
        /// fixed 万元, and 竣工日期 takes FINISHTIME. Errors here are wrapped with ex.Message instead of
        /// TypeExtension.Message.
        /// </summary>
        private G7BRIRALINCollection<QYK企业业绩> InitBRIRALIN_YJYQ(object YJYQInfo)
        {
            G7BRIRALINCollection<QYK企业业绩> YJYQList = new G7BRIRALINCollection<QYK企业业绩>();
            try
            {
                var YJYQDataList = YJYQInfo.ToString().DeserializeObject<List<Dictionary<string, string>>>();
                foreach (var dic in YJYQDataList)
                {
                    QYK企业业绩 YJYQItem = new QYK企业业绩();
                    YJYQItem.唯一标识 = dic.ContainsKey("ID") ? dic["ID"].ToSafeString() : "";
                    YJYQItem.项目名称 = dic.ContainsKey("CONTRACTNO") ? dic["CONTRACTNO"].ToSafeString() : "";
                    YJYQItem.合同编号 = dic.ContainsKey("CONTRACTNO") ? dic["CONTRACTNO"].ToSafeString() : "";
                    YJYQItem.发包人名称 = dic.ContainsKey("SENDERNAME") ? dic["SENDERNAME"].ToSafeString() : "";
                    YJYQItem.发包人地址 = dic.ContainsKey("SENDERADDRESS") ? dic["SENDERADDRESS"].ToSafeString() : "";
                    YJYQItem.发包人电话 = dic.ContainsKey("SENDERPHONE") ? dic["SENDERPHONE"].ToSafeString() : "";
                    YJYQItem.项目所在地 = dic.ContainsKey("PRJADDRESS") ? dic["PRJADDRESS"].ToSafeString() : "";
                    YJYQItem.项目负责人 = dic.ContainsKey("PRJMANAGER") ? dic["PRJMANAGER"].ToSafeString() : "";
                    YJYQItem.技术负责人 = dic.ContainsKey("TECHSUPEREMP") ? dic["TECHSUPEREMP"].ToSafeString() : "";
                    string cjprice = dic.ContainsKey("CONTRACTPRICE") ? dic["CONTRACTPRICE"].ToSafeString() : "";
                    YJYQItem.中标金额 = cjprice;
                    YJYQItem.中标单位 = "万元";
                    YJYQItem.中标金额及单位 = cjprice + "万元";
                    YJYQItem.合同金额 = cjprice;
                    YJYQItem.开工日期 = dic.ContainsKey("BEGINTIME") ? dic["BEGINTIME"].ToSafeString() : "";
                    YJYQItem.竣工日期 = dic.ContainsKey("FINISHTIME") ? dic["FINISHTIME"].ToSafeString() : "";
                    YJYQItem.工程状态 = dic.ContainsKey("PRJINTRODUCE") ? dic["PRJINTRODUCE"].ToSafeString() : "";
                    YJYQItem.承担工作 = dic.ContainsKey("BEARJOB") ? dic["BEARJOB"].ToSafeString() : "";
                    YJYQItem.总监理工程师及电话 = dic.ContainsKey("MONITORPHONE") ? dic["MONITORPHONE"].ToSafeString() : "";
                    YJYQItem.工程质量 = dic.ContainsKey("QUAJUDGERESULT") ? dic["QUAJUDGERESULT"].ToSafeString() : "";
                    YJYQList.Add(YJYQItem);
                }
            }
            catch (Exception ex)
            {
                throw (new Exception("企业业绩实例化对象失败：" + ex.Message));
            }
            return YJYQList;

        }
        /// <summary>
        /// Maps certificate rows. ID becomes 唯一标识, RECID becomes 序号, and the file fields come from
        /// ATTTYPE, FILENAME and NEWFILENAME, with "" for any missing key. Errors are rethrown with
        /// a prefixed message.
        /// </summary>
        private G7BRIRALINCollection<QYK各类证书> InitBRIRALIN_QYGLZS(object QYGLZSInfo)
        {
            G7BRIRALINCollection<QYK各类证书> ZSList = new G7BRIRALINCollection<QYK各类证书>();
            try
            {
                var ZSDataList = QYGLZSInfo.ToString().DeserializeObject<List<Dictionary<string, string>>>();
                foreach (var dic in ZSDataList)
                {
                    QYK各类证书 ZSItem = new QYK各类证书();
                    ZSItem.唯一标识 = dic.ContainsKey("ID") ? dic["ID"].ToSafeString() : "";
                    ZSItem.序号 = dic.ContainsKey("RECID") ? dic["RECID"].ToSafeString() : "";
                    ZSItem.文件类型 = dic.ContainsKey("ATTTYPE") ? dic["ATTTYPE"].ToSafeString() : "";
                    ZSItem.证书名称 = dic.ContainsKey("FILENAME") ? dic["FILENAME"].ToSafeString() : "";
                    ZSItem.服务器文件名 = dic.ContainsKey("NEWFILENAME") ? dic["NEWFILENAME"].ToSafeString() : "";
                    ZSList.Add(ZSItem);
                }
            }
            catch (Exception ex)
            {
                throw (new Exception("企业各类证书实例化对象失败：" + ex.Message));
            }
            return ZSList;
        }

        /// <summary>
        /// Follows the same flow and error wrapping as InitQYKQYInfo, but from one JSON document.
        /// Here SetCADataInfo sets 企业名称 itself from legalName, so 企业库标题 ends up as the legal name
        /// whenever briralinCAData is non-empty.
        /// </summary>
        public QYK企业 InitQYKQYInfoByCA(string briralinCAData, string CANO)
        {
            QYK企业 briralinData = new QYK企业();
            briralinData.CA序列号 = CANO;
            try
            {
                Dictionary<string, string> EntErrorInfo = new Dictionary<string, string>();
                try
                {
                    //基本信息
                    if(!string.IsNullOrEmpty(briralinCAData))
                        SetCADataInfo(briralinCAData, briralinData);
         
                    briralinData.企业库标题 = briralinData.企业名称;
                    ServiceManager.LoggerFacade.Error($"初始化企业信息：A0基本信息同步成功");
                }
                catch (Exception)
                {
                    ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步失败");
                    throw;
                }

            }
            catch (Exception ex)
            {
                ServiceManager.LoggerFacade.Error(ex.Message + "    " + ex.Source + "    " + ex.StackTrace + "   " + ex.TargetSite + "   " + ex.InnerException);
                throw new Exception("初始化企业信息失败：" + ex.Message);
            }
            return briralinData;
        }
        /// <summary>
        /// Fills the record from a BRIRALINData_CA document. Its entrepriseBaseInfo supplies the
        /// scalar fields and the three required attachment entries, and its entrepriseQualInfo
        /// supplies the qualifications, combining the work of SetCorpInfo and SetCorpQuaInfo.
        /// Unlike those methods, every attachment entry here also sets 企业名称. The 企业名称 and 法定代表人 in
        /// a qualification's 备注 come from the base info, not from the qualification row.
        /// </summary>
        private static void SetCADataInfo(string jsonStr, QYK企业 企业信息)
        {
            var obj= JsonHelper.DeserializeObject<BRIRALINData_CA>(jsonStr);
           
            #region 联合体
            //是否联合体投标
            bool ldt = DModel.Current.ReadValue("是否联合体投标") == "是";
            // Computed once and reused by every entry below, including the qualification loop,
            // instead of being re-read for each certificate.
            联合体信息 ltSelectedItem = JsonHelper.DeserializeObject<联合体信息>(DModel.Current.ReadValue("投标牵头单位"));
            string ifFirst = ldt && ltSelectedItem.锁序列号 == 企业信息.CA序列号 ? "true" : "false";
            #endregion

            //企业关键信息索引
            //企业基本信息
            企业信息.法人ID = obj.entrepriseBaseInfo.legalPersonId;
            企业信息.法人名称 = obj.entrepriseBaseInfo.legalName;
            企业信息.法定代表人身份证号 = obj.entrepriseBaseInfo.legalPersonCardNum;
            企业信息.省份 = obj.entrepriseBaseInfo.registerProvince;
            企业信息.所属城市 = obj.entrepriseBaseInfo.registerCity;
            企业信息.企业库法定代表人姓名 = obj.entrepriseBaseInfo.legalRepresent;
            企业信息.法定代表人姓名 = obj.entrepriseBaseInfo.legalRepresent;
            // Set here from legalName, so in this path the entity name does not depend on
            // certificate data.
            企业信息.企业名称 = obj.entrepriseBaseInfo.legalName;
            企业信息.基本账户开户银行 = obj.entrepriseBaseInfo.basicBank;
            企业信息.基本账户银行账号 = obj.entrepriseBaseInfo.basicAccountNo;
            企业信息.基本账户户名 = obj.entrepriseBaseInfo.basicAccountName;
            企业信息.联系人 = obj.entrepriseBaseInfo.legalContact;
            企业信息.联系电话 = obj.entrepriseBaseInfo.legalContactPhone;
            企业信息.电子邮件 = obj.entrepriseBaseInfo.legalEmail;

            企业信息.资信等级 = obj.entrepriseBaseInfo.creditRate;
            企业信息.成立日期 = obj.entrepriseBaseInfo.establishmentDate;
            企业信息.安全生产许可证有效期至 = obj.entrepriseBaseInfo.safetyPermitEndDate.IsNullOrEmpty()?"":DateTime.Parse(obj.entrepriseBaseInfo.safetyPermitEndDate).ToString("yyyy/MM/dd").Replace("-", "/");
            企业信息.统一社会信用代码 = obj.entrepriseBaseInfo.socialCreditCode;
            企业信息.营业执照号码 = obj.entrepriseBaseInfo.socialCreditCode;
            企业信息.营业执照起始日期 = obj.entrepriseBaseInfo.licenseStartDate.IsNullOrEmpty() ? "" : DateTime.Parse(obj.entrepriseBaseInfo.licenseStartDate).ToString("yyyy/MM/dd").Replace("-", "/");
            // Same long-term rule as SetCorpInfo: a validity of "1" fixes the far-future end date,
            // and any other value, null included, uses licenseEndDate.
            if ("1".Equals(obj.entrepriseBaseInfo.validity)) //长期
                企业信息.营业执照失效日期 = "2124/12/31";
            else
                企业信息.营业执照失效日期 = obj.entrepriseBaseInfo.licenseEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(obj.entrepriseBaseInfo.licenseEndDate).ToString("yyyy/MM/dd").Replace("-", "/");


            #region 必备材料
            // These three required entries mirror SetCorpInfo's. They are added even when no
            // attachment of the type exists, which leaves 获取地址 and 文件后缀 null.
            企业信息.智能评材料列表.Add(new QYK附件 //营业执照
            {
                CA序列号 = 企业信息.CA序列号,
                是否选中 = true,
                材料名称 = "营业执照",
                有效期 = "",
                文件类型 = "营业执照",
                企业名称 = obj.entrepriseBaseInfo.legalName,
                获取地址 = obj.entrepriseBaseInfo.attachmentInfo.FirstOrDefault(p => p.certificateType == "营业执照附件")?.attachmentPath,
                备注 = new Dictionary<string, string>()
                {
                    ["单位标识"] = 企业信息.唯一标识,
                    ["是否牵头单位"] = ifFirst,
                    ["企业名称"] = obj.entrepriseBaseInfo.legalName,
                    ["法定代表人"] = obj.entrepriseBaseInfo.legalRepresent,
                    ["有效期止"] = 企业信息.营业执照失效日期,
                    ["社会统一信用代码"] = obj.entrepriseBaseInfo.socialCreditCode,
                    ["文件后缀"] = obj.entrepriseBaseInfo.attachmentInfo.FirstOrDefault(p => p.certificateType == "营业执照附件")?.suffix
                }.SerializeObject()
            });
            企业信息.智能评材料列表.Add(new QYK附件 //安全生产许可证
            {
                CA序列号 = 企业信息.CA序列号,
                是否选中 = true,
                材料名称 = "安全生产许可证",
                企业名称 = obj.entrepriseBaseInfo.legalName,
                有效期 = obj.entrepriseBaseInfo.safetyPermitEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(obj.entrepriseBaseInfo.safetyPermitEndDate).ToString("yyyy/MM/dd").Replace("-", "/"),
                文件类型 = "安全生产许可证",
                获取地址 = obj.entrepriseBaseInfo.attachmentInfo.FirstOrDefault(p => p.certificateType == "法人基本信息-安全生产许可证OCR附件")?.attachmentPath,
                备注 = new Dictionary<string, string>()
                {
                    ["单位标识"] = 企业信息.唯一标识,
                    ["是否牵头单位"] = ifFirst,
                    ["企业名称"] = obj.entrepriseBaseInfo.legalName,
                    ["有效期止"] = obj.entrepriseBaseInfo.safetyPermitEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(obj.entrepriseBaseInfo.safetyPermitEndDate).ToString("yyyy/MM/dd").Replace("-", "/"),
                    ["文件后缀"] = obj.entrepriseBaseInfo.attachmentInfo.FirstOrDefault(p => p.certificateType == "法人基本信息-安全生产许可证OCR附件")?.suffix
                }.SerializeObject()
            });
            企业信息.智能评材料列表.Add(new QYK附件  //基本账户开户许可证
            {
                CA序列号 = 企业信息.CA序列号,
                是否选中 = true,
                材料名称 = "基本账户开户许可证",
                有效期 = "",
                企业名称 = obj.entrepriseBaseInfo.legalName,
                文件类型 = "基本账户开户许可证",
                获取地址 = obj.entrepriseBaseInfo.attachmentInfo.FirstOrDefault(p => p.certificateType == "法人基本信息-对公账号附件")?.attachmentPath,
                备注 = new Dictionary<string, string>()
                {
                    ["单位标识"] = 企业信息.唯一标识,
                    ["是否牵头单位"] = ifFirst,
                    ["基本账号开户许可证企业名称"] = obj.entrepriseBaseInfo.legalName,
                    ["法定代表人"] = obj.entrepriseBaseInfo.legalRepresent,
                    ["文件后缀"] = obj.entrepriseBaseInfo.attachmentInfo.FirstOrDefault(p => p.certificateType == "法人基本信息-对公账号附件")?.suffix
                }.SerializeObject()
            });
            #endregion

            #region 企业资质
            // Each qualification certificate yields one attachment entry per sub-entry, then one
            // QYK企业资质 with the joined type and grade strings. The join follows the same "；" rule
            // and the same empty-value cases as in SetCorpQuaInfo.
            foreach (var obj_qua in obj.entrepriseQualInfo)
            {
                string qualType = string.Empty;
                string qualGrade = string.Empty;

                foreach (EntrepriseQualSubInfo qua in obj_qua.entrepriseQualSubInfo)
                {
                    if (!string.IsNullOrEmpty(qualType))
                    {
                        qualType = qualType + "；" + qua.qualificationsType;
                    }
                    else
                    {
                        qualType = qua.qualificationsType;
                    }
                    if (!string.IsNullOrEmpty(qualGrade))
                    {
                        qualGrade = qualGrade + "；" + qua.qualificationsGrade;
                    }
                    else
                    {
                        qualGrade = qua.qualificationsGrade;
                    }
                    企业信息.智能评材料列表.Add(new QYK附件
                    {
                        材料编码 = obj_qua.qualCertNo,
                        企业名称 = obj.entrepriseBaseInfo.legalName,
                        材料名称 = qua.qualName,
                        有效期 = obj_qua.qualCertEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(obj_qua.qualCertEndDate).ToString("yyyy/MM/dd").Replace("-", "/"),
                        文件类型 = "企业资质",
                        获取地址 = obj_qua.attachmentInfo.FirstOrDefault(p => p.certificateType == "资质证书OCR扫描件")?.attachmentPath,
                        CA序列号 = 企业信息.CA序列号,
                        备注 = new Dictionary<string, string>()
                        {
                            ["单位标识"] = 企业信息.唯一标识,
                            ["是否牵头单位"] = ifFirst,
                            ["企业名称"] = obj.entrepriseBaseInfo.legalName,
                            ["法定代表人"] = obj.entrepriseBaseInfo.legalRepresent,
                            ["专业分工"] = "",
                            ["资质专业"] = qua.qualificationsMajor,
                            ["资质类别"] = qua.qualificationsCategory,
                            ["资质类型"] = qua.qualificationsType,
                            ["等级"] = qua.qualificationsGrade,
                            ["有效期止"] = obj_qua.qualCertEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(obj_qua.qualCertEndDate).ToString("yyyy/MM/dd").Replace("-", "/"),
                            ["文件后缀"] = obj_qua.attachmentInfo.FirstOrDefault(p => p.certificateType == "资质证书OCR扫描件")?.suffix
                        }.SerializeObject()
                    });
                }

                // Built after the sub-entry loop so it carries the complete joined strings. A
                // certificate without sub-entries still gets one, with empty type and grade.
                QYK企业资质 qyqyzz = new QYK企业资质 //企业资质
                {
                    资质证书编号 = obj_qua.qualCertNo,
                    证书ID = obj_qua.qualId,
                    法人ID = obj_qua.enterpriseId,
                    社会统一信用代码 = obj_qua.socialCreditCode,
                    法人代码 = obj_qua.legalCode,
                    法人数据状态 = obj_qua.enterpriseDataStatus,
                    发证日期 = obj_qua.issueDate.IsNullOrEmpty() ? "" : DateTime.Parse(obj_qua.issueDate).ToString("yyyy/MM/dd").Replace("-", "/"),
                    发证机关 = obj_qua.issueUnit,
                    资质证书失效日期 = obj_qua.qualCertEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(obj_qua.qualCertEndDate).ToString("yyyy/MM/dd").Replace("-", "/"),
                    是否长期有效 = obj_qua.validity,
                    资质证书类型 = qualType,
                    资质证书等级 = qualGrade,
                };
                企业信息.企业资质.Add(qyqyzz);

            }

            #endregion
        }

        #endregion
    }
}
