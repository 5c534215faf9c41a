/*
 * Turns a company-library XML tree into a QYK企业 model with one collection per section, gives each
 * attachment a signed picture URL, and can merge selection data between two such models.
 * InitQYKQYInfo reads section A0 first, which stores DanWeiGuid and Node_DanWeiType. The section
 * parsers then build their items and call the private InitImgURL, which passes those stored
 * values, _SysDate and _BRIRALINConfig to the public InitImgURL and GetValidateCode. Because of
 * this shared instance state, _SysDate and the config must be set before a load starts. Failures
 * are logged and rethrown as exceptions that carry only the inner message.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
namespace TORVIVO.Bidder.DrareTra
{
    /// <summary>
    /// 企业库数据解析类
    /// </summary>
    public class DrareTra_BRIRALINUtilHelper
    {
        /// <summary>
        /// Timestamp written into every picture URL as StampTime and covered by the signature.
        /// Nothing in this class assigns it, so the caller sets it before InitQYKQYInfo; left null,
        /// every URL carries an empty StampTime value.
        /// </summary>
        public string _SysDate { get; set; }
        /// <summary>
        /// Read by GetValidateCode and both InitImgURL overloads: SoftName opens the query string,
        /// SN keys the signature and ImgViewer_ServerURL is the prefix of every built link.
        /// </summary>
        public BRIRALINConfig _BRIRALINConfig { get; set; }
        /// <summary>
        /// Only stores the config; _SysDate stays unset until the caller assigns it.
        /// </summary>
        public DrareTra_BRIRALINUtilHelper(BRIRALINConfig briralinConfig)
        {
            _BRIRALINConfig = briralinConfig;
        }

        /// <summary>
        /// 标书文件操作访问校验
        /// </summary>
        /// <param name="OrgData"></param>
        /// <param name="sn"></param>
        /// <returns></returns>
        public string GetValidateCode(string OrgData, string sn)
        {

            // The signed text is "**" + the query string + "00" + _BRIRALINConfig.SN + "##". The image
            // server has to rebuild exactly this text. Any change to the markers, their order or
            // the key makes every link fail verification. GetValidateCode hashes with
            // _BRIRALINConfig.SN, not with its sn parameter.
            string code = string.Format("**{0}00{1}##", OrgData, _BRIRALINConfig.SN);

            // Lower-casing makes the rearranged text the same whatever letter case the hash helper
            // returns, so equal inputs always give equal codes.
            var tmpCode = MD5Helper.CreateMD5Hash(code).ToLower();

            // The hash is rearranged as last character, second-to-last, the middle from index 2 to
            // index length-3, then index 1, then index 0. For a 32-character hash h0..h31 that is
            // h31 h30 h2..h29 h1 h0; for example 0123456789abcdef0123456789abcdef becomes
            // fe23456789abcdef0123456789abcd10. A hash shorter than 4 characters makes Substring
            // throw.
            var tmpP = tmpCode.Length;
            string first = tmpCode[tmpP - 1].ToString();
            string second = tmpCode[tmpP - 2].ToString();
            string stred = tmpCode.Substring(2, tmpP - 4);
            string ended = tmpCode[0].ToString();
            string head = tmpCode[1].ToString();
            var valiData = first + second + stred + head + ended;
            // If the hash is hex text, its bytes are plain ASCII under Encoding.Default, and 32
            // bytes encode to 44 Base64 characters ending in one '='. The result is returned as
            // is, with no URL escaping.
            var encode_val = Convert.ToBase64String(Encoding.Default.GetBytes(valiData));

            return encode_val;
        }
        /// <summary>
        /// Builds the query string in a fixed order (SoftName, DanWeiGuid, ClientGuid, DanWeiType,
        /// Type, FileCode, FileGuid, StampTime), signs exactly that string and appends &amp;p= with
        /// the code. baseUrl is joined on unchanged and is not part of the signed text, so it must
        /// already end where the query begins. No value is URL-escaped.
        /// </summary>
        public string InitImgURL(string baseUrl, string danWeiGuid, string clientGuid, string danWeiType, string type, string fileCode, string fileGuid, string stampTime, string sn)
        {
            // SoftName is the only pair without a leading '&', since it opens the query; every
            // later pair brings its own separator.
            var mSoftNmae = "SoftName=" + _BRIRALINConfig.SoftName;
            var mDanWeiGuid = "&DanWeiGuid=" + danWeiGuid;
            var mClientGuid = "&ClientGuid=" + clientGuid;
            var mDanWeiType = "&DanWeiType=" + danWeiType;
            var mType = "&Type=" + type;
            var mFileCode = "&FileCode=" + fileCode;
            var mFileGuid = "&FileGuid=" + fileGuid;

            var mStampTime = "&StampTime=" + stampTime;
            // Example: SoftName S, DanWeiGuid g, ClientGuid c, DanWeiType 2, Type A1, FileCode
            // A109, FileGuid f and StampTime t give
            // SoftName=S&DanWeiGuid=g&ClientGuid=c&DanWeiType=2&Type=A1&FileCode=A109&FileGuid=f&StampTime=t,
            // and that whole string is what gets signed.
            var url = mSoftNmae + mDanWeiGuid + mClientGuid + mDanWeiType + mType + mFileCode + mFileGuid + mStampTime;

            // The signature covers the query without baseUrl and without the &p= pair, so any
            // change to the pairs above, their order or their names changes the code.
            var pvalidate = GetValidateCode(url, sn);
            var mPvalidate = "&p=" + pvalidate;
            var strurl = url + mPvalidate;

            // The complete link is baseUrl, then the signed query, then &p= and the code.
            var imgUrl = baseUrl + strurl;

            return imgUrl;
        }

        /// <summary>
        /// Returns a 32-character copy of OrgData with the two leading and two trailing characters
        /// swapped end for end: output[0]=input[31], output[1]=input[30], output[30]=input[1],
        /// output[31]=input[0], and indexes 2 to 29 unchanged. On a 32-character hash this is the
        /// same rearrangement GetValidateCode applies. Input shorter than 32 characters throws
        /// IndexOutOfRangeException, and characters past index 31 are dropped.
        /// </summary>
        private String changeString(String OrgData)
        {
            char[] chars = OrgData.ToArray();
            char[] newChar = new char[32];
            newChar[0] = chars[31];
            newChar[1] = chars[30];
            for (int i = 2; i < 30; i++)
            {
                newChar[i] = chars[i];
            }
            newChar[30] = chars[1];
            newChar[31] = chars[0];
            return new string(newChar); ;
        }
        /// <summary>
        /// Each list is merged first as a whole. Then, for every source item whose 唯一标识 matches an
        /// item in destBRIRALIN, the nested attachment lists are merged too. Source items with no match
        /// get no nested merge.
        /// </summary>
        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {
            // 企业资质 gets only the list-level merge; no per-item pass over nested attachments
            // follows it.
            sourceBRIRALIN.企业资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业资质);
            sourceBRIRALIN.项目负责人.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目负责人);
            // Each source item is matched to a destination item once, after the list-level merge
            // of 项目负责人 has run.
            foreach (var sorceItem in sourceBRIRALIN.项目负责人)
            {
                // Matching uses exact, case-sensitive string equality on 唯一标识. With duplicate ids
                // in destBRIRALIN only the first match is merged, and a source item with a null id
                // pairs with the first destination item whose id is also null.
                var Nitem = destBRIRALIN.项目负责人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (Nitem != null)
                {
                    // A 项目负责人 match merges both the certificate list and the performance list; the
                    // 项目管理人员 pass below merges only 基本证件.
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(Nitem.基本证件);
                    sorceItem.业绩情况.MergeBRIRALIN_SelectedItem_FJ(Nitem.业绩情况);
                }
            }
            sourceBRIRALIN.项目管理人员.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目管理人员);
            // Same matching rule as above, applied to management staff.
            foreach (var sorceItem in sourceBRIRALIN.项目管理人员)
            {
                var Nitem = destBRIRALIN.项目管理人员.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (Nitem != null)
                {
                    sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(Nitem.基本证件);
                }
            }
            // Nested attachments of a 企业经营资质 item live in 附件列表, while the sections below keep
            // theirs in 附件.
            sourceBRIRALIN.企业经营资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业经营资质);
            foreach (var sorceItem in sourceBRIRALIN.企业经营资质)
            {
                var Nitem = destBRIRALIN.企业经营资质.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (Nitem != null)
                {
                    sorceItem.附件列表.MergeBRIRALIN_SelectedItem_FJ(Nitem.附件列表);
                }
            }
            // Projects under construction and newly won projects merge their 附件 lists per matched
            // item.
            sourceBRIRALIN.正在施工项目和新承接项目情况.MergeBRIRALIN_SelectedItem(destBRIRALIN.正在施工项目和新承接项目情况);
            foreach (var sorceItem in sourceBRIRALIN.正在施工项目和新承接项目情况)
            {
                var Nitem = destBRIRALIN.正在施工项目和新承接项目情况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (Nitem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(Nitem.附件);
                }
            }
            // Company performance entries merge per matched item in the same way.
            sourceBRIRALIN.企业业绩.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业业绩);
            foreach (var sorceItem in sourceBRIRALIN.企业业绩)
            {
                var Nitem = destBRIRALIN.企业业绩.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (Nitem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(Nitem.附件);
                }
            }
            // 财务状况, 企业信誉 and 诉讼仲裁 use the _FJ variant at list level too. Of these three only 财务状况
            // gets a nested pass, because the parsers put the picture fields of 企业信誉 and 诉讼仲裁
            // directly on each item.
            sourceBRIRALIN.财务状况.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.财务状况);
            foreach (var sorceItem in sourceBRIRALIN.财务状况)
            {
                var Nitem = destBRIRALIN.财务状况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (Nitem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(Nitem.附件);
                }
            }
            sourceBRIRALIN.企业信誉.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.企业信誉);
            sourceBRIRALIN.诉讼仲裁.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.诉讼仲裁);
            // Proof materials are the last section merged, again with a nested pass over each
            // matched item's 附件.
            sourceBRIRALIN.其他投标用证明材料.MergeBRIRALIN_SelectedItem(destBRIRALIN.其他投标用证明材料);
            foreach (var sorceItem in sourceBRIRALIN.其他投标用证明材料)
            {
                var Nitem = destBRIRALIN.其他投标用证明材料.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (Nitem != null)
                {
                    sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(Nitem.附件);
                }
            }
            // Returns destBRIRALIN, while every merge call above was made on sourceBRIRALIN's lists.
            return destBRIRALIN;
        }
        /// <summary>
        /// Builds one QYK企业 from a node holding Main children with Type A0, A1, A3, A5, A6, A7, A8,
        /// A9 and A12. Each of these sections must be present: a missing one makes its parser call
        /// SelectNodes on null, and the whole load fails. _SysDate and _BRIRALINConfig must be ready
        /// beforehand, since every attachment URL uses them.
        /// </summary>
        public QYK企业 InitQYKQYInfo(XmlNode mainNode)
        {
            QYK企业 BRIRALIN = new QYK企业();

            string DanWeiName = string.Empty;
            XmlNode A0Node, XMFZRNode, XMGLRYNode, JYNLNode, A5Node, ZJGCNode, CWZKNode, QYXYNode, SSZCNode, QTCLNode;

            // Each inner block logs its own message with the node XML and rethrows. This outer
            // block then logs the full exception and throws a plain Exception with a prefixed
            // message, so callers see one exception type whatever step failed.
            try
            {
                /******************************************************1.企业基本信息配置 Begin******************************************************/
                A0Node = mainNode.SelectSingleNode("Main[@Type='A0']");
                // A0Node is used without a null check, so a missing A0 section throws here and the
                // load stops.
                var DanWeiItem = A0Node.SelectSingleNode("DanWeiItem");
                try
                {
                    // DanWeiName is kept in a local so InitBRIRALIN_QTCL can put it on every A12
                    // item.
                    DanWeiName = DanWeiItem.SelectSingleNode("DanWeiName")?.InnerText;
                    /*企业基本信息*/
                    BRIRALIN.企业库标题 = DanWeiItem.SelectSingleNode("DanWeiName")?.InnerText;
                    // 唯一标识 keeps the whole DanWeiGuid text including the ★ separator, while the
                    // two properties below hold its parts. For example, abc★2 gives 唯一标识 abc★2,
                    // DanWeiGuid abc and Node_DanWeiType 2.
                    BRIRALIN.唯一标识 = DanWeiItem.SelectSingleNode("DanWeiGuid")?.InnerText;
                    // The private InitImgURL reads these two instance properties, which is why A0
                    // is parsed before every other section. A missing DanWeiGuid node leaves both
                    // null through the null-conditional chain, but text without ★ makes the [1]
                    // index on the next line throw.
                    DanWeiGuid = DanWeiItem.SelectSingleNode("DanWeiGuid")?.InnerText.Split('★')[0];
                    Node_DanWeiType = DanWeiItem.SelectSingleNode("DanWeiGuid")?.InnerText.Split('★')[1];
                    BRIRALIN.企业名称 = DanWeiItem.SelectSingleNode("DanWeiName")?.InnerText;
                    BRIRALIN.注册地址 = DanWeiItem.SelectSingleNode("AreaName")?.InnerText;
                    BRIRALIN.邮政编码 = DanWeiItem.SelectSingleNode("ZipCode")?.InnerText;
                    BRIRALIN.联系人 = DanWeiItem.SelectSingleNode("LocalLianXiRen")?.InnerText;
                    BRIRALIN.联系电话 = DanWeiItem.SelectSingleNode("LocalTel")?.InnerText;
                    BRIRALIN.传真 = DanWeiItem.SelectSingleNode("LocalFax")?.InnerText;
                    BRIRALIN.网址 = DanWeiItem.SelectSingleNode("WebAddress")?.InnerText;
                    BRIRALIN.统一社会信用代码 = DanWeiItem.SelectSingleNode("UnitOrgNum")?.InnerText;
                    BRIRALIN.法定代表人姓名 = DanWeiItem.SelectSingleNode("FaRen")?.InnerText;
                    BRIRALIN.资质等级 = DanWeiItem.SelectSingleNode("QYZiZhi")?.InnerText;
                    // The display form joins amount and unit with full-width parentheses: 500 and
                    // 万元 give 500（万元）. A missing node adds an empty string, so the parentheses
                    // still appear.
                    BRIRALIN.注册资本 = DanWeiItem.SelectSingleNode("ZhuCeZiBen")?.InnerText + "（" + DanWeiItem.SelectSingleNode("ZhuCeZiBenDW")?.InnerText + "）";
                    BRIRALIN.注册资本金额 = DanWeiItem.SelectSingleNode("ZhuCeZiBen")?.InnerText;
                    BRIRALIN.注册资本单位 = DanWeiItem.SelectSingleNode("ZhuCeZiBenDW")?.InnerText;
                    BRIRALIN.基本账户开户银行 = DanWeiItem.SelectSingleNode("BaoZhengJinBank")?.InnerText;
                    BRIRALIN.基本账户银行账号 = DanWeiItem.SelectSingleNode("BaoZhengJinAccount")?.InnerText;
                    BRIRALIN.经营范围 = DanWeiItem.SelectSingleNode("JinYingFanWei")?.InnerText;
                    BRIRALIN.营业执照号码 = DanWeiItem.SelectSingleNode("LicenceNum")?.InnerText;
                    BRIRALIN.法定代表人技术职称 = DanWeiItem.SelectSingleNode("FaRenZhiCheng")?.InnerText;
                    BRIRALIN.成立日期 = DanWeiItem.SelectSingleNode("ChenLiTime")?.InnerText;
                    BRIRALIN.安全许可证编号 = DanWeiItem.SelectSingleNode("AnQuanXuKeZhenNum")?.InnerText;
                    ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步成功", null);
                }
                catch
                {
                    ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步失败" + DanWeiItem.ToSafeXmlString(), null);
                    throw;
                }
                try
                {
                    // DetailZheng nodes directly under DanWeiItem are the company's own
                    // certificates, and each one becomes one 企业资质 item.
                    XmlNodeList DetailZheng = DanWeiItem.SelectNodes("DetailZheng");//基本信息：营业执照、资质证书节点
                    QYK企业资质 mSchema기업등록 = null;
                    /***企业资质（5个附件）**/
                    G7BRIRALINCollection<QYK企业资质> G7企업실최 = new G7BRIRALINCollection<QYK企业资质>();
                    foreach (XmlNode item in DetailZheng)
                    {
                        XmlElement xeItem = (XmlElement)item;
                        mSchema기업등록 = new QYK企业资质();
                        // Without a PicItem the item gets no 唯一标识 and no 获取地址 from it, so it is
                        // added unselected and not editable.
                        if (item.SelectSingleNode("PicItem") != null)
                        {
                            mSchema기업등록.唯一标识 = ((XmlElement)item.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                            /*获取附件Url*/
                            mSchema기업등록.获取地址 = GetURL(DanWeiItem, item);
                        }
                        mSchema기업등록.材料名称 = xeItem.GetAttribute("mc");
                        mSchema기업등록.有效期 = xeItem.GetAttribute("yxq");
                        // Selected and editable only when a URL was built.
                        mSchema기업등록.是否选中 = !string.IsNullOrEmpty(mSchema기업등록.获取地址) ? new g7bool(true) : new g7bool(false);
                        mSchema기업등록.是否选中.Edit = !string.IsNullOrEmpty(mSchema기업등록.获取地址);
                        mSchema기업등록.文件ID = BRIRALINUtilHelper.InitFileID(item);
                        mSchema기업등록.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(item);
                        mSchema기업등록.文件类型 = xeItem.GetAttribute("Type");
                        G7企업실최.Add(mSchema기업등록);
                    }
                    // Items are ordered by 文件类型 with the default string comparer before being
                    // added, so the display order follows the type codes, not the document order.
                    BRIRALIN.企业资质.AddRange(G7企업실최.OrderBy(x => x.文件类型).ToList());
                    if (BRIRALIN.企业资质.Count > 0)
                    {//默认显示营业执照
                        // The company's headline picture prefers type A077. If that item is
                        // missing or has no URL, the first item with a URL is used, and with none
                        // 获取地址 stays null.
                        var yyzz = BRIRALIN.企业资质.FirstOrDefault(p => p.文件类型 == "A077");//营业执照
                        if (yyzz == null || string.IsNullOrEmpty(yyzz.获取地址))
                            yyzz = BRIRALIN.企业资质.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));//不存在就取第一个
                        BRIRALIN.获取地址 = yyzz?.获取地址;
                    }
                    ServiceManager.LoggerFacade.Error("初始化企业信息：企业资质同步成功", null);
                }
                catch
                {
                    ServiceManager.LoggerFacade.Error("初始化企业信息：企业资质同步失败！" + DanWeiItem.ToSafeXmlString(), null);
                    throw;
                }
                /******************************************************1.企业基本信息配置 End******************************************************/

                XMFZRNode = mainNode.SelectSingleNode("Main[@Type='A1']");
                // The A5 section feeds two parsers: each person's performance list and the company
                // 企业业绩 list. A5Node holds the A7 section, which feeds 企业信誉.
                JYNLNode = mainNode.SelectSingleNode("Main[@Type='A5']");
                A5Node = mainNode.SelectSingleNode("Main[@Type='A7']");

                /******************************************************2.项目负责人经验配置 Begin******************************************************/
                var XMFZRInfo = InitBRIRALIN_XMFZR(XMFZRNode, JYNLNode);//项目负责人 项目经理
                BRIRALIN.项目负责人 = XMFZRInfo;
                ServiceManager.LoggerFacade.Error("初始化企业信息：A1项目负责人同步成功", null);
                /******************************************************2.项目负责人经验配置 End******************************************************/

                /******************************************************3.项目管理人员基本信息 Begin******************************************************/
                XMGLRYNode = mainNode.SelectSingleNode("Main[@Type='A3']");
                // Passing the A1 node lets management staff take their age, ID number, education,
                // title and review date from a matching PMItem.
                var XMGLRYInfo = InitBRIRALIN_XMGLRY(XMGLRYNode, XMFZRNode);
                BRIRALIN.项目管理人员 = XMGLRYInfo;
                ServiceManager.LoggerFacade.Error("初始化企业信息：A3项目管理人员同步成功", null);
                /******************************************************3.项目管理人员基本信息 End******************************************************/

                /******************************************************3.近3年类似工程业绩情况 Begin******************************************************/
                var YJYQInfo = InitBRIRALIN_YJYQ(JYNLNode);
                BRIRALIN.企业业绩 = YJYQInfo;
                ServiceManager.LoggerFacade.Error("初始化企业信息：A3业绩要求同步成功", null);
                /******************************************************3.近3年类似工程业绩情况 End******************************************************/

                /******************************************************5.近3年经营及财务状况 Begin******************************************************/
                CWZKNode = mainNode.SelectSingleNode("Main[@Type='A6']");
                // InitBRIRALIN_CWZK returns its items ordered by 年份, newest first.
                var CWZKInfo = InitBRIRALIN_CWZK(CWZKNode);
                BRIRALIN.财务状况 = CWZKInfo;
                ServiceManager.LoggerFacade.Error("初始化企业信息：A6财务状况同步成功", null);
                /******************************************************5.近3年经营及财务状况 End******************************************************/


                /******************************************************4.近3年荣誉及企业信誉情况 Begin******************************************************/
                var QYXYInfo = InitBRIRALIN_QYXY(A5Node);
                BRIRALIN.企业信誉 = QYXYInfo;
                ServiceManager.LoggerFacade.Error("初始化企业信息：A7企业信誉同步成功", null);
                /******************************************************4.近3年荣誉及企业信誉情况 End******************************************************/

                /******************************************************6.企业诉讼仲裁情况 Begin******************************************************/
                SSZCNode = mainNode.SelectSingleNode("Main[@Type='A8']");
                // Each A8 item must carry SSGuid and BeiZhu, or this step throws.
                var SSZCInfo = InitBRIRALIN_SSZC(SSZCNode);
                BRIRALIN.诉讼仲裁 = SSZCInfo;
                ServiceManager.LoggerFacade.Error("初始化企业信息：A8诉讼仲裁同步成功", null);
                /******************************************************6.企业诉讼仲裁情况 End******************************************************/


                /******************************************************9.正在施工项目和新承接项目情况 Begin******************************************************/
                ZJGCNode = mainNode.SelectSingleNode("Main[@Type='A9']");
                // A9 items pick the contract attachment A902 as their default picture.
                var ZJGCInfo = InitBRIRALIN_QYZJGC(ZJGCNode);
                BRIRALIN.正在施工项目和新承接项目情况 = ZJGCInfo;
                ServiceManager.LoggerFacade.Error("初始化企业信息：A9正在施工项目和新承接项目情况", null);
                /******************************************************9.正在施工项目和新承接项目情况 End******************************************************/


                /******************************************************10.其他投标用证明材料 Begin******************************************************/
                QTCLNode = mainNode.SelectSingleNode("Main[@Type='A12']");
                // Every A12 item gets the company name read from A0 as 所在单位.
                var QTCLInfo = InitBRIRALIN_QTCL(QTCLNode, DanWeiName);
                BRIRALIN.其他投标用证明材料 = QTCLInfo;
                /******************************************************10.其他投标用证明材料 End******************************************************/
            }
            catch (Exception ex)
            {
                // Message, source, stack trace, target site and inner exception are logged
                // together, because the exception thrown next keeps only the message.
                ServiceManager.LoggerFacade.Error(ex.Message + "    " + ex.Source + "    " + ex.StackTrace + "   " + ex.TargetSite + "   " + ex.InnerException, null);
                throw new Exception("初始化企业信息失败：" + ex.Message);
            }
            return BRIRALIN;
        }
        /// <summary>
        /// Builds a company-level picture URL for a certificate under DanWeiItem. DanWeiGuid and
        /// ClientGuid both take the part before ★, so for company certificates the client id is the
        /// company id. DanWeiType is the part after ★, and the main node type is the Type of
        /// DanWeiItem's parent, the A0 Main node. currentNode must hold a PicItem, which
        /// InitQYKQYInfo checks before calling.
        /// </summary>
        private string GetURL(XmlNode DanWeiItem, XmlNode currentNode)
        {
            try
            {
                /*企业类别*/
                var DanWeiGuid = DanWeiItem.SelectSingleNode("DanWeiGuid").InnerText.Split('★')[0];
                /*客户端Guid*/
                var ClientGuid = DanWeiItem.SelectSingleNode("DanWeiGuid").InnerText.Split('★')[0];
                /*企业类别ID*/
                var DanWeiType = DanWeiItem.SelectSingleNode("DanWeiGuid").InnerText.Split('★')[1];
                /*主节点类型*/
                var MainNodeType = ((XmlElement)DanWeiItem.ParentNode).GetAttribute("Type");
                /*子节点类型*/
                var Type = ((XmlElement)currentNode).GetAttribute("Type");
                /*图片ID*/
                var PicGuid = ((XmlElement)currentNode.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                //图片时间戳，表示当前信息取文件有效性
                /*设定时间戳*/
                var mSetTimedd = this._SysDate;
                // The main node type goes into the Type parameter, and the certificate's own Type
                // goes into FileCode.
                return InitImgURL(this._BRIRALINConfig.ImgViewer_ServerURL, DanWeiGuid, ClientGuid, DanWeiType, MainNodeType, Type, PicGuid, mSetTimedd, _BRIRALINConfig.SN);

             }
            catch (Exception ex)
            {
                // The error is logged here before it is rethrown, and the handlers in
                // InitQYKQYInfo log it again, so one failure appears several times in the log.
                ServiceManager.LoggerFacade.Error(ex.Message + "    " + ex.Source + "    " + ex.StackTrace + "   " + ex.TargetSite + "   " + ex.InnerException, null);
                throw ex;
            }
        }
        #region 企业经营资质
        /// <summary>
        /// Reads ZiZhiItem nodes into 企业经营资质 items, each with its DetailZheng attachments in 附件列表.
        /// Attachment URLs use the section node's Type and the item's ZiZhiGuid as client id.
        /// Without a PicItem the URL is empty and the attachment is not editable. The item's own
        /// 获取地址 is the first attachment URL that is not empty.
        /// </summary>
        private G7BRIRALINCollection<QYK企业经营资质> InitBRIRALIN_QYJYZZ(XmlNode QYJYZZInfo)
        {
            G7BRIRALINCollection<QYK企业经营资质> Items = new G7BRIRALINCollection<QYK企业经营资质>();
            try
            {
                // A section node with no ZiZhiItem children yields an empty collection, but a null
                // section node throws and is reported with this section's message.
                XmlNodeList ZiZhiItem = QYJYZZInfo.SelectNodes("ZiZhiItem");
                QYK企业经营资质 QYJYZZModel = null;
                foreach (XmlNode item in ZiZhiItem)//业绩要求节点列表
                {
                    QYJYZZModel = new QYK企业经营资质();
                    /*唯一标识*/
                    QYJYZZModel.唯一标识 = item.SelectSingleNode("ZiZhiGuid")?.InnerText;
                    /*资质证书编号*/
                    QYJYZZModel.资质证书编号 = item.SelectSingleNode("ZhengShuNO")?.InnerText;
                    /*资质证书名称*/
                    QYJYZZModel.资质证书名称 = item.SelectSingleNode("ZiZhiName")?.InnerText;
                    /*资质证书等级*/
                    QYJYZZModel.资质证书等级 = item.SelectSingleNode("ZiZhiLevel")?.InnerText;
                    /*资质证书有效期*/
                    QYJYZZModel.资质证书有效期 = item.SelectSingleNode("ZhengShuYXQ")?.InnerText;
                    // Every item from this section carries A17, whatever Type its node has.
                    QYJYZZModel.文件类型 = "A17";//（8-1）
                    XmlNodeList DetailZheng = item.SelectNodes("DetailZheng");
                    QYK附件 file = null;
                    foreach (XmlNode chilItem in DetailZheng)
                    {
                        XmlElement xeItem = (XmlElement)chilItem;
                        file = new QYK附件();
                        file.材料名称 = xeItem.GetAttribute("mc");
                        file.有效期 = xeItem.GetAttribute("yxq");
                        file.文件类型 = xeItem.GetAttribute("Type");
                        // The file id is taken from the PicItem's FileGuid attribute only when a
                        // PicItem exists; otherwise 唯一标识 is left as created.
                        if (chilItem.SelectSingleNode("PicItem") != null)
                        {
                            file.唯一标识 = ((XmlElement)chilItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        // The section Type is read again for every attachment, and it has the same
                        // value for all of them.
                        string mainNodeType = ((XmlElement)QYJYZZInfo).GetAttribute("Type");
                        string client_Guid = QYJYZZModel.唯一标识;
                        file.获取地址 = InitImgURL(mainNodeType, client_Guid, chilItem);
                        file.是否选中.Edit = !string.IsNullOrEmpty(file.获取地址);
                        file.文件ID = BRIRALINUtilHelper.InitFileID(chilItem);
                        file.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(chilItem);
                        QYJYZZModel.附件列表.Add(file);
                    }
                    // The item's picture is its first attachment with a non-empty URL, or null
                    // when none has one.
                    if (QYJYZZModel.附件列表.Count > 0)
                    {//默认显示有图片的附件文件
                        var file1 = QYJYZZModel.附件列表.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        QYJYZZModel.获取地址 = file1?.获取地址;
                    }
                    Items.Add(QYJYZZModel);
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept, so the original exception type and stack trace are
                // lost at this point.
                throw new Exception("企业经营资质实例化对象失败：" + ex.Message.ToString());
            }
            return Items;
        }
        #endregion
        #region 正在施工项目和新承接项目情况
        /// <summary>
        /// Reads YJItem nodes of the A9 section into 正在施工项目和新承接项目情况 items, each with its own
        /// attachments.
        /// </summary>
        private G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> InitBRIRALIN_QYZJGC(XmlNode ZJGCInfo)
        {
            G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> Items = new G7BRIRALINCollection<QYK正在施工项目和新承接项目情况>();
            try
            {
                XmlNodeList YJItem = ZJGCInfo.SelectNodes("YJItem");
                QYK正在施工项目和新承接项目情况 ZJGCModel = null;
                foreach (XmlNode item in YJItem)//业绩要求节点列表
                {
                    // 中标价 joins amount and unit in ASCII parentheses, so 120 and 万元 give 120(万元);
                    // the raw amount and unit are also kept in separate fields.
                    ZJGCModel = new QYK正在施工项目和新承接项目情况();
                    /*唯一标识*/
                    ZJGCModel.唯一标识 = item.SelectSingleNode("YJGuid")?.InnerText;
                    /*项目名称*/
                    ZJGCModel.项目名称 = item.SelectSingleNode("YJName")?.InnerText;
                    /*建设单位*/
                    ZJGCModel.建设单位 = item.SelectSingleNode("JianSheDanWei")?.InnerText;
                    /*项目负责人Guid*/
                    ZJGCModel.项目负责人Guid = item.SelectSingleNode("PMGuid")?.InnerText;
                    /*项目负责人*/
                    ZJGCModel.项目负责人 = item.SelectSingleNode("PMName")?.InnerText;
                    /*中标价*/
                    ZJGCModel.中标价 = item.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + item.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                    /*中标价数字*/
                    ZJGCModel.中标价数字 = item.SelectSingleNode("ZhongBiaoPrice")?.InnerText;
                    /*中标价单位*/
                    ZJGCModel.中标价单位 = item.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText;
                    /*中标时间*/
                    ZJGCModel.中标时间 = item.SelectSingleNode("ZhongBiaoDate")?.InnerText;
                    // A9 is a fixed marker for this item type.
                    ZJGCModel.文件类型 = "A9";
                    XmlNodeList DetailZheng = item.SelectNodes("DetailZheng");
                    QYK附件 file = null;
                    // Each DetailZheng becomes one attachment, whose URL uses the A9 section Type
                    // and this project's YJGuid as client id.
                    foreach (XmlNode chilItem in DetailZheng)
                    {
                        XmlElement xeItem = (XmlElement)chilItem;
                        file = new QYK附件();
                        /*材料名称*/
                        file.材料名称 = xeItem.GetAttribute("mc");
                        /*有效期*/
                        file.有效期 = xeItem.GetAttribute("yxq");
                        file.文件类型 = xeItem.GetAttribute("Type");
                        if (chilItem.SelectSingleNode("PicItem") != null)
                        {
                            file.唯一标识 = ((XmlElement)chilItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        /*主节点类型*/
                        string mainNodeType = ((XmlElement)ZJGCInfo).GetAttribute("Type");
                        /*项目负责人或经营资质唯一标识*/
                        string client_Guid = ZJGCModel.唯一标识;
                        /*获取图片Url*/
                        file.获取地址 = InitImgURL(mainNodeType, client_Guid, chilItem);
                        file.是否选中.Edit = !string.IsNullOrEmpty(file.获取地址);
                        file.文件ID = BRIRALINUtilHelper.InitFileID(chilItem);
                        file.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(chilItem);
                        ZJGCModel.附件.Add(file);
                    }
                    if (ZJGCModel.附件.Count > 0)
                    {//默认显示有图片的附件文件 类型完整路径（一体化企业库文件类型取图规则）
                        // The default picture prefers the contract attachment A902, then the first
                        // attachment with a URL, and otherwise stays null.
                        var file1 = ZJGCModel.附件.FirstOrDefault(p =>p.文件类型=="A902");//合同
                        if( file1==null || string.IsNullOrEmpty( file1?.获取地址))
                          file1 = ZJGCModel.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        ZJGCModel.获取地址 = file1?.获取地址;
                    }
                    Items.Add(ZJGCModel);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("正在施工项目和新承接项目情况实例化对象失败：" + ex.Message.ToString());
            }
            return Items;
        }
        #endregion
        #region 项目负责人（1）
        /// <summary>
        /// Reads A1 PMItem nodes into 人员 records. For each person, RYYJInfo (the A5 section) is
        /// searched for YJItem nodes whose PMGuid equals the person's id, and each match becomes a
        /// 人员业绩 entry with its own attachments. The person's own DetailZheng certificates go into
        /// 基本证件, sorted by 文件类型.
        /// </summary>
        private G7BRIRALINCollection<QYK人员> InitBRIRALIN_XMFZR(XmlNode XMFZRInfo, XmlNode RYYJInfo)
        {
            G7BRIRALINCollection<QYK人员> Items = new G7BRIRALINCollection<QYK人员>();
            try
            {
                // Only direct PMItem children of the A1 node are read.
                XmlNodeList PMItem = XMFZRInfo.SelectNodes("PMItem");
                QYK人员 CQL = null;
                foreach (XmlNode item in PMItem)//项目经理节点列表
                {
                    CQL = new QYK人员();
                    /*唯一标识*/
                    CQL.唯一标识 = item.SelectSingleNode("PMGuid")?.InnerText;
                    /*姓名*/
                    CQL.姓名 = item.SelectSingleNode("PMName")?.InnerText;
                    /*性别*/
                    CQL.性别 = item.SelectSingleNode("PMsex")?.InnerText;
                    /*年龄*/
                    CQL.年龄 = item.SelectSingleNode("PMAge")?.InnerText;
                    /*职务*/
                    CQL.职务 = item.SelectSingleNode("ZhiWu")?.InnerText;
                    /*职称*/
                    CQL.职称 = item.SelectSingleNode("ZhiCheng")?.InnerText;
                    /*身份证号*/
                    CQL.身份证号 = item.SelectSingleNode("PMIDCardNo")?.InnerText;
                    /*学历*/
                    CQL.学历 = item.SelectSingleNode("XueLi")?.InnerText;
                    /*所学专业*/
                    CQL.所学专业 = item.SelectSingleNode("StudyZy")?.InnerText;
                    /*审核日期*/
                    CQL.审核通过日期 = item.SelectSingleNode("shdate")?.InnerText;
                    /*注册建造师执业资格等级*/
                    CQL.注册建造师执业资格等级 = item.SelectSingleNode("PMZheng")?.InnerText;
                    /*企业要求类型*/
                    CQL.文件类型 = "A1";
                    /*相应的人员业绩集合*/
                    XmlNodeList pmYJItem = RYYJInfo.SelectNodes($"YJItem[PMGuid='{CQL.唯一标识 }']");
                    QYK人员业绩 RYYJModel = null;
                    // The YJItem query above puts the id into the XPath as a quoted literal. An id
                    // containing a single quote makes the expression invalid and fails the load,
                    // and a null id becomes '' and matches YJItem nodes whose PMGuid is empty.
                    foreach (XmlNode yjItem in pmYJItem)
                    {
                        // 承担职务 is filled from the person's ZhiWu, not from the project. 开工日期 is
                        // read from ZhongBiaoDate here, while 企业业绩 reads KaiGongDate.
                        RYYJModel = new QYK人员业绩();
                        /*承担职务*/
                        RYYJModel.承担职务 = item.SelectSingleNode("ZhiWu")?.InnerText;
                        /*项目名称*/
                        RYYJModel.项目名称 = yjItem.SelectSingleNode("YJName")?.InnerText;
                        /*唯一标识*/
                        RYYJModel.唯一标识 = yjItem.SelectSingleNode("YJGuid")?.InnerText;
                        /*交工日期*/
                        RYYJModel.交工日期 = yjItem.SelectSingleNode("JunGongDate")?.InnerText;
                        /*开工日期*/
                        RYYJModel.开工日期 = yjItem.SelectSingleNode("KaiGongDate")?.InnerText;
                        /*发包人名称*/
                        RYYJModel.发包人名称 = yjItem.SelectSingleNode("JianSheDanWei")?.InnerText;
                        /*项目所在地*/
                        RYYJModel.项目所在地 = yjItem.SelectSingleNode("BiaoDuanAddress")?.InnerText;
                        /*合同金额*/
                        RYYJModel.合同金额 = yjItem.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + yjItem.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                        /*合同金额数字*/
                        RYYJModel.合同金额数字 = yjItem.SelectSingleNode("ZhongBiaoPrice")?.InnerText;
                        /*合同金额单位*/
                        RYYJModel.合同金额单位 = yjItem.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText;
                        /*工程规模*/
                        RYYJModel.工程规模 = yjItem.SelectSingleNode("BiaoDuanSize")?.InnerText;
                        // Attachments of a performance entry get a URL but no Edit flag, 文件ID or
                        // PicFileIDs; the Edit flag is set on the entry itself, from its chosen
                        // URL.
                        XmlNodeList jlnyjDetailZheng = yjItem.SelectNodes("DetailZheng");
                        QYK附件 file1 = null;
                        /*取附件集合*/
                        foreach (XmlNode chilItem in jlnyjDetailZheng)
                        {
                            XmlElement xeItem = (XmlElement)chilItem;
                            file1 = new QYK附件();
                            /*材料名称*/
                            file1.材料名称 = xeItem.GetAttribute("mc");
                            /*有效期*/
                            file1.有效期 = xeItem.GetAttribute("yxq");
                            // The URL below uses the A5 section Type and this project's YJGuid,
                            // which is read without a null check. An entry with a DetailZheng but
                            // no YJGuid therefore throws and fails the whole person list.
                            file1.文件类型 = xeItem.GetAttribute("Type");
                            if (chilItem.SelectSingleNode("PicItem") != null)
                            {
                                file1.唯一标识 = ((XmlElement)chilItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                            }
                            /*主节点类型*/
                            string mainNodeType = ((XmlElement)RYYJInfo).GetAttribute("Type");
                            /*项目负责人业绩唯一标识*/
                            string client_Guid = yjItem.SelectSingleNode("YJGuid").InnerText;
                            /*获取图片Url*/
                            file1.获取地址 = InitImgURL(mainNodeType, client_Guid, chilItem);
                            RYYJModel.附件.Add(file1);
                        }
                        // The entry's picture is its first attachment with a non-empty URL.
                        if (RYYJModel.附件.Count > 0)
                        {//默认显示有图片的附件文件
                            var file0 = RYYJModel.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                            RYYJModel.获取地址 = file0?.获取地址;
                        }
                        // The entry is editable only when that picture exists.
                        RYYJModel.是否选中.Edit = !string.IsNullOrEmpty(RYYJModel.获取地址); ;
                        /*添加个人业绩节点*/
                        CQL.业绩情况.Add(RYYJModel);
                    }
                    // Personal certificates use the A1 section Type and the person's PMGuid as
                    // client id.
                    XmlNodeList DetailZheng = item.SelectNodes("DetailZheng");
                    QYK附件 file = null;
                    G7BRIRALINCollection<QYK附件> G7filesRY = new G7BRIRALINCollection<QYK附件>();
                    foreach (XmlNode chilItem in DetailZheng)
                    {
                        XmlElement xeItem = (XmlElement)chilItem;
                        file = new QYK附件();
                        /*材料名称*/
                        file.材料名称 = xeItem.GetAttribute("mc");
                        /*有效期*/
                        file.有效期 = xeItem.GetAttribute("yxq");
                        file.文件类型 = xeItem.GetAttribute("Type");
                        if (chilItem.SelectSingleNode("PicItem") != null)
                        {
                            file.唯一标识 = ((XmlElement)chilItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        /*主节点类型*/
                        string mainNodeType = ((XmlElement)XMFZRInfo).GetAttribute("Type");
                        /*项目负责人或经营资质唯一标识*/
                        string client_Guid = CQL.唯一标识;
                        /*获取图片Url*/
                        file.获取地址 = InitImgURL(mainNodeType, client_Guid, chilItem);
                        file.是否选中.Edit = !string.IsNullOrEmpty(file.获取地址);
                        file.文件ID = BRIRALINUtilHelper.InitFileID(chilItem);
                        file.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(chilItem);
                        G7filesRY.Add(file);
                    }
                    // Sorting happens in a staging collection, so 基本证件 receives the ordered list
                    // in one AddRange.
                    CQL.基本证件.AddRange(G7filesRY.OrderBy(x=>x.文件类型).ToList());/*文件 类型 排序*/
                    if (CQL.基本证件.Count > 0)
                    {
                        // The default picture is type A109, then the first certificate with a URL,
                        // and otherwise null.
                        var jlz = CQL.基本证件.FirstOrDefault(p => p.文件类型 == "A109");//注册测煮证
                        if( jlz ==null|| string.IsNullOrEmpty( jlz?.获取地址))
                             jlz = CQL.基本证件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        CQL.获取地址 = jlz?.获取地址;
                    }
                    Items.Add(CQL);
                }

            }
            catch (Exception ex)
            {
                throw new Exception("项目负责人实例化对象失败：" + ex.Message.ToString());
            }
            return Items;
        }
        #endregion
        #region 项目管理人员（3）
        /// <summary>
        /// Reads A3 XMItem nodes into 人员 records. Only id, name and post come from A3. Age, ID
        /// number, education, title and review date are copied from the A1 PMItem with the same
        /// PMGuid, and they stay unset when no such PMItem exists. The XPath lookup follows the
        /// same quote and empty-id rules as the A1 performance query.
        /// </summary>
        private G7BRIRALINCollection<QYK人员> InitBRIRALIN_XMGLRY(XmlNode XMGLRYInfo, XmlNode XMFZRInfo)
        {
            G7BRIRALINCollection<QYK人员> Items = new G7BRIRALINCollection<QYK人员>();
            try
            {
                XmlNodeList XMItem = XMGLRYInfo.SelectNodes("XMItem");
                QYK人员 XMGLRY = null;
                foreach (XmlNode item in XMItem)//项目经理节点列表
                {
                    XMGLRY = new QYK人员();
                    /*唯一标识*/
                    XMGLRY.唯一标识 = item.SelectSingleNode("XMGLPMGuid")?.InnerText;
                    /*姓名*/
                    XMGLRY.姓名 = item.SelectSingleNode("XMGLPMName")?.InnerText;
                    /*职务*/
                    XMGLRY.职务 = item.SelectSingleNode("ZhiWu")?.InnerText;
                    // A3 marks these records, while the A1 parser puts A1 on the same 人员 type.
                    XMGLRY.文件类型 = "A3";
                    var XmlNodeXX = XMFZRInfo.SelectSingleNode($"PMItem[PMGuid='{XMGLRY.唯一标识 }']");
                    if (XmlNodeXX != null)
                    {
                        XMGLRY.年龄 = XmlNodeXX.SelectSingleNode("PMAge")?.InnerText;//从项目负责人节点中获取
                        XMGLRY.身份证号 = XmlNodeXX.SelectSingleNode("PMIDCardNo")?.InnerText;//从项目负责人节点中获取
                        XMGLRY.学历 = XmlNodeXX.SelectSingleNode("XueLi")?.InnerText;//从项目负责人节点中获取
                        XMGLRY.职称 = XmlNodeXX.SelectSingleNode("ZhiCheng")?.InnerText;//从项目负责人节点中获取
                        XMGLRY.审核通过日期 = XmlNodeXX.SelectSingleNode("shdate")?.InnerText;//从项目负责人节点中获取
                    }
                    // Certificates use the A3 section Type with XMGLPMGuid as client id.
                    XmlNodeList DetailZheng = item.SelectNodes("DetailZheng");
                    QYK附件 file = null;
                    G7BRIRALINCollection<QYK附件> G7filesXM = new G7BRIRALINCollection<QYK附件>();
                    foreach (XmlNode chilItem in DetailZheng)
                    {
                        XmlElement xeItem = (XmlElement)chilItem;
                        file = new QYK附件();
                        /*材料名称*/
                        file.材料名称 = xeItem.GetAttribute("mc");
                        /*有效期*/
                        file.有效期 = xeItem.GetAttribute("yxq");
                        file.文件类型 = xeItem.GetAttribute("Type");
                        if (chilItem.SelectSingleNode("PicItem") != null)
                        {
                            file.唯一标识 = ((XmlElement)chilItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        /*主节点类型*/
                        string mainNodeType = ((XmlElement)XMGLRYInfo).GetAttribute("Type");
                        /*项目负责人或经营资质唯一标识*/
                        string client_Guid = XMGLRY.唯一标识;
                        /*获取图片Url*/
                        file.获取地址 = InitImgURL(mainNodeType, client_Guid, chilItem);
                        file.是否选中.Edit = !string.IsNullOrEmpty(file.获取地址);
                        file.文件ID = BRIRALINUtilHelper.InitFileID(chilItem);
                        file.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(chilItem);
                        G7filesXM.Add(file);
                    }
                    XMGLRY.基本证件.AddRange(G7filesXM.OrderBy(x => x.文件类型).ToList());/*文件 类型 排序*/
                    if (XMGLRY.基本证件.Count > 0)
                    {
                        // The default picture prefers type A309, then any certificate with a URL.
                        var xmgl = XMGLRY.基本证件.FirstOrDefault(p => p.文件类型 == "A309");
                        if( xmgl==null || string.IsNullOrEmpty( xmgl?.获取地址))
                            xmgl = XMGLRY.基本证件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        XMGLRY.获取地址 = xmgl?.获取地址;
                    }
                    Items.Add(XMGLRY);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("项目管理人员实例化对象失败：" + ex.Message.ToString());
            }
            return Items;
        }
        #endregion
        #region 近3年经营及财务状况
        /// <summary>
        /// Reads A6 CWItem nodes, one per year, with their attachments. Attachments get a URL, 文件ID
        /// and PicFileIDs but no Edit flag. The year's item is editable only when some attachment
        /// has a URL.
        /// </summary>
        private G7BRIRALINCollection<QYK企业财务状况> InitBRIRALIN_CWZK(XmlNode CWZKInfo)
        {
            G7BRIRALINCollection<QYK企业财务状况> Items = new G7BRIRALINCollection<QYK企业财务状况>();
            try
            {
                XmlNodeList CWItem = CWZKInfo.SelectNodes("CWItem");
                QYK企业财务状况 CWZKModel = null;
                foreach (XmlNode item in CWItem)
                {
                    CWZKModel = new QYK企业财务状况();
                    /*唯一标识*/
                    CWZKModel.唯一标识 = item.SelectSingleNode("CWGuid")?.InnerText;
                    /*年份*/
                    CWZKModel.年份 = item.SelectSingleNode("CWYear")?.InnerText;
                    /*说明*/
                    CWZKModel.说明 = item.SelectSingleNode("BeiZhu")?.InnerText;//备注
                    XmlNodeList DetailZheng = item.SelectNodes("DetailZheng");
                    QYK附件 file = null;
                    foreach (XmlNode chilItem in DetailZheng)
                    {
                        XmlElement xeItem = (XmlElement)chilItem;
                        file = new QYK附件();
                        /*材料名称*/
                        file.材料名称 = xeItem.GetAttribute("mc");
                        /*有效期*/
                        file.有效期 = xeItem.GetAttribute("yxq");
                        file.文件类型 = xeItem.GetAttribute("Type");
                        if (chilItem.SelectSingleNode("PicItem") != null)
                        {
                            file.唯一标识 = ((XmlElement)chilItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        /*主节点类型*/
                        string mainNodeType = ((XmlElement)CWZKInfo).GetAttribute("Type");
                        /*项目负责人或经营资质唯一标识*/
                        string client_Guid = CWZKModel.唯一标识;
                        /*获取图片Url*/
                        file.获取地址 = InitImgURL(mainNodeType, client_Guid, chilItem);
                        file.文件ID = BRIRALINUtilHelper.InitFileID(chilItem);
                        file.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(chilItem);
                        CWZKModel.附件.Add(file);
                    }
                    // The year's picture is its first attachment with a non-empty URL, or null
                    // when none has one.
                    if (CWZKModel.附件.Count > 0)
                    {//默认显示有图片的附件文件
                        var workQA = CWZKModel.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        CWZKModel.获取地址 = workQA?.获取地址;
                    }
                    CWZKModel.是否选中.Edit = !string.IsNullOrEmpty(CWZKModel.获取地址);
                    Items.Add(CWZKModel);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业财务状况实例化对象失败：" + ex.Message.ToString());
            }
            // Sorting runs after the try block, on the finished list. 年份 is compared as a string
            // in descending order, so 2023 comes before 2022 and a null year ends up last; values
            // are ordered by their characters, not by number.
            var new_Cs = new G7BRIRALINCollection<QYK企业财务状况>(Items.OrderByDescending(p=>p.年份));
            return new_Cs;
        }
        #endregion
        #region 2.业绩要求（3）
        /// <summary>
        /// Reads A5 YJItem nodes into company 企业业绩 entries. The same A5 nodes also feed each
        /// person's 业绩情况, so one project can appear in both lists, with URLs built from the same
        /// section Type and YJGuid.
        /// </summary>
        private G7BRIRALINCollection<QYK企业业绩> InitBRIRALIN_YJYQ(XmlNode YJYQInfo)
        {
            G7BRIRALINCollection<QYK企业业绩> G7YJ = new G7BRIRALINCollection<QYK企业业绩>();
            try
            {
                XmlNodeList YJItem = YJYQInfo.SelectNodes("YJItem");
                QYK企业业绩 CYJL = null;
                foreach (XmlNode item in YJItem)
                {
                    // 所属单位 and 发包人名称 both come from JianSheDanWei. 合同金额 and 中标金额及单位 both show
                    // ZhongBiaoPrice(ZhongBiaoPriceDW), while 合同金额及单位 holds the separate
                    // HeTongJinE text.
                    CYJL = new QYK企业业绩();
                    /*唯一标识*/
                    CYJL.唯一标识 = item.SelectSingleNode("YJGuid")?.InnerText;
                    /*项目名称*/
                    CYJL.项目名称 = item.SelectSingleNode("YJName")?.InnerText;
                    /*项目所在地*/
                    CYJL.项目所在地 = item.SelectSingleNode("BiaoDuanAddress")?.InnerText;
                    /*所属单位*/
                    CYJL.所属单位 = item.SelectSingleNode("JianSheDanWei")?.InnerText;
                    /*发包人名称*/
                    CYJL.发包人名称 = item.SelectSingleNode("JianSheDanWei")?.InnerText;
                    /*项目负责人Guid*/
                    CYJL.项目负责人Guid = item.SelectSingleNode("PMGuid")?.InnerText;
                    /*项目负责人*/
                    CYJL.项目负责人 = item.SelectSingleNode("PMName")?.InnerText;
                    /*合同金额*/
                    CYJL.合同金额 = item.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + item.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                    /*合同金额及单位*/
                    CYJL.合同金额及单位 =  item.SelectSingleNode("HeTongJinE")?.InnerText;
                    /*中标价*/
                    CYJL.中标金额及单位= item.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + item.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                    /*中标金额*/
                    CYJL.中标金额 = item.SelectSingleNode("ZhongBiaoPrice")?.InnerText ;
                    /*中标单位*/
                    CYJL.中标单位 = item.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText ;
                    /*竣工日期*/
                    CYJL.竣工日期 = item.SelectSingleNode("JunGongDate")?.InnerText;
                    /*开工日期*/
                    CYJL.开工日期 =  item.SelectSingleNode("KaiGongDate")?.InnerText;
                    // InitBRIRALIN_QTCL puts this same A5 marker on its items.
                    CYJL.文件类型 = "A5";
                    XmlNodeList DetailZheng = item.SelectNodes("DetailZheng");
                    QYK附件 file = null;
                    foreach (XmlNode chilItem in DetailZheng)
                    {
                        XmlElement xeItem = (XmlElement)chilItem;
                        file = new QYK附件();
                        /*材料名称*/
                        file.材料名称 = xeItem.GetAttribute("mc");
                        /*有效期*/
                        file.有效期 = xeItem.GetAttribute("yxq");
                        file.文件类型 = xeItem.GetAttribute("Type");
                        if (chilItem.SelectSingleNode("PicItem") != null)
                        {
                            file.唯一标识 = ((XmlElement)chilItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        /*主节点类型*/
                        string mainNodeType = ((XmlElement)YJYQInfo).GetAttribute("Type");
                        /*项目负责人或经营资质唯一标识*/
                        string client_Guid = CYJL.唯一标识;
                        /*获取图片Url*/
                        file.获取地址 = InitImgURL(mainNodeType, client_Guid, chilItem);
                        file.是否选中.Edit = !string.IsNullOrEmpty(file.获取地址);
                        file.文件ID = BRIRALINUtilHelper.InitFileID(chilItem);
                        file.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(chilItem);
                        CYJL.附件.Add(file);
                    }
                    if (CYJL.附件.Count > 0)
                    {//默认显示合同
                        // The default picture prefers the A502 attachment, then any attachment
                        // with a URL.
                        var file0 = CYJL.附件.FirstOrDefault(p => p.文件类型 == "A502");
                        if( file0 ==null|| string.IsNullOrEmpty(file0?.获取地址))
                             file0 = CYJL.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        CYJL.获取地址 = file0?.获取地址;
                    }
                    G7YJ.Add(CYJL);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业业绩实例化对象失败：" + ex.Message.ToString());
            }
            return G7YJ;
        }
        #endregion
        #region 4.近3年荣誉及企业信誉情况
        /// <summary>
        /// Reads A7 HJItem nodes into 企业信誉 items. HJGuid, shdate, AwardProject and HJName are read
        /// without null checks, so a HJItem missing any of them fails the whole section. Only the
        /// first DetailZheng is used, and its picture fields go directly onto the item.
        /// </summary>
        private G7BRIRALINCollection<QYK企业信誉> InitBRIRALIN_QYXY(XmlNode QYXYInfo)
        {
            G7BRIRALINCollection<QYK企业信誉> RYXX = new G7BRIRALINCollection<QYK企业信誉>();
            try
            {
                XmlNodeList HJItem = QYXYInfo.SelectNodes("HJItem");
                QYK企业信誉 RYQYModel = null;
                foreach (XmlNode item in HJItem)
                {
                    RYQYModel = new QYK企业信誉();
                    /*唯一标识*/
                    RYQYModel.唯一标识 = item.SelectSingleNode("HJGuid").InnerText;
                    /*发生日期*/
                    RYQYModel.发生日期 = item.SelectSingleNode("shdate").InnerText;
                    /*项目名称*/
                    RYQYModel.项目名称 = item.SelectSingleNode("AwardProject").InnerText;
                    /*证书名称*/
                    RYQYModel.证书名称 = item.SelectSingleNode("HJName").InnerText;
                    // SelectSingleNode takes the first DetailZheng only, and any further ones are
                    // ignored.
                    XmlNode DetailZheng = item.SelectSingleNode("DetailZheng");
                    // Without a DetailZheng the item keeps the 获取地址 it was created with, and its
                    // Edit flag follows that value.
                    if (DetailZheng != null)
                    {
                        XmlElement xeItem = (XmlElement)DetailZheng;
                        /*材料名称*/
                        RYQYModel.材料名称 = xeItem.GetAttribute("mc");
                        /*有效期*/
                        RYQYModel.有效期 = xeItem.GetAttribute("yxq");
                        RYQYModel.文件类型 = xeItem.GetAttribute("Type");
                        /*主节点类型*/
                        string mainNodeType = ((XmlElement)QYXYInfo).GetAttribute("Type");
                        /*项目负责人或经营资质唯一标识*/
                        string client_Guid = RYQYModel.唯一标识;
                        /*获取图片Url*/
                        RYQYModel.获取地址 = InitImgURL(mainNodeType, client_Guid, DetailZheng);
                        RYQYModel.文件ID = BRIRALINUtilHelper.InitFileID(DetailZheng);
                        RYQYModel.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(DetailZheng);
                    }
                    RYQYModel.是否选中.Edit = !string.IsNullOrEmpty(RYQYModel.获取地址);
                    RYXX.Add(RYQYModel);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业信誉实例化对象失败：" + ex.Message.ToString());
            }
            return RYXX;
        }
        #endregion
        #region 6.企业诉讼仲裁情况
        /// <summary>
        /// Reads A8 SSItem nodes. SSGuid and BeiZhu are required, and the first DetailZheng
        /// supplies the item's own picture fields, as in InitBRIRALIN_QYXY.
        /// </summary>
        private G7BRIRALINCollection<QYK企业诉讼仲裁> InitBRIRALIN_SSZC(XmlNode SSZCInfo)
        {
            G7BRIRALINCollection<QYK企业诉讼仲裁> G7SSZC = new G7BRIRALINCollection<QYK企业诉讼仲裁>();
            try
            {
                XmlNodeList SSItem = SSZCInfo.SelectNodes("SSItem");
                QYK企业诉讼仲裁 ssmodel = null;
                foreach (XmlNode item in SSItem)
                {
                    ssmodel = new QYK企业诉讼仲裁();
                    /*唯一标识*/
                    ssmodel.唯一标识 = item.SelectSingleNode("SSGuid").InnerText;
                    /*备注*/
                    ssmodel.诉讼仲裁说明 = item.SelectSingleNode("BeiZhu").InnerText;
                    // Later DetailZheng siblings are ignored.
                    XmlNode DetailZheng = item.SelectSingleNode("DetailZheng");
                    if (DetailZheng != null)
                    {
                        XmlElement xeItem = (XmlElement)DetailZheng;
                        /*材料名称*/
                        ssmodel.材料名称 = xeItem.GetAttribute("mc");
                        /*有效期*/
                        ssmodel.有效期 = xeItem.GetAttribute("yxq");
                        ssmodel.文件类型 = xeItem.GetAttribute("Type");
                        /*主节点类型*/
                        string mainNodeType = ((XmlElement)SSZCInfo).GetAttribute("Type");
                        /*项目负责人或经营资质唯一标识*/
                        string client_Guid = ssmodel.唯一标识;
                        /*获取图片Url*/
                        ssmodel.获取地址 = InitImgURL(mainNodeType, client_Guid, DetailZheng);
                        ssmodel.文件ID = BRIRALINUtilHelper.InitFileID(DetailZheng);
                        ssmodel.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(DetailZheng);
                    }
                    // Editable only when the item ended up with a URL.
                    ssmodel.是否选中.Edit = !string.IsNullOrEmpty(ssmodel.获取地址);
                    G7SSZC.Add(ssmodel);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("诉讼仲裁实例化对象失败：" + ex.Message.ToString());
            }
            return G7SSZC;
        }
        #endregion
        #region 10.其他投标用证明材料
        /// <summary>
        /// Reads A12 ZMItem nodes into proof-material items. ZMGuid, ZhengMingName and BeiZhu are
        /// required, and each item gets the company name passed in as 所在单位.
        /// </summary>
        private G7BRIRALINCollection<QYK其他投标用证明材料> InitBRIRALIN_QTCL(XmlNode YJYQInfo, string DanWeiName)
        {
            G7BRIRALINCollection<QYK其他投标用证明材料> G7YJ = new G7BRIRALINCollection<QYK其他投标用证明材料>();
            try
            {
                XmlNodeList YJItem = YJYQInfo.SelectNodes("ZMItem");
                QYK其他投标用证明材料 CYJL = null;
                foreach (XmlNode item in YJItem)
                {
                    CYJL = new QYK其他投标用证明材料();
                    /*唯一标识*/
                    CYJL.唯一标识 = item.SelectSingleNode("ZMGuid").InnerText;
                    /*证明材料名称*/
                    CYJL.材料名称 = item.SelectSingleNode("ZhengMingName").InnerText;
                    /*备注*/
                    CYJL.备注 = item.SelectSingleNode("BeiZhu").InnerText;
                    /*所在单位*/
                    CYJL.所在单位 = DanWeiName;
                    // 文件类型 is A5 here, the same marker the company 企业业绩 items carry.
                    CYJL.文件类型 = "A5";
                    XmlNodeList DetailZheng = item.SelectNodes("DetailZheng");
                    QYK附件 file = null;
                    // Attachment URLs use the A12 section Type and the item's ZMGuid as client id.
                    foreach (XmlNode chilItem in DetailZheng)
                    {
                        XmlElement xeItem = (XmlElement)chilItem;
                        file = new QYK附件();
                        /*材料名称*/
                        file.材料名称 = xeItem.GetAttribute("mc");
                        /*有效期*/
                        file.有效期 = xeItem.GetAttribute("yxq");
                        file.文件类型 = xeItem.GetAttribute("Type");
                        if (chilItem.SelectSingleNode("PicItem") != null)
                        {
                            file.唯一标识 = ((XmlElement)chilItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        /*主节点类型*/
                        string mainNodeType = ((XmlElement)YJYQInfo).GetAttribute("Type");
                        /*项目负责人或经营资质唯一标识*/
                        string client_Guid = CYJL.唯一标识;
                        /*获取图片Url*/
                        file.获取地址 = InitImgURL(mainNodeType, client_Guid, chilItem);
                        file.是否选中.Edit = !string.IsNullOrEmpty(file.获取地址);
                        file.文件ID = BRIRALINUtilHelper.InitFileID(chilItem);
                        file.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(chilItem);
                        CYJL.附件.Add(file);
                    }
                    if (CYJL.附件.Count > 0)
                    {//默认显示第一个
                        // The first attachment with a URL supplies both the item's picture and its
                        // 文件ID. If attachments exist but none has a URL, both become null.
                        var file1 = CYJL.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        CYJL.获取地址 = file1?.获取地址;
                        CYJL.文件ID = file1?.文件ID;
                    }
                    G7YJ.Add(CYJL);
                }
            }
            catch (Exception ex)
            {
                // Failures carry the same message prefix as InitBRIRALIN_YJYQ, so the log text
                // alone does not tell the two sections apart.
                throw new Exception("企业业绩实例化对象失败：" + ex.Message.ToString());
            }
            return G7YJ;
        }
        #endregion
        /// <summary>
        /// Builds an attachment URL for the section parsers. The company id and type come from
        /// DanWeiGuid and Node_DanWeiType, stored while A0 was read; before that both are null and
        /// the URL carries empty values. client_Guid is the owning record's id, mainNodeType goes
        /// into the Type parameter, and the DetailZheng's own Type goes into FileCode.
        /// </summary>
        private string InitImgURL( string mainNodeType, string client_Guid, XmlNode sonItem)
        {
            try
            {
                // An empty DetailZheng, or one without a PicItem, yields "". Callers treat that as
                // "no picture" and make the item's selection non-editable.
                if (sonItem.ChildNodes.Count < 1 || sonItem.SelectSingleNode("PicItem") == null)
                    return "";
                /*企业类别*/
                var DanWeiGuid = this.DanWeiGuid;
                /*客户端Guid*/
                var ClientGuid = client_Guid;
                /*企业类别ID*/
                var DanWeiType = this.Node_DanWeiType;
                /*主节点类型*/
                var MainNodeType = mainNodeType;
                /*子节点类型*/
                var Type = ((XmlElement)sonItem).GetAttribute("Type");
                /*图片ID*/
                var PicGuid = ((XmlElement)sonItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                //图片时间戳，表示当前请求图片服务器先是否在有效范围内
                /*设定时间戳*/
                var mSetTimedd = this._SysDate;
                // _SysDate is read at call time, so changing it partway through a load gives
                // attachments different timestamps and signatures.
                return InitImgURL(this._BRIRALINConfig.ImgViewer_ServerURL, DanWeiGuid, ClientGuid, DanWeiType, MainNodeType, Type, PicGuid, mSetTimedd, _BRIRALINConfig.SN);

            }
            catch (Exception)
            {
                // Rethrows unchanged, and the calling section parser wraps the error with its own
                // message.
                throw;
            }
        }
 
        /// <summary>
        /// Part after ★ in A0's DanWeiGuid. InitQYKQYInfo writes it, and the private InitImgURL
        /// reads it for every attachment URL.
        /// </summary>
        private string Node_DanWeiType { get; set; }
        /// <summary>
        /// Part before ★ in A0's DanWeiGuid. Each InitQYKQYInfo call overwrites it, so one instance
        /// cannot safely load two companies at the same time.
        /// </summary>
        private string DanWeiGuid { get; set; }
    }
}
