/*
 * Builds a QYK企业 company record from a JSON payload holding company, staff, qualification,
 * performance, finance, ongoing-project and certificate data, and carries 是否选中 flags between
 * records. InitQYKQYInfo is the entry point. It parses the outer object, fills the basic company
 * fields, and copies a few contact values into DModel.Current when the company is the current
 * bidder. It then hands each section string to a private Init method that turns a JSON list of
 * string dictionaries into a G7BRIRALINCollection. The public per-person methods rebuild one staff
 * member's performance or qualification list from more JSON and keep the earlier selection flags.
 * MergeBRIRALINItem pairs two company records list by list, and DanWeiGuid and Node_DanWeiType are
 * set as a side effect of InitQYKQYInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// Instances keep state between calls: DanWeiGuid and Node_DanWeiType change each time
    /// InitQYKQYInfo parses a company, so read them after that call, not before it.
    /// </summary>
    public class TorleTo_BRIRALINUtilHelper
    {
        public string _SysDate { get; set; }
        /// <summary>
        /// Supplies the SN value that GetValidateCode mixes into its hash; no other shown method
        /// reads the configuration.
        /// </summary>
        public BRIRALINConfig _BRIRALINConfig { get;  set; }
        /// <summary>
        /// Set from the first company's COMPANYID in InitQYKQYInfo; it stays "" if that key is
        /// absent and keeps its old value if parsing fails before it is reached.
        /// </summary>
        public string DanWeiGuid { get;  set; }
        /// <summary>
        /// Set from the first company's COMPANYID-adjacent COMPANYTYPE field in InitQYKQYInfo, with
        /// the same "" default as the other basic fields.
        /// </summary>
        public string Node_DanWeiType { get; set; }
        /// <summary>
        /// Only stores the configuration; a null argument is not checked here and would only fail
        /// once GetValidateCode reads SN.
        /// </summary>
        public TorleTo_BRIRALINUtilHelper(BRIRALINConfig briralinConfig)
        {
            this._BRIRALINConfig = briralinConfig;
        }
        /// <summary>
        /// Hashes OrgData together with the configured SN through MD5Helper, so two calls agree
        /// only when both the data and the configuration SN are equal.
        /// </summary>
        public string GetValidateCode(string OrgData, string sn)
        {
            // Wraps the data and the SN in fixed markers; for example OrgData "abc" with SN "X1"
            // gives "##abc##00**X1**", and that whole string is what gets hashed.
            string allString=string.Format("##{0}##00**{1}**",OrgData,_BRIRALINConfig.SN);
            return MD5Helper.GetMD5FromString(allString);
        }
        /// <summary>
        /// Copies the 是否选中 state from sourceBRIRALIN onto the matching items of destBRIRALIN, collection by
        /// collection. Nested collections are matched by 唯一标识, taking the first hit. Items with no
        /// match in destBRIRALIN get no nested merge. Basic company fields are not merged.
        /// </summary>
        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {
            //1、企业基本信息 企业信息 暂时不处理 1、企业资质 
            sourceBRIRALIN.企业资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业资质);
            // Each list is first handed to MergeBRIRALIN_SelectedItem as a whole; the loop after
            // it then descends into the nested lists of items present in both records.
            sourceBRIRALIN.项目负责人.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目负责人);
            // An item of sourceBRIRALIN whose 唯一标识 has no match in destBRIRALIN keeps its nested
            // lists untouched; only paired items get their 基本证件, 业绩情况 and 资质情况 handled.
            foreach (var sorceItem in sourceBRIRALIN.项目负责人)
            {
                // A duplicate 唯一标识 in destBRIRALIN matches only its first occurrence.
                var destItem = destBRIRALIN.项目负责人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem(destItem.业绩情况);
                    sorceItem.资质情况.MergeBRIRALIN_SelectedItem(destItem.资质情况);
                }
                
            }
            // Project management staff are paired the same way as the project leads, but only
            // their 基本证件 list is merged, not performance or qualifications.
            sourceBRIRALIN.项目管理人员.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目管理人员);
            foreach (var sorceItem in sourceBRIRALIN.项目管理人员)
            {
                var destItem = destBRIRALIN.项目管理人员.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                }

            }
               
             // Main project staff follow the same rule as management staff: list-level merge, then
             // 基本证件 for each item paired by 唯一标识.
             sourceBRIRALIN.项目主要人员.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目主要人员);
             foreach (var sorceItem in sourceBRIRALIN.项目主要人员)
             {
                 var destItem = destBRIRALIN.项目主要人员.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                 if (destItem != null)
                 {
                     sorceItem.基本证件.MergeBRIRALIN_SelectedItem(destItem.基本证件);
                 }

             }
             // Business qualifications use 附件列表 as their nested list, unlike the later sections,
             // which use 附件.
             sourceBRIRALIN.企业经营资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业经营资质);
            foreach (var sorceItem in sourceBRIRALIN.企业经营资质)
            {
                var destItem = destBRIRALIN.企业经营资质.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件列表.MergeBRIRALIN_SelectedItem(destItem.附件列表);
                }
            }
           // Ongoing projects are paired by 唯一标识, which InitBRIRALIN_QYZJGC fills from the ID key,
           // so records loaded by that method line up here.
           sourceBRIRALIN.正在施工项目和新承接项目情况.MergeBRIRALIN_SelectedItem(destBRIRALIN.正在施工项目和新承接项目情况);
           foreach (var sorceItem in sourceBRIRALIN.正在施工项目和新承接项目情况)
           {
               var destItem = destBRIRALIN.正在施工项目和新承接项目情况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
               if (destItem != null)
               {
                   sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
               }
           }
           // Company performance items are paired by the 唯一标识 that InitBRIRALIN_YJYQ reads from
           // the ID key.
           sourceBRIRALIN.企业业绩.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业业绩);
           foreach (var sorceItem in sourceBRIRALIN.企业业绩)
           {
               var destItem = destBRIRALIN.企业业绩.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
               if (destItem != null)
               {
                   sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
               }
           }
           // Finance rows are paired by 唯一标识, but InitBRIRALIN_CWZK never sets that field, so rows
           // built by it only pair if 唯一标识 holds the same default on both sides.
           sourceBRIRALIN.财务状况.MergeBRIRALIN_SelectedItem(destBRIRALIN.财务状况);
           foreach (var sorceItem in sourceBRIRALIN.财务状况)
           {
               var destItem = destBRIRALIN.财务状况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
               if (destItem != null)
               {
                   sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
               }
           }
           // Reputation and litigation lists get only the list-level merge; no nested list is
           // visited for them.
           sourceBRIRALIN.企业信誉.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业信誉);
           sourceBRIRALIN.诉讼仲裁.MergeBRIRALIN_SelectedItem(destBRIRALIN.诉讼仲裁);
           // Certificates are paired by 唯一标识, which InitBRIRALIN_QYGLZS reads from ID; 序号 plays no
           // part in the match.
           sourceBRIRALIN.各类证书列表.MergeBRIRALIN_SelectedItem(destBRIRALIN.各类证书列表);
           foreach (var sorceItem in sourceBRIRALIN.各类证书列表)
           {
               var destItem = destBRIRALIN.各类证书列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
               if (destItem != null)
               {
                   sorceItem.附件.MergeBRIRALIN_SelectedItem(destItem.附件);
               }
           }
          
           // Returns the destBRIRALIN instance that was passed in, not a new object, so callers
           // holding that reference see the same record.
           return destBRIRALIN;
        }

        /// <summary>
        /// Expects briralinObject.ToString() to be a JSON object whose values are themselves JSON
        /// strings. The section keys CorpInfo, Persons, PersonsQuaInfo, CorpKPIInfo, FinanceInfo,
        /// CurrentInfo and Attachments are read with the dictionary indexer, so each must be
        /// present even when its value is empty, or a KeyNotFoundException ends the whole call.
        /// </summary>
        public QYK企业 InitQYKQYInfo(object briralinObject)
        {
            // Built up in place and returned only when every section succeeds; on any exception
            // the caller gets no partial record.
            QYK企业 BRIRALIN = new QYK企业();
            try
            {
                // The outer parse is a flat string-to-string map; each section is parsed a second
                // time by the method that consumes it.
                Dictionary<string, string> QualificationInfo = JsonHelper.DeserializeObject<Dictionary<string, string>>(briralinObject.ToString());
                // The inner try logs the basic-info failure and rethrows; the outer catch then
                // logs again and wraps the error, so one failure yields two log entries.
                try
                {
                    // CorpInfo must be a JSON array of objects; only its first element is used.
                    string CorpInfo = QualificationInfo["CorpInfo"].ToString();
                    List<Dictionary<string, string>> tempListCompany = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(CorpInfo);
                    // An empty CorpInfo array throws ArgumentOutOfRangeException here, which
                    // aborts the whole call through both catch blocks.
                    Dictionary<string, string> tempListCompany0 = tempListCompany[0];
                    // Every basic field follows one rule: a missing key gives "", otherwise the
                    // value passes through ToSafeString with "" as fallback.
                    BRIRALIN.唯一标识 = tempListCompany0.ContainsKey("COMPANYID") ? tempListCompany0["COMPANYID"].ToSafeString("") : "";
                    // COMPANYID feeds both the record's 唯一标识 and the helper's DanWeiGuid, so the
                    // two stay equal after a successful parse.
                    DanWeiGuid = tempListCompany0.ContainsKey("COMPANYID") ? tempListCompany0["COMPANYID"].ToSafeString("") : "";
                    BRIRALIN.企业名称 = tempListCompany0.ContainsKey("NAME") ? tempListCompany0["NAME"].ToSafeString("") : "";
                    BRIRALIN.企业库标题 = tempListCompany0.ContainsKey("NAME") ? tempListCompany0["NAME"].ToSafeString("") : "";
                    BRIRALIN.英文名称 = tempListCompany0.ContainsKey("ENNAME") ? tempListCompany0["ENNAME"].ToSafeString("") : "";
                    BRIRALIN.企业类型 = tempListCompany0.ContainsKey("COMPANYTYPE") ? tempListCompany0["COMPANYTYPE"].ToSafeString("") : "";
                    // COMPANYTYPE is stored both on the record and in Node_DanWeiType.
                    Node_DanWeiType = tempListCompany0.ContainsKey("COMPANYTYPE") ? tempListCompany0["COMPANYTYPE"].ToSafeString("") : "";
                    BRIRALIN.省份 = tempListCompany0.ContainsKey("PROVINCE") ? tempListCompany0["PROVINCE"].ToSafeString("") : "";
                    BRIRALIN.所属城市 = tempListCompany0.ContainsKey("CITY") ? tempListCompany0["CITY"].ToSafeString("") : "";
                    BRIRALIN.统一社会信用代码 = tempListCompany0.ContainsKey("XINGYONGNO") ? tempListCompany0["XINGYONGNO"].ToSafeString("") : "";
                    BRIRALIN.注册地址 = tempListCompany0.ContainsKey("REGISTERADDRESS") ? tempListCompany0["REGISTERADDRESS"].ToSafeString("") : "";
                    BRIRALIN.联系人 = tempListCompany0.ContainsKey("CONTACTPERSONNAME") ? tempListCompany0["CONTACTPERSONNAME"].ToSafeString("") : "";
                    BRIRALIN.联系电话 = tempListCompany0.ContainsKey("TEL") ? tempListCompany0["TEL"].ToSafeString("") : "";
                    BRIRALIN.联系人手机 = tempListCompany0.ContainsKey("CONTACTPERSONMOBILE") ? tempListCompany0["CONTACTPERSONMOBILE"].ToSafeString("") : "";
                    BRIRALIN.邮政编码 = tempListCompany0.ContainsKey("REGISTERPOSTCODE") ? tempListCompany0["REGISTERPOSTCODE"].ToSafeString("") : "";
                    BRIRALIN.传真 = tempListCompany0.ContainsKey("FAX") ? tempListCompany0["FAX"].ToSafeString("") : "";
                    BRIRALIN.网址 = tempListCompany0.ContainsKey("URL") ? tempListCompany0["URL"].ToSafeString("") : "";
                    BRIRALIN.电子邮件 = tempListCompany0.ContainsKey("EMAIL") ? tempListCompany0["EMAIL"].ToSafeString("") : "";
                    BRIRALIN.办公地址 = tempListCompany0.ContainsKey("OFFICEADDRESS") ? tempListCompany0["OFFICEADDRESS"].ToSafeString("") : "";
                    BRIRALIN.办公邮编 = tempListCompany0.ContainsKey("OFFICEPOSTCODE") ? tempListCompany0["OFFICEPOSTCODE"].ToSafeString("") : "";
                    BRIRALIN.法定代表人姓名 = tempListCompany0.ContainsKey("LAWDELEGATE") ? tempListCompany0["LAWDELEGATE"].ToSafeString("") : "";
                    BRIRALIN.法定代表人身份证号 = tempListCompany0.ContainsKey("AGENTNUMBER") ? tempListCompany0["AGENTNUMBER"].ToSafeString("") : "";
                    BRIRALIN.法定代表人职务 = tempListCompany0.ContainsKey("CNLAWDELEGATEPOS") ? tempListCompany0["CNLAWDELEGATEPOS"].ToSafeString("") : "";
                    BRIRALIN.法定代表人技术职称 = tempListCompany0.ContainsKey("CNLAWDELEGATEFUNC") ? tempListCompany0["CNLAWDELEGATEFUNC"].ToSafeString("") : "";
                    BRIRALIN.法定代表人电话 = tempListCompany0.ContainsKey("LAWDELEGATEMOBILE") ? tempListCompany0["LAWDELEGATEMOBILE"].ToSafeString("") : "";
                    BRIRALIN.员工总人数 = tempListCompany0.ContainsKey("YEAREMPSUM") ? tempListCompany0["YEAREMPSUM"].ToSafeString("") : "";
                    BRIRALIN.项目经理人数 = tempListCompany0.ContainsKey("PRJMANAGER") ? tempListCompany0["PRJMANAGER"].ToSafeString("") : "";
                    BRIRALIN.高级职称人员数量 = tempListCompany0.ContainsKey("ADVFUNCTIONSUM") ? tempListCompany0["ADVFUNCTIONSUM"].ToSafeString("") : "";
                    BRIRALIN.中级职称人员数量 = tempListCompany0.ContainsKey("MIDFUNCTIONSUM") ? tempListCompany0["MIDFUNCTIONSUM"].ToSafeString("") : "";
                    BRIRALIN.初级职称人员数量 = tempListCompany0.ContainsKey("HAVEFUNCTIONSUM") ? tempListCompany0["HAVEFUNCTIONSUM"].ToSafeString("") : "";
                    BRIRALIN.技术人员数量 = tempListCompany0.ContainsKey("PRJTECHNOLOGYSUM") ? tempListCompany0["PRJTECHNOLOGYSUM"].ToSafeString("") : "";
                    BRIRALIN.技术负责人姓名 = tempListCompany0.ContainsKey("TECHPERSON") ? tempListCompany0["TECHPERSON"].ToSafeString("") : "";
                    BRIRALIN.技术负责人职务 = tempListCompany0.ContainsKey("TECHPERSONPOS") ? tempListCompany0["TECHPERSONPOS"].ToSafeString("") : "";
                    BRIRALIN.技术负责人技术职称 = tempListCompany0.ContainsKey("CNTECHPERSONFUNC") ? tempListCompany0["CNTECHPERSONFUNC"].ToSafeString("") : "";
                    BRIRALIN.技术负责人电话 = tempListCompany0.ContainsKey("TECHPERSONTEL") ? tempListCompany0["TECHPERSONTEL"].ToSafeString("") : "";
                    BRIRALIN.技术负责人手机 = tempListCompany0.ContainsKey("TECHPERSONMOBLIE") ? tempListCompany0["TECHPERSONMOBLIE"].ToSafeString("") : "";
                    BRIRALIN.企业经理姓名 = tempListCompany0.ContainsKey("MANAGER") ? tempListCompany0["MANAGER"].ToSafeString("") : "";
                    BRIRALIN.企业经理职务 = tempListCompany0.ContainsKey("PMPOSITION") ? tempListCompany0["PMPOSITION"].ToSafeString("") : "";
                    BRIRALIN.企业经理职称 = tempListCompany0.ContainsKey("MANAGERFUNC") ? tempListCompany0["MANAGERFUNC"].ToSafeString("") : "";
                    BRIRALIN.企业经理电话 = tempListCompany0.ContainsKey("MANAGERTEL") ? tempListCompany0["MANAGERTEL"].ToSafeString("") : "";
                    BRIRALIN.企业经理手机 = tempListCompany0.ContainsKey("MANAGERMOBLIE") ? tempListCompany0["MANAGERMOBLIE"].ToSafeString("") : "";
                    BRIRALIN.创建时间 = tempListCompany0.ContainsKey("CREATETIME") ? tempListCompany0["CREATETIME"].ToSafeString("") : "";
                    string FOUNDTIME = tempListCompany0.ContainsKey("FOUNDTIME") ? tempListCompany0["FOUNDTIME"].ToSafeString("") : "";
                    // Keeps only the part before the last "T". For example "2001-05-20T00:00:00"
                    // has its separator at index 10, so Remove(10) leaves "2001-05-20".
                    int foundTimeSeparator = FOUNDTIME.LastIndexOf("T");
                    // A value without "T", including an empty one, gives -1 and is kept unchanged.
                    BRIRALIN.成立日期 = foundTimeSeparator >= 0 ? FOUNDTIME.Remove(foundTimeSeparator) : FOUNDTIME;
                    BRIRALIN.资质等级 = tempListCompany0.ContainsKey("CorpLevel") ? tempListCompany0["CorpLevel"].ToSafeString("") : "";
                    BRIRALIN.发证机关 = tempListCompany0.ContainsKey("SENDCERTORGAN") ? tempListCompany0["SENDCERTORGAN"].ToSafeString("") : "";
                    BRIRALIN.营业执照号码 = tempListCompany0.ContainsKey("CERTIFICATE") ? tempListCompany0["CERTIFICATE"].ToSafeString("") : "";
                    BRIRALIN.营业期限开始 = tempListCompany0.ContainsKey("BUSINESSBEGINTIME") ? tempListCompany0["BUSINESSBEGINTIME"].ToSafeString("") : "";
                    BRIRALIN.营业期限结束 = tempListCompany0.ContainsKey("BUSINESSENDTIME") ? tempListCompany0["BUSINESSENDTIME"].ToSafeString("") : "";
                    BRIRALIN.安全许可证编号 = tempListCompany0.ContainsKey("SAFELICENSE") ? tempListCompany0["SAFELICENSE"].ToSafeString("") : "";
                    BRIRALIN.安全生产许可证发证机关 = tempListCompany0.ContainsKey("SAFELICENSESENDORG") ? tempListCompany0["SAFELICENSESENDORG"].ToSafeString("") : "";
                    BRIRALIN.安全生产许可证有效期至 = tempListCompany0.ContainsKey("SAFELICENSESENDORGVALIDTIME") ? tempListCompany0["SAFELICENSESENDORGVALIDTIME"].ToSafeString("") : "";
                    BRIRALIN.基本账户开户银行 = tempListCompany0.ContainsKey("BASEBANKNAME") ? tempListCompany0["BASEBANKNAME"].ToSafeString("") : "";
                    BRIRALIN.基本账户银行账号 = tempListCompany0.ContainsKey("BASEBANKNO") ? tempListCompany0["BASEBANKNO"].ToSafeString("") : "";
                    BRIRALIN.基本账户户名 = tempListCompany0.ContainsKey("BASEBANKUSERNAME") ? tempListCompany0["BASEBANKUSERNAME"].ToSafeString("") : "";
                    BRIRALIN.开户行所在省 = tempListCompany0.ContainsKey("BASEBANKPROVINCEID") ? tempListCompany0["BASEBANKPROVINCEID"].ToSafeString("") : "";
                    BRIRALIN.开户行所在市 = tempListCompany0.ContainsKey("BASEBANKCITYID") ? tempListCompany0["BASEBANKCITYID"].ToSafeString("") : "";
                    BRIRALIN.注册资本金额 = tempListCompany0.ContainsKey("REGISTERMONEY") ? tempListCompany0["REGISTERMONEY"].ToSafeString("") : "";
                    BRIRALIN.注册资本单位 = tempListCompany0.ContainsKey("MONEYTYPE") ? tempListCompany0["MONEYTYPE"].ToSafeString("") : "";
                    BRIRALIN.经营范围 = tempListCompany0.ContainsKey("INTRODUCE") ? tempListCompany0["INTRODUCE"].ToSafeString("") : "";
                    BRIRALIN.简称 = tempListCompany0.ContainsKey("NICKNAME") ? tempListCompany0["NICKNAME"].ToSafeString("") : "";
                    BRIRALIN.事故次数 = tempListCompany0.ContainsKey("BIGACCIDENTNUM") ? tempListCompany0["BIGACCIDENTNUM"].ToSafeString("") : "";
                    BRIRALIN.经济损失 = tempListCompany0.ContainsKey("ECONOMYLOSS") ? tempListCompany0["ECONOMYLOSS"].ToSafeString("") : "";
                    BRIRALIN.死亡 = tempListCompany0.ContainsKey("DEADNUM") ? tempListCompany0["DEADNUM"].ToSafeString("") : "";
                    BRIRALIN.重伤 = tempListCompany0.ContainsKey("BIGINJURY") ? tempListCompany0["BIGINJURY"].ToSafeString("") : "";
                    BRIRALIN.组织机构代码 = tempListCompany0.ContainsKey("ORGCODE") ? tempListCompany0["ORGCODE"].ToSafeString("") : "";
                    BRIRALIN.组织机构代码证发证机关 = tempListCompany0.ContainsKey("ORGCODESENDCERT") ? tempListCompany0["ORGCODESENDCERT"].ToSafeString("") : "";
                    BRIRALIN.组织机构代码证有效期至 = tempListCompany0.ContainsKey("ORGCODESENDCERTVALITIME") ? tempListCompany0["ORGCODESENDCERTVALITIME"].ToSafeString("") : "";
                    BRIRALIN.税务登记号 = tempListCompany0.ContainsKey("TAXCODE") ? tempListCompany0["TAXCODE"].ToSafeString("") : "";
                    BRIRALIN.税务登记证发证机关 = tempListCompany0.ContainsKey("TAXCODESENDCERTORGAN") ? tempListCompany0["TAXCODESENDCERTORGAN"].ToSafeString("") : "";
                    BRIRALIN.税务登记证发证日期 = tempListCompany0.ContainsKey("TAXCODESENDCERTTIME") ? tempListCompany0["TAXCODESENDCERTTIME"].ToSafeString("") : "";
                    BRIRALIN.上级主管单位 = tempListCompany0.ContainsKey("SUPERIORUNIT") ? tempListCompany0["SUPERIORUNIT"].ToSafeString("") : "";
                    BRIRALIN.主营业务 = tempListCompany0.ContainsKey("MAINBUSINESS") ? tempListCompany0["MAINBUSINESS"].ToSafeString("") : "";
                    BRIRALIN.主要产品 = tempListCompany0.ContainsKey("MAINPRODUCTS") ? tempListCompany0["MAINPRODUCTS"].ToSafeString("") : "";
                    BRIRALIN.年检日期 = tempListCompany0.ContainsKey("YEARCHECKTIME") ? tempListCompany0["YEARCHECKTIME"].ToSafeString("") : "";
                    BRIRALIN.统计证 = tempListCompany0.ContainsKey("STATISTICSCERT") ? tempListCompany0["STATISTICSCERT"].ToSafeString("") : "";
                    BRIRALIN.登记注册类型 = tempListCompany0.ContainsKey("REGISTERTYPE") ? tempListCompany0["REGISTERTYPE"].ToSafeString("") : "";
                    
                    // The DModel sync below runs only when the parsed company name equals the
                    // current bidder name exactly.
                    if (BRIRALIN.企业名称 == DModel.Current.投标人)
                    {
                        // Per-project keys are built from the project identifier; for example with
                        // 工程标识 "P1" the legal representative key becomes "QY.TBH.P1.法定代表人".
                        string key = string.Format("QY.TBH.{0}", DModel.Current.工程标识);

                        // 法定代表人优先取企业基本信息中的法定代表人
                        if (!DModel.Current.ContainsKey(key + ".法定代表人")
                            || DModel.Current.ReadValue(key + ".法定代表人") == DModel.Current.ReadValue("法定代表人"))
                        {
                            // Global and per-project values are written together so that they stay
                            // equal; that equality is what lets the next import overwrite them
                            // again.
                            DModel.Current.WriteValue("法定代表人", BRIRALIN.法定代表人姓名);
                            DModel.Current.WriteValue(key + ".法定代表人", BRIRALIN.法定代表人姓名);
                        }
                        // Same rule as the legal representative: a per-project 地址 that differs
                        // from the global 地址 is kept, otherwise both are replaced with the
                        // registered address.
                        if (!DModel.Current.ContainsKey(key + ".地址") || DModel.Current.ReadValue(key + ".地址") == DModel.Current.ReadValue("地址"))
                        {
                            DModel.Current.WriteValue("地址", BRIRALIN.注册地址);
                            DModel.Current.WriteValue(key + ".地址", BRIRALIN.注册地址);
                        }
                        // The 网址 pair follows the same overwrite-only-when-absent-or-equal rule.
                        if (!DModel.Current.ContainsKey(key + ".网址") || DModel.Current.ReadValue(key + ".网址") == DModel.Current.ReadValue("网址"))
                        {
                            DModel.Current.WriteValue("网址", BRIRALIN.网址);
                            DModel.Current.WriteValue(key + ".网址", BRIRALIN.网址);
                        }
                        // The phone pair takes 联系电话, not the contact's mobile, under the same
                        // rule.
                        if (!DModel.Current.ContainsKey(key + ".电话") || DModel.Current.ReadValue(key + ".电话") == DModel.Current.ReadValue("电话"))
                        {
                            DModel.Current.WriteValue("电话", BRIRALIN.联系电话);
                            DModel.Current.WriteValue(key + ".电话", BRIRALIN.联系电话);
                        }
                        // The fax pair follows the same rule as the values above.
                        if (!DModel.Current.ContainsKey(key + ".传真") || DModel.Current.ReadValue(key + ".传真") == DModel.Current.ReadValue("传真"))
                        {
                            DModel.Current.WriteValue("传真", BRIRALIN.传真);
                            DModel.Current.WriteValue(key + ".传真", BRIRALIN.传真);
                        }
                        // The postcode pair takes the registered postcode (REGISTERPOSTCODE), not
                        // the office postcode.
                        if (!DModel.Current.ContainsKey(key + ".邮政编码") || DModel.Current.ReadValue(key + ".邮政编码") == DModel.Current.ReadValue("邮政编码"))
                        {
                            DModel.Current.WriteValue("邮政编码", BRIRALIN.邮政编码);
                            DModel.Current.WriteValue(key + ".邮政编码", BRIRALIN.邮政编码);
                        }
                    }
                    ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步成功");
                }
                catch
                {
                    ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步失败");
                    // A bare throw keeps the original exception, which the outer catch then logs
                    // and wraps.
                    throw;
                }


                //获取人员信息
                string PersonsInfo = QualificationInfo["Persons"];
                // IsNullOrEmpty here is an extension call on the string; the personnel section is
                // skipped entirely when Persons is empty.
                if (!PersonsInfo.IsNullOrEmpty())
                {
                    // The three calls each parse the same JSON anew and create new QYK人员 objects,
                    // so the three lists hold equal data but separate instances, and a flag set in
                    // one list does not change the others.
                    BRIRALIN.项目负责人 = InitBRIRALIN_QYRY(PersonsInfo, QualificationInfo["PersonsQuaInfo"]);
                    BRIRALIN.项目管理人员 = InitBRIRALIN_QYRY(PersonsInfo, QualificationInfo["PersonsQuaInfo"]);
                    BRIRALIN.项目主要人员 = InitBRIRALIN_QYRY(PersonsInfo, QualificationInfo["PersonsQuaInfo"]);
                    ServiceManager.LoggerFacade.Error("初始化企业信息：企业人员同步成功");
                }

                //业绩要求
                string CorpKPIInfo = QualificationInfo["CorpKPIInfo"];
                if (!CorpKPIInfo.IsNullOrEmpty())
                {
                    G7BRIRALINCollection<QYK企业业绩> BRIRALINCollection = InitBRIRALIN_YJYQ(CorpKPIInfo);
                    BRIRALIN.企业业绩 = BRIRALINCollection;
                    ServiceManager.LoggerFacade.Error("初始化企业信息：业绩要求同步成功");
                }

                //财务状况
                string FinanceInfo = QualificationInfo["FinanceInfo"];
                if (!FinanceInfo.IsNullOrEmpty())
                {
                    // The result arrives already sorted by 年份 in descending order, from
                    // InitBRIRALIN_CWZK.
                    G7BRIRALINCollection<QYK企业财务状况> BRIRALINCollection = InitBRIRALIN_CWZK(FinanceInfo, BRIRALIN.唯一标识);
                    BRIRALIN.财务状况 = BRIRALINCollection;

                    List<string> years = new List<string>();
                    // Builds the three calendar years before the current one as strings; if the
                    // current year is Y, the list is Y-1, Y-2 and Y-3.
                    years.Add((DateTime.Now.Year - 1).ToString());
                    years.Add((DateTime.Now.Year - 2).ToString());
                    years.Add((DateTime.Now.Year - 3).ToString());
                    // Checks only rows whose 年份 equals one of those strings exactly, so a year
                    // stored with any extra text is not selected; other rows are left as loaded.
                    BRIRALIN.财务状况.SetIsCheckedTo(p => years.Contains(p.年份), true);
                    ServiceManager.LoggerFacade.Error("初始化企业信息：财务状况同步成功");
                }

                //当前正在施工   正在施工项目和新承接项目情况
                string CurrentInfo = QualificationInfo["CurrentInfo"];
                // Ongoing projects are loaded only for a non-empty CurrentInfo, otherwise the
                // record keeps its default list.
                if (!CurrentInfo.IsNullOrEmpty())
                {
                    G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> BRIRALINCollection = InitBRIRALIN_QYZJGC(CurrentInfo);
                    BRIRALIN.正在施工项目和新承接项目情况 = BRIRALINCollection;
                    ServiceManager.LoggerFacade.Error("初始化企业信息：正在施工项目和新承接项目情况同步成功");
                }

                //获取附件信息

                string Attachments = QualificationInfo["Attachments"];
                // Attachments fill 各类证书列表; a missing key still throws, an empty value just skips
                // the step.
                if (!Attachments.IsNullOrEmpty())
                {
                    G7BRIRALINCollection<QYK各类证书> BRIRALINCollection = InitBRIRALIN_QYGLZS(Attachments);
                    BRIRALIN.各类证书列表 = BRIRALINCollection;
                    ServiceManager.LoggerFacade.Error("初始化企业信息：各类证书列表同步成功");
                }
            }
            catch (Exception error)
            {
                // Logs the message, source, stack trace, target site and inner exception before
                // the details are reduced to one message.
                ServiceManager.LoggerFacade.Error(error.Message + "    " + error.Source + "    " + error.StackTrace + "   " + error.TargetSite + "   " + error.InnerException);
                // The new exception carries only the original message with the 初始化企业信息失败： prefix;
                // the section wrappers from the private methods show up in that message.
                throw new Exception("初始化企业信息失败：" + error.Message);
            }

            return BRIRALIN;
        }


        //---------------加载----------------
        //当前正在施工 正在施工项目和新承接项目情况
        private G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> InitBRIRALIN_QYZJGC(object ZJGCInfo)
        {
            G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> collection = new G7BRIRALINCollection<QYK正在施工项目和新承接项目情况>();
            try
            {
                //获取施工信息接口
                List<Dictionary<string, string>> csonOBJ = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(ZJGCInfo.ToString());
                //循环赋值到容器中
                foreach (var dic in csonOBJ)
                {
                    QYK正在施工项目和新承接项目情况 item = new QYK正在施工项目和新承接项目情况();
                    item.唯一标识 = dic.ContainsKey("ID") ? dic["ID"].ToSafeString("") : "";
                    item.项目名称 = dic.ContainsKey("CONTRACTNO") ? dic["CONTRACTNO"].ToSafeString("") : "";
                    item.合同编号 = dic.ContainsKey("CONTRACTNO") ? dic["CONTRACTNO"].ToSafeString("") : "";
                    item.发包人名称 = dic.ContainsKey("SENDERNAME") ? dic["SENDERNAME"].ToSafeString("") : "";//   基本信息	发包人名称																						
                    item.发包人地址 = dic.ContainsKey("SENDERADDRESS") ? dic["SENDERADDRESS"].ToSafeString("") : "";//   基本信息	发包人地址																						
                    item.发包人联系人及电话 = dic.ContainsKey("SENDERPHONE") ? dic["SENDERPHONE"].ToSafeString("") : "";//   基本信息	发包人联系人及电话																						
                    item.项目所在地 = dic.ContainsKey("PRJADDRESS") ? dic["PRJADDRESS"].ToSafeString("") : "";
                    item.项目负责人 = dic.ContainsKey("PRJMANAGER") ? dic["PRJMANAGER"].ToSafeString("") : "";
                    item.技术负责人 = dic.ContainsKey("TECHSUPEREMP") ? dic["TECHSUPEREMP"].ToSafeString("") : "";
                    // The price is read once and reused four ways: as the bare number, as the
                    // contract amount, and with a fixed 万元 unit.
                    string contractPrice = dic.ContainsKey("CONTRACTPRICE") ? dic["CONTRACTPRICE"].ToSafeString("") : "";
                    item.中标价数字 = contractPrice;
                    item.中标价单位 = "万元";
                    // For example CONTRACTPRICE "120" gives 中标价 "120万元"; a missing price still
                    // gives "万元".
                    item.中标价 = contractPrice + "万元";
                    item.合同金额 = contractPrice;
                    item.开工日期 = dic.ContainsKey("BEGINTIME") ? dic["BEGINTIME"].ToSafeString("") : "";
                    item.计划竣工日期 = dic.ContainsKey("FINISHTIME") ? dic["FINISHTIME"].ToSafeString("") : "";
                    item.工程状态 = dic.ContainsKey("PRJINTRODUCE") ? dic["PRJINTRODUCE"].ToSafeString("") : "";
                    item.承担的工作 = dic.ContainsKey("BEARJOB") ? dic["BEARJOB"].ToSafeString("") : "";
                    item.总监理工程师及电话 = dic.ContainsKey("MONITORPHONE") ? dic["MONITORPHONE"].ToSafeString("") : "";
                    item.工程质量 = dic.ContainsKey("QUAJUDGERESULT") ? dic["QUAJUDGERESULT"].ToSafeString("") : "";

                    collection.Add(item);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("正在施工项目和新承接项目情况实例化对象失败：" + TypeExtension.Message(ex));
            }
            return collection;
        }

        //企业人员相关数据-项目负责人
        private G7BRIRALINCollection<QYK人员> InitBRIRALIN_QYRY(object QYRYInfo, string PersonsQuaInfo)
        {
            G7BRIRALINCollection<QYK人员> collection = new G7BRIRALINCollection<QYK人员>();
            try
            {
                //获取人员信息接口企业人员
                List<Dictionary<string, string>> personOBJ = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(QYRYInfo.ToString());
                // The null-or-empty test spares a parse of an empty qualification string and
                // yields an empty list instead.
                List<Dictionary<string, string>> plPersonsQuaInfo = string.IsNullOrEmpty(PersonsQuaInfo) ?
                    new List<Dictionary<string, string>>() :
                    JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(PersonsQuaInfo);
                //循环赋值到容器中
                foreach (var dic in personOBJ)
                {
                    QYK人员 RYItem = new QYK人员();
                    // RECID becomes 唯一标识, the key MergeBRIRALINItem pairs staff by and the key
                    // qualification rows are matched against below.
                    RYItem.唯一标识 = dic.ContainsKey("RECID") ? dic["RECID"].ToSafeString("") : "";//  人员证书表	唯一标识																						
                    RYItem.姓名 = dic.ContainsKey("NAME") ? dic["NAME"].ToSafeString("") : "";//  人员证书表	姓名																						
                    RYItem.年龄 = dic.ContainsKey("AGE") ? dic["AGE"].ToSafeString("") : "";//  人员证书表	年龄																						
                    RYItem.性别 = dic.ContainsKey("SEX") ? dic["SEX"].ToSafeString("") : "";//  人员证书表	性别																						
                    RYItem.身份证号 = dic.ContainsKey("IDCARDNO") ? dic["IDCARDNO"].ToSafeString("") : "";//  人员证书表	身份证号																						
                    RYItem.职称 = dic.ContainsKey("CNEMPFUNCTION") ? dic["CNEMPFUNCTION"].ToSafeString("") : "";//  人员证书表	职称																						
                    RYItem.职务 = dic.ContainsKey("CNPOSITIONID") ? dic["CNPOSITIONID"].ToSafeString("") : "";//  人员证书表	职务																						
                    RYItem.职务年限 = dic.ContainsKey("CAREER") ? dic["CAREER"].ToSafeString("") : "";//  人员证书表	职务年限																						
                    RYItem.毕业学校 = dic.ContainsKey("SCHOOL") ? dic["SCHOOL"].ToSafeString("") : "";//  人员证书表	毕业学校																						
                    RYItem.学历 = dic.ContainsKey("CNLEARNING") ? dic["CNLEARNING"].ToSafeString("") : "";//  人员证书表	学历																						
                    RYItem.所学专业 = dic.ContainsKey("SPECIALITY") ? dic["SPECIALITY"].ToSafeString("") : "";//  人员证书表	所学专业																						
                    RYItem.毕业年限 = dic.ContainsKey("GRADUCATIONTIME") ? dic["GRADUCATIONTIME"].ToSafeString("") : "";//  人员证书表	毕业年限																						
                    RYItem.项目管理人员养老保险 = dic.ContainsKey("SOCIALSECURITYNO") ? dic["SOCIALSECURITYNO"].ToSafeString("") : "";

                    // Stamps the build time in ticks; the later lastupdt_ZZQK and lastupdt_YJQK
                    // stamps use the same unit.
                    RYItem.lastupdt = DateTime.Now.Ticks;

                    // Takes the person's qualification list as it stands before the loop; the
                    // selection lookup below searches that list.
                    G7BRIRALINCollection<QYK人员资质> ZZcollection = RYItem.资质情况;

                    //循环资质赋值
                    foreach (Dictionary<string, string> QUAdic in plPersonsQuaInfo.Where(p => p["ID"] == RYItem.唯一标识))
                    {
                        QYK人员资质 QUAItem = new QYK人员资质();
                        QUAItem.人员姓名 = QUAdic.ContainsKey("NAME") ? QUAdic["NAME"].ToSafeString("") : "";//	人员姓名																						
                        QUAItem.证书编号 = QUAdic.ContainsKey("CARDID") ? QUAdic["CARDID"].ToSafeString("") : "";//	证书编号																						
                        QUAItem.资质专业 = QUAdic.ContainsKey("PROFESSIONALNAME") ? QUAdic["PROFESSIONALNAME"].ToSafeString("") : "";//	资质专业																						
                        QUAItem.发证机关 = "";//	发证机关																						
                        QUAItem.注册证书号 = "";//	注册证书号																						
                        QUAItem.资质等级 = QUAdic.ContainsKey("APTITUDEDES") ? QUAdic["APTITUDEDES"].ToSafeString("") : "";//	资质等级																						
                        QUAItem.资质类型 = QUAdic.ContainsKey("APTITUDENAME") ? QUAdic["APTITUDENAME"].ToSafeString("") : "";//	资质类型	
                        // The flag is true only when a matching entry by both name and certificate
                        // number exists and is already selected; a missing match or null gives
                        // false.
                        QUAItem.是否选中 = ZZcollection.FirstOrDefault(p => p.人员姓名 == QUAItem.人员姓名 && p.证书编号 == QUAItem.证书编号)?.是否选中 == true ? true : false;

                        // A row whose six descriptive fields are all empty is dropped even if it
                        // has a name, because 人员姓名 is not part of the test.
                        if (!(QUAItem.证书编号 + QUAItem.资质专业 + QUAItem.发证机关 + QUAItem.注册证书号 + QUAItem.资质等级 + QUAItem.资质类型).IsNullOrEmpty())
                            RYItem.资质情况.Add(QUAItem);
                        // Set inside the loop, so a person with no matching qualification rows
                        // never gets this stamp.
                        RYItem.lastupdt_ZZQK = DateTime.Now.Ticks;
                    }
                    collection.Add(RYItem);
                }
            }
            catch (Exception ex)
            {
                // The wrapped message keeps only the inner message text.
                throw new Exception("企业人员实例化对象失败：" + ex.Message);
            }
            return collection;
        }

        //人员-业绩情况
        public void InitBRIRALIN_RYYJ(QYK人员 RY, string json)
        {

            // The old list is saved before the swap because it is the only source of the previous
            // 是否选中 values.
            G7BRIRALINCollection<QYK人员业绩> jyCollection_old = RY.业绩情况;
            RY.业绩情况 = new G7BRIRALINCollection<QYK人员业绩>();
            List<Dictionary<string, string>> personOBJ = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(json);
            foreach (var dic in personOBJ)
            {
                QYK人员业绩 item = new QYK人员业绩();
                item.唯一标识 = dic.ContainsKey("ID") ? dic["ID"].ToSafeString("") : "";//	唯一标识
                item.承担职务 = dic.ContainsKey("DUTY") ? dic["DUTY"].ToSafeString("") : "";//	承担职务
                item.项目名称 = dic.ContainsKey("PRJNAME") ? dic["PRJNAME"].ToSafeString("") : "";//	项目名称
                item.发包人及联系电话 = dic.ContainsKey("TEL") ? dic["TEL"].ToSafeString("") : "";//	发包人及联系电话
                // BEGINTIME holds a start and an end joined by "~", for example "2019-01~2020-06".
                string date = dic.ContainsKey("BEGINTIME") ? dic["BEGINTIME"].ToSafeString("") : "";
                // Split always returns at least one element, so for "2019-01~2020-06" the start is
                // "2019-01" and the handover date "2020-06"; a value without "~" gives the whole
                // text as start and "" as handover.
                string[] dateArry = date.Split('~');
                if (dateArry.Count() > 0)
                    item.开工日期 = dateArry[0];
                else
                    item.开工日期 = "";
                if (dateArry.Count() > 1)
                    item.交工日期 = dateArry[1];
                else
                    item.交工日期 = "";
                // The raw, unsplit range is kept as well, so the original text survives even when
                // it holds more than one "~".
                item.起止日期 = date;
                // With duplicate IDs in the old list, only the first one's flag counts.
                item.是否选中 = jyCollection_old.FirstOrDefault(p => p.唯一标识 == item.唯一标识)?.是否选中 == true ? true : false;
                // Rows whose six text fields are all empty are not added, though they still count
                // toward nothing else.
                if (!(item.承担职务 + item.项目名称 + item.发包人及联系电话 + item.开工日期 + item.交工日期 + item.起止日期).IsNullOrEmpty())
                    RY.业绩情况.Add(item);
            }
            // Stamped even when the JSON list is empty and the new list ends up empty.
            RY.lastupdt_YJQK = DateTime.Now.Ticks;
        }
        //人员-资质情况
        public void InitBRIRALIN_RYZZ(QYK人员 RY, string json)
        {
            // The old list must be captured before the property is replaced, or the earlier
            // selections would be lost.
            G7BRIRALINCollection<QYK人员资质> zzCollection_old = RY.资质情况;
            RY.资质情况 = new G7BRIRALINCollection<QYK人员资质>();
            List<Dictionary<string, string>> personOBJ = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(json);
            foreach (var dic in personOBJ)
            {
                QYK人员资质 item = new QYK人员资质();
                item.人员姓名 = dic.ContainsKey("NAME") ? dic["NAME"].ToSafeString("") : "";//  人员证书表	姓名																						
                item.证书编号 = dic.ContainsKey("CERTIFICATENO") ? dic["CERTIFICATENO"].ToSafeString("") : "";
                item.资质专业 = dic.ContainsKey("SEPCIALITY") ? dic["SEPCIALITY"].ToSafeString("") : "";
                item.发证机关 = dic.ContainsKey("SENDUNIT") ? dic["SENDUNIT"].ToSafeString("") : "";
                item.注册证书号 = dic.ContainsKey("REGISTNO") ? dic["REGISTNO"].ToSafeString("") : "";
                item.资质等级 = dic.ContainsKey("QUARANDNAME") ? dic["QUARANDNAME"].ToSafeString("") : "";
                item.资质类型 = dic.ContainsKey("QUATYPENAME") ? dic["QUATYPENAME"].ToSafeString("") : "";
                // Two certificates with the same number but different holder names are treated as
                // different entries here.
                item.是否选中 = zzCollection_old.FirstOrDefault(p => p.人员姓名 == item.人员姓名 && p.证书编号 == item.证书编号)?.是否选中 == true ? true : false;
                // A row is kept when any of the six qualification fields has text; the holder name
                // alone does not keep it.
                if (!(item.证书编号 + item.资质专业 + item.发证机关 + item.注册证书号 + item.资质等级 + item.资质类型).IsNullOrEmpty())
                    RY.资质情况.Add(item);
            }
            // Updated after every rebuild, including one that yields no rows.
            RY.lastupdt_ZZQK = DateTime.Now.Ticks;
        }
        /// <summary>
        /// Same as InitBRIRALIN_RYZZ, but for the CARDID/PROFESSIONALNAME key set. This format has no
        /// issuer or registration number, so those fields are always "".
        /// </summary>
        public void InitBRIRALIN_RYZZ_BS(QYK人员 RY, string json)
        {
            G7BRIRALINCollection<QYK人员资质> zzCollection_old = RY.资质情况;
            RY.资质情况 = new G7BRIRALINCollection<QYK人员资质>();
            List<Dictionary<string, string>> personOBJ = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(json);
            foreach (var dic in personOBJ)
            {
                QYK人员资质 item = new QYK人员资质();
                item.人员姓名 = dic.ContainsKey("NAME") ? dic["NAME"].ToSafeString("") : "";
                // These keys are the ones InitBRIRALIN_QYRY uses for the qualifications it
                // attaches during the first load, so both paths fill the same fields in the same
                // way.
                item.证书编号 = dic.ContainsKey("CARDID") ? dic["CARDID"].ToSafeString("") : "";
                item.资质专业 = dic.ContainsKey("PROFESSIONALNAME") ? dic["PROFESSIONALNAME"].ToSafeString("") : "";
                item.发证机关 = "";
                item.注册证书号 = "";
                item.资质等级 = dic.ContainsKey("APTITUDEDES") ? dic["APTITUDEDES"].ToSafeString("") : "";
                item.资质类型 = dic.ContainsKey("APTITUDENAME") ? dic["APTITUDENAME"].ToSafeString("") : "";
                // Selection carries over only when name and certificate number both match a
                // selected old entry.
                item.是否选中 = zzCollection_old.FirstOrDefault(p => p.人员姓名 == item.人员姓名 && p.证书编号 == item.证书编号)?.是否选中 == true ? true : false;
                // With 发证机关 and 注册证书号 fixed to "", a row is kept only if certificate number,
                // specialty, level or type has text.
                if (!(item.证书编号 + item.资质专业 + item.发证机关 + item.注册证书号 + item.资质等级 + item.资质类型).IsNullOrEmpty())
                    RY.资质情况.Add(item);
            }
            RY.lastupdt_ZZQK = DateTime.Now.Ticks;
        }
        //财务状况
        private G7BRIRALINCollection<QYK企业财务状况> InitBRIRALIN_CWZK(object CWZKInfo, string QYID)
        {
            G7BRIRALINCollection<QYK企业财务状况> collection = new G7BRIRALINCollection<QYK企业财务状况>();
            try
            {
                //获取财务状况接口
                List<Dictionary<string, string>> CWZKOBJ = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(CWZKInfo.ToString());
                foreach (var dic in CWZKOBJ)
                {
                    QYK企业财务状况 item = new QYK企业财务状况();
                    // 年份 stays a string; the sort below and the three-year selection in
                    // InitQYKQYInfo both compare it as text.
                    item.年份 = dic.ContainsKey("CURRENTYEAR") ? dic["CURRENTYEAR"].ToSafeString("") : "";
                    item.注册资金 = dic.ContainsKey("REGISTERFUND") ? dic["REGISTERFUND"].ToSafeString("") : "";
                    item.净资产 = dic.ContainsKey("PURITYFUND") ? dic["PURITYFUND"].ToSafeString("") : "";
                    item.总资产 = dic.ContainsKey("FUNDSUM") ? dic["FUNDSUM"].ToSafeString("") : "";
                    item.固定资产 = dic.ContainsKey("FIXEDFUND") ? dic["FIXEDFUND"].ToSafeString("") : "";
                    item.流动资产 = dic.ContainsKey("FLOWFUND") ? dic["FLOWFUND"].ToSafeString("") : "";
                    item.流动负债 = dic.ContainsKey("FLOWENGAGESUM") ? dic["FLOWENGAGESUM"].ToSafeString("") : "";
                    item.负债合计 = dic.ContainsKey("ENGAGESUM") ? dic["ENGAGESUM"].ToSafeString("") : "";
                    item.营业收入 = dic.ContainsKey("INCOMESUM") ? dic["INCOMESUM"].ToSafeString("") : "";
                    item.净利润 = dic.ContainsKey("PURITYBEHALF") ? dic["PURITYBEHALF"].ToSafeString("") : "";
                    collection.Add(item);
                }
            }
            catch (Exception ex)
            {
                // Failures are rethrown with the 企业财务状况实例化对象失败： prefix; the partial collection is
                // discarded.
                throw new Exception("企业财务状况实例化对象失败：" + TypeExtension.Message(ex));
            }
            // Orders rows by 年份 as strings in descending order, which matches numeric order for
            // four-digit years: "2021", "2023", "2022" become "2023", "2022", "2021". A row with
            // an empty year sorts last.
            G7BRIRALINCollection<QYK企业财务状况> collectionRet = new G7BRIRALINCollection<QYK企业财务状况>(collection.OrderByDescending(p => p.年份));
            return collectionRet;
        }

        //业绩要求
        private G7BRIRALINCollection<QYK企业业绩> InitBRIRALIN_YJYQ(object YJYQInfo)
        {
            G7BRIRALINCollection<QYK企业业绩> collection = new G7BRIRALINCollection<QYK企业业绩>();
            try
            {
                //获取业务情况接口
                List<Dictionary<string, string>> YJCXOBJ = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(YJYQInfo.ToString());
                //循环赋值到容器中
                foreach (var dic in YJCXOBJ)
                {
                    QYK企业业绩 item = new QYK企业业绩();
                    // ID becomes 唯一标识, the key MergeBRIRALINItem uses to pair performance items
                    // and their 附件 lists.
                    item.唯一标识 = dic.ContainsKey("ID") ? dic["ID"].ToSafeString("") : "";//	项目标识																						
                    item.项目名称 = dic.ContainsKey("CONTRACTNO") ? dic["CONTRACTNO"].ToSafeString("") : "";//	项目名称																						
                    item.合同编号 = dic.ContainsKey("CONTRACTNO") ? dic["CONTRACTNO"].ToSafeString("") : "";//	合同编号																						
                    item.发包人名称 = dic.ContainsKey("SENDERNAME") ? dic["SENDERNAME"].ToSafeString("") : "";//	发包人名称																						
                    item.发包人地址 = dic.ContainsKey("SENDERADDRESS") ? dic["SENDERADDRESS"].ToSafeString("") : "";//	发包人地址																						
                    item.发包人电话 = dic.ContainsKey("SENDERPHONE") ? dic["SENDERPHONE"].ToSafeString("") : "";//	发包人电话																						
                    item.项目所在地 = dic.ContainsKey("PRJADDRESS") ? dic["PRJADDRESS"].ToSafeString("") : "";
                    item.项目负责人 = dic.ContainsKey("PRJMANAGER") ? dic["PRJMANAGER"].ToSafeString("") : "";
                    item.技术负责人 = dic.ContainsKey("TECHSUPEREMP") ? dic["TECHSUPEREMP"].ToSafeString("") : "";
                    // Same pricing rule as for ongoing projects: "120" gives 中标金额 "120" and
                    // 中标金额及单位 "120万元".
                    string contractPrice = dic.ContainsKey("CONTRACTPRICE") ? dic["CONTRACTPRICE"].ToSafeString("") : "";
                    item.中标金额 = contractPrice;
                    item.中标单位 = "万元";
                    item.中标金额及单位 = contractPrice + "万元";
                    item.合同金额 = contractPrice;
                    item.开工日期 = dic.ContainsKey("BEGINTIME") ? dic["BEGINTIME"].ToSafeString("") : "";
                    item.竣工日期 = dic.ContainsKey("FINISHTIME") ? dic["FINISHTIME"].ToSafeString("") : "";
                    item.工程状态 = dic.ContainsKey("PRJINTRODUCE") ? dic["PRJINTRODUCE"].ToSafeString("") : "";
                    item.承担工作 = dic.ContainsKey("BEARJOB") ? dic["BEARJOB"].ToSafeString("") : "";
                    item.总监理工程师及电话 = dic.ContainsKey("MONITORPHONE") ? dic["MONITORPHONE"].ToSafeString("") : "";
                    item.工程质量 = dic.ContainsKey("QUAJUDGERESULT") ? dic["QUAJUDGERESULT"].ToSafeString("") : "";

                    collection.Add(item);
                }
            }
            catch (Exception ex)
            {
                // The wrapped message keeps only the inner message text, with the 企业业绩实例化对象失败：
                // prefix.
                throw new Exception("企业业绩实例化对象失败：" + ex.Message);
            }
            return collection;
        }


        //企业各类证书
        private G7BRIRALINCollection<QYK各类证书> InitBRIRALIN_QYGLZS(object QYGLZSInfo)
        {
            G7BRIRALINCollection<QYK各类证书> collection = new G7BRIRALINCollection<QYK各类证书>();
            try
            {
                //获取附件信息接口
                List<Dictionary<string, string>> FJOBJ = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(QYGLZSInfo.ToString());
                //循环赋值到容器中
                foreach (var dic in FJOBJ)
                {
                    QYK各类证书 item = new QYK各类证书();
                    // ID is the pairing key used by MergeBRIRALINItem, while RECID only fills the
                    // display number 序号.
                    item.唯一标识 = dic.ContainsKey("ID") ? dic["ID"].ToSafeString("") : "";//		唯一标识																			
                    item.序号 = dic.ContainsKey("RECID") ? dic["RECID"].ToSafeString("") : "";//		序号																			
                    item.文件类型 = dic.ContainsKey("ATTTYPE") ? dic["ATTTYPE"].ToSafeString("") : "";//		文件类型																			
                    item.证书名称 = dic.ContainsKey("FILENAME") ? dic["FILENAME"].ToSafeString("") : "";//		文件名称																			
                    item.服务器文件名 = dic.ContainsKey("NEWFILENAME") ? dic["NEWFILENAME"].ToSafeString("") : "";//		服务器文件名																																
                    collection.Add(item);
                }
            }
            catch (Exception ex)
            {
                // Any parse or conversion error becomes an exception with the 企业各类证书实例化对象失败：
                // prefix, which InitQYKQYInfo logs and wraps again.
                throw new Exception("企业各类证书实例化对象失败：" + ex.Message);
            }
            return collection;
        }
    }
}
