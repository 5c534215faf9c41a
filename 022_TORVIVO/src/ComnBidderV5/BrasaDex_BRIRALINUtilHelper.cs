/*
 * Turns an XML company-library payload into a QYK企业 object graph, and builds a signed image-viewer
 * link for each attachment that carries a picture. InitQYKQYInfo reads the A0 unit block first,
 * which sets DanWeiGuid and Node_DanWeiType. It then hands each Main section (A1, A5, A6, A7, A3,
 * A8, A9, A12) to its own parser, which creates items, their DetailZheng attachments and a preview
 * address. Links go through InitImgURL, which joins the query fields, appends an MD5 check value
 * from GetValidateCode and prefixes the configured viewer URL, with _SysDate as the timestamp.
 * MergeBRIRALINItem pairs the categories of two such graphs by 唯一标识.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// An instance keeps per-parse state in DanWeiGuid and Node_DanWeiType, which each
    /// InitQYKQYInfo call overwrites, so one instance should not parse two payloads at the same
    /// time.
    /// </summary>
    public class BrasaDex_BRIRALINUtilHelper
    {
        /// <summary>
        /// Timestamp text placed in the StampTime field of every generated link and included in its
        /// hash. It is read here but never assigned, so the caller sets it before parsing; left
        /// null, links end in "StampTime=" with an empty value.
        /// </summary>
        public string _SysDate { get; set; }
        /// <summary>
        /// Supplies SoftName, the viewer base address ImgViewer_ServerURL and the SN value that is
        /// mixed into each check code.
        /// </summary>
        public BRIRALINConfig _BRIRALINConfig { get; set; }
        /// <summary>
        /// Unit GUID, the part of the A0 DanWeiGuid text before '★'. InitQYKQYInfo sets it, and the
        /// three-argument InitImgURL reads it for every section after A0.
        /// </summary>
        public string DanWeiGuid { get; set; }
        /// <summary>
        /// Unit type code, the part of the A0 DanWeiGuid text after '★', sent as DanWeiType in
        /// section links.
        /// </summary>
        public string Node_DanWeiType { get; set; }
        /// <summary>
        /// Only the config is captured here; _SysDate has to be assigned separately before any link
        /// is built.
        /// </summary>
        public BrasaDex_BRIRALINUtilHelper(BRIRALINConfig briralinConfig)
        {
            this._BRIRALINConfig = briralinConfig;
        }

        #region 获取校验码
        /// <summary>
        /// 获取校验码
        /// </summary>
        /// <param name="OrgData"></param>
        /// <param name="sn"></param>
        /// <returns></returns>
        public string GetValidateCode(string OrgData, string sn)
        {
            // The payload is wrapped with fixed markers and the configured SN before hashing.
            // Example: OrgData "SoftName=S&DanWeiGuid=g" with SN "k" gives
            // "##SoftName=S&DanWeiGuid=g##00**k**", and the MD5 of that text becomes the p value
            // of the link.
            string src = string.Format(@"##{0}##00**{1}**", OrgData, this._BRIRALINConfig.SN);
            return MD5Helper.GetMD5FromString(src, null);
        }
        #endregion

        #region 获取带有实时校验码的图片链接
        /// <summary>
        /// 获取带有实时校验码的图片链接
        /// </summary>
        /// <param name="baseUrl">图片服务器Html请求主体</param>
        /// <param name="danWeiGuid">投标单位唯一标识</param>
        /// <param name="clientGuid">模块唯一标识</param>
        /// <param name="danWeiType">单位类型（0:施工单位，1:供应商、2:监理）</param>
        /// <param name="type">主节点类型</param>
        /// <param name="fileCode">子节点类型</param>
        /// <param name="fileGuid">附件唯一标识</param>
        /// <param name="stampTime">时间戳</param>
        /// <param name="sn">Ca站点配置，具体数值层见App.Config</param>
        /// <returns>带有实时校验码的图片链接</returns>
#pragma warning disable CS3005 // “sn”仅在不区分大小写的情况下与CLS不兼容
        public string InitImgURL(string baseUrl, string danWeiGuid, string clientGuid, string danWeiType, string type, string fileCode, string fileGuid, string stampTime, string sn)
#pragma warning restore CS3005 // “sn”仅在不区分大小写的情况下与CLS不兼容
        {
            // Field order and spelling matter, because the check code is computed over the exact
            // joined text. Values are appended without escaping, so the hashed text and the text
            // in the URL are identical.
            string parameter_1 = "SoftName=" + this._BRIRALINConfig.SoftName;//软件的ID
            string parameter_2 = "&DanWeiGuid=" + danWeiGuid;//投标单位唯一标识
            string parameter_3 = "&ClientGuid=" + clientGuid;//模块唯一标识
            string parameter_4_type = "&DanWeiType=" + danWeiType;//单位类型（0:施工单位，1:供应商、2:监理）
            string parameter_5 = "&Type=" + type;//主节点类型
            string parameter_6 = "&FileCode=" + fileCode;//子节点类型
            string parameter_7 = "&FileGuid=" + fileGuid;//附件唯一标识
            string parameter_8 = "&StampTime=" + stampTime;//时间戳，JS 一定要用浏览器生成的时间
            // Example:
            // "SoftName=S&DanWeiGuid=g&ClientGuid=c&DanWeiType=1&Type=A5&FileCode=A502&FileGuid=f&StampTime=t".
            // This string, without the p field, is what gets hashed.
            string prama = parameter_1 + parameter_2 + parameter_3 + parameter_4_type + parameter_5 + parameter_6 + parameter_7 + parameter_8;

            string parameter_p_code = GetValidateCode(prama, sn);//连字符串的校验码
            // p is appended last, so the hash covers every other field, and any change to an
            // earlier field changes it.
            string parameter_9_p = "&p=" + parameter_p_code;
            string p_Params = prama + parameter_9_p;
            // No separator is inserted between baseUrl and "SoftName=", so the configured base URL
            // has to end with whatever character the viewer expects before the query.
            return baseUrl + p_Params;
        }
        #endregion
        private string changeString(string OrgData)
        {
            char[] Orgchar = OrgData.ToArray();
            char[] strchar = new char[32];
            strchar[0] = Orgchar[31];
            strchar[1] = Orgchar[30];
            for (int i = 2; i < 30; i++)
            {
                strchar[i] = Orgchar[i];
            }
            strchar[30] = Orgchar[1];
            strchar[31] = Orgchar[0];
            return new string(strchar);
        }

        #region Genrated 2.0
        /// <summary>
        /// Pairs each category of two company graphs. The collection-level merge extension runs on
        /// the source collection with the matching destination collection. For categories with
        /// nested lists, each source item is then matched to the first destination item with the
        /// same 唯一标识, and their attachment lists are merged with the _FJ variant. Source items
        /// without a match get no nested merge. The object returned is destBRIRALIN.
        /// </summary>
        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {
            #region 企业资质

            // Qualifications have no nested attachment list, so only the collection-level merge
            // runs for them.
            sourceBRIRALIN.企业资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业资质);
            #endregion

            #region 项目负责人
            sourceBRIRALIN.项目负责人.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目负责人);
            foreach (var sorceItem in sourceBRIRALIN.项目负责人)
            {
                // Pairing uses FirstOrDefault, so if the destination holds several items with one
                // GUID, only the first is paired; a null result skips the nested step.
                var destItem = destBRIRALIN.项目负责人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    // Project leaders merge both their certificates and their personal performance
                    // entries; managers below merge only certificates.
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem_FJ(destItem.业绩情况);
                }
            }

            #endregion

            #region 项目管理人员
            sourceBRIRALIN.项目管理人员.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目管理人员);
            foreach (var sorceItem in sourceBRIRALIN.项目管理人员)
            {
                var destItem = destBRIRALIN.项目管理人员.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(destItem.基本证件);
                }
            }

            #endregion

            #region 企业经营资质
            sourceBRIRALIN.企业经营资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业经营资质);
            foreach (var sorceItem in sourceBRIRALIN.企业经营资质)
            {
                var destItem = destBRIRALIN.企业经营资质.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件列表.MergeBRIRALIN_SelectedItem_FJ(destItem.附件列表);
                }
            }

            #endregion

            #region 正在施工项目和新承接项目情况
            sourceBRIRALIN.正在施工项目和新承接项目情况.MergeBRIRALIN_SelectedItem(destBRIRALIN.正在施工项目和新承接项目情况);
            foreach (var sorceItem in sourceBRIRALIN.正在施工项目和新承接项目情况)
            {
                var destItem = destBRIRALIN.正在施工项目和新承接项目情况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(destItem.附件);
                }
            }

            #endregion

            #region 企业业绩
            sourceBRIRALIN.企业业绩.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业业绩);
            foreach (var sorceItem in sourceBRIRALIN.企业业绩)
            {
                var destItem = destBRIRALIN.企业业绩.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(destItem.附件);
                }
            }

            #endregion

            #region 企业财务状况
            // Financial records use the _FJ merge at collection level and again for each matched
            // record's attachments.
            sourceBRIRALIN.财务状况.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.财务状况);
            foreach (var sorceItem in sourceBRIRALIN.财务状况)
            {
                var destItem = destBRIRALIN.财务状况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(destItem.附件);
                }
            }

            #endregion

            #region 企业信誉
            // Honours and litigation records keep their picture on the item itself rather than in
            // a child list, so the collection-level merge is their only step.
            sourceBRIRALIN.企业信誉.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.企业信誉);
            #endregion

            #region 诉讼仲裁
            sourceBRIRALIN.诉讼仲裁.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.诉讼仲裁);
            #endregion

            #region 其他
            // The remaining category follows the same pattern: collection merge first, then
            // per-item attachment merge by GUID.
            sourceBRIRALIN.其他投标用证明材料.MergeBRIRALIN_SelectedItem(destBRIRALIN.其他投标用证明材料);
            foreach (var sorceItem in sourceBRIRALIN.其他投标用证明材料)
            {
                var destItem = destBRIRALIN.其他投标用证明材料.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (destItem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(destItem.附件);
                }
            }

            #endregion

            return destBRIRALIN;
        }

        /// <summary>
        /// Builds a QYK企业 from an element whose children are Main nodes tagged by a Type attribute.
        /// A0 is read first because it sets DanWeiGuid and Node_DanWeiType, which all later link
        /// building reads. Each section node must exist: a missing one reaches its parser as null,
        /// the parser throws, and the outer catch logs and rethrows with "初始化企业信息失败：" in front,
        /// e.g. "初始化企业信息失败：企业财务状况实例化对象失败：…".
        /// </summary>
        public QYK企业 InitQYKQYInfo(XmlNode mainNode)
        {
            QYK企业 QYKQYInfo = new QYK企业();
            // Receives the company name below and is later passed to the A12 parser, where it
            // fills 所在单位.
            string DanWeiType = string.Empty;
            try
            {
                // Without a Main of Type A0, DanWeiItem is null and the next line throws straight
                // into the outer catch.
                var DanWeiItem = mainNode.SelectSingleNode("Main[@Type='A0']");
                XmlNode DanWeiNode = DanWeiItem.SelectSingleNode("DanWeiItem");
                #region A0
                try
                {
                    // 唯一标识 keeps the full "guid★type" text, while the two fields below keep its
                    // halves.
                    QYKQYInfo.唯一标识 = DanWeiNode.SelectSingleNode("DanWeiGuid")?.InnerText;
                    // The text is split on '★'. For example "abc★1" gives DanWeiGuid "abc" and
                    // Node_DanWeiType "1". Text with no '★' makes the [1] index throw, which the
                    // catch below logs and rethrows.
                    DanWeiGuid = DanWeiNode.SelectSingleNode("DanWeiGuid")?.InnerText.Split('★')[0];
                    Node_DanWeiType = DanWeiNode.SelectSingleNode("DanWeiGuid")?.InnerText.Split('★')[1];
                    QYKQYInfo.企业名称 = DanWeiNode.SelectSingleNode("DanWeiName")?.InnerText;
                    // The company name is what DanWeiType carries from here on, and it ends up as
                    // 所在单位 of every A12 item.
                    DanWeiType = QYKQYInfo.企业名称;
                    //企业信息
                    QYKQYInfo.企业库标题 = DanWeiNode.SelectSingleNode("DanWeiName")?.InnerText;
                    QYKQYInfo.统一社会信用代码 = DanWeiNode.SelectSingleNode("UnitOrgNum")?.InnerText;
                    QYKQYInfo.注册地址 = DanWeiNode.SelectSingleNode("AreaName")?.InnerText;
                    QYKQYInfo.联系人 = DanWeiNode.SelectSingleNode("LocalLianXiRen")?.InnerText;
                    QYKQYInfo.联系电话 = DanWeiNode.SelectSingleNode("LocalTel")?.InnerText;
                    QYKQYInfo.邮政编码 = DanWeiNode.SelectSingleNode("ZipCode")?.InnerText;
                    QYKQYInfo.传真 = DanWeiNode.SelectSingleNode("LocalFax")?.InnerText;
                    QYKQYInfo.网址 = DanWeiNode.SelectSingleNode("WebAddress")?.InnerText;
                    QYKQYInfo.法定代表人姓名 = DanWeiNode.SelectSingleNode("FaRen")?.InnerText;
                    QYKQYInfo.法定代表人身份证号 = DanWeiNode.SelectSingleNode("FaRenIDCard")?.InnerText;
                    QYKQYInfo.法定代表人性别 = DanWeiNode.SelectSingleNode("FaRenSex")?.InnerText;
                    QYKQYInfo.法定代表人技术职称 = DanWeiNode.SelectSingleNode("FaRenZhiCheng")?.InnerText;
                    QYKQYInfo.技术负责人姓名 = DanWeiNode.SelectSingleNode("JiShuFuZheRenName")?.InnerText;
                    QYKQYInfo.技术负责人技术职称 = DanWeiNode.SelectSingleNode("JiShuFuZheRenZhiCheng")?.InnerText;
                    QYKQYInfo.成立日期 = DanWeiNode.SelectSingleNode("ChenLiTime")?.InnerText;
                    QYKQYInfo.审核通过日期 = DanWeiNode.SelectSingleNode("shdate")?.InnerText;
                    QYKQYInfo.资质等级 = DanWeiNode.SelectSingleNode("MainZiZhiDengJi")?.InnerText;
                    QYKQYInfo.营业执照号码 = DanWeiNode.SelectSingleNode("LicenceNum")?.InnerText;
                    QYKQYInfo.安全许可证编号 = DanWeiNode.SelectSingleNode("AnQuanXuKeZhenNum")?.InnerText;
                    QYKQYInfo.基本账户开户银行 = DanWeiNode.SelectSingleNode("BaoZhengJinBank")?.InnerText;
                    QYKQYInfo.基本账户银行账号 = DanWeiNode.SelectSingleNode("BaoZhengJinAccount")?.InnerText;
                    QYKQYInfo.注册资本金额 = DanWeiNode.SelectSingleNode("ZhuCeZiBen")?.InnerText;
                    QYKQYInfo.注册资本单位 = DanWeiNode.SelectSingleNode("ZhuCeZiBenDW")?.InnerText;
                    QYKQYInfo.Currency = DanWeiNode.SelectSingleNode("Currency")?.InnerText; //存储币种信息
                    QYKQYInfo.经营范围 = DanWeiNode.SelectSingleNode("JinYingFanWei")?.InnerText;
                    LoggerFacade.Error("初始化企业信息：" + "A0基本信息同步成功", null);
                }
                catch
                {
                    // The failure log includes the unit XML through ToSafeXmlString. The same
                    // exception is rethrown unchanged, so the outer catch wraps its message.
                    LoggerFacade.Error("初始化企业信息：" + "A0基本信息同步失败" + DanWeiNode.ToSafeXmlString(), null);
                    throw;
                }

                //企业资质
                try
                {
                    // Each DetailZheng under the unit is one qualification document; its mc, yxq
                    // and Type attributes give its name, validity and type code.
                    XmlNodeList DanWeiZheng = DanWeiNode.SelectNodes("DetailZheng");
                    QYK企业资质 item1 = null;
                    G7BRIRALINCollection<QYK企业资质> filterdlist = new G7BRIRALINCollection<QYK企业资质>();
                    foreach (XmlNode node in DanWeiZheng)
                    {
                        XmlElement node_element = (XmlElement)node;
                        item1 = new QYK企业资质();
                        // Only documents with a PicItem get a FileGuid and a signed URL; the
                        // others keep a null 获取地址.
                        if (node.SelectSingleNode("PicItem") != null)
                        {
                            item1.唯一标识 = ((XmlElement)node.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                            // GetURL builds the link from the unit node itself rather than from
                            // the fields, although the fields were already set just above.
                            item1.获取地址 = GetURL(DanWeiNode, node);
                        }

                        item1.材料名称 = node_element.GetAttribute("mc");
                        item1.有效期 = node_element.GetAttribute("yxq");
                        // Selection follows the URL. For example, a DetailZheng without PicItem
                        // yields 是否选中 false with Edit false, and one with PicItem yields true with
                        // Edit true.
                        item1.是否选中 = string.IsNullOrEmpty(item1.获取地址) ? new g7bool(false) : new g7bool(true);
                        item1.是否选中.Edit = !string.IsNullOrEmpty(item1.获取地址);
                        item1.文件ID = BRIRALINUtilHelper.InitFileID(node);
                        item1.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(node);
                        item1.文件类型 = node_element.GetAttribute("Type");
                        filterdlist.Add(item1);

                    }
                    // Documents are added sorted by their Type string, so "A101" comes before
                    // "A110", and "A110" before "A12".
                    QYKQYInfo.企业资质.AddRange(filterdlist.OrderBy(x => x.文件类型).ToList());
                    //获取企业资质中照片--根据上图2016-11-24
                    if (QYKQYInfo.企业资质.Count > 0)
                    {
                        // The company preview is the first qualification, in that sorted order,
                        // that has a URL; it is null if none has one.
                        var firstNotEmpty = QYKQYInfo.企业资质.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        QYKQYInfo.获取地址 = firstNotEmpty?.获取地址;
                    }
                    LoggerFacade.Error("初始化企业信息：" + "企业资质同步成功", null);
                }
                catch
                {
                    LoggerFacade.Error("初始化企业信息：" + "企业资质同步失败！" + DanWeiNode.ToSafeXmlString(), null);
                    throw;
                }

                #endregion
                //A1-项目负责人 A5-业绩要求 

                var RY_XMFZR_A1Item = mainNode.SelectSingleNode("Main[@Type='A1']");
                // The A5 node is used twice: filtered by PMGuid for each project leader's
                // performance list, and in full as the company performance list.
                var RY_YJYQ_A5Item = mainNode.SelectSingleNode("Main[@Type='A5']");

                // Runs after A0 so its section links can use DanWeiGuid and Node_DanWeiType. Any
                // failure inside surfaces as "项目负责人实例化对象失败：…" and is wrapped again below.
                var xmFzrs = InitBRIRALIN_XMFZR(RY_XMFZR_A1Item, RY_YJYQ_A5Item);
                QYKQYInfo.项目负责人 = xmFzrs;
                LoggerFacade.Error("初始化企业信息：" + "A1项目负责人同步成功", null);


                var ywyj = InitBRIRALIN_YJYQ(RY_YJYQ_A5Item);
                QYKQYInfo.企业业绩 = ywyj;

                LoggerFacade.Error("初始化企业信息：" + "A5业绩要求同步成功", null);

                //增加：财务状况
                var cwztItem = mainNode.SelectSingleNode("Main[@Type='A6']");
                // The financial records come back already sorted by year, newest first.
                var cwzt = InitBRIRALIN_CWZK(cwztItem);
                QYKQYInfo.财务状况 = cwzt;

                LoggerFacade.Error("初始化企业信息：" + "A6财务状况同步成功", null);
                //增加：企业信誉
                var qyxyItem = mainNode.SelectSingleNode("Main[@Type='A7']");
                var qyxy = InitBRIRALIN_QYXY(qyxyItem);

                QYKQYInfo.企业信誉 = qyxy;


                LoggerFacade.Error("初始化企业信息：" + "A7企业信誉同步成功", null);
                //增加：项目管理人员
                var rl_XMGLRY = mainNode.SelectSingleNode("Main[@Type='A3']");
                // The A1 node is passed along so that managers who also appear as PMItem entries
                // get age, ID number, education, title and approval date.
                var xmgl = InitBRIRALIN_XMGLRY(rl_XMGLRY, RY_XMFZR_A1Item);


                QYKQYInfo.项目管理人员 = xmgl;

                LoggerFacade.Error("初始化企业信息：" + "A3项目管理人员同步成功", null);
                //增加：诉讼仲裁
                var ItemA8 = mainNode.SelectSingleNode("Main[@Type='A8']");
                var zc = InitBRIRALIN_SSZC(ItemA8);

                QYKQYInfo.诉讼仲裁 = zc;

                LoggerFacade.Error("初始化企业信息：" + "A8诉讼仲裁同步成功", null);
                //增加：正在施工项目和新承接项目情况
                var ItemA9 = mainNode.SelectSingleNode("Main[@Type='A9']");
                var zc1 = InitBRIRALIN_QYZJGC(ItemA9);

                QYKQYInfo.正在施工项目和新承接项目情况 = zc1;
                LoggerFacade.Error("初始化企业信息：" + "A9正在施工项目和新承接项目情况", null);

                //其他投标用证明材料
                var zmclItem = mainNode.SelectSingleNode("Main[@Type='A12']");
                // DanWeiType holds the company name at this point, not a type code.
                var qtcl = InitBRIRALIN_QTCL(zmclItem, DanWeiType);
                QYKQYInfo.其他投标用证明材料 = qtcl;
            }
            catch (Exception ex)
            {
                // Full exception detail goes to the log only. The new exception carries just the
                // message text and no inner exception, so the stack trace is available only in the
                // log.
                LoggerFacade.Error(ex.Message + "    " + ex.Source + "    " + ex.StackTrace + "   " + ex.TargetSite + "   " + ex.InnerException, null);
                throw new Exception("初始化企业信息失败：" + ex.Message);
            }

            return QYKQYInfo;
        }

        //获取单位资质图片或者附件的绝对路径
        private string GetURL(XmlNode DanWeiItem, XmlNode currentNode)
        {
            // Both the unit GUID and the client GUID sent here are the part before '★'. Type is
            // the Type attribute of the Main parent of the unit node, and FileCode is that of the
            // DetailZheng. Calling this on a node without PicItem throws on the FileGuid lookup,
            // which is why the caller checks for PicItem first.
            try
            {
                string DanWei_GUID = DanWeiItem.SelectSingleNode("DanWeiGuid")?.InnerText.Split('★')[0];
                string client_Guid = DanWeiItem.SelectSingleNode("DanWeiGuid")?.InnerText.Split('★')[0];
                string DanWeiType = DanWeiItem.SelectSingleNode("DanWeiGuid")?.InnerText.Split('★')[1];
                string mainNodeType = ((XmlElement)DanWeiItem.ParentNode).GetAttribute("Type");//A0
                string type = ((XmlElement)currentNode).GetAttribute("Type");//A101
                string fileGuid = ((XmlElement)currentNode.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                string timeStamp = this._SysDate;
                string url = InitImgURL(this._BRIRALINConfig.ImgViewer_ServerURL, DanWei_GUID, client_Guid, DanWeiType, mainNodeType, type, fileGuid, timeStamp, this._BRIRALINConfig.SN);
                return url;
            }
            catch (Exception ex)
            {
                LoggerFacade.Error(ex.Message + "    " + ex.Source + "    " + ex.StackTrace + "   " + ex.TargetSite + "   " + ex.InnerException, null);
                throw ex;
            }
        }

        #region 企业经营资质情况
        private G7BRIRALINCollection<QYK企业经营资质> InitBRIRALIN_QYJYZZ(XmlNode QYJYZZInfo)
        {
            G7BRIRALINCollection<QYK企业经营资质> list = new G7BRIRALINCollection<QYK企业经营资质>();
            try
            {
                XmlNodeList nodes1 = QYJYZZInfo.SelectNodes("ZiZhiItem");
                QYK企业经营资质 item1 = null;
                foreach (XmlNode node1 in nodes1)
                {
                    item1 = new QYK企业经营资质();
                    item1.唯一标识 = node1.SelectSingleNode("ZiZhiGuid")?.InnerText;
                    item1.资质证书编号 = node1.SelectSingleNode("ZhengShuNO")?.InnerText;
                    item1.资质证书名称 = node1.SelectSingleNode("ZiZhiName")?.InnerText;
                    item1.资质证书等级 = node1.SelectSingleNode("ZiZhiLevel")?.InnerText;
                    item1.资质证书有效期 = node1.SelectSingleNode("ZhengShuYXQ")?.InnerText;
                    item1.文件类型 = "A17";
                    XmlNodeList nodes2 = node1.SelectNodes("DetailZheng");
                    QYK附件 item2 = null;
                    foreach (XmlNode node2 in nodes2)
                    {
                        XmlElement ele = (XmlElement)node2;
                        item2 = new QYK附件();
                        item2.材料名称 = ele.GetAttribute("mc");
                        item2.有效期 = ele.GetAttribute("yxq");
                        item2.文件类型 = ele.GetAttribute("Type");
                        if (node2.SelectSingleNode("PicItem") != null)
                        {
                            item2.唯一标识 = ((XmlElement)node2.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        string mainNodeType = ((XmlElement)QYJYZZInfo).GetAttribute("Type");
                        string client_Guid = item1.唯一标识;
                        item2.获取地址 = InitImgURL(mainNodeType, client_Guid, node2);
                        item2.是否选中.Edit = !string.IsNullOrEmpty(item2.获取地址);
                        item2.文件ID = BRIRALINUtilHelper.InitFileID(node2);
                        item2.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(node2);
                        item1.附件列表.Add(item2);
                    }
                    if (item1.附件列表.Count > 0)
                    {
                        var firstNotEmpty = item1.附件列表.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        item1.获取地址 = firstNotEmpty?.获取地址;
                    }
                    list.Add(item1);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业经营资质实例化对象失败：" + ex.Message.ToString());
            }

            return list;
        }
        #endregion

        #region A9 正在施工项目和新承接项目情况
        /// <summary>
        /// Each YJItem becomes one ongoing or newly won project. Its attachments come from its
        /// DetailZheng children, and their links use the section Type and the item's YJGuid as
        /// ClientGuid.
        /// </summary>
        private G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> InitBRIRALIN_QYZJGC(XmlNode ZJGCInfo)
        {
            G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> list = new G7BRIRALINCollection<QYK正在施工项目和新承接项目情况>();
            try
            {
                XmlNodeList nodes1 = ZJGCInfo.SelectNodes("YJItem");
                QYK正在施工项目和新承接项目情况 item1 = null;
                foreach (XmlNode node1 in nodes1)
                {
                    item1 = new QYK正在施工项目和新承接项目情况();
                    item1.唯一标识 = node1.SelectSingleNode("YJGuid")?.InnerText;
                    item1.项目名称 = node1.SelectSingleNode("YJName")?.InnerText;
                    item1.建设单位 = node1.SelectSingleNode("JianSheDanWei")?.InnerText;
                    item1.项目负责人Guid = node1.SelectSingleNode("PMGuid")?.InnerText;
                    item1.项目负责人 = node1.SelectSingleNode("PMName")?.InnerText;
                    // Example: ZhongBiaoPrice "120" and ZhongBiaoPriceDW "万元" give "120(万元)". If
                    // both nodes are missing, the result is "()", because a null string
                    // concatenates as empty.
                    item1.中标价 = node1.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + node1.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                    item1.中标价数字 = node1.SelectSingleNode("ZhongBiaoPrice")?.InnerText;
                    item1.中标价单位 = node1.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText;
                    item1.中标时间 = node1.SelectSingleNode("ZhongBiaoDate")?.InnerText;
                    item1.文件类型 = "A9";
                    XmlNodeList nodes2 = node1.SelectNodes("DetailZheng");
                    QYK附件 item2 = null;
                    foreach (XmlNode node2 in nodes2)
                    {
                        XmlElement ele = (XmlElement)node2;
                        item2 = new QYK附件();
                        item2.材料名称 = ele.GetAttribute("mc");
                        item2.有效期 = ele.GetAttribute("yxq");
                        item2.文件类型 = ele.GetAttribute("Type");
                        if (node2.SelectSingleNode("PicItem") != null)
                        {
                            // The attachment GUID is the PicItem FileGuid. Without PicItem the
                            // three-argument InitImgURL returns "", so 获取地址 is empty and Edit is
                            // false.
                            item2.唯一标识 = ((XmlElement)node2.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        string mainNodeType = ((XmlElement)ZJGCInfo).GetAttribute("Type");
                        string client_Guid = item1.唯一标识;
                        item2.获取地址 = InitImgURL(mainNodeType, client_Guid, node2);
                        item2.是否选中.Edit = !string.IsNullOrEmpty(item2.获取地址);
                        item2.文件ID = BRIRALINUtilHelper.InitFileID(node2);
                        item2.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(node2);
                        item1.附件.Add(item2);
                    }
                    if (item1.附件.Count > 0)
                    {
                        // The A902 attachment is tried first. If it is absent or has no URL, the
                        // first attachment with a URL wins. For example, attachments [A901 with
                        // URL, A902 without] give A901's URL, and if no attachment has a URL, 获取地址
                        // stays null.
                        var firstNotEmpty = item1.附件.FirstOrDefault(p => p.文件类型 == "A902");//优先获取中标通知书
                        if (firstNotEmpty == null || string.IsNullOrEmpty(firstNotEmpty?.获取地址))
                            firstNotEmpty = item1.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        item1.获取地址 = firstNotEmpty?.获取地址;
                    }
                    list.Add(item1);
                }
            }
            catch (Exception ex)
            {
                // Only the message text is kept; InitQYKQYInfo wraps it a second time.
                throw new Exception("正在施工项目和新承接项目情况实例化对象失败：" + ex.Message.ToString());
            }

            return list;

        }
        #endregion

        #region A1项目 负责人
        /// <summary>
        /// Builds project leaders from A1 PMItem nodes. Each leader is given the A5 YJItem entries
        /// whose PMGuid equals the leader's GUID, plus its own certificates sorted by type.
        /// </summary>
        private G7BRIRALINCollection<QYK人员> InitBRIRALIN_XMFZR(XmlNode XMFZRInfo, XmlNode RYYJInfo)
        {
            G7BRIRALINCollection<QYK人员> list = new G7BRIRALINCollection<QYK人员>();
            try
            {
                XmlNodeList nodes1 = XMFZRInfo.SelectNodes("PMItem");
                QYK人员 item1 = null;
                foreach (XmlNode node1 in nodes1)
                {
                    item1 = new QYK人员();
                    item1.唯一标识 = node1.SelectSingleNode("PMGuid")?.InnerText;
                    item1.姓名 = node1.SelectSingleNode("PMName")?.InnerText;
                    item1.年龄 = node1.SelectSingleNode("PMAge")?.InnerText;
                    item1.身份证号 = node1.SelectSingleNode("PMIDCardNo")?.InnerText;
                    item1.职称 = node1.SelectSingleNode("ZhiCheng")?.InnerText;
                    item1.职务 = node1.SelectSingleNode("ZhiWu")?.InnerText;
                    item1.Birthday = node1.SelectSingleNode("Birthday")?.InnerText;
                    item1.审核通过日期 = node1.SelectSingleNode("shdate")?.InnerText;
                    item1.注册建造师执业资格等级 = node1.SelectSingleNode("PMZheng")?.InnerText;
                    item1.学历 = node1.SelectSingleNode("XueLi")?.InnerText;
                    item1.所学专业 = node1.SelectSingleNode("StudyZy")?.InnerText;
                    item1.文件类型 = "A1";
                    #region 人员业绩
                    // The GUID is placed inside a quoted XPath literal, so a GUID containing a
                    // single quote would make the expression invalid. A null GUID becomes '' and
                    // matches entries whose PMGuid is empty.
                    XmlNodeList nodes1_1 = RYYJInfo.SelectNodes("YJItem[PMGuid='" + item1.唯一标识 + "']");
                    QYK人员业绩 item1_1 = null;
                    QYK附件 item1_1_f = null;
                    foreach (XmlNode node1_1 in nodes1_1)
                    {
                        item1_1 = new QYK人员业绩();
                        // The role in a performance entry comes from the leader's own ZhiWu, not
                        // from the performance node.
                        item1_1.承担职务 = node1.SelectSingleNode("ZhiWu")?.InnerText;
                        item1_1.项目名称 = node1_1.SelectSingleNode("YJName")?.InnerText;
                        item1_1.发包人名称 = node1_1.SelectSingleNode("JianSheDanWei")?.InnerText;
                        item1_1.唯一标识 = node1_1.SelectSingleNode("YJGuid")?.InnerText;
                        item1_1.中标日期 = node1_1.SelectSingleNode("ZhongBiaoDate")?.InnerText;
                        item1_1.开工日期 = node1_1.SelectSingleNode("KaiGongDate").InnerText;
                        item1_1.交工日期 = node1_1.SelectSingleNode("JunGongDate")?.InnerText;
                        item1_1.项目所在地 = node1_1.SelectSingleNode("BiaoDuanAddress")?.InnerText;
                        // Built as "price(unit)", like the other amount fields; the bare number
                        // and unit are kept separately below.
                        item1_1.合同金额 = node1_1.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + node1_1.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                        item1_1.合同金额数字 = node1_1.SelectSingleNode("ZhongBiaoPrice")?.InnerText;
                        item1_1.合同金额单位 = node1_1.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText;
                        item1_1.中标费率 = node1_1.SelectSingleNode("ZhongBiaoFeiLv")?.InnerText;
                        item1_1.项目所在地 = node1_1.SelectSingleNode("BiaoDuanAddress")?.InnerText;
                        item1_1.工程规模 = node1_1.SelectSingleNode("BiaoDuanSize")?.InnerText;
                        item1_1.审核通过日期 = node1_1.SelectSingleNode("shdate")?.InnerText;
                        XmlNodeList nodes1_1_gs = node1_1.SelectNodes("DetailZheng");
                        foreach (XmlNode node1_1_g in nodes1_1_gs)
                        {
                            XmlElement ele = (XmlElement)node1_1_g;
                            item1_1_f = new QYK附件();
                            item1_1_f.材料名称 = ele.GetAttribute("mc");
                            item1_1_f.有效期 = ele.GetAttribute("yxq");
                            item1_1_f.文件类型 = ele.GetAttribute("Type");
                            if (node1_1_g.SelectSingleNode("PicItem") != null)
                            {
                                item1_1_f.唯一标识 = ((XmlElement)node1_1_g.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                            }
                            // These links use the A5 section Type and the performance's YJGuid,
                            // the same inputs the company performance parser uses for that
                            // attachment, so both produce the same URL.
                            string clientType_1_1 = ((XmlElement)RYYJInfo).GetAttribute("Type");
                            // YJGuid is read without a null check here, so a performance entry
                            // that has DetailZheng children but no YJGuid throws and fails the
                            // whole A1 section.
                            string client_Guid_1_1 = node1_1.SelectSingleNode("YJGuid").InnerText;
                            item1_1_f.获取地址 = InitImgURL(clientType_1_1, client_Guid_1_1, node1_1_g);
                            item1_1.附件.Add(item1_1_f);
                        }
                        if (item1_1.附件.Count > 0)
                        {
                            // The performance preview is the first attachment with a URL; it is
                            // null if none has one.
                            var firstNotEmpty = item1_1.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                            item1_1.获取地址 = firstNotEmpty?.获取地址;
                        }
                        // A performance entry is editable only when one of its attachments
                        // produced a URL.
                        item1_1.是否选中.Edit = !string.IsNullOrEmpty(item1_1.获取地址);
                        item1.业绩情况.Add(item1_1);
                    }
                    #endregion
                    XmlNodeList nodes2 = node1.SelectNodes("DetailZheng");
                    QYK附件 item2 = null;
                    // Certificates are collected first and then added sorted by Type string, so
                    // the preview below is taken in type order.
                    G7BRIRALINCollection<QYK附件> filterByTypeList = new G7BRIRALINCollection<QYK附件>();
                    foreach (XmlNode node2 in nodes2)
                    {
                        XmlElement ele = (XmlElement)node2;
                        item2 = new QYK附件();
                        item2.材料名称 = ele.GetAttribute("mc");
                        item2.有效期 = ele.GetAttribute("yxq");
                        item2.文件类型 = ele.GetAttribute("Type");
                        if (node2.SelectSingleNode("PicItem") != null)
                        {
                            item2.唯一标识 = ((XmlElement)node2.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        string mainNodeType = ((XmlElement)XMFZRInfo).GetAttribute("Type");
                        string client_Guid = item1.唯一标识;
                        item2.获取地址 = InitImgURL(mainNodeType, client_Guid, node2);
                        item2.是否选中.Edit = !string.IsNullOrEmpty(item2.获取地址);
                        item2.文件ID = BRIRALINUtilHelper.InitFileID(node2);
                        item2.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(node2);
                        filterByTypeList.Add(item2);
                    }
                    item1.基本证件.AddRange(filterByTypeList.OrderBy(x => x.文件类型).ToList());
                    if (item1.基本证件.Count > 0)
                    {

                        // The leader preview is the first sorted certificate with a URL.
                        var firstNotEmpty = item1.基本证件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        item1.获取地址 = firstNotEmpty?.获取地址;
                    }
                    list.Add(item1);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("项目负责人实例化对象失败：" + ex.Message.ToString());
            }

            return list;
        }
        #endregion

        #region A3 项目管理人员
        /// <summary>
        /// Builds managers from A3 XMItem nodes. Identity details are copied from the A1 PMItem
        /// with the same GUID when one exists; otherwise they stay unset.
        /// </summary>
        private G7BRIRALINCollection<QYK人员> InitBRIRALIN_XMGLRY(XmlNode XMGLRYInfo, XmlNode XMFZRInfo)
        {
            G7BRIRALINCollection<QYK人员> list = new G7BRIRALINCollection<QYK人员>();
            try
            {
                XmlNodeList nodes1 = XMGLRYInfo.SelectNodes("XMItem");
                QYK人员 item1 = null;
                foreach (XmlNode node1 in nodes1)
                {
                    item1 = new QYK人员();
                    // These three nodes are read without null checks, so every XMItem must carry
                    // XMGLPMGuid, XMGLPMName and ZhiWu, or the section fails with
                    // "项目管理人员实例化对象失败：…".
                    item1.唯一标识 = node1.SelectSingleNode("XMGLPMGuid").InnerText;
                    item1.姓名 = node1.SelectSingleNode("XMGLPMName").InnerText;
                    item1.职务 = node1.SelectSingleNode("ZhiWu").InnerText;
                    item1.文件类型 = "A3";
                    #region a1人员信息

                    // Uses the same quoted-XPath lookup as the leader performance filter, so a
                    // single quote in the GUID breaks it in the same way.
                    XmlNode a1 = XMFZRInfo.SelectSingleNode("PMItem[PMGuid='" + item1.唯一标识 + "']");
                    if (a1 != null)
                    {
                        item1.年龄 = a1.SelectSingleNode("PMAge")?.InnerText;
                        item1.身份证号 = a1.SelectSingleNode("PMIDCardNo")?.InnerText;
                        item1.学历 = a1.SelectSingleNode("XueLi")?.InnerText;
                        item1.职称 = a1.SelectSingleNode("ZhiCheng")?.InnerText;
                        item1.审核通过日期 = a1.SelectSingleNode("shdate")?.InnerText;
                    }
                    #endregion
                    #region 附件
                    XmlNodeList nodes2 = node1.SelectNodes("DetailZheng");
                    QYK附件 item2 = null;
                    G7BRIRALINCollection<QYK附件> filterByTypeList = new G7BRIRALINCollection<QYK附件>();
                    foreach (XmlNode node2 in nodes2)
                    {
                        XmlElement ele = (XmlElement)node2;
                        item2 = new QYK附件();
                        item2.材料名称 = ele.GetAttribute("mc");
                        item2.有效期 = ele.GetAttribute("yxq");
                        item2.文件类型 = ele.GetAttribute("Type");
                        if (node2.SelectSingleNode("PicItem") != null)
                        {
                            item2.唯一标识 = ((XmlElement)node2.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        // Manager links use the A3 section Type with the manager's GUID as
                        // ClientGuid.
                        string mainNodeType = ((XmlElement)XMGLRYInfo).GetAttribute("Type");
                        string client_Guid = item1.唯一标识;
                        item2.获取地址 = InitImgURL(mainNodeType, client_Guid, node2);
                        item2.是否选中.Edit = !string.IsNullOrEmpty(item2.获取地址);
                        item2.文件ID = BRIRALINUtilHelper.InitFileID(node2);
                        item2.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(node2);
                        filterByTypeList.Add(item2);
                    }
                    item1.基本证件.AddRange(filterByTypeList.OrderBy(x => x.文件类型).ToList());
                    if (item1.基本证件.Count > 0)
                    {
                        // A309 is preferred for the preview, falling back to the first sorted
                        // certificate with a URL. For example, certificates [A301 with URL, A309
                        // without URL] give A301's URL.
                        var firstNotEmpty = item1.基本证件.FirstOrDefault(p => p.文件类型 == "A309");
                        if (firstNotEmpty == null || string.IsNullOrEmpty(firstNotEmpty?.获取地址))
                            firstNotEmpty = item1.基本证件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        item1.获取地址 = firstNotEmpty?.获取地址;
                    }

                    #endregion
                    list.Add(item1);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("项目管理人员实例化对象失败：" + ex.Message.ToString());
            }

            return list;
        }
        #endregion

        #region A6 企业财务状况
        /// <summary>
        /// Builds financial-year records from A6 CWItem nodes. CWGuid, CWYear and BeiZhu are read
        /// without null checks, so each must be present.
        /// </summary>
        private G7BRIRALINCollection<QYK企业财务状况> InitBRIRALIN_CWZK(XmlNode CWZKInfo)
        {
            G7BRIRALINCollection<QYK企业财务状况> list = new G7BRIRALINCollection<QYK企业财务状况>();
            try
            {
                XmlNodeList nodes1 = CWZKInfo.SelectNodes("CWItem");
                QYK企业财务状况 item1 = null;

                foreach (XmlNode node1 in nodes1)
                {
                    item1 = new QYK企业财务状况();
                    item1.唯一标识 = node1.SelectSingleNode("CWGuid").InnerText;
                    item1.年份 = node1.SelectSingleNode("CWYear").InnerText;
                    item1.说明 = node1.SelectSingleNode("BeiZhu").InnerText;
                    XmlNodeList nodes2 = node1.SelectNodes("DetailZheng");

                    QYK附件 item2 = null;
                    foreach (XmlNode node2 in nodes2)
                    {
                        XmlElement ele = (XmlElement)node2;
                        item2 = new QYK附件();
                        item2.材料名称 = ele.GetAttribute("mc");
                        item2.有效期 = ele.GetAttribute("yxq");
                        item2.文件类型 = ele.GetAttribute("Type");
                        if (node2.SelectSingleNode("PicItem") != null)
                        {
                            item2.唯一标识 = ((XmlElement)node2.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        // Links use the section Type and the record GUID.
                        string mainNodeType = ((XmlElement)CWZKInfo).GetAttribute("Type");
                        string client_Guid = item1.唯一标识;
                        item2.获取地址 = InitImgURL(mainNodeType, client_Guid, node2);
                        item2.文件ID = BRIRALINUtilHelper.InitFileID(node2);
                        item2.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(node2);
                        item1.附件.Add(item2);
                    }
                    if (item1.附件.Count > 0)
                    {
                        // The record preview is its first attachment with a URL.
                        var firstNotEmpty = item1.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        item1.获取地址 = firstNotEmpty?.获取地址;
                    }
                    // A record is editable only when at least one attachment produced a URL.
                    item1.是否选中.Edit = !string.IsNullOrEmpty(item1.获取地址);
                    list.Add(item1);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业财务状况实例化对象失败：" + ex.Message.ToString());
            }

            // Sorting is on 年份 as text, which puts four-digit years newest first, e.g. "2023",
            // "2022", "2021". A thrown exception skips this step because it leaves the method from
            // the catch.
            G7BRIRALINCollection<QYK企业财务状况> returnList = new G7BRIRALINCollection<QYK企业财务状况>(list.OrderByDescending(p => p.年份));
            return returnList;
        }
        #endregion

        #region A5 企业业绩
        /// <summary>
        /// Builds the company performance list from every A5 YJItem, regardless of PMGuid, with the
        /// leader's GUID and name kept on each entry.
        /// </summary>
        private G7BRIRALINCollection<QYK企业业绩> InitBRIRALIN_YJYQ(XmlNode YJYQInfo)
        {
            G7BRIRALINCollection<QYK企业业绩> list = new G7BRIRALINCollection<QYK企业业绩>();
            try
            {
                XmlNodeList nodes1 = YJYQInfo.SelectNodes("YJItem");
                QYK企业业绩 item1 = null;

                foreach (XmlNode node1 in nodes1)
                {
                    item1 = new QYK企业业绩();
                    item1.唯一标识 = node1.SelectSingleNode("YJGuid")?.InnerText;
                    item1.项目名称 = node1.SelectSingleNode("YJName")?.InnerText;
                    // The JianSheDanWei text fills both 所属单位 and 发包人名称.
                    item1.所属单位 = node1.SelectSingleNode("JianSheDanWei")?.InnerText;
                    item1.发包人名称 = node1.SelectSingleNode("JianSheDanWei")?.InnerText;
                    item1.项目负责人Guid = node1.SelectSingleNode("PMGuid")?.InnerText;
                    item1.项目负责人 = node1.SelectSingleNode("PMName")?.InnerText;
                    item1.中标金额 = node1.SelectSingleNode("ZhongBiaoPrice")?.InnerText;
                    item1.中标单位 = node1.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText;
                    // 中标金额及单位 and 合同金额 are built the same way, e.g. "120(万元)", while 中标金额 and 中标单位
                    // keep the parts.
                    item1.中标金额及单位 = node1.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + node1.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                    item1.中标费率 = node1.SelectSingleNode("ZhongBiaoFeiLv")?.InnerText;
                    item1.项目所在地 = node1.SelectSingleNode("BiaoDuanAddress")?.InnerText;
                    item1.标段大小 = node1.SelectSingleNode("BiaoDuanSize")?.InnerText;
                    item1.竣工日期 = node1.SelectSingleNode("JunGongDate")?.InnerText;
                    item1.开工日期 = node1.SelectSingleNode("KaiGongDate")?.InnerText;
                    item1.中标日期 = node1.SelectSingleNode("ZhongBiaoDate")?.InnerText;
                    item1.合同金额 = node1.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + node1.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                    item1.文件类型 = "A5";
                    XmlNodeList nodes2 = node1.SelectNodes("DetailZheng");
                    QYK附件 item2 = null;
                    foreach (XmlNode node2 in nodes2)
                    {
                        XmlElement ele = (XmlElement)node2;
                        item2 = new QYK附件();
                        item2.材料名称 = ele.GetAttribute("mc");
                        item2.有效期 = ele.GetAttribute("yxq");
                        item2.文件类型 = ele.GetAttribute("Type");
                        if (node2.SelectSingleNode("PicItem") != null)
                        {
                            item2.唯一标识 = ((XmlElement)node2.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        string mainNodeType = ((XmlElement)YJYQInfo).GetAttribute("Type");
                        string client_Guid = item1.唯一标识;
                        item2.获取地址 = InitImgURL(mainNodeType, client_Guid, node2);
                        item2.是否选中.Edit = !string.IsNullOrEmpty(item2.获取地址);
                        item2.文件ID = BRIRALINUtilHelper.InitFileID(node2);
                        item2.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(node2);
                        item1.附件.Add(item2);
                    }
                    if (item1.附件.Count > 0)
                    {
                        // A502 is preferred for the preview, with the same fallback to the first
                        // attachment that has a URL.
                        var firstNotEmpty = item1.附件.FirstOrDefault(p => p.文件类型 == "A502");//优先获取中标通知书
                        if (firstNotEmpty == null || string.IsNullOrEmpty(firstNotEmpty?.获取地址))
                            firstNotEmpty = item1.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        item1.获取地址 = firstNotEmpty?.获取地址;
                    }

                    list.Add(item1);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业业绩实例化对象失败：" + ex.Message.ToString());
            }
            return list;
        }

        #endregion

        #region  A7企业信誉
        /// <summary>
        /// Builds honours from A7 HJItem nodes. Only the first DetailZheng of each is read, and its
        /// name, validity, type, URL and file IDs are stored on the honour item itself.
        /// </summary>
        private G7BRIRALINCollection<QYK企业信誉> InitBRIRALIN_QYXY(XmlNode QYXYInfo)
        {
            G7BRIRALINCollection<QYK企业信誉> list = new G7BRIRALINCollection<QYK企业信誉>();
            try
            {
                XmlNodeList nodes1 = QYXYInfo.SelectNodes("HJItem");
                QYK企业信誉 item1 = null;

                foreach (XmlNode node1 in nodes1)
                {
                    item1 = new QYK企业信誉();
                    item1.唯一标识 = node1.SelectSingleNode("HJGuid")?.InnerText;
                    item1.证书名称 = node1.SelectSingleNode("HJName")?.InnerText;
                    item1.项目名称 = node1.SelectSingleNode("AwardProject")?.InnerText;
                    item1.发生日期 = node1.SelectSingleNode("shdate")?.InnerText;
                    XmlNode node2 = node1.SelectSingleNode("DetailZheng");
                    // Without a DetailZheng the item keeps a null 获取地址 and is not editable.
                    if (node2 != null)
                    {
                        XmlElement ele = (XmlElement)node2;
                        item1.材料名称 = ele.GetAttribute("mc");
                        item1.有效期 = ele.GetAttribute("yxq");
                        item1.文件类型 = ele.GetAttribute("Type");
                        string mainNodeType = ((XmlElement)QYXYInfo).GetAttribute("Type");
                        string client_Guid = item1.唯一标识;
                        // Returns "" when the DetailZheng has no PicItem, which also leaves the
                        // item not editable.
                        item1.获取地址 = InitImgURL(mainNodeType, client_Guid, node2);
                        item1.文件ID = BRIRALINUtilHelper.InitFileID(node2);
                        item1.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(node2);
                    }

                    item1.是否选中.Edit = !string.IsNullOrEmpty(item1.获取地址);
                    list.Add(item1);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业信誉实例化对象失败：" + ex.Message.ToString());
            }
            return list;
        }
        #endregion

        #region  A8诉讼仲裁
        /// <summary>
        /// Builds litigation and arbitration records from A8 SSItem nodes, with the same
        /// single-attachment shape as the honours parser.
        /// </summary>
        private G7BRIRALINCollection<QYK企业诉讼仲裁> InitBRIRALIN_SSZC(XmlNode SSZCInfo)
        {
            G7BRIRALINCollection<QYK企业诉讼仲裁> list = new G7BRIRALINCollection<QYK企业诉讼仲裁>();
            try
            {
                XmlNodeList nodes1 = SSZCInfo.SelectNodes("SSItem");
                QYK企业诉讼仲裁 item1 = null;

                foreach (XmlNode node1 in nodes1)
                {
                    item1 = new QYK企业诉讼仲裁();
                    item1.唯一标识 = node1.SelectSingleNode("SSGuid")?.InnerText;
                    item1.诉讼仲裁说明 = node1.SelectSingleNode("BeiZhu")?.InnerText;
                    XmlNode node2 = node1.SelectSingleNode("DetailZheng");
                    if (node2 != null)
                    {
                        XmlElement ele = (XmlElement)node2;
                        item1.材料名称 = ele.GetAttribute("mc");
                        item1.有效期 = ele.GetAttribute("yxq");
                        item1.文件类型 = ele.GetAttribute("Type");
                        string mainNodeType = ((XmlElement)SSZCInfo).GetAttribute("Type");
                        string client_Guid = item1.唯一标识;
                        // Links use the A8 section Type and the record's SSGuid as ClientGuid.
                        item1.获取地址 = InitImgURL(mainNodeType, client_Guid, node2);
                        item1.文件ID = BRIRALINUtilHelper.InitFileID(node2);
                        item1.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(node2);
                    }
                    item1.是否选中.Edit = !string.IsNullOrEmpty(item1.获取地址);
                    list.Add(item1);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("诉讼仲裁实例化对象失败：" + ex.Message.ToString());
            }
            return list;
        }
        #endregion

        #region 其他投标用证明材料

        /// <summary>
        /// Builds other supporting materials from A12 ZMItem nodes. ZMGuid, ZhengMingName and
        /// BeiZhu are read without null checks, and DanWeiName is copied to every item.
        /// </summary>
        private G7BRIRALINCollection<QYK其他投标用证明材料> InitBRIRALIN_QTCL(XmlNode YJYQInfo, string DanWeiName)
        {
            G7BRIRALINCollection<QYK其他投标用证明材料> list = new G7BRIRALINCollection<QYK其他投标用证明材料>();
            try
            {
                XmlNodeList nodes1 = YJYQInfo.SelectNodes("ZMItem");
                QYK其他投标用证明材料 item1 = null;
                foreach (XmlNode node1 in nodes1)
                {
                    item1 = new QYK其他投标用证明材料();
                    item1.唯一标识 = node1.SelectSingleNode("ZMGuid").InnerText;
                    item1.材料名称 = node1.SelectSingleNode("ZhengMingName").InnerText;
                    item1.备注 = node1.SelectSingleNode("BeiZhu").InnerText;
                    item1.所在单位 = DanWeiName;
                    item1.文件类型 = "A12";
                    XmlNodeList nodes2 = node1.SelectNodes("DetailZheng");
                    QYK附件 item2 = null;
                    foreach (XmlNode node2 in nodes2)
                    {
                        XmlElement ele = (XmlElement)node2;
                        item2 = new QYK附件();
                        item2.材料名称 = ele.GetAttribute("mc");
                        item2.有效期 = ele.GetAttribute("yxq");
                        item2.文件类型 = ele.GetAttribute("Type");
                        if (node2.SelectSingleNode("PicItem") != null)
                        {
                            item2.唯一标识 = ((XmlElement)node2.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        string mainNodeType = ((XmlElement)YJYQInfo).GetAttribute("Type");
                        string client_Guid = item1.唯一标识;
                        // Links use the A12 section Type and the material's ZMGuid as ClientGuid.
                        item2.获取地址 = InitImgURL(mainNodeType, client_Guid, node2);
                        item2.是否选中.Edit = !string.IsNullOrEmpty(item2.获取地址);
                        item2.文件ID = BRIRALINUtilHelper.InitFileID(node2);
                        item2.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(node2);
                        item1.附件.Add(item2);
                    }
                    if (item1.附件.Count > 0)
                    {
                        // The item's preview and file ID come from the same attachment, the first
                        // with a URL; both stay null if none has one.
                        var firstNotEmpty = item1.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        item1.获取地址 = firstNotEmpty?.获取地址;
                        item1.文件ID = firstNotEmpty?.文件ID;
                    }
                    list.Add(item1);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("其他投标用证明材料实例化对象失败：" + ex.Message.ToString());
            }
            return list;
        }
        #endregion
        #endregion

        /// <summary>
        /// 获取图片服务器地址
        /// </summary>
        /// <param name="mainNodeType">主节点类型</param>
        /// <param name="client_Guid">模块唯一标识</param>
        /// <param name="sonItem">子节点对象</param>
        /// <returns></returns>
        private string InitImgURL(string mainNodeType, string client_Guid, XmlNode sonItem)
        {
            // Returns "" for a DetailZheng without PicItem; callers turn that into an empty 获取地址
            // and a non-editable entry.
            if (sonItem.ChildNodes.Count < 1 || sonItem.SelectSingleNode("PicItem") == null)
            {
                return "";
            }
            // DanWeiGuid and Node_DanWeiType come from the A0 parse, so this gives usable links
            // only after InitQYKQYInfo has read A0.
            string DanWei_GUID = this.DanWeiGuid;
            string DanWei_GUID_1 = client_Guid;
            string Node_DanWeiType = this.Node_DanWeiType;
            string type = mainNodeType;
            // ClientGuid is the section item's GUID and FileCode is the DetailZheng Type. For
            // example, an A5 item "y1" with an A502 attachment gives
            // "ClientGuid=y1&DanWeiType=…&Type=A5&FileCode=A502".
            string type_1 = ((XmlElement)sonItem).GetAttribute("Type");
            string fileGuid = ((XmlElement)sonItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
            string timeStamp = this._SysDate;
            string URL = InitImgURL(this._BRIRALINConfig.ImgViewer_ServerURL, DanWei_GUID, DanWei_GUID_1, Node_DanWeiType, type, type_1, fileGuid, timeStamp, this._BRIRALINConfig.SN);
            return URL;
        }
    }
}
