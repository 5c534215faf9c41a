/*
 * Builds the bidder's company library object (QYK企业) from JSON text, and carries earlier selection
 * state into a freshly built copy. InitQYKQYInfo is the entry point for the basic company data. It
 * runs three private setters in a fixed order, each reading one JSON field of PelbeNo_BRIRALINInfo
 * and appending to the same QYK企业 instance. The InitBRIRALIN_* methods read arrays of string
 * dictionaries keyed by upper-case column names and return typed collections or refill one
 * person's lists. MergeBRIRALINItem walks a source and a destination company section by section
 * and pairs nested items by 唯一标识.
 */
using TORVIVO.Bidder.PelbeNo;
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORVIVO.Bidder.TalneVan
{
    /// <summary>
    /// Builds the company library object (QYK企业) from qualification-review JSON and merges earlier
    /// user selections into a freshly built copy. Requires a non-null BRIRALINConfig, because
    /// GetValidateCode reads its SN.
    /// </summary>
    public class PelbeNo_BRIRALINUtilHelper
    {
        public string _SysDate { get; set; }

        public ComnBidderV5.BRIRALINConfig _BRIRALINConfig { get; set; }

        public string DanWeiGuid { get; set; }

        public string Node_DanWeiType { get; set; }

        public PelbeNo_BRIRALINUtilHelper(ComnBidderV5.BRIRALINConfig briralinConfig)
        {
            _BRIRALINConfig = briralinConfig;
        }

        /// <summary>
        /// Hashes a string that wraps OrgData and the configured SN in fixed markers, so the result
        /// depends only on OrgData and _BRIRALINConfig.SN. A null config throws
        /// NullReferenceException here.
        /// </summary>
        public string GetValidateCode(string OrgData, string sn)
        {
            var str = $"##{OrgData}##00**{_BRIRALINConfig.SN}**";
            return MD5Helper.GetMD5FromString(str, null);
        }

        /// <summary>
        /// Merges the selection state list by list between the two companies, then returns destBRIRALIN.
        /// Top-level lists are merged first. Nested lists, such as certificates, track records or
        /// attachments, are merged only when destBRIRALIN holds an item with the same 唯一标识. If several
        /// dest items share that id, only the first one is used. Items with no match keep their
        /// nested lists as they are.
        /// </summary>
        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {
            // Each section merges its own top-level list first. The loop after it then looks up
            // each source item in the destination list of the same section.
            sourceBRIRALIN.企业资质.MergeBRIRALIN_SelectedItem<QYK企业资质>(destBRIRALIN.企业资质);

            sourceBRIRALIN.项目负责人.MergeBRIRALIN_SelectedItem<QYK人员>(destBRIRALIN.项目负责人);
            foreach (var sorceItem in sourceBRIRALIN.项目负责人)
            {
                // Items are paired only by 唯一标识. An item whose id is empty pairs with the first
                // destination item that also has an empty id.
                var destItem = destBRIRALIN.项目负责人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem<QYK附件>(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem<QYK人员业绩>(destItem.业绩情况);
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem<QYK人员资质>(destItem.资质情况);
                }
            }

            sourceBRIRALIN.项目管理人员.MergeBRIRALIN_SelectedItem<QYK人员>(destBRIRALIN.项目管理人员);
            foreach (var sorceItem in sourceBRIRALIN.项目管理人员)
            {
                var destItem = destBRIRALIN.项目管理人员.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem<QYK附件>(destItem.基本证件);
                }
            }

            sourceBRIRALIN.项目主要人员.MergeBRIRALIN_SelectedItem<QYK人员>(destBRIRALIN.项目主要人员);
            foreach (var sorceItem in sourceBRIRALIN.项目主要人员)
            {
                var destItem = destBRIRALIN.项目主要人员.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem<QYK附件>(destItem.基本证件);
                }
            }

            sourceBRIRALIN.企业经营资质.MergeBRIRALIN_SelectedItem<QYK企业经营资质>(destBRIRALIN.企业经营资质);
            foreach (var sorceItem in sourceBRIRALIN.企业经营资质)
            {
                var destItem = destBRIRALIN.企业经营资质.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件列表.MergeBRIRALIN_SelectedItem<QYK附件>(destItem.附件列表);
                }
            }

            sourceBRIRALIN.正在施工项目和新承接项目情况.MergeBRIRALIN_SelectedItem<QYK正在施工项目和新承接项目情况>(destBRIRALIN.正在施工项目和新承接项目情况);
            foreach (var sorceItem in sourceBRIRALIN.正在施工项目和新承接项目情况)
            {
                var destItem = destBRIRALIN.正在施工项目和新承接项目情况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem<QYK附件>(destItem.附件);
                }
            }

            sourceBRIRALIN.企业业绩.MergeBRIRALIN_SelectedItem<QYK企业业绩>(destBRIRALIN.企业业绩);
            foreach (var sorceItem in sourceBRIRALIN.企业业绩)
            {
                var destItem = destBRIRALIN.企业业绩.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem<QYK附件>(destItem.附件);
                }
            }

            sourceBRIRALIN.财务状况.MergeBRIRALIN_SelectedItem<QYK企业财务状况>(destBRIRALIN.财务状况);
            foreach (var sorceItem in sourceBRIRALIN.财务状况)
            {
                var destItem = destBRIRALIN.财务状况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem<QYK附件>(destItem.附件);
                }
            }

            // 企业信誉 and 诉讼仲裁 get only the top-level merge, because their item types have no nested
            // list handled here.
            sourceBRIRALIN.企业信誉.MergeBRIRALIN_SelectedItem<QYK企业信誉>(destBRIRALIN.企业信誉);

            sourceBRIRALIN.诉讼仲裁.MergeBRIRALIN_SelectedItem<QYK企业诉讼仲裁>(destBRIRALIN.诉讼仲裁);

            // This merge uses 各类证书列表, while SetCorpInfo and SetCorpCredInfo fill the 各类证书 and
            // 智能评材料列表 lists.
            sourceBRIRALIN.各类证书列表.MergeBRIRALIN_SelectedItem<QYK各类证书>(destBRIRALIN.各类证书列表);
            foreach (var sorceItem in sourceBRIRALIN.各类证书列表)
            {
                var destItem = destBRIRALIN.各类证书列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem<QYK附件>(destItem.附件);
                }
            }


            // The return value is the destination instance. Callers must use it rather than
            // sourceBRIRALIN.
            return destBRIRALIN;
        }

        #region InitBRIRALIN

        /// <summary>
        /// Only the base company data is filled here: title, legal-entity fields, a name,
        /// attachment materials, certificates and qualifications. Any failure is logged twice and
        /// rethrown as a plain Exception whose message carries the original message, with no inner
        /// exception attached.
        /// </summary>
        public QYK企业 InitQYKQYInfo(PelbeNo_BRIRALINInfo briralinObject)
        {
            var qYK企业 = new QYK企业();
            try
            {
                Dictionary<string, string> extendedInfo = new Dictionary<string, string>();
                try
                {
                    // The title starts as the bidder from the current data model. In debug mode it
                    // is replaced by 企业名称 later.
                    qYK企业.企业库标题 = DataModel<DModel>.Current.投标人;
                    var cqInfo = JsonHelper.DeserializeObject<CorpQuaInfo>(briralinObject.CorpQuaInfo);
                    // The order matters. SetCorpCredInfo sets 企业名称, and the debug branch below
                    // reads it, so that branch must run after all three setters.
                    SetCorpInfo(briralinObject.CorpInfo, qYK企业);
                    SetCorpCredInfo(briralinObject.CorpCredInfo, qYK企业);
                    SetCorpQuaInfo(briralinObject.CorpQuaInfo, qYK企业);
                    if (ServiceManager.IsDebug) qYK企业.企业库标题 = qYK企业.企业名称;
                    ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步成功");
                }
                catch (Exception)
                {
                    // Logs the step failure, then rethrows unchanged so the outer catch can log
                    // the full exception details and wrap the message.
                    ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步失败");
                    throw;
                }
            }
            catch (Exception err)
            {
                // Logs message, source, stack trace, target site and inner exception as one line
                // before wrapping.
                ServiceManager.LoggerFacade.Error(err.Message + "    " + err.Source + "    " + err.StackTrace + "   " + err.TargetSite + "   " + err.InnerException);
                throw new Exception("初始化企业信息失败：" + err.Message);
            }
            return qYK企业;
        }

        #region 当前登录企业
        /// <summary>
        /// Copies the legal-entity JSON onto the company and appends three attachment materials,
        /// all preselected. Any date that is not empty must parse with DateTime.Parse, or a
        /// FormatException reaches InitQYKQYInfo.
        /// </summary>
        private static void SetCorpInfo(string jsonStr, QYK企业 企业信息)
        {
            var cInfo = JsonHelper.DeserializeObject<CorpInfo>(jsonStr);
            企业信息.法人名称 = cInfo.legalName;
            企业信息.法定代表人身份证号 = cInfo.legalCode;
            企业信息.省份 = cInfo.registerProvince;
            企业信息.所属城市 = cInfo.registerCity;

            企业信息.企业库法定代表人姓名 = cInfo.legalRepresent;
            企业信息.法定代表人姓名 = cInfo.legalRepresent;
            企业信息.基本账户开户银行 = cInfo.basicBank;
            企业信息.基本账户银行账号 = cInfo.basicAccountNo;
            企业信息.基本账户户名 = cInfo.basicAccountName;
            企业信息.联系人 = cInfo.legalContact;
            企业信息.联系电话 = cInfo.legalContactPhone;
            企业信息.电子邮件 = cInfo.legalEmail;
            企业信息.资信等级 = cInfo.creditRate;
            企业信息.成立日期 = cInfo.establishmentDate;
            企业信息.安全生产许可证有效期至 = cInfo.safetyPermitEndDate;
            // Both the credit code field and the licence number field take socialCreditCode.
            企业信息.统一社会信用代码 = cInfo.socialCreditCode;
            企业信息.营业执照号码 = cInfo.socialCreditCode;

            // Dates are normalised to yyyy/MM/dd. An empty or null source gives "" instead of
            // parsing.
            企业信息.营业执照起始日期 = cInfo.licenseStartDate.IsNullOrEmpty() ? "" : DateTime.Parse(cInfo.licenseStartDate).ToString("yyyy/MM/dd");
            // When validity is "1", a fixed far-future expiry is written and licenseEndDate is
            // ignored.
            if ("1".Equals(cInfo.validity))//长期有效
                企业信息.营业执照失效日期 = "2124/12/31";
            else
                企业信息.营业执照失效日期 = cInfo.licenseEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(cInfo.licenseEndDate).ToString("yyyy/MM/dd");

            //附件
            企业信息.智能评材料列表.Add(new QYK附件()
            {
                是否选中 = new g7bool(true),
                材料名称 = "营业执照",
                有效期 = "",
                文件类型 = "营业执照",
                获取地址 = cInfo.attachmentInfoExtendVOList.Where(p => p.certificateType == "营业执照附件")?.FirstOrDefault()?.attachmentPath,
                备注 = JsonHelper.SerializeObject(new Dictionary<string, string>() { { "企业名称", cInfo.legalName }, { "法定代表人", cInfo.legalRepresent }, { "有效期止", 企业信息.营业执照失效日期 }, { "社会统一信用代码", cInfo.socialCreditCode }, { "文件后缀", cInfo.attachmentInfoExtendVOList.Where(p => p.certificateType == "营业执照附件")?.FirstOrDefault()?.suffix } })
            });
            // The safety permit's 有效期 and its 有效期止 remark are formatted the same way from
            // safetyPermitEndDate, so both match.
            企业信息.智能评材料列表.Add(new QYK附件()
            {
                是否选中 = new g7bool(true),
                材料名称 = "安全生产许可证",
                有效期 = cInfo.safetyPermitEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(cInfo.safetyPermitEndDate).ToString("yyyy/MM/dd"),
                文件类型 = "安全生产许可证",
                获取地址 = cInfo.attachmentInfoExtendVOList.Where(p => p.certificateType == "法人基本信息-安全生产许可证OCR附件")?.FirstOrDefault()?.attachmentPath,
                备注 = JsonHelper.SerializeObject(new Dictionary<string, string>() { { "企业名称", cInfo.legalName }, { "有效期止", cInfo.safetyPermitEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(cInfo.safetyPermitEndDate).ToString("yyyy/MM/dd") }, { "文件后缀", cInfo.attachmentInfoExtendVOList.Where(p => p.certificateType == "法人基本信息-安全生产许可证OCR附件")?.FirstOrDefault()?.suffix } })
            });
            // Each attachment lookup takes the first entry with the given certificateType. With no
            // match, the path and suffix become null; a null attachmentInfoExtendVOList makes
            // Where throw.
            企业信息.智能评材料列表.Add(new QYK附件()
            {
                是否选中 = new g7bool(true),
                材料名称 = "基本账户开户许可证",
                有效期 = "",
                文件类型 = "基本账户开户许可证",
                获取地址 = cInfo.attachmentInfoExtendVOList.Where(p => p.certificateType == "法人基本信息-对公账号附件")?.FirstOrDefault()?.attachmentPath,
                备注 = JsonHelper.SerializeObject(new Dictionary<string, string>() { { "基本账号开户许可证企业名称", cInfo.legalName }, { "法定代表人", cInfo.legalRepresent }, { "文件后缀", cInfo.attachmentInfoExtendVOList.Where(p => p.certificateType == "法人基本信息-对公账号附件")?.FirstOrDefault()?.suffix } })
            });
        }
        /// <summary>
        /// Sets 企业名称 from the credential records and adds one certificate per record. A null
        /// deserialisation result throws inside Where, which InitQYKQYInfo wraps.
        /// </summary>
        private static void SetCorpCredInfo(string jsonStr, QYK企业 企业信息)
        {
            var cInfo = JsonHelper.DeserializeObject<List<CorpCredInfo>>(jsonStr);
            // Picks, among records with a non-empty personName, the one with the largest
            // validityEndDate. With no such record, the name becomes "".
            var cci = cInfo.Where(t => !string.IsNullOrEmpty(t.personName)).OrderByDescending(t => t.validityEndDate).FirstOrDefault();
            企业信息.企业名称 = cci != null ? cci.personName : "";

            foreach (var item in cInfo)
            {
                // One certificate is added per record, including records skipped by the name
                // filter. Every certificate gets cci's validityStartDate as 审核通过时间, and its other
                // fields are blank.
                var qYK各类证书 = new QYK各类证书()
                {
                    序号 = "",
                    证书名称 = "",
                    所在单位 = "",
                    审核通过时间 = cci?.validityStartDate,
                    备注 = "",
                    文件类型 = "",
                    服务器文件名 = ""
                };
                企业信息.各类证书.Add(qYK各类证书);
            }
        }
        #endregion
        #region 企业资质
        /// <summary>
        /// For each qualification certificate, the loop adds one material per sub-entry, then one
        /// 企业资质 row whose type and grade texts join all sub-entries.
        /// </summary>
        private static void SetCorpQuaInfo(string jsonStr, QYK企业 企业信息)
        {
            var cqInfo = JsonHelper.DeserializeObject<CorpQuaInfo>(jsonStr);
            foreach (var item in cqInfo.data)
            {
                string qualificationsType = string.Empty;
                string qualificationsGrade = string.Empty;
                // The texts are joined with a full-width semicolon. Sub-entries with types A and B
                // give "A；B". If the text built so far is still empty, the next value replaces it
                // without a separator.
                foreach (var itemy in item.entrepriseQualSubInfo)
                {
                    if (!string.IsNullOrEmpty(qualificationsType))
                    {
                        qualificationsType = qualificationsType + "；" + itemy.qualificationsType;
                    }
                    else
                    {
                        qualificationsType = itemy.qualificationsType;
                    }

                    if (!string.IsNullOrEmpty(qualificationsGrade))
                    {
                        qualificationsGrade = qualificationsGrade + "；" + itemy.qualificationsGrade;
                    }
                    else
                    {
                        qualificationsGrade = itemy.qualificationsGrade;
                    }
                    // Every material of one certificate shares its qualCertNo, end date and
                    // attachment path. Only the name and the type, category and grade in the
                    // remark vary per sub-entry.
                    企业信息.智能评材料列表.Add(new QYK附件()
                    {
                        材料编码 = item.qualCertNo,//（缩略图id）
                        材料名称 = itemy.qualName,//（缩略图label）
                        有效期 = item.qualCertEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(item.qualCertEndDate).ToString("yyyy/MM/dd"),
                        文件类型 = "企业资质",
                        获取地址 = item.attachmentInfoExtendVOList.Where(p => p.certificateType == "资质证书OCR扫描件")?.FirstOrDefault()?.attachmentPath,
                        备注 = JsonHelper.SerializeObject(new Dictionary<string, string>() { { "企业名称", item.legalName }, { "法定代表人", item.legalRepresent }, { "专业分工", "" }, { "资质专业", itemy.qualificationsMajor }, { "资质类别", itemy.qualificationsCategory }, { "资质类型", itemy.qualificationsType }, { "等级", itemy.qualificationsGrade }, { "有效期止", item.qualCertEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(item.qualCertEndDate).ToString("yyyy/MM/dd") }, { "文件后缀", item.attachmentInfoExtendVOList.Where(p => p.certificateType == "资质证书OCR扫描件")?.FirstOrDefault()?.suffix } })
                    });
                }
                // A certificate with no sub-entries still gets a row, with empty type and grade.
                var 企业资质 = new QYK企业资质
                {
                    资质证书编号 = item.qualCertNo,
                    证书ID = item.qualId,
                    法人ID = item.enterpriseId,
                    社会统一信用代码 = item.socialCreditCode,
                    法人代码 = item.legalCode,
                    法人数据状态 = item.enterpriseDataStatus,
                    发证日期 = item.issueDate.IsNullOrEmpty() ? "" : DateTime.Parse(item.issueDate).ToString("yyyy/MM/dd"),//（2资质证书发放日期）;
                    发证机关 = item.issueUnit,
                    资质证书失效日期 = item.qualCertEndDate.IsNullOrEmpty() ? "" : DateTime.Parse(item.qualCertEndDate).ToString("yyyy/MM/dd"),//（3失效日期）;
                    是否长期有效 = item.validity,//（4有效性0:false/1:true）;
                    资质证书类型 = qualificationsType,
                    资质证书等级 = qualificationsGrade
                };
                企业信息.企业资质.Add(企业资质);
            }

        }
        #endregion
        #endregion

        #region GA8.2.4版代码
        /// <summary>
        /// Maps each row of the project JSON to a project record. ZJGCInfo.ToString() must give a
        /// JSON array of string maps. A null argument or bad JSON is rethrown with a
        /// section-specific prefix.
        /// </summary>
        private G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> InitBRIRALIN_QYZJGC(object ZJGCInfo)
        {
            var briralinList = new G7BRIRALINCollection<QYK正在施工项目和新承接项目情况>();
            try
            {
                var jobject = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(ZJGCInfo.ToString());
                foreach (var item in jobject)
                {
                    // Missing keys give "". The same price text fills the number, the contract
                    // amount and the text with its unit, so "120" gives 中标价 "120万元" and an empty
                    // price gives "万元".
                    var contractPrice = item.ContainsKey("CONTRACTPRICE") ? item["CONTRACTPRICE"].ToSafeString() : "";
                    QYK正在施工项目和新承接项目情况 qyk项目 = new QYK正在施工项目和新承接项目情况
                    {
                        唯一标识 = item.ContainsKey("ID") ? item["ID"].ToSafeString() : "",
                        项目名称 = item.ContainsKey("CONTRACTNO") ? item["CONTRACTNO"].ToSafeString() : "",
                        合同编号 = item.ContainsKey("CONTRACTNO") ? item["CONTRACTNO"].ToSafeString() : "",
                        发包人名称 = item.ContainsKey("SENDERNAME") ? item["SENDERNAME"].ToSafeString() : "",
                        发包人地址 = item.ContainsKey("SENDERADDRESS") ? item["SENDERADDRESS"].ToSafeString() : "",
                        发包人联系人及电话 = item.ContainsKey("SENDERPHONE") ? item["SENDERPHONE"].ToSafeString() : "",
                        项目所在地 = item.ContainsKey("PRJADDRESS") ? item["PRJADDRESS"].ToSafeString() : "",
                        项目负责人 = item.ContainsKey("PRJMANAGER") ? item["PRJMANAGER"].ToSafeString() : "",
                        技术负责人 = item.ContainsKey("TECHSUPEREMP") ? item["TECHSUPEREMP"].ToSafeString() : "",
                        中标价数字 = contractPrice,
                        中标价单位 = "万元",
                        中标价 = contractPrice + "万元",
                        合同金额 = contractPrice,
                        开工日期 = item.ContainsKey("BEGINTIME") ? item["BEGINTIME"].ToSafeString() : "",
                        计划竣工日期 = item.ContainsKey("FINISHTIME") ? item["FINISHTIME"].ToSafeString() : "",
                        工程状态 = item.ContainsKey("PRJINTRODUCE") ? item["PRJINTRODUCE"].ToSafeString() : "",
                        承担的工作 = item.ContainsKey("BEARJOB") ? item["BEARJOB"].ToSafeString() : "",
                        总监理工程师及电话 = item.ContainsKey("MONITORPHONE") ? item["MONITORPHONE"].ToSafeString() : "",
                        工程质量 = item.ContainsKey("QUAJUDGERESULT") ? item["QUAJUDGERESULT"].ToSafeString() : ""
                    };
                    briralinList.Add(qyk项目);

                }
            }
            catch (Exception err)
            {
                throw new Exception("正在施工项目和新承接项目情况实例化对象失败：" + TypeExtension.Message(err));
            }
            return briralinList;
        }

        /// <summary>
        /// Builds staff records from QYRYInfo and attaches the qualification rows whose ID equals
        /// the person's RECID. An empty or null PersonsQuaInfo means no qualifications.
        /// </summary>
        private G7BRIRALINCollection<QYK人员> InitBRIRALIN_QYRY(object QYRYInfo, string PersonsQuaInfo)
        {
            var briralinList = new G7BRIRALINCollection<QYK人员>();
            try
            {
                var jobject = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(QYRYInfo.ToString());

                //企业人员资质
                var jobject_RYZZ = string.IsNullOrEmpty(PersonsQuaInfo) ? new List<Dictionary<string, string>>() : JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(PersonsQuaInfo);
                foreach (var item in jobject)
                {
                    QYK人员 RYItem = new QYK人员();
                    // RECID becomes 唯一标识, which is both the merge key and the join key for the
                    // qualification rows below.
                    RYItem.唯一标识 = item.ContainsKey("RECID") ? item["RECID"].ToSafeString() : "";
                    RYItem.姓名 = item.ContainsKey("NAME") ? item["NAME"].ToSafeString() : "";
                    RYItem.年龄 = item.ContainsKey("AGE") ? item["AGE"].ToSafeString() : "";
                    RYItem.性别 = item.ContainsKey("SEX") ? item["SEX"].ToSafeString() : "";
                    RYItem.身份证号 = item.ContainsKey("IDCARDNO") ? item["IDCARDNO"].ToSafeString() : "";
                    RYItem.职称 = item.ContainsKey("CNEMPFUNCTION") ? item["CNEMPFUNCTION"].ToSafeString() : "";
                    RYItem.职务 = item.ContainsKey("CNPOSITIONID") ? item["CNPOSITIONID"].ToSafeString() : "";
                    RYItem.职务年限 = item.ContainsKey("CAREER") ? item["CAREER"].ToSafeString() : "";
                    RYItem.毕业学校 = item.ContainsKey("SCHOOL") ? item["SCHOOL"].ToSafeString() : "";
                    RYItem.学历 = item.ContainsKey("CNLEARNING") ? item["CNLEARNING"].ToSafeString() : "";
                    RYItem.所学专业 = item.ContainsKey("SPECIALITY") ? item["SPECIALITY"].ToSafeString() : "";
                    RYItem.毕业年限 = item.ContainsKey("GRADUCATIONTIME") ? item["GRADUCATIONTIME"].ToSafeString() : "";
                    RYItem.项目管理人员养老保险 = item.ContainsKey("SOCIALSECURITYNO") ? item["SOCIALSECURITYNO"].ToSafeString() : "";
                    RYItem.lastupdt = DateTime.Now.Ticks;
                    // Indexing p["ID"] directly means a qualification row without an ID key throws
                    // KeyNotFoundException. The catch then reports that as a staff failure.
                    foreach (var Ryzz in jobject_RYZZ.Where(p => p["ID"] == RYItem.唯一标识))
                    {
                        var zz = new QYK人员资质 //企业人员资质
                        {
                            人员姓名 = Ryzz.ContainsKey("NAME") ? Ryzz["NAME"].ToSafeString() : "",
                            证书编号 = Ryzz.ContainsKey("CARDID") ? Ryzz["CARDID"].ToSafeString() : "",
                            资质专业 = Ryzz.ContainsKey("PROFESSIONALNAME") ? Ryzz["PROFESSIONALNAME"].ToSafeString() : "",
                            发证机关 = "",
                            注册证书号 = "",
                            资质等级 = Ryzz.ContainsKey("APTITUDEDES") ? Ryzz["APTITUDEDES"].ToSafeString() : "",
                            资质类型 = Ryzz.ContainsKey("APTITUDENAME") ? Ryzz["APTITUDENAME"].ToSafeString() : "",
                            是否选中 = true
                        };
                        // A row is kept only if one of its certificate fields is non-empty. 人员姓名
                        // is not part of the check, so a row holding only a name is dropped.
                        if (!string.IsNullOrEmpty(zz.证书编号 + zz.资质专业 + zz.发证机关 + zz.注册证书号 + zz.资质等级 + zz.资质类型))
                            RYItem.资质情况.Add(zz);
                        // The timestamp is set for every matched row, including rows dropped by
                        // the check above.
                        RYItem.lastupdt_ZZQK = DateTime.Now.Ticks;
                    }
                    briralinList.Add(RYItem);
                }
            }
            catch (Exception err)
            {
                throw new Exception("企业人员实例化对象失败：" + err.Message);
            }
            return briralinList;
        }
        /// <summary>
        /// Replaces the person's whole 业绩情况 list with rows from json, so earlier entries are
        /// discarded. There is no catch here, so parse errors reach the caller.
        /// </summary>
        public void InitBRIRALIN_RYYJ(QYK人员 RY, string json)
        {
            RY.业绩情况 = new G7BRIRALINCollection<QYK人员业绩>();
            var jobject = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(json);

            foreach (var item in jobject)
            {
                QYK人员业绩 item_gla = new QYK人员业绩();
                item_gla.是否选中 = true;
                item_gla.唯一标识 = item.ContainsKey("ID") ? item["ID"].ToSafeString() : "";
                item_gla.承担职务 = item.ContainsKey("DUTY") ? item["DUTY"].ToSafeString() : "";
                item_gla.项目名称 = item.ContainsKey("PRJNAME") ? item["PRJNAME"].ToSafeString() : "";
                item_gla.发包人及联系电话 = item.ContainsKey("TEL") ? item["TEL"].ToSafeString() : "";
                var beginTime = item.ContainsKey("BEGINTIME") ? item["BEGINTIME"].ToSafeString() : "";
                // The value is split on '~'. "A~B" gives start A and end B, "A" gives an empty
                // end, and "" gives two empty parts. Split always returns at least one element.
                var dates = beginTime.Split('~');
                item_gla.开工日期 = dates.Count() > 0 ? dates[0] : "";
                item_gla.交工日期 = dates.Count() > 1 ? dates[1] : "";
                item_gla.起止日期 = beginTime;
                // A row is added only when some field is non-empty. 唯一标识 is not checked.
                if (!string.IsNullOrEmpty(item_gla.承担职务 + item_gla.项目名称 + item_gla.发包人及联系电话 + item_gla.开工日期 + item_gla.交工日期 + item_gla.起止日期))
                    RY.业绩情况.Add(item_gla);
            }
            RY.lastupdt_YJQK = DateTime.Now.Ticks;
        }
        /// <summary>
        /// Replaces 资质情况 with rows read through the key set CERTIFICATENO, SEPCIALITY, SENDUNIT,
        /// REGISTNO and others. 发证机关 and 注册证书号 are filled here, unlike in InitBRIRALIN_RYZZ_BS.
        /// </summary>
        public void InitBRIRALIN_RYZZ(QYK人员 RY, string json)
        {
            RY.资质情况 = new G7BRIRALINCollection<QYK人员资质>();
            var jobject = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(json);
            foreach (var Ryzz in jobject)
            {
                var RYItem = new QYK人员资质 //企业人员资质
                {
                    人员姓名 = Ryzz.ContainsKey("NAME") ? Ryzz["NAME"].ToSafeString() : "",
                    证书编号 = Ryzz.ContainsKey("CERTIFICATENO") ? Ryzz["CERTIFICATENO"].ToSafeString() : "",
                    资质专业 = Ryzz.ContainsKey("SEPCIALITY") ? Ryzz["SEPCIALITY"].ToSafeString() : "",
                    发证机关 = Ryzz.ContainsKey("SENDUNIT") ? Ryzz["SENDUNIT"].ToSafeString() : "",
                    注册证书号 = Ryzz.ContainsKey("REGISTNO") ? Ryzz["REGISTNO"].ToSafeString() : "",
                    资质等级 = Ryzz.ContainsKey("QUARANDNAME") ? Ryzz["QUARANDNAME"].ToSafeString() : "",
                    资质类型 = Ryzz.ContainsKey("QUATYPENAME") ? Ryzz["QUATYPENAME"].ToSafeString() : "",
                    是否选中 = true
                };
                // The same non-empty test as in InitBRIRALIN_QYRY: a row holding only a name is
                // skipped.
                if (!string.IsNullOrEmpty(RYItem.证书编号 + RYItem.资质专业 + RYItem.发证机关 + RYItem.注册证书号 + RYItem.资质等级 + RYItem.资质类型))
                RY.资质情况.Add(RYItem);
            }
            RY.lastupdt_ZZQK = DateTime.Now.Ticks;
        }
        /// <summary>
        /// Uses the same keys as the nested qualification rows in InitBRIRALIN_QYRY.
        /// </summary>
        public void InitBRIRALIN_RYZZ_BS(QYK人员 RY, string json)
        {
            // Like InitBRIRALIN_RYZZ, it discards the existing list first, and the update time is
            // stamped even when json holds no rows.
            RY.资质情况 = new G7BRIRALINCollection<QYK人员资质>();
            var jobject = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(json);
            foreach (var Ryzz in jobject)
            {
                var RYItem = new QYK人员资质 //企业人员资质
                {
                    人员姓名 = Ryzz.ContainsKey("NAME") ? Ryzz["NAME"].ToSafeString() : "",
                    证书编号 = Ryzz.ContainsKey("CARDID") ? Ryzz["CARDID"].ToSafeString() : "",
                    资质专业 = Ryzz.ContainsKey("PROFESSIONALNAME") ? Ryzz["PROFESSIONALNAME"].ToSafeString() : "",
                    发证机关 = "",
                    注册证书号 = "",
                    资质等级 = Ryzz.ContainsKey("APTITUDEDES") ? Ryzz["APTITUDEDES"].ToSafeString() : "",
                    资质类型 = Ryzz.ContainsKey("APTITUDENAME") ? Ryzz["APTITUDENAME"].ToSafeString() : "",
                    是否选中 = true
                };
                if (!string.IsNullOrEmpty(RYItem.证书编号 + RYItem.资质专业 + RYItem.发证机关 + RYItem.注册证书号 + RYItem.资质等级 + RYItem.资质类型))
                    RY.资质情况.Add(RYItem);
            }
            RY.lastupdt_ZZQK = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Maps yearly financial rows, with every value kept as text and missing keys as "".
        /// </summary>
        private G7BRIRALINCollection<QYK企业财务状况> InitBRIRALIN_CWZK(object CWZKInfo, string QYID)
        {
            var briralinList = new G7BRIRALINCollection<QYK企业财务状况>();
            try
            {
                var jobject = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(CWZKInfo.ToString());
                foreach (var item in jobject)
                {
                    QYK企业财务状况 cwzk = new QYK企业财务状况();
                    cwzk.年份 = item.ContainsKey("CURRENTYEAR") ? item["CURRENTYEAR"].ToSafeString() : "";
                    cwzk.注册资金 = item.ContainsKey("REGISTERFUND") ? item["REGISTERFUND"].ToSafeString() : "";
                    cwzk.净资产 = item.ContainsKey("PURITYFUND") ? item["PURITYFUND"].ToSafeString() : "";
                    cwzk.总资产 = item.ContainsKey("FUNDSUM") ? item["FUNDSUM"].ToSafeString() : "";
                    cwzk.固定资产 = item.ContainsKey("FIXEDFUND") ? item["FIXEDFUND"].ToSafeString() : "";
                    cwzk.流动资产 = item.ContainsKey("FLOWFUND") ? item["FLOWFUND"].ToSafeString() : "";
                    cwzk.流动负债 = item.ContainsKey("FLOWENGAGESUM") ? item["FLOWENGAGESUM"].ToSafeString() : "";
                    cwzk.负债合计 = item.ContainsKey("ENGAGESUM") ? item["ENGAGESUM"].ToSafeString() : "";
                    cwzk.营业收入 = item.ContainsKey("INCOMESUM") ? item["INCOMESUM"].ToSafeString() : "";
                    cwzk.净利润 = item.ContainsKey("PURITYBEHALF") ? item["PURITYBEHALF"].ToSafeString() : "";
                    briralinList.Add(cwzk);
                }
            }
            catch (Exception err)
            {
                throw new Exception("企业财务状况实例化对象失败：" + TypeExtension.Message(err));
            }
            //列表插入时按时间排序
            var newList = new G7BRIRALINCollection<QYK企业财务状况>(briralinList.OrderByDescending(p => p.年份));
            return newList;
        }

        /// <summary>
        /// The field mapping matches InitBRIRALIN_QYZJGC. The project name again comes from CONTRACTNO,
        /// and the price is again taken to be in 万元.
        /// </summary>
        private G7BRIRALINCollection<QYK企业业绩> InitBRIRALIN_YJYQ(object YJYQInfo)
        {
            var briralinList = new G7BRIRALINCollection<QYK企业业绩>();
            try
            {
                // Any failure, including a null YJYQInfo, is rethrown with the 企业业绩 prefix and
                // only err.Message.
                var jobject = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(YJYQInfo.ToString());
                foreach (var item in jobject)
                {
                    QYK企业业绩 yjyq = new QYK企业业绩();
                    yjyq.唯一标识 = item.ContainsKey("ID") ? item["ID"].ToSafeString() : "";
                    yjyq.项目名称 = item.ContainsKey("CONTRACTNO") ? item["CONTRACTNO"].ToSafeString() : "";
                    yjyq.合同编号 = item.ContainsKey("CONTRACTNO") ? item["CONTRACTNO"].ToSafeString() : "";
                    yjyq.发包人名称 = item.ContainsKey("SENDERNAME") ? item["SENDERNAME"].ToSafeString() : "";
                    yjyq.发包人地址 = item.ContainsKey("SENDERADDRESS") ? item["SENDERADDRESS"].ToSafeString() : "";
                    yjyq.发包人电话 = item.ContainsKey("SENDERPHONE") ? item["SENDERPHONE"].ToSafeString() : "";
                    yjyq.项目所在地 = item.ContainsKey("PRJADDRESS") ? item["PRJADDRESS"].ToSafeString() : "";
                    yjyq.项目负责人 = item.ContainsKey("PRJMANAGER") ? item["PRJMANAGER"].ToSafeString() : "";
                    yjyq.技术负责人 = item.ContainsKey("TECHSUPEREMP") ? item["TECHSUPEREMP"].ToSafeString() : "";
                    // "120" gives 中标金额 "120" and 中标金额及单位 "120万元". An empty price gives just "万元".
                    var contractPrice = item.ContainsKey("CONTRACTPRICE") ? item["CONTRACTPRICE"].ToSafeString() : "";
                    yjyq.中标金额 = contractPrice;
                    yjyq.中标单位 = "万元";
                    yjyq.中标金额及单位 = contractPrice + "万元";
                    yjyq.合同金额 = contractPrice;
                    yjyq.开工日期 = item.ContainsKey("BEGINTIME") ? item["BEGINTIME"].ToSafeString() : "";
                    yjyq.竣工日期 = item.ContainsKey("FINISHTIME") ? item["FINISHTIME"].ToSafeString() : "";
                    yjyq.工程状态 = item.ContainsKey("PRJINTRODUCE") ? item["PRJINTRODUCE"].ToSafeString() : "";
                    yjyq.承担工作 = item.ContainsKey("BEARJOB") ? item["BEARJOB"].ToSafeString() : "";
                    yjyq.总监理工程师及电话 = item.ContainsKey("MONITORPHONE") ? item["MONITORPHONE"].ToSafeString() : "";
                    yjyq.工程质量 = item.ContainsKey("QUAJUDGERESULT") ? item["QUAJUDGERESULT"].ToSafeString() : "";
                    briralinList.Add(yjyq);
                }
            }
            catch (Exception err)
            {
                throw new Exception("企业业绩实例化对象失败：" + err.Message);
            }
            return briralinList;
        }

        /// <summary>
        /// RECID goes to the sequence number and ID goes to 唯一标识, the key MergeBRIRALINItem matches on.
        /// </summary>
        private G7BRIRALINCollection<QYK各类证书> InitBRIRALIN_QYGLZS(object QYGLZSInfo)
        {
            var briralinList = new G7BRIRALINCollection<QYK各类证书>();
            try
            {
                // Only five fields are mapped. Other certificate fields keep the defaults of
                // QYK各类证书.
                var jobject = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(QYGLZSInfo.ToString());
                foreach (var item in jobject)
                {
                    var cl = new QYK各类证书
                    {
                        唯一标识 = item.ContainsKey("ID") ? item["ID"].ToSafeString() : "",
                        序号 = item.ContainsKey("RECID") ? item["RECID"].ToSafeString() : "",
                        文件类型 = item.ContainsKey("ATTTYPE") ? item["ATTTYPE"].ToSafeString() : "",
                        证书名称 = item.ContainsKey("FILENAME") ? item["FILENAME"].ToSafeString() : "",
                        服务器文件名 = item.ContainsKey("NEWFILENAME") ? item["NEWFILENAME"].ToSafeString() : ""
                    };
                    briralinList.Add(cl);
                }
            }
            catch (Exception err)
            {
                throw new Exception("企业各类证书实例化对象失败：" + err.Message);
            }
            return briralinList;
        }
        #endregion
    }


}
