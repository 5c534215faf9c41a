/*
 * Turns an XML export of a company's records into a QYK企业 object and builds signed image-viewer
 * addresses for its attachments. InitQYKQYInfo reads the Main node with Type A0 first and stores
 * the two ★-separated parts of its DanWeiGuid text in private fields. It then hands each other
 * Main section (A1, A3, A5, A6, A7, A8, A9, A12) to a private parser. Those parsers turn
 * DetailZheng children into attachment entries whose 获取地址 comes from the three-argument
 * InitImgURL, which reads the stored fields, _SysDate and the config and signs the query through
 * GetValidateCode. MergeBRIRALINItem works on two parsed records, calling the collections' merge
 * methods section by section.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;
using System;
using System.Linq;
using System.Xml;

namespace TORVIVO.Bidder.RenroNor
{
    /// <summary>
    /// Instances keep per-document state. InitQYKQYInfo overwrites DanWeiGuid and Node_DanWeiType,
    /// and the section parsers read those values back while that same call runs, so the fields
    /// always describe the document most recently parsed.
    /// </summary>
    public class ValsaNia_BRIRALINUtilHelper
    {
        /// <summary>
        /// 图片地址时间戳
        /// </summary>
        public string _SysDate { get; set; }
        /// <summary>
        /// 企业库相关配置
        /// </summary>
        public BRIRALINConfig _BRIRALINConfig { get; set; }

        /// <summary>
        /// Text before the first ★ in the A0 DanWeiGuid element, set by InitQYKQYInfo. It is sent
        /// as DanWeiGuid in every section attachment address built by the three-argument
        /// InitImgURL.
        /// </summary>
        private string DanWeiGuid { get; set; }
        /// <summary>
        /// Second ★-separated segment of the same A0 DanWeiGuid text. It is sent as DanWeiType in
        /// every section attachment address.
        /// </summary>
        private string Node_DanWeiType { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ValsaNia_BRIRALINUtilHelper(BRIRALINConfig briralinConfig)
        {
            // The config supplies SoftName, SN and ImgViewer_ServerURL to every address built
            // here. With a null config, the first address built throws NullReferenceException.
            _BRIRALINConfig = briralinConfig;
        }

        /// <summary>
        /// Produces the p value that ends each image address. InitImgURL passes it the full query
        /// text built so far, so any change to parameter order, spelling or values changes the
        /// hash.
        /// </summary>
        public string GetValidateCode(string OrgData, string sn)
        {
            // The hashed text is "**", then the query string, then "00", then _BRIRALINConfig.SN, then
            // "##". The key comes from the config, so every address is signed with the same SN
            // whatever is passed in.
            var sourceStr = $"**{OrgData}00{_BRIRALINConfig.SN}##";
            // The whole decorated string goes through MD5Helper.CreateMD5Hash, and the result is
            // lower-cased, so p has one case whatever case the helper returns.
            var cacheData = MD5Helper.CreateMD5Hash(sourceStr);
            return cacheData.ToLower();
        }

        /// <summary>
        /// Builds the query in a fixed order: SoftName, DanWeiGuid, ClientGuid, DanWeiType, Type,
        /// FileCode, FileGuid, StampTime, then p. Values are joined exactly as given with no
        /// escaping. baseUrl is prepended with no separator, so it must already end where the query
        /// is to start.
        /// </summary>
        public string InitImgURL(string baseUrl, string danWeiGuid, string clientGuid, string danWeiType, string type, string fileCode, string fileGuid, string stampTime, string sn
        )
        {
            // SoftName comes from the config, not from a parameter, and opens the query without a
            // leading ampersand. Every later part begins with & so the pieces join directly.
            string HLD_SoftName = "SoftName=" + _BRIRALINConfig.SoftName;
            string HLD_DanWeiGuid = "&DanWeiGuid=" + danWeiGuid;
            string HLD_ClientGuid = "&ClientGuid=" + clientGuid;
            string HLD_DanWeiType = "&DanWeiType=" + danWeiType;
            string HLD_Type = "&Type=" + type;
            string HLD_FileCode = "&FileCode=" + fileCode;
            string HLD_FileGuid = "&FileGuid=" + fileGuid;
            string HLD_StampTime = "&StampTime=" + stampTime;
            // Worked example: with SoftName S, DanWeiGuid D, ClientGuid C, DanWeiType T, Type A1,
            // FileCode A104, FileGuid F and StampTime 1, the text is
            // SoftName=S&DanWeiGuid=D&ClientGuid=C&DanWeiType=T&Type=A1&FileCode=A104&FileGuid=F&StampTime=1.
            // A null value joins as an empty string, so an unset _SysDate yields StampTime= with
            // nothing after it.
            string Identifying_ = HLD_SoftName + HLD_DanWeiGuid + HLD_ClientGuid + HLD_DanWeiType + HLD_Type + HLD_FileCode + HLD_FileGuid + HLD_StampTime;
            // The hash covers only the text above. The &p= part is added afterwards, so the
            // signature never includes itself.
            string Identifying_Code = GetValidateCode(Identifying_, sn);
            string Identifying_Info = "&p=" + Identifying_Code;
            string Parameter = Identifying_ + Identifying_Info;
            // Result is baseUrl, then the signed text, then &p= and the lower-case hash, for
            // example baseUrl + "SoftName=S&...&StampTime=1&p=" + hash.
            return baseUrl + Parameter;
        }

        /// <summary>
        /// 更新企业库把附件合并
        /// </summary>
        /// <param name="sourceBRIRALIN"></param>
        /// <param name="destBRIRALIN"></param>
        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {
            // Each section first merges at list level with MergeBRIRALIN_SelectedItem. Then every
            // source item is paired with the destination item that has the same 唯一标识, and that
            // item's nested attachment lists are merged.
            sourceBRIRALIN.企业资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业资质);

            // People sections get two passes. The first works on the person lists themselves; the
            // loop then reaches into each matched person's certificate and performance lists.
            sourceBRIRALIN.项目负责人.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目负责人);
            foreach (var sorceItem in sourceBRIRALIN.项目负责人)
            {
                // FirstOrDefault pairs each source item with the first destination item whose 唯一标识
                // is equal. Two items whose 唯一标识 are both null also pair. A source item with no
                // match is skipped, and its nested lists are left as they are.
                var destItem = destBRIRALIN.项目负责人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem_FJ(destItem.业绩情况);
                }
            }

            // Same two-pass handling as the project managers, applied to the supervising managers
            // parsed from the same A1 and A5 nodes.
            sourceBRIRALIN.监理负责人.MergeBRIRALIN_SelectedItem(destBRIRALIN.监理负责人);
            foreach (var sorceItem in sourceBRIRALIN.监理负责人)
            {
                var destItem = destBRIRALIN.监理负责人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem_FJ(destItem.业绩情况);
                }
            }

            // Same two-pass handling again for the design managers, the third list built from the
            // A1 and A5 nodes.
            sourceBRIRALIN.设计负责人.MergeBRIRALIN_SelectedItem(destBRIRALIN.设计负责人);
            foreach (var sorceItem in sourceBRIRALIN.设计负责人)
            {
                var destItem = destBRIRALIN.设计负责人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem_FJ(destItem.业绩情况);
                }
            }
            // Only 基本证件 is merged for management staff. InitBRIRALIN_XMGLRY fills no 业绩情况 for them.
            sourceBRIRALIN.项目管理人员.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目管理人员);
            foreach (var sorceItem in sourceBRIRALIN.项目管理人员)
            {
                var destItem = destBRIRALIN.项目管理人员.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                }
            }

            // Operating qualifications keep their attachments in 附件列表 rather than 附件, so that list
            // is the one merged for each matched item.
            sourceBRIRALIN.企业经营资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业经营资质);
            foreach (var sorceItem in sourceBRIRALIN.企业经营资质)
            {
                var destItem = destBRIRALIN.企业经营资质.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件列表.MergeBRIRALIN_SelectedItem_FJ(destItem.附件列表);
                }
            }

            // Ongoing and newly won projects pair by the YJGuid stored in 唯一标识 and merge their 附件
            // lists.
            sourceBRIRALIN.正在施工项目和新承接项目情况.MergeBRIRALIN_SelectedItem(destBRIRALIN.正在施工项目和新承接项目情况);
            foreach (var sorceItem in sourceBRIRALIN.正在施工项目和新承接项目情况)
            {
                var destItem = destBRIRALIN.正在施工项目和新承接项目情况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(destItem.附件);
                }
            }

            // Company performance items from A5 pair by YJGuid, like the person-level performance
            // items. The two merges are separate because they act on different object instances.
            sourceBRIRALIN.企业业绩.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业业绩);
            foreach (var sorceItem in sourceBRIRALIN.企业业绩)
            {
                var destItem = destBRIRALIN.企业业绩.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(destItem.附件);
                }
            }
            // Financial entries are merged at list level with MergeBRIRALIN_SelectedItem_FJ, not
            // MergeBRIRALIN_SelectedItem.
            sourceBRIRALIN.财务状况.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.财务状况);
            // After the list-level merge, each matched financial year also merges its own
            // attachment list.
            foreach (var sorceItem in sourceBRIRALIN.财务状况)
            {
                var destItem = destBRIRALIN.财务状况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(destItem.附件);
                }
            }
            // Reputation and litigation entries carry their single attachment on the entry itself,
            // as their parsers show, so there is no nested list to merge and no per-item loop.
            sourceBRIRALIN.企业信誉.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.企业信誉);
            sourceBRIRALIN.诉讼仲裁.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.诉讼仲裁);

            // Other proof materials pair by ZMGuid and merge their 附件 lists.
            sourceBRIRALIN.其他投标用证明材料.MergeBRIRALIN_SelectedItem(destBRIRALIN.其他投标用证明材料);
            foreach (var sorceItem in sourceBRIRALIN.其他投标用证明材料)
            {
                var destItem = destBRIRALIN.其他投标用证明材料.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(destItem.附件);
                }
            }


            // The merge calls above act on sourceBRIRALIN's collections and take destBRIRALIN's as the
            // argument. The value returned is destBRIRALIN.
            return destBRIRALIN;
        }

        /// <summary>
        /// 初始化企业库
        /// </summary>
        /// <returns>企业信息实体类</returns>
        public QYK企业 InitQYKQYInfo(XmlNode mainNode)
        {
            // The record starts empty and is returned only after every section has parsed. Any
            // exception leaves through the outer catch, so the caller never receives a partly
            // filled record.
            QYK企业 qyInfo = new QYK企业();
            // Declared outside the inner try so the A12 parser can stamp each 其他投标用证明材料 with the
            // company name. It stays empty when the inner block fails before the assignment, and
            // becomes null when the element is missing.
            string DanWeiName = string.Empty;
            try
            {
                //企业基本信息
                var DanWeiItem = mainNode.SelectSingleNode("Main[@Type='A0']");
                // A document without a Main node of Type A0 makes DanWeiItem null. This line then
                // throws NullReferenceException, which the outer catch logs and rewraps.
                var QYJBInfo = DanWeiItem.SelectSingleNode("DanWeiItem");
                try
                {
                    DanWeiName = QYJBInfo.SelectSingleNode("DanWeiName")?.InnerText;
                    qyInfo.企业库标题 = QYJBInfo.SelectSingleNode("DanWeiName")?.InnerText;
                    // 唯一标识 keeps the full text, ★ included, while the two fields below keep its
                    // parts. For the text g★t, DanWeiGuid becomes g and Node_DanWeiType becomes t.
                    qyInfo.唯一标识 = QYJBInfo.SelectSingleNode("DanWeiGuid")?.InnerText;
                    DanWeiGuid = QYJBInfo.SelectSingleNode("DanWeiGuid")?.InnerText.Split('★')[0];
                    // If the DanWeiGuid element is missing, the ?. stops the whole chain and both
                    // fields become null. If it is present but has no ★, index 1 is out of range
                    // and the inner catch logs and rethrows.
                    Node_DanWeiType = QYJBInfo.SelectSingleNode("DanWeiGuid")?.InnerText.Split('★')[1];
                    qyInfo.企业名称 = QYJBInfo.SelectSingleNode("DanWeiName")?.InnerText;
                    qyInfo.统一社会信用代码 = QYJBInfo.SelectSingleNode("UnitOrgNum")?.InnerText;
                    qyInfo.注册地址 = QYJBInfo.SelectSingleNode("AreaName")?.InnerText;
                    qyInfo.联系人 = QYJBInfo.SelectSingleNode("LocalLianXiRen")?.InnerText;
                    qyInfo.联系电话 = QYJBInfo.SelectSingleNode("LocalTel")?.InnerText;
                    qyInfo.传真 = QYJBInfo.SelectSingleNode("LocalFax")?.InnerText;
                    qyInfo.网址 = QYJBInfo.SelectSingleNode("WebAddress")?.InnerText;
                    qyInfo.法定代表人姓名 = QYJBInfo.SelectSingleNode("FaRen")?.InnerText;
                    qyInfo.法定代表人技术职称 = QYJBInfo.SelectSingleNode("FaRenZhiCheng")?.InnerText;
                    qyInfo.技术负责人姓名 = QYJBInfo.SelectSingleNode("JiShuFuZheRenName")?.InnerText;
                    qyInfo.技术负责人技术职称 = QYJBInfo.SelectSingleNode("JiShuFuZheRenZhiCheng")?.InnerText;
                    qyInfo.成立日期 = QYJBInfo.SelectSingleNode("ChenLiTime")?.InnerText;
                    qyInfo.资质等级 = QYJBInfo.SelectSingleNode("MainZiZhiDengJi")?.InnerText;
                    qyInfo.营业执照号码 = QYJBInfo.SelectSingleNode("LicenceNum")?.InnerText;
                    qyInfo.安全许可证编号 = QYJBInfo.SelectSingleNode("AnQuanXuKeZhenNum")?.InnerText;
                    qyInfo.基本账户开户银行 = QYJBInfo.SelectSingleNode("BaoZhengJinBank")?.InnerText;
                    qyInfo.基本账户银行账号 = QYJBInfo.SelectSingleNode("BaoZhengJinAccount")?.InnerText;
                    // Amount and unit are joined with full-width brackets: ZhuCeZiBen 500 and
                    // ZhuCeZiBenDW 万元 give 500（万元）. If both elements are missing the result is
                    // just （）, because null concatenates as empty.
                    qyInfo.注册资本 = QYJBInfo.SelectSingleNode("ZhuCeZiBen")?.InnerText + "（" + QYJBInfo.SelectSingleNode("ZhuCeZiBenDW")?.InnerText + "）";
                    qyInfo.注册资本金额 = QYJBInfo.SelectSingleNode("ZhuCeZiBen")?.InnerText;
                    qyInfo.注册资本单位 = QYJBInfo.SelectSingleNode("ZhuCeZiBenDW")?.InnerText;
                    qyInfo.Currency = QYJBInfo.SelectSingleNode("Currency")?.InnerText;
                    qyInfo.经营范围 = QYJBInfo.SelectSingleNode("JinYingFanWei")?.InnerText;
                    qyInfo.邮政编码 = QYJBInfo.SelectSingleNode("ZipCode")?.InnerText;
                    qyInfo.QYZiZhi = QYJBInfo.SelectSingleNode("QYZiZhi")?.InnerText;
                    ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步成功", null);
                }
                catch
                {
                    // Logs the DanWeiItem XML, then rethrows with a bare throw, which keeps the
                    // original stack. The outer catch then logs again and replaces the exception.
                    ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步失败" + QYJBInfo.ToSafeXmlString(), null);
                    throw;
                }

                try
                {
                    // DetailZheng children directly under DanWeiItem are the company certificates.
                    // Their addresses come from GetURL, which reads the guid parts and the Main
                    // Type from the XML itself instead of the stored fields.
                    var ZiZhiInfo = QYJBInfo.SelectNodes("DetailZheng");
                    QYK企业资质 ZZ = null;
                    var ZZs = new G7BRIRALINCollection<QYK企业资质>();
                    foreach (XmlNode zz in ZiZhiInfo)
                    {
                        // SelectNodes on a child name returns only elements, so this cast yields a
                        // usable XmlElement for every node in the list.
                        var zz_Item = zz as XmlElement;
                        ZZ = new QYK企业资质();
                        // Without a PicItem, 唯一标识 and 获取地址 stay unset. The certificate is then
                        // created unselected and cannot be toggled.
                        if (zz.SelectSingleNode("PicItem") != null)
                        {
                            ZZ.唯一标识 = ((XmlElement)zz.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                            ZZ.获取地址 = GetURL(QYJBInfo, zz);
                        }
                        ZZ.材料名称 = zz_Item.GetAttribute("mc");
                        ZZ.有效期 = zz_Item.GetAttribute("yxq");
                        // A certificate starts selected exactly when it has an address, and its
                        // Edit flag follows the same test, so only certificates with an image can
                        // be changed.
                        ZZ.是否选中 = !string.IsNullOrEmpty(ZZ.获取地址) ? new g7bool(true) : new g7bool(false);
                        ZZ.是否选中.Edit = !string.IsNullOrEmpty(ZZ.获取地址);
                        ZZ.文件ID = BRIRALINUtilHelper.InitFileID(zz);
                        ZZ.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(zz);
                        ZZ.文件类型 = zz_Item.GetAttribute("Type");
                        ZZs.Add(ZZ);
                    }
                    // Sorted by 文件类型 with the default string comparer, so A010 comes before A011,
                    // and entries with a null type sort first.
                    qyInfo.企业资质.AddRange(ZZs.OrderBy(x => x.文件类型).ToList());
                    if (qyInfo.企业资质.Count > 0)
                    {
                        // The company's own 获取地址 prefers the A010 certificate and falls back to
                        // the first certificate with an address. It stays null when none has one.
                        // Example: if A010 has no PicItem but A011 has one, A011's address is
                        // used.
                        QYK企业资质 dayin = qyInfo.企业资质.FirstOrDefault(p => p.文件类型 == "A010");
                        if (dayin == null || string.IsNullOrEmpty(dayin.获取地址))
                        {
                            dayin = qyInfo.企业资质.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        }
                        qyInfo.获取地址 = dayin?.获取地址;
                    }
                    ServiceManager.LoggerFacade.Error("初始化企业信息：企业资质同步成功", null);
                }
                catch
                {
                    ServiceManager.LoggerFacade.Error("初始化企业信息：企业资质同步失败！" + QYJBInfo.ToSafeXmlString(), null);
                    throw;
                }

                //项目负责人
                var QYPMInfo = mainNode.SelectSingleNode("Main[@Type='A1']");
                //业绩要求
                var YJYQInfo = mainNode.SelectSingleNode("Main[@Type='A5']");
                //企业信誉
                var QYXYInfo = mainNode.SelectSingleNode("Main[@Type='A7']");
                // The same A1 and A5 nodes are parsed three times. Each call builds new objects,
                // so the three person lists share no instances created here. A missing A1 node
                // fails with a message that begins 初始化企业信息失败：项目负责人实例化对象失败：.
                qyInfo.项目负责人 = InitBRIRALIN_XMFZR(QYPMInfo, YJYQInfo);
                qyInfo.设计负责人 = InitBRIRALIN_XMFZR(QYPMInfo, YJYQInfo);
                qyInfo.监理负责人 = InitBRIRALIN_XMFZR(QYPMInfo, YJYQInfo);

                ServiceManager.LoggerFacade.Error("初始化企业信息：A1项目负责人同步成功", null);

                //项目管理人员
                var XMGLRYInfo = mainNode.SelectSingleNode("Main[@Type='A3']");
                // A3 is passed together with the A1 node so that managers can take age, ID number
                // and education from the A1 record with the same guid.
                var GLRYs = InitBRIRALIN_XMGLRY(XMGLRYInfo, QYPMInfo);
                qyInfo.项目管理人员 = GLRYs;
                ServiceManager.LoggerFacade.Error("初始化企业信息：A3项目管理人员同步成功", null);


                //业绩要求
                var YJYQs = InitBRIRALIN_YJYQ(YJYQInfo);
                // The A5 node already parsed for personal performance is read again here. Each
                // YJItem therefore appears both under the person named by its PMGuid and in the
                // company list, as separate objects.
                qyInfo.企业业绩 = YJYQs;
                ServiceManager.LoggerFacade.Error("初始化企业信息：A3业绩要求同步成功", null);

                //经营状况
                var CWZKInfo = mainNode.SelectSingleNode("Main[@Type='A6']");
                // The A6 list comes back already sorted by year, newest first.
                var CWZKs = InitBRIRALIN_CWZK(CWZKInfo);
                qyInfo.财务状况 = CWZKs;
                ServiceManager.LoggerFacade.Error("初始化企业信息：A6财务状况同步成功", null);

                //企业信誉
                var QYXYs = InitBRIRALIN_QYXY(QYXYInfo);
                // Each HJItem under A7 becomes one reputation entry with at most one attachment.
                qyInfo.企业信誉 = QYXYs;
                ServiceManager.LoggerFacade.Error("初始化企业信息：A7企业信誉同步成功", null);

                // A missing A8 node makes the parser's SelectNodes call throw, and the whole
                // record fails like any other missing section.
                var SSZCInfo = mainNode.SelectSingleNode("Main[@Type='A8']");
                var SSZCs = InitBRIRALIN_SSZC(SSZCInfo);
                qyInfo.诉讼仲裁 = SSZCs;
                ServiceManager.LoggerFacade.Error("初始化企业信息：A8诉讼仲裁同步成功", null);

                //企业正在施工工程和新承接项目情况
                var ZJGCInfo = mainNode.SelectSingleNode("Main[@Type='A9']");
                // Ongoing and newly won projects come from A9 and prefer their A902 attachment as
                // the item address.
                var ZJGCs = InitBRIRALIN_QYZJGC(ZJGCInfo);
                qyInfo.正在施工项目和新承接项目情况 = ZJGCs;
                ServiceManager.LoggerFacade.Error("初始化企业信息：A9正在施工项目和新承接项目情况", null);

                //其他材料
                var QTCLInfo = mainNode.SelectSingleNode("Main[@Type='A12']");
                // A12 entries get the company name read from A0, or null if that element was
                // absent.
                var QTCLs = InitBRIRALIN_QTCL(QTCLInfo, DanWeiName);
                qyInfo.其他投标用证明材料 = QTCLs;
            }
            catch (Exception ex)
            {
                // Logs message, source, stack, target and inner exception, then throws a new
                // Exception carrying only the message text. The new exception has no
                // InnerException, so the original stack trace survives only in the log.
                ServiceManager.LoggerFacade.Error(ex.Message + "    " + ex.Source + "    " + ex.StackTrace + "   " + ex.TargetSite + "   " + ex.InnerException, null);
                throw new Exception("初始化企业信息失败：" + ex.Message);
            }
            return qyInfo;
        }

        /// <summary>
        /// 获取图片地址
        /// </summary>
        /// <param name="DanWeiItem">单位信息根节点</param>
        /// <param name="currentNode">当前节点</param>
        /// <returns></returns>
        private string GetURL(XmlNode DanWeiItem, XmlNode currentNode)
        {
            // Only the A0 certificates use this method. It takes the guid parts straight from the
            // DanWeiItem XML and requires a PicItem; the caller checks for one before calling.
            try
            {
                // DanWeiGuid and ClientGuid both get the first ★ part, so for a company
                // certificate the owning item is the company itself.
                string dwguid = DanWeiItem.SelectSingleNode("DanWeiGuid").InnerText.Split('★')[0];
                string dw_UpClientguid = DanWeiItem.SelectSingleNode("DanWeiGuid").InnerText.Split('★')[0];
                string dw_Type = DanWeiItem.SelectSingleNode("DanWeiGuid").InnerText.Split('★')[1];
                // The Type comes from the parent of DanWeiItem. When called from InitQYKQYInfo,
                // that parent is Main[@Type='A0'], so type is A0.
                string type = ((XmlElement)DanWeiItem.ParentNode).GetAttribute("Type"); // Main节点的Type
                string filetype = ((XmlElement)currentNode).GetAttribute("Type");
                string fileguid = ((XmlElement)currentNode.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                var sj = _SysDate;
                return InitImgURL(_BRIRALINConfig.ImgViewer_ServerURL, dwguid, dw_UpClientguid, dw_Type, type, filetype, fileguid, sj, _BRIRALINConfig.SN);
            }

            catch (Exception ex)
            {
                // Logs the details and rethrows. The caller's inner catch then logs the XML and
                // rethrows once more.
                ServiceManager.LoggerFacade.Error(ex.Message + "    " + ex.Source + "    " + ex.StackTrace + "   " + ex.TargetSite + "   " + ex.InnerException, null);
                throw ex;
            }
        }

        /// <summary>
        /// 初始化企业经营资质信息
        /// </summary>
        /// <param name="QYJYZZInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业经营资质> InitBRIRALIN_QYJYZZ(XmlNode QYJYZZInfo)
        {
            // Reads ZiZhiItem children. ZiZhiGuid, ZhengShuNO, ZiZhiName, ZiZhiLevel and
            // ZhengShuYXQ are read without ?., so a ZiZhiItem missing any of them throws and the
            // whole list fails with the message below.
            G7BRIRALINCollection<QYK企业经营资质> result = new G7BRIRALINCollection<QYK企业经营资质>();
            try
            {
                var ZiZhiInfo = QYJYZZInfo.SelectNodes("ZiZhiItem");
                QYK企业经营资质 ZZ = null;
                foreach (XmlNode zzItem in ZiZhiInfo)
                {
                    ZZ = new QYK企业经营资质();
                    ZZ.唯一标识 = zzItem.SelectSingleNode("ZiZhiGuid").InnerText;
                    ZZ.资质证书编号 = zzItem.SelectSingleNode("ZhengShuNO").InnerText;
                    ZZ.资质证书名称 = zzItem.SelectSingleNode("ZiZhiName").InnerText;
                    ZZ.资质证书等级 = zzItem.SelectSingleNode("ZiZhiLevel").InnerText;
                    ZZ.资质证书有效期 = zzItem.SelectSingleNode("ZhengShuYXQ").InnerText;
                    // Every operating qualification is tagged A17 whatever its XML says. The tag
                    // is stored on the item; the attachments keep their own Type attribute.
                    ZZ.文件类型 = "A17";
                    var fujians = zzItem.SelectNodes("DetailZheng");
                    QYK附件 Item = null;
                    foreach (XmlNode fu in fujians)
                    {
                        var fu_Item = fu as XmlElement;
                        Item = new QYK附件();
                        Item.材料名称 = fu_Item.GetAttribute("mc");
                        Item.有效期 = fu_Item.GetAttribute("yxq");
                        Item.文件类型 = fu_Item.GetAttribute("Type");
                        if (fu.SelectSingleNode("PicItem") != null)
                        {
                            Item.唯一标识 = ((XmlElement)fu.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        // The address Type is the enclosing Main node's Type attribute. ClientGuid
                        // is the qualification's guid, so each attachment address names the item
                        // it belongs to.
                        var mainNodeType = ((XmlElement)QYJYZZInfo).GetAttribute("Type");
                        var client_guid = ZZ.唯一标识;
                        Item.获取地址 = InitImgURL(mainNodeType, client_guid, fu);
                        Item.是否选中.Edit = !string.IsNullOrEmpty(Item.获取地址);
                        Item.文件ID = BRIRALINUtilHelper.InitFileID(fu);
                        Item.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(fu);
                        ZZ.附件列表.Add(Item);
                    }
                    // No preferred file type here: the qualification's address is simply the first
                    // attachment that has one, or null.
                    if (ZZ.附件列表.Count > 0)
                    {
                        QYK附件 dayin = ZZ.附件列表.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        ZZ.获取地址 = dayin?.获取地址;
                    }
                    result.Add(ZZ);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业经营资质实例化对象失败：" + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// 初始化企业正在施工工程和新承接项目情况
        /// </summary>
        /// <param name="ZJGCInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> InitBRIRALIN_QYZJGC(XmlNode ZJGCInfo)
        {
            // Parses A9 YJItem children. Every field uses ?., so missing elements leave nulls
            // instead of failing, and an empty A9 node yields an empty list.
            G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> result = new G7BRIRALINCollection<QYK正在施工项目和新承接项目情况>();

            try
            {
                var YJInfo = ZJGCInfo.SelectNodes("YJItem");
                QYK正在施工项目和新承接项目情况 YJ = null;
                foreach (XmlNode yj in YJInfo)
                {
                    YJ = new QYK正在施工项目和新承接项目情况();
                    YJ.唯一标识 = yj.SelectSingleNode("YJGuid")?.InnerText;
                    YJ.项目名称 = yj.SelectSingleNode("YJName")?.InnerText;
                    YJ.建设单位 = yj.SelectSingleNode("JianSheDanWei")?.InnerText;
                    YJ.项目负责人Guid = yj.SelectSingleNode("PMGuid")?.InnerText;
                    YJ.项目负责人 = yj.SelectSingleNode("PMName")?.InnerText;
                    // Amount and unit are joined with ASCII brackets: 300 and 万元 give 300(万元). If
                    // both elements are missing the result is ().
                    YJ.中标价 = yj.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + yj.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                    YJ.中标价数字 = yj.SelectSingleNode("ZhongBiaoPrice")?.InnerText;
                    YJ.中标价单位 = yj.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText;
                    YJ.ZhongBiaoFeiLv = yj.SelectSingleNode("ZhongBiaoFeiLv")?.InnerText;
                    YJ.中标时间 = yj.SelectSingleNode("ZhongBiaoDate")?.InnerText;
                    YJ.文件类型 = "A9";
                    var fujians = yj.SelectNodes("DetailZheng");
                    QYK附件 Item = null;
                    foreach (XmlNode fu in fujians)
                    {
                        var fu_Item = fu as XmlElement;
                        Item = new QYK附件();
                        Item.材料名称 = fu_Item.GetAttribute("mc");
                        Item.有效期 = fu_Item.GetAttribute("yxq");
                        Item.文件类型 = fu_Item.GetAttribute("Type");
                        if (fu.SelectSingleNode("PicItem") != null)
                        {
                            Item.唯一标识 = ((XmlElement)fu.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        // Attachment addresses carry Type A9 from the Main node and the project's
                        // YJGuid as ClientGuid.
                        var mainNodeType = ((XmlElement)ZJGCInfo).GetAttribute("Type");
                        var client_guid = YJ.唯一标识;
                        Item.获取地址 = InitImgURL(mainNodeType, client_guid, fu);
                        Item.是否选中.Edit = !string.IsNullOrEmpty(Item.获取地址);
                        Item.文件ID = BRIRALINUtilHelper.InitFileID(fu);
                        Item.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(fu);
                        YJ.附件.Add(Item);
                    }
                    if (YJ.附件.Count > 0)
                    {
                        // Prefers the A902 attachment. If it is missing or has no image, the first
                        // attachment with an address is used, otherwise null.
                        QYK附件 dayin = YJ.附件.FirstOrDefault(p => p.文件类型 == "A902");
                        if (dayin == null || string.IsNullOrEmpty(dayin?.获取地址))
                            dayin = YJ.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        YJ.获取地址 = dayin?.获取地址;
                    }
                    result.Add(YJ);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("正在施工项目和新承接项目情况实例化对象失败：" + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// 根据现场项目负责人基础信息和业绩情况信息生成投标企业和项目负责人信息
        /// </summary>
        /// <param name="XMFZRInfo">现场项目负责人</param>
        /// <param name="RYYJInfo">现场人员业绩</param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK人员> InitBRIRALIN_XMFZR(XmlNode XMFZRInfo, XmlNode RYYJInfo)
        {
            // Each PMItem becomes a QYK人员 that holds its A5 performance items and its own
            // certificates. The person's address is chosen from the sorted certificates.
            G7BRIRALINCollection<QYK人员> result = new G7BRIRALINCollection<QYK人员>();
            try
            {
                var PMInfo = XMFZRInfo.SelectNodes("PMItem");
                QYK人员 PM = null;
                foreach (XmlNode pinfo in PMInfo)
                {
                    PM = new QYK人员();
                    PM.唯一标识 = pinfo.SelectSingleNode("PMGuid")?.InnerText;
                    PM.姓名 = pinfo.SelectSingleNode("PMName")?.InnerText;
                    PM.年龄 = pinfo.SelectSingleNode("PMAge")?.InnerText;
                    PM.身份证号 = pinfo.SelectSingleNode("PMIDCardNo")?.InnerText;
                    PM.职称 = pinfo.SelectSingleNode("ZhiCheng")?.InnerText;
                    PM.职务 = pinfo.SelectSingleNode("ZhiWu")?.InnerText;
                    PM.Birthday = pinfo.SelectSingleNode("Birthday")?.InnerText;
                    PM.审核通过日期 = pinfo.SelectSingleNode("shdate")?.InnerText;
                    PM.注册建造师执业资格等级 = pinfo.SelectSingleNode("PMZheng")?.InnerText;
                    PM.学历 = pinfo.SelectSingleNode("XueLi")?.InnerText;
                    PM.所学专业 = pinfo.SelectSingleNode("StudyZy")?.InnerText;
                    PM.性别 = pinfo.SelectSingleNode("PMsex")?.InnerText;
                    PM.文件类型 = "A1";
                    // The guid is placed inside single quotes in the XPath, so a guid containing
                    // an apostrophe makes SelectNodes throw. A null guid becomes '' and matches
                    // YJItems whose PMGuid is empty.
                    var selectItems = RYYJInfo.SelectNodes("YJItem[PMGuid='" + PM.唯一标识 + "']");
                    QYK人员业绩 sonItem = null;
                    foreach (XmlNode fpItem in selectItems)
                    {
                        sonItem = new QYK人员业绩();
                        sonItem.唯一标识 = fpItem.SelectSingleNode("YJGuid")?.InnerText;
                        sonItem.项目名称 = fpItem.SelectSingleNode("YJName")?.InnerText;
                        sonItem.发包人名称 = fpItem.SelectSingleNode("JianSheDanWei")?.InnerText;
                        sonItem.合同金额数字 = fpItem.SelectSingleNode("ZhongBiaoPrice")?.InnerText;
                        sonItem.合同金额单位 = fpItem.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText;
                        sonItem.合同金额 = fpItem.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + fpItem.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                        sonItem.项目所在地 = fpItem.SelectSingleNode("BiaoDuanAddress")?.InnerText;
                        sonItem.工程规模 = fpItem.SelectSingleNode("BiaoDuanSize")?.InnerText;
                        sonItem.开工日期 = fpItem.SelectSingleNode("KaiGongDate")?.InnerText;
                        sonItem.交工日期 = fpItem.SelectSingleNode("JunGongDate")?.InnerText;
                        // ZhongBiaoDate is read with ?., so a performance item lacking it
                        // leaves the date null, as the A5 parser does.
                        sonItem.中标日期 = fpItem.SelectSingleNode("ZhongBiaoDate")?.InnerText;
                        var Items = fpItem.SelectNodes("DetailZheng");
                        QYK附件 fuItem = null;
                        foreach (XmlNode fu in Items)
                        {
                            var fu_Item = fu as XmlElement;
                            fuItem = new QYK附件();
                            fuItem.材料名称 = fu_Item.GetAttribute("mc");
                            fuItem.有效期 = fu_Item.GetAttribute("yxq");
                            fuItem.文件类型 = fu_Item.GetAttribute("Type");
                            if (fu.SelectSingleNode("PicItem") != null)
                            {
                                fuItem.唯一标识 = ((XmlElement)fu.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                            }
                            // Performance attachments use the A5 Main Type and the YJGuid. Here
                            // YJGuid is read without ?., so a performance item that has
                            // attachments but no YJGuid throws.
                            var mainNodeType = ((XmlElement)RYYJInfo).GetAttribute("Type");
                            var client_guid = fpItem.SelectSingleNode("YJGuid").InnerText;
                            fuItem.获取地址 = InitImgURL(mainNodeType, client_guid, fu);
                            // Performance attachments get only name, validity, type, guid and
                            // address. Selectability is set once for the whole performance item
                            // after its address is chosen.
                            sonItem.附件.Add(fuItem);
                        }
                        if (sonItem.附件.Count > 0)
                        {
                            QYK附件 dayin = sonItem.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                            sonItem.获取地址 = dayin?.获取地址;
                        }
                        // A performance item can be toggled only when one of its attachments
                        // produced an address.
                        sonItem.是否选中.Edit = !string.IsNullOrEmpty(sonItem.获取地址);
                        PM.业绩情况.Add(sonItem);
                    }
                    //现场项目负责人信息
                    var perLsXZFJ = pinfo.SelectNodes("DetailZheng");
                    QYK附件 Item = null;
                    // Certificates are collected in a temporary list first so they can be added to
                    // 基本证件 in 文件类型 order.
                    var knRef = new G7BRIRALINCollection<QYK附件>();
                    foreach (XmlNode fu in perLsXZFJ)
                    {
                        var fu_Item = fu as XmlElement;
                        Item = new QYK附件();
                        Item.材料名称 = fu_Item.GetAttribute("mc");
                        Item.有效期 = fu_Item.GetAttribute("yxq");
                        Item.文件类型 = fu_Item.GetAttribute("Type");
                        if (fu.SelectSingleNode("PicItem") != null)
                        {
                            Item.唯一标识 = ((XmlElement)fu.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        var mainNodeType = ((XmlElement)XMFZRInfo).GetAttribute("Type");
                        var client_guid = PM.唯一标识;
                        Item.获取地址 = InitImgURL(mainNodeType, client_guid, fu);
                        Item.是否选中.Edit = !string.IsNullOrEmpty(Item.获取地址);
                        Item.文件ID = BRIRALINUtilHelper.InitFileID(fu);
                        Item.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(fu);
                        knRef.Add(Item);
                    }

                    PM.基本证件.AddRange(knRef.ToList().OrderBy(x => x.文件类型).ToList());
                    if (PM.基本证件.Count > 0)
                    {
                        // Prefers the A104 certificate for the person's address, then the first
                        // certificate with one, else null.
                        QYK附件 dayin = PM.基本证件.FirstOrDefault(p => p.文件类型 == "A104");
                        if (dayin == null || string.IsNullOrEmpty(dayin?.获取地址))
                            dayin = PM.基本证件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        PM.获取地址 = dayin?.获取地址;
                    }
                    result.Add(PM);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("项目负责人实例化对象失败：" + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// 初始化项目管理人员
        /// </summary>
        /// <param name="XMGLRYInfo"></param>
        /// <param name="XMFZRInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK人员> InitBRIRALIN_XMGLRY(XmlNode XMGLRYInfo, XmlNode XMFZRInfo)
        {
            G7BRIRALINCollection<QYK人员> result = new G7BRIRALINCollection<QYK人员>();
            try
            {
                // Managers are XMItem children of A3, and their guid and name come from XMGLPMGuid
                // and XMGLPMName rather than the A1 element names.
                var PMInfo = XMGLRYInfo.SelectNodes("XMItem");
                QYK人员 PM = null;
                foreach (XmlNode pinfo in PMInfo)
                {
                    PM = new QYK人员();
                    PM.唯一标识 = pinfo.SelectSingleNode("XMGLPMGuid")?.InnerText;
                    PM.姓名 = pinfo.SelectSingleNode("XMGLPMName")?.InnerText;

                    PM.职称 = pinfo.SelectSingleNode("ZhiCheng")?.InnerText;
                    PM.职务 = pinfo.SelectSingleNode("ZhiWu")?.InnerText;

                    PM.审核通过日期 = pinfo.SelectSingleNode("shdate")?.InnerText;

                    // Managers are tagged A3; their address Type below also comes from the A3 Main
                    // node.
                    PM.文件类型 = "A3";

                    // The same quoting rule applies as in InitBRIRALIN_XMFZR. If no A1 record has this
                    // guid, age, ID number and education stay unset.
                    XmlNode FZR = XMFZRInfo.SelectSingleNode("PMItem[PMGuid='" + PM.唯一标识 + "']");
                    if (FZR != null)
                    {
                        // Only these three values are copied from the matching A1 record. Title,
                        // position and review date come from the A3 item itself.
                        PM.年龄 = FZR.SelectSingleNode("PMAge")?.InnerText;
                        PM.身份证号 = FZR.SelectSingleNode("PMIDCardNo")?.InnerText;
                        PM.学历 = FZR.SelectSingleNode("XueLi")?.InnerText;

                    }
                    var perLsXZFJ = pinfo.SelectNodes("DetailZheng");
                    QYK附件 Item = null;
                    var knRef = new G7BRIRALINCollection<QYK附件>();
                    foreach (XmlNode fu in perLsXZFJ)
                    {
                        var fu_Item = fu as XmlElement;
                        Item = new QYK附件();
                        Item.材料名称 = fu_Item.GetAttribute("mc");
                        Item.有效期 = fu_Item.GetAttribute("yxq");
                        Item.文件类型 = fu_Item.GetAttribute("Type");
                        if (fu.SelectSingleNode("PicItem") != null)
                        {
                            Item.唯一标识 = ((XmlElement)fu.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        // ClientGuid is the manager's XMGLPMGuid, which may equal an A1 guid when
                        // the same person appears in both sections.
                        var mainNodeType = ((XmlElement)XMGLRYInfo).GetAttribute("Type");
                        var client_guid = PM.唯一标识;
                        Item.获取地址 = InitImgURL(mainNodeType, client_guid, fu);
                        Item.是否选中.Edit = !string.IsNullOrEmpty(Item.获取地址);
                        Item.文件ID = BRIRALINUtilHelper.InitFileID(fu);
                        Item.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(fu);
                        knRef.Add(Item);
                    }

                    PM.基本证件.AddRange(knRef.ToList().OrderBy(x => x.文件类型).ToList());
                    if (PM.基本证件.Count > 0)
                    {
                        // Prefers the A309 certificate, then the first certificate with an
                        // address, else null.
                        QYK附件 dayin = PM.基本证件.FirstOrDefault(p => p.文件类型 == "A309");
                        if (dayin == null || string.IsNullOrEmpty(dayin?.获取地址))
                            dayin = PM.基本证件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        PM.获取地址 = dayin?.获取地址;
                    }
                    result.Add(PM);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("项目管理人员实例化对象失败：" + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// 初始化企业财务状况
        /// </summary>
        /// <param name="CWZKInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业财务状况> InitBRIRALIN_CWZK(XmlNode CWZKInfo)
        {
            // Each A6 CWItem becomes one financial year. Its attachments get addresses but no
            // per-attachment Edit flag; selectability is set on the year entry.
            G7BRIRALINCollection<QYK企业财务状况> result = new G7BRIRALINCollection<QYK企业财务状况>();
            try
            {
                var cwInfo = CWZKInfo.SelectNodes("CWItem");
                QYK企业财务状况 cwItem = null;
                foreach (XmlNode yjChild in cwInfo)
                {
                    cwItem = new QYK企业财务状况();
                    cwItem.唯一标识 = yjChild.SelectSingleNode("CWGuid")?.InnerText;
                    cwItem.年份 = yjChild.SelectSingleNode("CWYear")?.InnerText;
                    cwItem.说明 = yjChild.SelectSingleNode("BeiZhu")?.InnerText;
                    cwItem.shdate = yjChild.SelectSingleNode("shdate")?.InnerText;
                    var fujians = yjChild.SelectNodes("DetailZheng");
                    QYK附件 Item = null;
                    foreach (XmlNode fu in fujians)
                    {
                        var fu_Item = fu as XmlElement;
                        Item = new QYK附件();
                        Item.材料名称 = fu_Item.GetAttribute("mc");
                        Item.有效期 = fu_Item.GetAttribute("yxq");
                        Item.文件类型 = fu_Item.GetAttribute("Type");
                        if (fu.SelectSingleNode("PicItem") != null)
                        {
                            Item.唯一标识 = ((XmlElement)fu.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        // Attachment addresses use the A6 Main Type and the year entry's CWGuid.
                        var mainNodeType = ((XmlElement)CWZKInfo).GetAttribute("Type");
                        var client_guid = cwItem.唯一标识;
                        Item.获取地址 = InitImgURL(mainNodeType, client_guid, fu);
                        Item.文件ID = BRIRALINUtilHelper.InitFileID(fu);
                        Item.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(fu);
                        cwItem.附件.Add(Item);
                    }
                    if (cwItem.附件.Count > 0)
                    {
                        QYK附件 dayin = cwItem.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        cwItem.获取地址 = dayin?.获取地址;
                    }
                    // A year entry can be toggled only if at least one attachment has an image
                    // address.
                    cwItem.是否选中.Edit = !string.IsNullOrEmpty(cwItem.获取地址);
                    result.Add(cwItem);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业财务状况实例化对象失败：" + ex.Message.ToString());
            }
            // Years are compared as strings, descending: 2021, 2023, 2022 come out as 2023, 2022,
            // 2021. Null years sort last. The sort runs only after the loop has finished without
            // error.
            var result_Sort = new G7BRIRALINCollection<QYK企业财务状况>(result.OrderByDescending(p => p.年份));
            return result_Sort;
        }

        /// <summary>
        /// 初始化企业业绩
        /// </summary>
        /// <param name="YJYQInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业业绩> InitBRIRALIN_YJYQ(XmlNode YJYQInfo)
        {
            // Parses A5 YJItem children into company performance entries. All reads use ?., so
            // missing elements give nulls and not exceptions.
            G7BRIRALINCollection<QYK企业业绩> result = new G7BRIRALINCollection<QYK企业业绩>();
            try
            {
                var yjInfo = YJYQInfo.SelectNodes("YJItem");
                QYK企业业绩 yjItem = null;
                foreach (XmlNode yjChild in yjInfo)
                {
                    yjItem = new QYK企业业绩();
                    yjItem.唯一标识 = yjChild.SelectSingleNode("YJGuid")?.InnerText;
                    yjItem.项目名称 = yjChild.SelectSingleNode("YJName")?.InnerText;
                    yjItem.所属单位 = yjChild.SelectSingleNode("JianSheDanWei")?.InnerText;
                    // JianSheDanWei fills both 所属单位 and 发包人名称, so the two fields always hold the
                    // same text.
                    yjItem.发包人名称 = yjChild.SelectSingleNode("JianSheDanWei")?.InnerText;
                    yjItem.项目负责人Guid = yjChild.SelectSingleNode("PMGuid")?.InnerText;
                    yjItem.项目负责人 = yjChild.SelectSingleNode("PMName")?.InnerText;
                    yjItem.中标金额及单位 = yjChild.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + yjChild.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                    yjItem.中标金额 = yjChild.SelectSingleNode("ZhongBiaoPrice")?.InnerText;
                    yjItem.中标单位 = yjChild.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText;
                    // 中标金额及单位, 合同金额 and 合同金额及单位 are built the same way, for example 800(万元) from
                    // ZhongBiaoPrice 800 and unit 万元.
                    yjItem.合同金额 = yjChild.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + yjChild.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                    yjItem.合同金额及单位 = yjChild.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + yjChild.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                    yjItem.ZhongBiaoFeiLv = yjChild.SelectSingleNode("ZhongBiaoFeiLv")?.InnerText;
                    yjItem.中标费率 = yjChild.SelectSingleNode("ZhongBiaoFeiLv")?.InnerText;
                    yjItem.项目所在地 = yjChild.SelectSingleNode("BiaoDuanAddress")?.InnerText;
                    yjItem.标段大小 = yjChild.SelectSingleNode("BiaoDuanSize")?.InnerText;
                    yjItem.shdate = yjChild.SelectSingleNode("shdate")?.InnerText;
                    yjItem.开工日期 = yjChild.SelectSingleNode("KaiGongDate")?.InnerText;
                    yjItem.竣工日期 = yjChild.SelectSingleNode("JunGongDate")?.InnerText;
                    yjItem.中标日期 = yjChild.SelectSingleNode("ZhongBiaoDate")?.InnerText;
                    // Tagged A5; the attachment address Type is also read from the A5 Main node.
                    yjItem.文件类型 = "A5";
                    var fujians = yjChild.SelectNodes("DetailZheng");
                    QYK附件 Item = null;
                    foreach (XmlNode fu in fujians)
                    {
                        var fu_Item = fu as XmlElement;
                        Item = new QYK附件();
                        Item.材料名称 = fu_Item.GetAttribute("mc");
                        Item.有效期 = fu_Item.GetAttribute("yxq");
                        Item.文件类型 = fu_Item.GetAttribute("Type");
                        if (fu.SelectSingleNode("PicItem") != null)
                        {
                            Item.唯一标识 = ((XmlElement)fu.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        var mainNodeType = ((XmlElement)YJYQInfo).GetAttribute("Type");
                        var client_guid = yjItem.唯一标识;
                        Item.获取地址 = InitImgURL(mainNodeType, client_guid, fu);
                        Item.是否选中.Edit = !string.IsNullOrEmpty(Item.获取地址);
                        Item.文件ID = BRIRALINUtilHelper.InitFileID(fu);
                        Item.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(fu);
                        yjItem.附件.Add(Item);
                    }
                    if (yjItem.附件.Count > 0)
                    {
                        // Prefers the A502 attachment, then the first attachment with an address,
                        // else null.
                        QYK附件 dayin = yjItem.附件.FirstOrDefault(p => p.文件类型 == "A502");
                        if (dayin == null || string.IsNullOrEmpty(dayin?.获取地址))
                            dayin = yjItem.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        yjItem.获取地址 = dayin?.获取地址;
                    }
                    result.Add(yjItem);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业业绩实例化对象失败：" + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// 初始化企业信誉
        /// </summary>
        /// <param name="QYXYInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业信誉> InitBRIRALIN_QYXY(XmlNode QYXYInfo)
        {
            // Each A7 HJItem becomes one reputation entry. The entry itself carries the attachment
            // fields, not a list.
            G7BRIRALINCollection<QYK企业信誉> result = new G7BRIRALINCollection<QYK企业信誉>();
            try
            {
                //创建List，一个企业可能多个企业信誉
                var QYXY = QYXYInfo.SelectNodes("HJItem");
                QYK企业信誉 xyItem = null;
                foreach (XmlNode xyChild in QYXY)
                {
                    xyItem = new QYK企业信誉();
                    // HJGuid, HJName, AwardProject and shdate are read without ?., so an HJItem
                    // missing any of them throws and the whole reputation list fails.
                    xyItem.唯一标识 = xyChild.SelectSingleNode("HJGuid").InnerText;
                    xyItem.证书名称 = xyChild.SelectSingleNode("HJName").InnerText;
                    xyItem.项目名称 = xyChild.SelectSingleNode("AwardProject").InnerText;
                    xyItem.发生日期 = xyChild.SelectSingleNode("shdate").InnerText;
                    // Only the first DetailZheng is read; any later ones under the same HJItem are
                    // ignored.
                    var fu = xyChild.SelectSingleNode("DetailZheng");
                    if (fu != null)
                    {
                        var fu_Item = fu as XmlElement;
                        xyItem.材料名称 = fu_Item.GetAttribute("mc");
                        xyItem.有效期 = fu_Item.GetAttribute("yxq");
                        xyItem.文件类型 = fu_Item.GetAttribute("Type");
                        var mainNodeType = ((XmlElement)QYXYInfo).GetAttribute("Type");
                        var client_guid = xyItem.唯一标识;
                        // InitImgURL returns an empty string when the DetailZheng has no PicItem,
                        // which leaves the entry unselectable below.
                        xyItem.获取地址 = InitImgURL(mainNodeType, client_guid, fu);
                        xyItem.文件ID = BRIRALINUtilHelper.InitFileID(fu);
                        xyItem.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(fu);
                    }
                    xyItem.是否选中.Edit = !string.IsNullOrEmpty(xyItem.获取地址);
                    result.Add(xyItem);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业信誉实例化对象失败：" + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// 初始化诉讼仲裁情况
        /// </summary>
        /// <param name="SSZCInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业诉讼仲裁> InitBRIRALIN_SSZC(XmlNode SSZCInfo)
        {
            // Each A8 SSItem becomes one litigation entry with at most one attachment held on the
            // entry itself.
            G7BRIRALINCollection<QYK企业诉讼仲裁> result = new G7BRIRALINCollection<QYK企业诉讼仲裁>();
            try
            {
                var QYXY = SSZCInfo.SelectNodes("SSItem");
                QYK企业诉讼仲裁 qszcItem = null;
                foreach (XmlNode childNode in QYXY)
                {
                    qszcItem = new QYK企业诉讼仲裁();
                    // SSGuid and BeiZhu are read without ?., so an SSItem missing either throws
                    // and the list fails.
                    qszcItem.唯一标识 = childNode.SelectSingleNode("SSGuid").InnerText;
                    qszcItem.诉讼仲裁说明 = childNode.SelectSingleNode("BeiZhu").InnerText;
                    // As with reputation entries, only the first DetailZheng counts. With none,
                    // the attachment fields keep their initial values.
                    var fu = childNode.SelectSingleNode("DetailZheng");
                    if (fu != null)
                    {
                        var fu_Item = fu as XmlElement;
                        qszcItem.材料名称 = fu_Item.GetAttribute("mc");
                        qszcItem.有效期 = fu_Item.GetAttribute("yxq");
                        qszcItem.文件类型 = fu_Item.GetAttribute("Type");
                        var mainNodeType = ((XmlElement)SSZCInfo).GetAttribute("Type");
                        var client_guid = qszcItem.唯一标识;
                        qszcItem.获取地址 = InitImgURL(mainNodeType, client_guid, fu);
                        qszcItem.文件ID = BRIRALINUtilHelper.InitFileID(fu);
                        qszcItem.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(fu);
                    }
                    // Without an address the litigation entry cannot be toggled.
                    qszcItem.是否选中.Edit = !string.IsNullOrEmpty(qszcItem.获取地址);
                    result.Add(qszcItem);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("诉讼仲裁实例化对象失败：" + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// 初始化其他投标用证明材料
        /// </summary>
        /// <param name="YJYQInfo"></param>
        /// <param name="DanWeiName"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK其他投标用证明材料> InitBRIRALIN_QTCL(XmlNode YJYQInfo, string DanWeiName)
        {
            // Parses ZMItem children of the A12 Main node, which arrives under the parameter name
            // YJYQInfo.
            G7BRIRALINCollection<QYK其他投标用证明材料> result = new G7BRIRALINCollection<QYK其他投标用证明材料>();
            try
            {
                var qtclinfo = YJYQInfo.SelectNodes("ZMItem");
                QYK其他投标用证明材料 qtccItem = null;
                foreach (XmlNode qtcChild in qtclinfo)
                {
                    qtccItem = new QYK其他投标用证明材料();
                    // ZMGuid, ZhengMingName and BeiZhu are read without ?., so a ZMItem missing
                    // any of them throws.
                    qtccItem.唯一标识 = qtcChild.SelectSingleNode("ZMGuid").InnerText;
                    qtccItem.材料名称 = qtcChild.SelectSingleNode("ZhengMingName").InnerText;
                    qtccItem.备注 = qtcChild.SelectSingleNode("BeiZhu").InnerText;
                    // Every material gets the same company name, passed in from the A0 section.
                    qtccItem.所在单位 = DanWeiName;
                    qtccItem.文件类型 = "A12";
                    var fujians = qtcChild.SelectNodes("DetailZheng");
                    QYK附件 Item = null;
                    foreach (XmlNode fu in fujians)
                    {
                        var fu_Item = fu as XmlElement;
                        Item = new QYK附件();
                        Item.材料名称 = fu_Item.GetAttribute("mc");
                        Item.有效期 = fu_Item.GetAttribute("yxq");
                        Item.文件类型 = fu_Item.GetAttribute("Type");
                        if (fu.SelectSingleNode("PicItem") != null)
                        {
                            Item.唯一标识 = ((XmlElement)fu.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        var mainNodeType = ((XmlElement)YJYQInfo).GetAttribute("Type");
                        var client_guid = qtccItem.唯一标识;
                        Item.获取地址 = InitImgURL(mainNodeType, client_guid, fu);
                        Item.是否选中.Edit = !string.IsNullOrEmpty(Item.获取地址);
                        Item.文件ID = BRIRALINUtilHelper.InitFileID(fu);
                        Item.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(fu);
                        qtccItem.附件.Add(Item);
                    }
                    if (qtccItem.附件.Count > 0)
                    {
                        // The material takes both its address and its 文件ID from the first
                        // attachment that has an address. With none, both become null.
                        QYK附件 dayin = qtccItem.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        qtccItem.获取地址 = dayin?.获取地址;
                        qtccItem.文件ID = dayin?.文件ID;
                    }
                    result.Add(qtccItem);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业业绩实例化对象失败：" + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// 获取图片地址
        /// </summary>
        /// <param name="mainNodeType">Main节点的Type</param>
        /// <param name="client_Guid">所属条目标识</param>
        /// <param name="sonItem">当前节点</param>
        /// <returns></returns>
        private string InitImgURL(string mainNodeType, string client_Guid, XmlNode sonItem)
        {
            // A DetailZheng with no child nodes, or with no PicItem, has no image and gets an empty
            // address. An empty address leaves the entry unselectable.
            if (sonItem.ChildNodes.Count < 1 || sonItem.SelectSingleNode("PicItem") == null)
            {
                return "";
            }
            else
            {
                // This local, named baseUrl, holds the company guid part stored by InitQYKQYInfo;
                // the real base address is the config's ImgViewer_ServerURL. InitQYKQYInfo must
                // already have set the field in the current parse.
                var baseUrl = DanWeiGuid;
                var client_guid = client_Guid;
                // DanWeiType is the second ★ segment of the A0 DanWeiGuid, so every section
                // attachment is signed with the company's values, not the item's.
                var dw_Type = Node_DanWeiType;
                var type = mainNodeType;
                var filetype = ((XmlElement)sonItem).GetAttribute("Type");
                var fileguid = ((XmlElement)sonItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                // _SysDate is read at call time. Setting it before InitQYKQYInfo gives all
                // addresses of one parse the same StampTime.
                var sj = _SysDate;
                return InitImgURL(_BRIRALINConfig.ImgViewer_ServerURL, baseUrl, client_guid, dw_Type, type, filetype, fileguid, sj, _BRIRALINConfig.SN);
            }
        }
    }
}
