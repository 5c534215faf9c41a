/*
 * Builds a QYK企业 enterprise record from an XML document made of Main blocks keyed by a Type
 * attribute, attaches a signed image-view link to each file entry that has a PicItem, and merges
 * two such records. InitQYKQYInfo parses the A0 block first and copies the two ★-separated parts
 * of its DanWeiGuid into instance properties. It then hands the A1, A5, A6, A7, A3, A8, A2, A9,
 * A10 and A12 blocks to private builders, which turn item nodes into records and their DetailZheng
 * children into attachments. Each builder asks InitImgURL for a link per attachment and copies one
 * attachment's link up onto the record. InitImgURL reads DanWeiGuid, Node_DanWeiType and _SysDate
 * from the instance and signs the query through GetValidateCode, so those values must be set
 * before any builder runs. MergeBRIRALINItem walks the sections of two finished records, merging
 * each top-level list and then each nested list of items paired by 唯一标识.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.ZenvaLor
{
    /// <summary>
    /// Construct with a config, assign _SysDate, then call InitQYKQYInfo. The parse writes
    /// DanWeiGuid and Node_DanWeiType on the instance, so two documents parsed at the same time
    /// through one instance can put one document's unit values into the other's links.
    /// </summary>
    public class RegionBRIRALINUtilHelper
    {
        /// <summary>
        /// Sent as the StampTime value in each generated link and covered by its p signature. If it
        /// is still null when links are built, string.Concat treats it as empty and the link
        /// carries StampTime= with nothing after it.
        /// </summary>
        public string _SysDate { get; set; }

        #region 变量声明区
        /// <summary>
        /// Supplies SoftName for the start of each query string, ImgViewer_ServerURL as the link
        /// prefix, and SN as the value mixed into the hashed text. The constructor stores whatever
        /// it is given, so a null config only fails later, when the first link is built.
        /// </summary>
        public TORVIVO.ComnBidderV5.BRIRALINConfig _BRIRALINConfig { get; set; }
        /// <summary>
        /// First ★-separated part of the A0 DanWeiGuid text. InitQYKQYInfo writes it before any
        /// section builder runs, and the three-argument InitImgURL reads it for every section link.
        /// It is publicly settable, so a caller can also set it before building links directly.
        /// </summary>
        public string DanWeiGuid { get; set; }
        /// <summary>
        /// Second ★-separated part of the same DanWeiGuid text, sent as DanWeiType in section
        /// links. It is written and read at the same points as DanWeiGuid.
        /// </summary>
        public string Node_DanWeiType { get; set; }

        #endregion

        #region 构造函数
        /// <summary>
        /// Only keeps the config. DanWeiGuid, Node_DanWeiType and _SysDate stay null until they are
        /// set, so links are complete only after InitQYKQYInfo has parsed A0 and the caller has
        /// assigned _SysDate.
        /// </summary>
        public RegionBRIRALINUtilHelper(ComnBidderV5.BRIRALINConfig briralinConfig)
        {
            this._BRIRALINConfig = briralinConfig;
        }
        #endregion

        #region 单位私有文件获取验证码
        /// <summary>
        /// Produces the p value of a link. The text is wrapped as ** + OrgData + 00 + sn + ##,
        /// hashed by MD5Helper.CreateMD5Hash and lowercased. Any change to the order or spelling of
        /// the pairs in OrgData changes the hash, so the string layout in InitImgURL and this
        /// wrapping must stay in step.
        /// </summary>
        public string GetValidateCode(string OrgData, string sn)
        {
            // Example: OrgData SoftName=S&DanWeiGuid=G with sn K gives
            // **SoftName=S&DanWeiGuid=G00K## before hashing. The literal 00 sits between OrgData
            // and sn with no separator.
            string oragData = "**" + OrgData + "00" + sn + "##";

            // ToString on a string returns the same string. Lowercasing fixes the case of the p
            // value whatever case the helper returns.
            return MD5Helper.CreateMD5Hash(oragData.ToString()).ToLower();
        }
        #endregion 

        #region 获取可访问图片地址URL
        /// <summary>
        /// Builds the full link from eight name=value pairs in a fixed order, the p signature over
        /// exactly those pairs, and the base URL in front. Values are concatenated as given.
        /// Callers pass the Main block Type as type and the DetailZheng Type as fileCode, so Type=
        /// carries a block value such as A5 and FileCode= carries an entry value such as A502.
        /// </summary>
        public string InitImgURL(
            string baseUrl,
            string danWeiGuid,
            string clientGuid,
            string danWeiType,
            string type,
            string fileCode,
            string fileGuid,
            string stampTime,
            string sn)
        {
            // SoftName is the only pair without a leading &, so it has to stay first for the pairs
            // to join into one query string.
            string _SoftName = string.Concat("SoftName=", this._BRIRALINConfig.SoftName);
            string _DanWeiGuid = string.Concat("&DanWeiGuid=", danWeiGuid);
            string _ClientGuid = string.Concat("&ClientGuid=", clientGuid);
            string _DanWeiType = string.Concat("&DanWeiType=", danWeiType);
            string _Type = string.Concat("&Type=", type);
            string _FileCode = string.Concat("&FileCode=", fileCode);
            string _FileGuid = string.Concat("&FileGuid=", fileGuid);
            string _StampTime = string.Concat("&StampTime=", stampTime);

            // The eight pairs joined in this order are both the signed text and the visible query,
            // so reordering them here changes p.
            string _OrgData = string.Concat(_SoftName, _DanWeiGuid, _ClientGuid, _DanWeiType, _Type, _FileCode, _FileGuid, _StampTime);
            string _Validate = GetValidateCode(_OrgData, sn);
            // p is appended after the signed text and is not part of what it signs.
            string _VCode = string.Concat("&p=", _Validate);
            string FileCode = string.Concat(_OrgData, _VCode);
            // Example: baseUrl B, SoftName S, danWeiGuid G, clientGuid C, danWeiType T, type A1,
            // fileCode A101, fileGuid F and stampTime X give B followed by
            // SoftName=S&DanWeiGuid=G&ClientGuid=C&DanWeiType=T&Type=A1&FileCode=A101&FileGuid=F&StampTime=X&p=h,
            // where h is the lowercase hash. No ? or & is inserted after baseUrl; the two strings
            // are placed end to end.
            return string.Concat(baseUrl, FileCode);
        }
        #endregion

        #region 变换字符串的位置
        private string changeString(string OrgData)
        {
            char[] charArr = OrgData.ToArray();
            char[] charN = new char[32];
            charN[0] = charArr[31];
            charN[1] = charArr[30];
            for (int i = 2; i < 30; i++)
            {
                charN[i] = charArr[i];
            }
            charN[30] = charArr[1];
            charN[31] = charArr[0];

            return new String(charN);
        }
        #endregion

        #region 实例化QYK企业
        /// <summary>
        /// 经营资质-不可编辑
        /// </summary>
        /// <returns></returns>
        public QYK企业 InitQYKQYInfo(XmlNode mainNode)
        {
            // Created before the try so that one object collects every section. It is returned
            // only when all sections succeed, because any failure leaves through the wrapped
            // exception below.
            QYK企业 _BRIRALIN = new QYK企业();

            try
            {
                // If there is no Main block with Type A0, main_BasicInfo is null and the next line
                // throws a NullReferenceException outside the inner try blocks, so only the outer
                // catch handles it.
                XmlNode main_BasicInfo = mainNode.SelectSingleNode("Main[@Type='A0']");
                XmlNode danWeiItem = main_BasicInfo.SelectSingleNode("DanWeiItem");


                // The two inner try blocks log the A0 DanWeiItem XML through ToSafeXmlString and
                // rethrow with throw;. The outer catch therefore still receives the original
                // exception, then adds its own log line and wrapper.
                try
                {
                    // 唯一标识 keeps the whole DanWeiGuid text with the ★ included; only the instance
                    // properties below get the split parts. If the DanWeiGuid element is missing,
                    // the ?. chains here and below give null instead of throwing.
                    _BRIRALIN.唯一标识 = (danWeiItem.SelectSingleNode("DanWeiGuid") as XmlElement)?.InnerText;
                    // Example: DanWeiGuid text G1★T1 gives DanWeiGuid G1 and Node_DanWeiType T1.
                    // Every section link built later uses these two values, which is why A0 is
                    // parsed before the builders.
                    this.DanWeiGuid = (danWeiItem.SelectSingleNode("DanWeiGuid") as XmlElement)?.InnerText.Split('★')[0];
                    // Text without a ★ splits into a single element, so index 1 throws
                    // IndexOutOfRangeException. The inner catch logs it, and it surfaces as the
                    // outer 初始化企业信息失败 exception. Parts after the second ★ are ignored.
                    this.Node_DanWeiType = (danWeiItem.SelectSingleNode("DanWeiGuid") as XmlElement)?.InnerText.Split('★')[1];
                    // DanWeiName fills both 企业名称 and 企业库标题. 企业名称 is later passed to the A10 and
                    // A12 builders as their 所在单位.
                    _BRIRALIN.企业名称 = (danWeiItem.SelectSingleNode("DanWeiName") as XmlElement)?.InnerText;

                    _BRIRALIN.企业库标题 = (danWeiItem.SelectSingleNode("DanWeiName") as XmlElement)?.InnerText;
                    _BRIRALIN.统一社会信用代码 = (danWeiItem.SelectSingleNode("UnitOrgNum") as XmlElement)?.InnerText;
                    _BRIRALIN.注册地址 = (danWeiItem.SelectSingleNode("AreaName") as XmlElement)?.InnerText;
                    _BRIRALIN.联系人 = (danWeiItem.SelectSingleNode("LocalLianXiRen") as XmlElement)?.InnerText;
                    _BRIRALIN.联系电话 = (danWeiItem.SelectSingleNode("LocalTel") as XmlElement)?.InnerText;
                    _BRIRALIN.传真 = (danWeiItem.SelectSingleNode("LocalFax") as XmlElement)?.InnerText;
                    _BRIRALIN.网址 = (danWeiItem.SelectSingleNode("WebAddress") as XmlElement)?.InnerText;
                    _BRIRALIN.法定代表人姓名 = (danWeiItem.SelectSingleNode("FaRen") as XmlElement)?.InnerText;
                    _BRIRALIN.法定代表人身份证号 = (danWeiItem.SelectSingleNode("FaRenIDCard") as XmlElement)?.InnerText;
                    _BRIRALIN.法定代表人性别 = (danWeiItem.SelectSingleNode("FaRenSex") as XmlElement)?.InnerText;
                    _BRIRALIN.法定代表人技术职称 = (danWeiItem.SelectSingleNode("FaRenZhiCheng") as XmlElement)?.InnerText;
                    _BRIRALIN.技术负责人姓名 = (danWeiItem.SelectSingleNode("JiShuFuZheRenName") as XmlElement)?.InnerText;
                    _BRIRALIN.技术负责人技术职称 = (danWeiItem.SelectSingleNode("JiShuFuZheRenZhiCheng") as XmlElement)?.InnerText;
                    _BRIRALIN.成立日期 = (danWeiItem.SelectSingleNode("ChenLiTime") as XmlElement)?.InnerText;
                    _BRIRALIN.审核通过日期 = (danWeiItem.SelectSingleNode("shdate") as XmlElement)?.InnerText;
                    // A direct cast of a null node yields null, so these three fields behave like
                    // the as-casts around them when the element is missing. A node of another kind
                    // would make the cast throw instead.
                    _BRIRALIN.Auditstatus = ((XmlElement)danWeiItem.SelectSingleNode("Auditstatus"))?.InnerText;
                    _BRIRALIN.Auditstatus_cn = ((XmlElement)danWeiItem.SelectSingleNode("Auditstatus_cn"))?.InnerText;
                    _BRIRALIN.Currency = ((XmlElement)danWeiItem.SelectSingleNode("Currency"))?.InnerText;

                    _BRIRALIN.资质等级 = (danWeiItem.SelectSingleNode("MainZiZhiDengJi") as XmlElement)?.InnerText;
                    _BRIRALIN.营业执照号码 = (danWeiItem.SelectSingleNode("LicenceNum") as XmlElement)?.InnerText;
                    _BRIRALIN.安全许可证编号 = (danWeiItem.SelectSingleNode("AnQuanXuKeZhenNum") as XmlElement)?.InnerText;
                    _BRIRALIN.基本账户开户银行 = (danWeiItem.SelectSingleNode("BaoZhengJinBank") as XmlElement)?.InnerText;
                    _BRIRALIN.基本账户银行账号 = (danWeiItem.SelectSingleNode("BaoZhengJinAccount") as XmlElement)?.InnerText;
                    _BRIRALIN.注册资本金额 = (danWeiItem.SelectSingleNode("ZhuCeZiBen") as XmlElement)?.InnerText;
                    _BRIRALIN.注册资本单位 = (danWeiItem.SelectSingleNode("ZhuCeZiBenDW") as XmlElement)?.InnerText;
                    _BRIRALIN.经营范围 = (danWeiItem.SelectSingleNode("JinYingFanWei") as XmlElement)?.InnerText;
                    _BRIRALIN.邮政编码 = (danWeiItem.SelectSingleNode("ZipCode") as XmlElement)?.InnerText;

                    ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步成功");
                }
                catch { ServiceManager.LoggerFacade.Error("初始化企业信息：A0基本信息同步失败" + danWeiItem.ToSafeXmlString()); throw; }

                try
                {
                    // Each DetailZheng under the A0 DanWeiItem becomes one 企业资质 entry. With none,
                    // the list stays empty and the record's own 获取地址 is left unset.
                    XmlNodeList detailZhengList = danWeiItem.SelectNodes("DetailZheng");
                    QYK企业资质 _QYK企业资质 = null;
                    G7BRIRALINCollection<QYK企业资质> _DetailZhengList = new G7BRIRALINCollection<QYK企业资质>();
                    foreach (XmlNode detailZheng in detailZhengList)
                    {
                        XmlElement detailZhengEle = detailZheng as XmlElement;

                        _QYK企业资质 = new QYK企业资质();

                        // Entries without a PicItem keep a null 唯一标识 and 获取地址, which makes them
                        // unselected and not editable below.
                        if (detailZheng.SelectSingleNode("PicItem") != null)
                        {
                            _QYK企业资质.唯一标识 = ((XmlElement)detailZheng.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                            // GetURL rereads the unit guid and type from danWeiItem instead of
                            // using the instance properties, and takes the Type from the parent
                            // Main block.
                            _QYK企业资质.获取地址 = this.GetURL(danWeiItem, detailZheng);
                        }

                        ////////////////////////////////////////获取附件信息
                        _QYK企业资质.材料名称 = detailZhengEle.GetAttribute("mc");
                        _QYK企业资质.有效期 = detailZhengEle.GetAttribute("yxq");
                        // Here the selected value itself is assigned, not only Edit: an entry
                        // starts selected exactly when it has a link, and Edit follows the same
                        // test.
                        _QYK企业资质.是否选中 = string.IsNullOrEmpty(_QYK企业资质.获取地址) ? new g7bool(false) : new g7bool(true);
                        _QYK企业资质.是否选中.Edit = !string.IsNullOrEmpty(_QYK企业资质.获取地址);
                        _QYK企业资质.文件ID = BRIRALINUtilHelper.InitFileID(detailZheng);
                        _QYK企业资质.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(detailZheng);
                        _QYK企业资质.文件类型 = detailZhengEle.GetAttribute("Type");

                        _DetailZhengList.Add(_QYK企业资质);
                    }
                    // Entries are sorted by 文件类型 before they are appended. OrderBy is stable, so
                    // entries that share a type keep document order. The pick below works on this
                    // sorted order.
                    _BRIRALIN.企业资质.AddRange(_DetailZhengList.OrderBy(x => x.文件类型).ToList());

                    if (_BRIRALIN.企业资质.Count > 0)
                    {
                        var temp = _BRIRALIN.企业资质.FirstOrDefault(p => p.文件类型 == "A091");
                        // The A091 entry's link is preferred. If there is no A091 entry, or its
                        // link is empty, the first entry in sorted order with any link is used.
                        // Example: A090 (no link), A091 (no link), A092 (link L) gives L; if A091
                        // had link M, the result would be M.
                        if (temp == null || string.IsNullOrEmpty(temp?.获取地址)) temp = _BRIRALIN.企业资质.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        _BRIRALIN.获取地址 = temp?.获取地址;
                    }

                    ServiceManager.LoggerFacade.Error("初始化企业信息：企业资质同步成功");
                }
                catch { ServiceManager.LoggerFacade.Error("初始化企业信息：企业资质同步失败！" + danWeiItem.ToSafeXmlString()); throw; }

                // A1 and A5 are looked up together because the A1 builder also reads A5 to find
                // each person's projects. A1 is read again by the A3 builder.
                XmlNode main_XMFZRInfo = mainNode.SelectSingleNode("Main[@Type='A1']");
                XmlNode main_YJYQInfo = mainNode.SelectSingleNode("Main[@Type='A5']");

                // A builder receives null when its Main block is missing. It then fails on
                // SelectNodes and throws its own wrapped exception, which the outer catch wraps a
                // second time.
                _BRIRALIN.项目负责人 = this.InitBRIRALIN_XMFZR(main_XMFZRInfo, main_YJYQInfo);
                ServiceManager.LoggerFacade.Error("初始化企业信息：A1项目负责人同步成功");

                // The same A5 block feeds both the per-person projects above and the enterprise
                // project list here, so one YJItem can appear in both.
                _BRIRALIN.企业业绩 = this.InitBRIRALIN_YJYQ(main_YJYQInfo);
                ServiceManager.LoggerFacade.Error("初始化企业信息：A3业绩要求同步成功");

                XmlNode main_CWZK = mainNode.SelectSingleNode("Main[@Type='A6']");
                _BRIRALIN.财务状况 = this.InitBRIRALIN_CWZK(main_CWZK);
                ServiceManager.LoggerFacade.Error("初始化企业信息：A6财务状况同步成功");

                XmlNode main_QYXY = mainNode.SelectSingleNode("Main[@Type='A7']");
                _BRIRALIN.企业信誉 = this.InitBRIRALIN_QYXY(main_QYXY);
                ServiceManager.LoggerFacade.Error("初始化企业信息：A7企业信誉同步成功");

                // A3 managers take their age, ID number and education from the matching A1 person,
                // which is why main_XMFZRInfo is passed along.
                XmlNode main_XMGLRY = mainNode.SelectSingleNode("Main[@Type='A3']");
                _BRIRALIN.项目管理人员 = this.InitBRIRALIN_XMGLRY(main_XMGLRY, main_XMFZRInfo);
                ServiceManager.LoggerFacade.Error("初始化企业信息：A3项目管理人员同步成功");

                XmlNode main_SSZC = mainNode.SelectSingleNode("Main[@Type='A8']");
                _BRIRALIN.诉讼仲裁 = this.InitBRIRALIN_SSZC(main_SSZC);
                ServiceManager.LoggerFacade.Error("初始化企业信息：A8诉讼仲裁同步成功");

                XmlNode main_AQSCZ = mainNode.SelectSingleNode("Main[@Type='A2']");
                _BRIRALIN.安全生产考核合格证列表 = this.InitBRIRALIN_AQSCZ(main_AQSCZ);
                ServiceManager.LoggerFacade.Error("初始化企业信息：A9正在施工项目和新承接项目情况");

                XmlNode main_QYZJGC = mainNode.SelectSingleNode("Main[@Type='A9']");
                _BRIRALIN.正在施工项目和新承接项目情况 = this.InitBRIRALIN_QYZJGC(main_QYZJGC);
                ServiceManager.LoggerFacade.Error("初始化企业信息：A9正在施工项目和新承接项目情况");

                // 企业名称 was filled from A0 above. The A10 and A12 builders must stay after the A0
                // block, or they receive a null unit name.
                XmlNode main_QTZS = mainNode.SelectSingleNode("Main[@Type='A10']");
                _BRIRALIN.各类证书列表 = this.InitBRIRALIN_QTCL(main_QTZS, _BRIRALIN.企业名称);
                ServiceManager.LoggerFacade.Error("初始化企业信息：A10各类证书材料同步成功");

                XmlNode main_QTTBYCL = mainNode.SelectSingleNode("Main[@Type='A12']");
                _BRIRALIN.其他投标用证明材料 = this.InitBRIRALIN_QTTBYCL(main_QTTBYCL, _BRIRALIN.企业名称);
                ServiceManager.LoggerFacade.Error("初始化企业信息：A10其他投标用证明材料同步成功");
            }
            catch (Exception ex)
            {
                // Logs message, source, stack trace, target method and inner exception on one
                // line. The exception thrown below carries only the message text, with a prefix
                // added.
                ServiceManager.LoggerFacade.Error(ex.Message + "    " + ex.Source + "    " + ex.StackTrace + "   " + ex.TargetSite + "   " + ex.InnerException);
                // Example: a missing A6 block produces a message of the form
                // 初始化企业信息失败：企业财务状况实例化对象失败： followed by the NullReferenceException message.
                throw new Exception("初始化企业信息失败：" + ex.Message);
            }
            return _BRIRALIN;
        }
        /// <summary>
        /// Builds links for the A0 qualification entries only. It takes the unit guid and type from
        /// the DanWeiItem node passed in and the Main type from that node's parent, then calls the
        /// nine-argument InitImgURL.
        /// </summary>
        private string GetURL(XmlNode DanWeiItem, XmlNode currentNode)
        {
            try
            {
                // DanWeiGuid and ClientGuid are both taken from the first ★ part, so in these
                // links the two parameters carry the same value.
                string _DanWeiGuid = (DanWeiItem.SelectSingleNode("DanWeiGuid") as XmlElement)?.InnerText.Split('★')[0];
                string _ClientGuid = (DanWeiItem.SelectSingleNode("DanWeiGuid") as XmlElement)?.InnerText.Split('★')[0];
                // Index 1 throws on text without a ★. InitQYKQYInfo has already split the same
                // text before calling here, so that case fails earlier.
                string _DanWeiType = (DanWeiItem.SelectSingleNode("DanWeiGuid") as XmlElement)?.InnerText.Split('★')[1];
                // DanWeiItem's parent is the Main[@Type='A0'] block, so Type= in these links
                // carries that block's Type value.
                string _MainNodeType = ((XmlElement)DanWeiItem.ParentNode).GetAttribute("Type");
                string _Type = ((XmlElement)currentNode).GetAttribute("Type");
                // The caller calls this method only after finding a PicItem, so this cast applies
                // to an element that exists.
                string _FileGuid = ((XmlElement)currentNode.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                string _SysRunTime = _SysDate;

                // Argument mapping: _MainNodeType goes to the type parameter, and _Type, the
                // DetailZheng's own Type, goes to fileCode.
                return InitImgURL(_BRIRALINConfig.ImgViewer_ServerURL, _DanWeiGuid, _ClientGuid, _DanWeiType, _MainNodeType, _Type, _FileGuid, _SysRunTime, _BRIRALINConfig.SN);


            }
            catch (Exception ex)
            {
                // Logged here before rethrowing. The exception then passes through the A0
                // qualification catch and the outer catch, so one failure produces several log
                // lines.
                ServiceManager.LoggerFacade.Error(ex.Message + "    " + ex.Source + "    " + ex.StackTrace + "   " + ex.TargetSite + "   " + ex.InnerException);
                throw ex;
            }
        }
        /// <summary>
        /// 企业经营资质
        /// </summary>
        /// <param name="QYJYZZInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业经营资质> InitBRIRALIN_QYJYZZ(XmlNode QYJYZZInfo)
        {
            G7BRIRALINCollection<QYK企业经营资质> _QYJYZZ = new G7BRIRALINCollection<QYK企业经营资质>();
            try
            {
                XmlNodeList ZiZhiItemList = QYJYZZInfo.SelectNodes("ZiZhiItem");
                QYK企业经营资质 _QYJYZZ_Item = null;
                foreach (XmlNode ZiZhiItem in ZiZhiItemList)
                {
                    _QYJYZZ_Item = new QYK企业经营资质();
                    _QYJYZZ_Item.唯一标识 = ZiZhiItem.SelectSingleNode("ZiZhiGuid")?.InnerText;
                    _QYJYZZ_Item.资质证书编号 = ZiZhiItem.SelectSingleNode("ZhengShuNO")?.InnerText;
                    _QYJYZZ_Item.资质证书名称 = ZiZhiItem.SelectSingleNode("ZiZhiName")?.InnerText;
                    _QYJYZZ_Item.资质证书等级 = ZiZhiItem.SelectSingleNode("ZiZhiLevel")?.InnerText;
                    _QYJYZZ_Item.资质证书有效期 = ZiZhiItem.SelectSingleNode("ZhengShuYXQ")?.InnerText;
                    _QYJYZZ_Item.文件类型 = "A17";

                    XmlNodeList DetailZhengList = ZiZhiItem.SelectNodes("DetailZheng");
                    QYK附件 DetailZhengItem = null;
                    //itemName="法定代表人资质证书复印件" type="A171"
                    //itemName="财务负责人资质证书复印件" type="A172"
                    //itemName="技术负责人资质证书复印件" type="A173"
                    foreach (XmlNode DetailZheng in DetailZhengList)
                    {
                        XmlElement detailZhengEle = DetailZheng as XmlElement;

                        DetailZhengItem = new QYK附件();

                        ////////////////////////////////////////获取附件信息
                        DetailZhengItem.材料名称 = detailZhengEle.GetAttribute("mc");
                        DetailZhengItem.有效期 = detailZhengEle.GetAttribute("yxq");
                        DetailZhengItem.文件类型 = detailZhengEle.GetAttribute("Type");

                        if (DetailZheng.SelectSingleNode("PicItem") != null)
                        {
                            DetailZhengItem.唯一标识 = ((XmlElement)DetailZheng.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        string _MainNodeType = ((XmlElement)QYJYZZInfo).GetAttribute("Type");
                        string _ClientGuid = _QYJYZZ_Item.唯一标识;

                        DetailZhengItem.获取地址 = InitImgURL(_MainNodeType, _ClientGuid, DetailZheng);
                        DetailZhengItem.是否选中.Edit = !string.IsNullOrEmpty(DetailZhengItem.获取地址);

                        DetailZhengItem.文件ID = BRIRALINUtilHelper.InitFileID(DetailZheng);
                        DetailZhengItem.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(DetailZheng);

                        _QYJYZZ_Item.附件列表.Add(DetailZhengItem);
                    }

                    if (_QYJYZZ_Item.附件列表.Count > 0)
                    {
                        QYK附件 temp = _QYJYZZ_Item.附件列表.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        _QYJYZZ_Item.获取地址 = temp?.获取地址;
                    }
                    _QYJYZZ.Add(_QYJYZZ_Item);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业经营资质实例化对象失败：" + ex.Message.ToString());
            }

            return _QYJYZZ;
        }
        /// <summary>
        /// 安全生产考核合格证情况
        /// </summary>
        /// <param name="ZJGCInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK安全生产考核合格证> InitBRIRALIN_AQSCZ(XmlNode ZJGCInfo)
        {
            // Reads each SafeZhengItem of the A2 block into a safety-certificate record keyed by
            // RYGuid, with its DetailZheng children kept as attachments in document order without
            // sorting. A null block throws inside the try and comes out as 安全生产考核合格证对象失败： plus the
            // original message.
            G7BRIRALINCollection<QYK安全生产考核合格证> _SafeZhengList = new G7BRIRALINCollection<QYK安全生产考核合格证>();
            try
            {
                XmlNodeList YJItemList = ZJGCInfo.SelectNodes("SafeZhengItem");
                QYK安全生产考核合格证 _SafeZheng = null;
                foreach (XmlNode YJItem in YJItemList)
                {
                    _SafeZheng = new QYK安全生产考核合格证();

                    _SafeZheng.唯一标识 = YJItem.SelectSingleNode("RYGuid")?.InnerText;
                    _SafeZheng.RYName = YJItem.SelectSingleNode("RYName")?.InnerText;
                    _SafeZheng.RYAge = YJItem.SelectSingleNode("RYAge")?.InnerText;
                    _SafeZheng.RYIDCardNo = YJItem.SelectSingleNode("RYIDCardNo")?.InnerText;
                    _SafeZheng.ZhiCheng = YJItem.SelectSingleNode("ZhiCheng")?.InnerText;
                    _SafeZheng.ZhiWu = YJItem.SelectSingleNode("ZhiWu")?.InnerText;
                    _SafeZheng.SafeType = YJItem.SelectSingleNode("SafeType")?.InnerText;
                    _SafeZheng.ZhengShuBianHao = YJItem.SelectSingleNode("ZhengShuBianHao")?.InnerText;
                    _SafeZheng.FaZhengJiGuan = YJItem.SelectSingleNode("FaZhengJiGuan")?.InnerText;
                    _SafeZheng.FaZhengDate = YJItem.SelectSingleNode("FaZhengDate")?.InnerText;
                    _SafeZheng.YouXiaoQi = YJItem.SelectSingleNode("YouXiaoQi")?.InnerText;
                    _SafeZheng.shdate = YJItem.SelectSingleNode("shdate")?.InnerText;
                    _SafeZheng.Auditstatus = YJItem.SelectSingleNode("Auditstatus")?.InnerText;
                    _SafeZheng.Auditstatus_cn = YJItem.SelectSingleNode("Auditstatus_cn")?.InnerText;
                    _SafeZheng.OcrjsonDatas = YJItem.SelectSingleNode("OcrjsonDatas")?.InnerText;

                    // 文件类型 on the record is fixed to the block type. Each attachment keeps its own
                    // DetailZheng Type.
                    _SafeZheng.文件类型 = "A2";

                    XmlNodeList BiaoDuanItemList = YJItem.SelectNodes("DetailZheng");
                    QYK附件 BiaoDuanItem = null;
                    foreach (XmlNode DetailZheng in BiaoDuanItemList)
                    {
                        XmlElement detailZhengEle = DetailZheng as XmlElement;

                        BiaoDuanItem = new QYK附件();

                        ////////////////////////////////////////获取附件信息
                        BiaoDuanItem.材料名称 = detailZhengEle.GetAttribute("mc");
                        BiaoDuanItem.有效期 = detailZhengEle.GetAttribute("yxq");
                        BiaoDuanItem.文件类型 = detailZhengEle.GetAttribute("Type");

                        if (DetailZheng.SelectSingleNode("PicItem") != null)
                        {
                            BiaoDuanItem.唯一标识 = ((XmlElement)DetailZheng.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        // Attachment links use the block's Type as Type= and the record's RYGuid
                        // as ClientGuid. A record without RYGuid sends ClientGuid= with an empty
                        // value, because null concatenates as empty.
                        string _MainNodeType = ((XmlElement)ZJGCInfo).GetAttribute("Type");
                        string _ClientGuid = _SafeZheng.唯一标识;
                        BiaoDuanItem.获取地址 = InitImgURL(_MainNodeType, _ClientGuid, DetailZheng);
                        BiaoDuanItem.是否选中.Edit = !string.IsNullOrEmpty(BiaoDuanItem.获取地址);
                        BiaoDuanItem.文件ID = BRIRALINUtilHelper.InitFileID(DetailZheng);
                        BiaoDuanItem.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(DetailZheng);
                        _SafeZheng.附件.Add(BiaoDuanItem);
                    }
                    // The record's link is the first attachment link in document order. With no
                    // attachments, or none with a link, it stays null.
                    if (_SafeZheng.附件.Count > 0)
                    {
                        var temp = _SafeZheng.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        _SafeZheng.获取地址 = temp?.获取地址;
                    }
                    // Edit on the record is set even when the record has no attachments, so
                    // records without files come out not editable.
                    _SafeZheng.是否选中.Edit = !string.IsNullOrEmpty(_SafeZheng.获取地址);

                    _SafeZhengList.Add(_SafeZheng);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("安全生产考核合格证对象失败：" + ex.Message.ToString());
            }

            return _SafeZhengList;
        }
        /// <summary>
        /// 企业在建情况
        /// </summary>
        /// <param name="ZJGCInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> InitBRIRALIN_QYZJGC(XmlNode ZJGCInfo)
        {
            // Reads each YJItem of the A9 block into a project record keyed by YJGuid. Attachments
            // keep document order, and links use the A9 block Type with the record's YJGuid as
            // ClientGuid.
            G7BRIRALINCollection<QYK正在施工项目和新承接项目情况> _QYZJGCList = new G7BRIRALINCollection<QYK正在施工项目和新承接项目情况>();
            try
            {
                XmlNodeList YJItemList = ZJGCInfo.SelectNodes("YJItem");
                QYK正在施工项目和新承接项目情况 _QYZJGC = null;
                foreach (XmlNode YJItem in YJItemList)
                {
                    _QYZJGC = new QYK正在施工项目和新承接项目情况();

                    _QYZJGC.唯一标识 = YJItem.SelectSingleNode("YJGuid")?.InnerText;
                    _QYZJGC.项目名称 = YJItem.SelectSingleNode("YJName")?.InnerText;
                    _QYZJGC.建设单位 = YJItem.SelectSingleNode("JianSheDanWei")?.InnerText;
                    _QYZJGC.项目负责人Guid = YJItem.SelectSingleNode("PMGuid")?.InnerText;
                    _QYZJGC.项目负责人 = YJItem.SelectSingleNode("PMName")?.InnerText;
                    // Example: ZhongBiaoPrice 120 and ZhongBiaoPriceDW 万元 give 120(万元); the raw
                    // number and unit are also stored separately below. If both elements are
                    // missing, the result is (), since null concatenates as empty.
                    _QYZJGC.中标价 = YJItem.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + YJItem.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                    _QYZJGC.中标价数字 = YJItem.SelectSingleNode("ZhongBiaoPrice")?.InnerText;
                    _QYZJGC.中标价单位 = YJItem.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText;
                    _QYZJGC.ZhongBiaoFeiLv = YJItem.SelectSingleNode("ZhongBiaoFeiLv")?.InnerText;
                    _QYZJGC.中标时间 = YJItem.SelectSingleNode("ZhongBiaoDate")?.InnerText;

                    _QYZJGC.文件类型 = "A9";

                    XmlNodeList BiaoDuanItemList = YJItem.SelectNodes("DetailZheng");
                    QYK附件 BiaoDuanItem = null;
                    foreach (XmlNode DetailZheng in BiaoDuanItemList)
                    {
                        XmlElement detailZhengEle = DetailZheng as XmlElement;

                        BiaoDuanItem = new QYK附件();

                        ////////////////////////////////////////获取附件信息
                        BiaoDuanItem.材料名称 = detailZhengEle.GetAttribute("mc");
                        BiaoDuanItem.有效期 = detailZhengEle.GetAttribute("yxq");
                        BiaoDuanItem.文件类型 = detailZhengEle.GetAttribute("Type");

                        if (DetailZheng.SelectSingleNode("PicItem") != null)
                        {
                            BiaoDuanItem.唯一标识 = ((XmlElement)DetailZheng.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        string _MainNodeType = ((XmlElement)ZJGCInfo).GetAttribute("Type");
                        string _ClientGuid = _QYZJGC.唯一标识;
                        BiaoDuanItem.获取地址 = InitImgURL(_MainNodeType, _ClientGuid, DetailZheng);
                        BiaoDuanItem.是否选中.Edit = !string.IsNullOrEmpty(BiaoDuanItem.获取地址);
                        BiaoDuanItem.文件ID = BRIRALINUtilHelper.InitFileID(DetailZheng);
                        BiaoDuanItem.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(DetailZheng);
                        _QYZJGC.附件.Add(BiaoDuanItem);
                    }
                    if (_QYZJGC.附件.Count > 0)
                    {
                        // The A902 attachment's link is preferred; otherwise the first attachment
                        // in document order that has a link is used. Because these attachments are
                        // not sorted, a linked A901 placed after an unlinked A902 is still chosen.
                        var temp = _QYZJGC.附件.FirstOrDefault(p => p.文件类型 == "A902");
                        if (temp == null || string.IsNullOrEmpty(temp?.获取地址)) temp = _QYZJGC.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        _QYZJGC.获取地址 = temp?.获取地址;

                    }
                    _QYZJGC.是否选中.Edit = !string.IsNullOrEmpty(_QYZJGC.获取地址);

                    _QYZJGCList.Add(_QYZJGC);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("正在施工项目和新承接项目情况实例化对象失败：" + ex.Message.ToString());
            }

            return _QYZJGCList;
        }
        /// <summary>
        /// 企业主要项目负责人情况
        /// </summary>
        /// <param name="XMFZRInfo"></param>
        /// <param name="RYYJInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK人员> InitBRIRALIN_XMFZR(XmlNode XMFZRInfo, XmlNode RYYJInfo)
        {
            // Builds one person per PMItem of the A1 block, then adds the A5 projects whose PMGuid
            // matches that person and the person's own DetailZheng certificates. RYYJInfo is the
            // A5 block; if it is null, SelectNodes throws on the first person and the whole
            // section fails with 项目负责人实例化对象失败：.
            G7BRIRALINCollection<QYK人员> _XMFZRList = new G7BRIRALINCollection<QYK人员>();
            try
            {
                XmlNodeList XMItemList = XMFZRInfo.SelectNodes("PMItem");
                QYK人员 _KeyPerson = null;
                foreach (XmlNode XMItem in XMItemList)
                {
                    _KeyPerson = new QYK人员();
                    ////////////////////////////////////////获取项目负责人基本信息
                    _KeyPerson.唯一标识 = XMItem.SelectSingleNode("PMGuid")?.InnerText;
                    _KeyPerson.姓名 = XMItem.SelectSingleNode("PMName")?.InnerText;
                    _KeyPerson.年龄 = XMItem.SelectSingleNode("PMAge")?.InnerText;
                    _KeyPerson.身份证号 = XMItem.SelectSingleNode("PMIDCardNo")?.InnerText;
                    _KeyPerson.职称 = XMItem.SelectSingleNode("ZhiCheng")?.InnerText;
                    _KeyPerson.职务 = XMItem.SelectSingleNode("ZhiWu")?.InnerText;
                    _KeyPerson.Birthday = XMItem.SelectSingleNode("Birthday")?.InnerText;
                    _KeyPerson.审核通过日期 = XMItem.SelectSingleNode("shdate")?.InnerText;
                    _KeyPerson.Auditstatus = XMItem.SelectSingleNode("Auditstatus")?.InnerText;
                    _KeyPerson.Auditstatus_cn = XMItem.SelectSingleNode("Auditstatus_cn")?.InnerText;
                    _KeyPerson.注册建造师执业资格等级 = XMItem.SelectSingleNode("PMZheng")?.InnerText;
                    _KeyPerson.学历 = XMItem.SelectSingleNode("XueLi")?.InnerText;
                    _KeyPerson.所学专业 = XMItem.SelectSingleNode("StudyZy")?.InnerText;
                    _KeyPerson.文件类型 = "A1";
                    ////////////////////////////////////////获取项目负责人的业绩信息
                    XmlNodeList YJItemList = RYYJInfo.SelectNodes("YJItem[PMGuid='" + _KeyPerson.唯一标识 + "']");
                    QYK人员业绩 _XMFZR_YJ = null;
                    foreach (XmlNode YJItem in YJItemList)
                    {
                        _XMFZR_YJ = new QYK人员业绩();
                        // 承担职务 comes from the person's ZhiWu and not from the project item, so
                        // every project under one person shows the same role.
                        _XMFZR_YJ.承担职务 = XMItem.SelectSingleNode("ZhiWu")?.InnerText;
                        _XMFZR_YJ.唯一标识 = YJItem.SelectSingleNode("YJGuid")?.InnerText;
                        _XMFZR_YJ.项目名称 = YJItem.SelectSingleNode("YJName")?.InnerText;
                        _XMFZR_YJ.项目所在地 = YJItem.SelectSingleNode("BiaoDuanAddress")?.InnerText;
                        _XMFZR_YJ.工程规模 = YJItem.SelectSingleNode("BiaoDuanSize")?.InnerText;
                        _XMFZR_YJ.发包人名称 = YJItem.SelectSingleNode("JianSheDanWei")?.InnerText;
                        _XMFZR_YJ.中标日期 = YJItem.SelectSingleNode("ZhongBiaoDate")?.InnerText;
                        _XMFZR_YJ.开工日期 = YJItem.SelectSingleNode("KaiGongDate")?.InnerText;
                        _XMFZR_YJ.交工日期 = YJItem.SelectSingleNode("JunGongDate")?.InnerText;
                        _XMFZR_YJ.合同金额 = YJItem.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + YJItem.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                        _XMFZR_YJ.合同金额数字 = YJItem.SelectSingleNode("ZhongBiaoPrice")?.InnerText;
                        _XMFZR_YJ.合同金额单位= YJItem.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText;
                        _XMFZR_YJ.中标费率= YJItem.SelectSingleNode("ZhongBiaoFeiLv")?.InnerText;
                        _XMFZR_YJ.审核通过日期 = YJItem.SelectSingleNode("shdate")?.InnerText;

                        XmlNodeList BiaoDuanItemList = YJItem.SelectNodes("DetailZheng");
                        QYK附件 BiaoDuanItem = null;
                        foreach (XmlNode DetailZheng in BiaoDuanItemList)
                        {
                            XmlElement detailZhengEle = DetailZheng as XmlElement;

                            BiaoDuanItem = new QYK附件();

                            ////////////////////////////////////////获取附件信息
                            BiaoDuanItem.材料名称 = detailZhengEle.GetAttribute("mc");
                            BiaoDuanItem.有效期 = detailZhengEle.GetAttribute("yxq");
                            BiaoDuanItem.文件类型 = detailZhengEle.GetAttribute("Type");

                            if (DetailZheng.SelectSingleNode("PicItem") != null)
                            {
                                BiaoDuanItem.唯一标识 = ((XmlElement)DetailZheng.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                            }
                            // These project attachments are linked with the A5 block's Type and
                            // the project's YJGuid, the same values the A5 builder uses for the
                            // same DetailZheng. YJGuid is read below without ?., so a project with
                            // no YJGuid element throws NullReferenceException and fails the whole
                            // A1 section.
                            string _MainNodeType = ((XmlElement)RYYJInfo).GetAttribute("Type");
                            string _ClientGuid = YJItem.SelectSingleNode("YJGuid").InnerText;
                            BiaoDuanItem.获取地址 = InitImgURL(_MainNodeType, _ClientGuid, DetailZheng);

                            _XMFZR_YJ.附件.Add(BiaoDuanItem);
                        }
                        // The project's link is the first attachment link in document order. Edit
                        // on the project then follows whether that link exists.
                        if (_XMFZR_YJ.附件.Count > 0)
                        {
                            var temp = _XMFZR_YJ.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                            _XMFZR_YJ.获取地址 = temp?.获取地址;
                        }
                        _XMFZR_YJ.是否选中.Edit = !string.IsNullOrEmpty(_XMFZR_YJ.获取地址);

                        _KeyPerson.业绩情况.Add(_XMFZR_YJ);

                    }

                    ////////////////////////////////////////获取项目负责人的附件材料
                    XmlNodeList FileItemList = XMItem.SelectNodes("DetailZheng");
                    QYK附件 FileItem = null;
                    G7BRIRALINCollection<QYK附件> _DetailZhengList = new G7BRIRALINCollection<QYK附件>();

                    foreach (XmlNode DetailZheng in FileItemList)
                    {
                        XmlElement detailZhengEle = DetailZheng as XmlElement;

                        FileItem = new QYK附件();

                        ////////////////////////////////////////获取附件信息
                        FileItem.材料名称 = detailZhengEle.GetAttribute("mc");
                        FileItem.有效期 = detailZhengEle.GetAttribute("yxq");
                        FileItem.文件类型 = detailZhengEle.GetAttribute("Type");

                        if (DetailZheng.SelectSingleNode("PicItem") != null)
                        {
                            FileItem.唯一标识 = ((XmlElement)DetailZheng.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        // Certificate links use the A1 block Type and the person's PMGuid as
                        // ClientGuid.
                        string _MainNodeType = ((XmlElement)XMFZRInfo).GetAttribute("Type");
                        string _ClientGuid = _KeyPerson.唯一标识;
                        FileItem.获取地址 = InitImgURL(_MainNodeType, _ClientGuid, DetailZheng);
                        FileItem.是否选中.Edit = !string.IsNullOrEmpty(FileItem.获取地址);
                        FileItem.文件ID = BRIRALINUtilHelper.InitFileID(DetailZheng);
                        FileItem.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(DetailZheng);

                        _DetailZhengList.Add(FileItem);
                    }

                    _KeyPerson.基本证件.AddRange(_DetailZhengList.OrderBy(x => x.文件类型).ToList());

                    // The person's link is the first certificate link in sorted order. Links from
                    // the person's A5 projects are not considered.
                    if (_KeyPerson.基本证件.Count > 0)
                    {
                        var temp = _KeyPerson.基本证件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        _KeyPerson.获取地址 = temp?.获取地址;
                    }

                    _XMFZRList.Add(_KeyPerson);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("项目负责人实例化对象失败：" + ex.Message.ToString());
            }

            return _XMFZRList;
        }
        /// <summary>
        /// 企业主要管理人员
        /// </summary>
        /// <param name="XMGLRYInfo"></param>
        /// <param name="XMFZRInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK人员> InitBRIRALIN_XMGLRY(XmlNode XMGLRYInfo, XmlNode XMFZRInfo)
        {
            // Builds one manager per XMItem of the A3 block. Age, ID number and education are not
            // read from A3 but from the A1 PMItem whose PMGuid equals the manager's XMGLPMGuid. A
            // null XMFZRInfo makes that lookup throw and fails the section with 项目管理人员实例化对象失败：.
            G7BRIRALINCollection<QYK人员> _XMGLLRYList = new G7BRIRALINCollection<QYK人员>();
            try
            {
                XmlNodeList XMItemList = XMGLRYInfo.SelectNodes("XMItem");
                QYK人员 _XMGLRY = null;
                foreach (XmlNode XMItem in XMItemList)
                {
                    _XMGLRY = new QYK人员();
                    ////////////////////////////////////////获取项目管理人基本信息
                    _XMGLRY.唯一标识 = XMItem.SelectSingleNode("XMGLPMGuid")?.InnerText;
                    _XMGLRY.姓名 = XMItem.SelectSingleNode("XMGLPMName")?.InnerText;
                    _XMGLRY.职务 = XMItem.SelectSingleNode("ZhiWu")?.InnerText;
                    _XMGLRY.职称 = XMItem.SelectSingleNode("ZhiCheng")?.InnerText;

                    _XMGLRY.审核通过日期 = XMItem.SelectSingleNode("shdate")?.InnerText;

                    _XMGLRY.文件类型 = "A3";

                    // Example: an XMItem with XMGLPMGuid P7 and an A1 PMItem with PMGuid P7 and
                    // PMAge 45 give 年龄 45. If A1 has no P7, 年龄, 身份证号 and 学历 stay null.
                    XmlNode objZheng = XMFZRInfo.SelectSingleNode("PMItem[PMGuid='" + _XMGLRY.唯一标识 + "']");
                    if (objZheng != null)
                    {
                        _XMGLRY.年龄 = objZheng.SelectSingleNode("PMAge")?.InnerText;
                        _XMGLRY.身份证号 = objZheng.SelectSingleNode("PMIDCardNo")?.InnerText;
                        _XMGLRY.学历 = objZheng.SelectSingleNode("XueLi")?.InnerText;
                    }

                    ////////////////////////////////////////获取项目负责人的附件材料
                    XmlNodeList FileItemList = XMItem.SelectNodes("DetailZheng");
                    QYK附件 FileItem = null;
                    G7BRIRALINCollection<QYK附件> _DetailZhengList = new G7BRIRALINCollection<QYK附件>();
                    foreach (XmlNode DetailZheng in FileItemList)
                    {
                        XmlElement detailZhengEle = DetailZheng as XmlElement;

                        FileItem = new QYK附件();

                        ////////////////////////////////////////获取附件信息
                        FileItem.材料名称 = detailZhengEle.GetAttribute("mc");
                        FileItem.有效期 = detailZhengEle.GetAttribute("yxq");
                        FileItem.文件类型 = detailZhengEle.GetAttribute("Type");

                        if (DetailZheng.SelectSingleNode("PicItem") != null)
                        {
                            FileItem.唯一标识 = ((XmlElement)DetailZheng.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        // Certificate links use the A3 block Type and the manager's XMGLPMGuid as
                        // ClientGuid.
                        string _MainNodeType = ((XmlElement)XMGLRYInfo).GetAttribute("Type");
                        string _ClientGuid = _XMGLRY.唯一标识;
                        FileItem.获取地址 = InitImgURL(_MainNodeType, _ClientGuid, DetailZheng);
                        FileItem.是否选中.Edit = !string.IsNullOrEmpty(FileItem.获取地址);
                        FileItem.文件ID = BRIRALINUtilHelper.InitFileID(DetailZheng);
                        FileItem.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(DetailZheng);

                        _DetailZhengList.Add(FileItem);
                    }
                    // Sorted by 文件类型 with a stable sort, as for the A1 persons, so the pick below
                    // sees certificates in type order.
                    _XMGLRY.基本证件.AddRange(_DetailZhengList.OrderBy(x => x.文件类型).ToList());
                    if (_XMGLRY.基本证件.Count > 0)
                    {
                        // The A309_40847 certificate's link is preferred, then the first linked
                        // certificate in sorted order. With no certificates, the manager's 获取地址
                        // stays null.
                        var temp = _XMGLRY.基本证件.FirstOrDefault(p => p.文件类型 == "A309_40847");
                        if (temp == null || string.IsNullOrEmpty(temp?.获取地址)) temp = _XMGLRY.基本证件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        _XMGLRY.获取地址 = temp?.获取地址;

                    }

                    _XMGLLRYList.Add(_XMGLRY);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("项目管理人员实例化对象失败：" + ex.Message.ToString());
            }

            return _XMGLLRYList;
        }
        /// <summary>
        /// 企业财务状况
        /// </summary>
        /// <param name="CWZKInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业财务状况> InitBRIRALIN_CWZK(XmlNode CWZKInfo)
        {
            // Reads each CWItem of the A6 block into a financial record keyed by CWGuid, with its
            // attachments in document order.
            G7BRIRALINCollection<QYK企业财务状况> _CWZKList = new G7BRIRALINCollection<QYK企业财务状况>();
            try
            {
                XmlNodeList CWItemList = CWZKInfo.SelectNodes("CWItem");
                QYK企业财务状况 _CWZK = null;
                foreach (XmlNode CWItem in CWItemList)
                {
                    _CWZK = new QYK企业财务状况();

                    _CWZK.唯一标识 = CWItem.SelectSingleNode("CWGuid")?.InnerText;
                    _CWZK.年份 = CWItem.SelectSingleNode("CWYear")?.InnerText;
                    _CWZK.说明 = CWItem.SelectSingleNode("BeiZhu")?.InnerText;
                    _CWZK.shdate = CWItem.SelectSingleNode("shdate")?.InnerText;
                    _CWZK.Auditstatus = CWItem.SelectSingleNode("Auditstatus")?.InnerText;
                    _CWZK.Auditstatus_cn = CWItem.SelectSingleNode("Auditstatus_cn")?.InnerText;

                    XmlNodeList BiaoDuanItemList = CWItem.SelectNodes("DetailZheng");
                    QYK附件 _CWZK附件 = null;
                    foreach (XmlNode DetailZheng in BiaoDuanItemList)
                    {
                        XmlElement detailZhengEle = DetailZheng as XmlElement;

                        _CWZK附件 = new QYK附件();

                        ////////////////////////////////////////获取附件信息
                        _CWZK附件.材料名称 = detailZhengEle.GetAttribute("mc");
                        _CWZK附件.有效期 = detailZhengEle.GetAttribute("yxq");
                        _CWZK附件.文件类型 = detailZhengEle.GetAttribute("Type");

                        if (DetailZheng.SelectSingleNode("PicItem") != null)
                        {
                            _CWZK附件.唯一标识 = ((XmlElement)DetailZheng.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        // Links use the A6 block Type and the record's CWGuid as ClientGuid.
                        string _MainNodeType = ((XmlElement)CWZKInfo).GetAttribute("Type");
                        string _ClientGuid = _CWZK.唯一标识;
                        _CWZK附件.获取地址 = InitImgURL(_MainNodeType, _ClientGuid, DetailZheng);
                        _CWZK附件.文件ID = BRIRALINUtilHelper.InitFileID(DetailZheng);
                        _CWZK附件.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(DetailZheng);
                        _CWZK.附件.Add(_CWZK附件);
                    }
                    // The record takes the first attachment link in document order. Edit on the
                    // record then follows whether that link exists.
                    if (_CWZK.附件.Count > 0)
                    {
                        var temp = _CWZK.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        _CWZK.获取地址 = temp?.获取地址;
                    }
                    _CWZK.是否选中.Edit = !string.IsNullOrEmpty(_CWZK.获取地址);
                    _CWZKList.Add(_CWZK);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业财务状况实例化对象失败：" + ex.Message.ToString());
            }

            return _CWZKList;
        }
        /// <summary>
        /// 企业近三年的业绩情况
        /// </summary>
        /// <param name="YJYQInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业业绩> InitBRIRALIN_YJYQ(XmlNode YJYQInfo)
        {
            // Reads each YJItem of the A5 block into an enterprise project record. The A1 builder
            // filters this same block by PMGuid, so a project tied to a person appears both here
            // and under that person.
            G7BRIRALINCollection<QYK企业业绩> _YJYQList = new G7BRIRALINCollection<QYK企业业绩>();
            try
            {
                XmlNodeList YJItemList = YJYQInfo.SelectNodes("YJItem");
                QYK企业业绩 _YJYQ = null;
                foreach (XmlNode YJItem in YJItemList)
                {
                    _YJYQ = new QYK企业业绩();

                    _YJYQ.唯一标识 = YJItem.SelectSingleNode("YJGuid")?.InnerText;
                    _YJYQ.项目名称 = YJItem.SelectSingleNode("YJName")?.InnerText;
                    // JianSheDanWei fills both 所属单位 and 发包人名称.
                    _YJYQ.所属单位 = YJItem.SelectSingleNode("JianSheDanWei")?.InnerText;
                    _YJYQ.发包人名称 = YJItem.SelectSingleNode("JianSheDanWei")?.InnerText;
                    _YJYQ.项目负责人Guid = YJItem.SelectSingleNode("PMGuid")?.InnerText;
                    _YJYQ.项目负责人 = YJItem.SelectSingleNode("PMName")?.InnerText;
                    _YJYQ.中标金额 = YJItem.SelectSingleNode("ZhongBiaoPrice")?.InnerText;
                    _YJYQ.中标单位 = YJItem.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText;
                    // Example: 800 and 万元 give 800(万元), while 中标金额 and 中标单位 above hold the parts.
                    // 合同金额 below comes from the separate HeTongJinE element, not from the bid
                    // price.
                    _YJYQ.中标金额及单位 = YJItem.SelectSingleNode("ZhongBiaoPrice")?.InnerText + "(" + YJItem.SelectSingleNode("ZhongBiaoPriceDW")?.InnerText + ")";
                    _YJYQ.中标费率 = YJItem.SelectSingleNode("ZhongBiaoFeiLv")?.InnerText;
                    _YJYQ.项目所在地 = YJItem.SelectSingleNode("BiaoDuanAddress")?.InnerText;
                    _YJYQ.标段大小 = YJItem.SelectSingleNode("BiaoDuanSize")?.InnerText;
                    _YJYQ.竣工日期 = YJItem.SelectSingleNode("JunGongDate")?.InnerText;
                    _YJYQ.开工日期 = YJItem.SelectSingleNode("KaiGongDate")?.InnerText;
                    _YJYQ.中标日期 = YJItem.SelectSingleNode("ZhongBiaoDate")?.InnerText;
                    _YJYQ.合同金额 = YJItem.SelectSingleNode("HeTongJinE")?.InnerText;

                    _YJYQ.文件类型 = "A5";

                    XmlNodeList BiaoDuanItemList = YJItem.SelectNodes("DetailZheng");
                    QYK附件 _YJYQFJ = null;
                    foreach (XmlNode DetailZheng in BiaoDuanItemList)
                    {
                        XmlElement detailZhengEle = DetailZheng as XmlElement;

                        _YJYQFJ = new QYK附件();

                        ////////////////////////////////////////获取附件信息
                        _YJYQFJ.材料名称 = detailZhengEle.GetAttribute("mc");
                        _YJYQFJ.有效期 = detailZhengEle.GetAttribute("yxq");
                        _YJYQFJ.文件类型 = detailZhengEle.GetAttribute("Type");

                        if (DetailZheng.SelectSingleNode("PicItem") != null)
                        {
                            _YJYQFJ.唯一标识 = ((XmlElement)DetailZheng.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        // Links use the A5 block Type and the project's YJGuid, so they match the
                        // links built for the same attachments under each person.
                        string _MainNodeType = ((XmlElement)YJYQInfo).GetAttribute("Type");
                        string _ClientGuid = _YJYQ.唯一标识;
                        _YJYQFJ.获取地址 = InitImgURL(_MainNodeType, _ClientGuid, DetailZheng);
                        _YJYQFJ.是否选中.Edit = !string.IsNullOrEmpty(_YJYQFJ.获取地址);

                        _YJYQFJ.文件ID = BRIRALINUtilHelper.InitFileID(DetailZheng);
                        _YJYQFJ.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(DetailZheng);
                        _YJYQ.附件.Add(_YJYQFJ);
                    }
                    if (_YJYQ.附件.Count > 0)
                    {
                        // The A502 attachment's link is chosen when it is present and non-empty;
                        // otherwise the first linked attachment in document order. Example: A501
                        // with link L1 and A502 with link L2 give L2; an A502 without a PicItem
                        // gives L1.
                        var temp = _YJYQ.附件.FirstOrDefault(p => p.文件类型 == "A502");
                        if (temp == null || string.IsNullOrEmpty(temp?.获取地址)) temp = _YJYQ.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        _YJYQ.获取地址 = temp?.获取地址;

                    }
                    _YJYQList.Add(_YJYQ);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业业绩实例化对象失败：" + ex.Message.ToString());
            }

            return _YJYQList;
        }
        /// <summary>
        /// 获取企业信誉
        /// </summary>
        /// <param name="QYXYInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业信誉> InitBRIRALIN_QYXY(XmlNode QYXYInfo)
        {
            // Reads each HJItem of the A7 block into a reputation record. Each record carries at
            // most one file, taken from its first DetailZheng, and that file's name, expiry, type,
            // link and ids are stored on the record itself.
            G7BRIRALINCollection<QYK企业信誉> _QYXYList = new G7BRIRALINCollection<QYK企业信誉>();
            try
            {
                XmlNodeList YJItemList = QYXYInfo.SelectNodes("HJItem");
                QYK企业信誉 _QYXY = null;
                foreach (XmlNode YJItem in YJItemList)
                {
                    _QYXY = new QYK企业信誉();

                    _QYXY.唯一标识 = YJItem.SelectSingleNode("HJGuid")?.InnerText;
                    _QYXY.证书名称 = YJItem.SelectSingleNode("HJName")?.InnerText;
                    _QYXY.项目名称 = YJItem.SelectSingleNode("AwardProject")?.InnerText;
                    _QYXY.发生日期 = YJItem.SelectSingleNode("shdate")?.InnerText;
                    _QYXY.Auditstatus = YJItem.SelectSingleNode("Auditstatus")?.InnerText;
                    _QYXY.Auditstatus_cn = YJItem.SelectSingleNode("Auditstatus_cn")?.InnerText;

                    // Only the first DetailZheng is read; any further ones under the same HJItem
                    // are ignored. Without one, the record has no 文件类型 and no link.
                    XmlNode YJItemFile = YJItem.SelectSingleNode("DetailZheng");
                    if (YJItemFile != null)
                    {
                        XmlElement detailZhengEle = YJItemFile as XmlElement;
                        _QYXY.材料名称 = detailZhengEle.GetAttribute("mc");
                        _QYXY.有效期 = detailZhengEle.GetAttribute("yxq");
                        _QYXY.文件类型 = detailZhengEle.GetAttribute("Type");

                        // Links use the A7 block Type and the record's HJGuid as ClientGuid.
                        string _MainNodeType = ((XmlElement)QYXYInfo).GetAttribute("Type");
                        string _ClientGuid = _QYXY.唯一标识;
                        _QYXY.获取地址 = InitImgURL(_MainNodeType, _ClientGuid, YJItemFile);
                        _QYXY.文件ID = BRIRALINUtilHelper.InitFileID(YJItemFile);
                        _QYXY.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(YJItemFile);
                    }
                    // A DetailZheng without a PicItem gets an empty link from InitImgURL, so that
                    // record is not editable, the same as a record with no DetailZheng.
                    _QYXY.是否选中.Edit = !string.IsNullOrEmpty(_QYXY.获取地址);
                    _QYXYList.Add(_QYXY);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("企业信誉实例化对象失败：" + ex.Message.ToString());
            }

            return _QYXYList;
        }
        /// <summary>
        /// 获取企业诉讼仲裁
        /// </summary>
        /// <param name="SSZCInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK企业诉讼仲裁> InitBRIRALIN_SSZC(XmlNode SSZCInfo)
        {
            // Reads each SSItem of the A8 block the same way as the A7 builder: at most one file
            // per record, taken from the first DetailZheng and stored on the record, with SSGuid
            // as ClientGuid in its link.
            G7BRIRALINCollection<QYK企业诉讼仲裁> _SSZCList = new G7BRIRALINCollection<QYK企业诉讼仲裁>();
            try
            {
                XmlNodeList YJItemList = SSZCInfo.SelectNodes("SSItem");
                QYK企业诉讼仲裁 _SSZC = null;
                foreach (XmlNode YJItem in YJItemList)
                {
                    _SSZC = new QYK企业诉讼仲裁();

                    _SSZC.唯一标识 = YJItem.SelectSingleNode("SSGuid")?.InnerText;
                    _SSZC.诉讼仲裁说明 = YJItem.SelectSingleNode("BeiZhu")?.InnerText;

                    XmlNode YJItemFile = YJItem.SelectSingleNode("DetailZheng");
                    if (YJItemFile != null)
                    {
                        XmlElement detailZhengEle = YJItemFile as XmlElement;
                        _SSZC.材料名称 = detailZhengEle.GetAttribute("mc");
                        _SSZC.有效期 = detailZhengEle.GetAttribute("yxq");
                        _SSZC.文件类型 = detailZhengEle.GetAttribute("Type");

                        string _MainNodeType = ((XmlElement)SSZCInfo).GetAttribute("Type");
                        string _ClientGuid = _SSZC.唯一标识;
                        _SSZC.获取地址 = InitImgURL(_MainNodeType, _ClientGuid, YJItemFile);
                        _SSZC.文件ID = BRIRALINUtilHelper.InitFileID(YJItemFile);
                        _SSZC.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(YJItemFile);
                    }
                    _SSZC.是否选中.Edit = !string.IsNullOrEmpty(_SSZC.获取地址);
                    _SSZCList.Add(_SSZC);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("诉讼仲裁实例化对象失败：" + ex.Message.ToString());
            }

            return _SSZCList;
        }
        /// <summary>
        /// 获取企业各类证书
        /// </summary>
        /// <param name="YJYQInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK各类证书> InitBRIRALIN_QTCL(XmlNode YJYQInfo, string DanWeiName)
        {
            // Reads each ZhengItem of the block passed in, which is A10 when called from
            // InitQYKQYInfo, into a certificate record whose 所在单位 is the DanWeiName argument.
            // Attachments keep document order, and links use the block Type with ZhengGuid as
            // ClientGuid.
            G7BRIRALINCollection<QYK各类证书> _YJYQList = new G7BRIRALINCollection<QYK各类证书>();
            try
            {
                XmlNodeList YJItemList = YJYQInfo.SelectNodes("ZhengItem");
                QYK各类证书 _QiTa = null;
                foreach (XmlNode YJItem in YJItemList)
                {
                    _QiTa = new QYK各类证书();
                    _QiTa.唯一标识 = YJItem.SelectSingleNode("ZhengGuid")?.InnerText;
                    _QiTa.证书名称 = YJItem.SelectSingleNode("ZhengShuName")?.InnerText;
                    _QiTa.审核通过时间 = YJItem.SelectSingleNode("shdate")?.InnerText;
                    _QiTa.所在单位 = DanWeiName;
                    _QiTa.文件类型 = "A10";
                    XmlNodeList BiaoDuanItemList = YJItem.SelectNodes("DetailZheng");
                    QYK附件 DetailZhengItem = null;
                    foreach (XmlNode DetailZheng in BiaoDuanItemList)
                    {
                        XmlElement detailZhengEle = DetailZheng as XmlElement;

                        DetailZhengItem = new QYK附件();

                        ////////////////////////////////////////获取附件信息
                        DetailZhengItem.材料名称 = detailZhengEle.GetAttribute("mc");
                        DetailZhengItem.有效期 = detailZhengEle.GetAttribute("yxq");
                        DetailZhengItem.文件类型 = detailZhengEle.GetAttribute("Type");

                        if (DetailZheng.SelectSingleNode("PicItem") != null)
                        {
                            DetailZhengItem.唯一标识 = ((XmlElement)DetailZheng.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        string _MainNodeType = ((XmlElement)YJYQInfo).GetAttribute("Type");
                        string _ClientGuid = _QiTa.唯一标识;
                        DetailZhengItem.获取地址 = InitImgURL(_MainNodeType, _ClientGuid, DetailZheng);
                        DetailZhengItem.是否选中.Edit = !string.IsNullOrEmpty(DetailZhengItem.获取地址);
                        DetailZhengItem.文件ID = BRIRALINUtilHelper.InitFileID(DetailZheng);
                        DetailZhengItem.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(DetailZheng);
                        _QiTa.附件.Add(DetailZhengItem);
                    }
                    // Both the link and 文件ID are copied from the first attachment that has a link.
                    // If no attachment has a link, both stay null, even when some attachment has a
                    // 文件ID.
                    if (_QiTa.附件.Count > 0)
                    {
                        var temp = _QiTa.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        _QiTa.获取地址 = temp?.获取地址;
                        _QiTa.文件ID = temp?.文件ID;
                    }
                    _YJYQList.Add(_QiTa);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("各类证书实例化对象失败：" + ex.Message.ToString());
            }

            return _YJYQList;
        }
        /// <summary>
        /// 获取企业其他用途的证明材料
        /// </summary>
        /// <param name="YJYQInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK其他投标用证明材料> InitBRIRALIN_QTTBYCL(XmlNode YJYQInfo, string DanWeiName)
        {
            // Reads each ZMItem of the block passed in, which is A12 when called from
            // InitQYKQYInfo, into a supporting-material record. It handles attachments the same
            // way as the A10 builder, with ZMGuid as ClientGuid in its links.
            G7BRIRALINCollection<QYK其他投标用证明材料> _YJYQList = new G7BRIRALINCollection<QYK其他投标用证明材料>();
            try
            {
                XmlNodeList YJItemList = YJYQInfo.SelectNodes("ZMItem");
                QYK其他投标用证明材料 _QiTa = null;
                foreach (XmlNode YJItem in YJItemList)
                {
                    _QiTa = new QYK其他投标用证明材料();
                    _QiTa.唯一标识 = YJItem.SelectSingleNode("ZMGuid")?.InnerText;
                    // 材料名称 on the record comes from ZhengMingName, while each attachment's 材料名称
                    // comes from its mc attribute.
                    _QiTa.材料名称 = YJItem.SelectSingleNode("ZhengMingName")?.InnerText;
                    _QiTa.备注 = YJItem.SelectSingleNode("BeiZhu")?.InnerText;
                    _QiTa.所在单位 = DanWeiName;
                    _QiTa.文件类型 = "A12";
                    XmlNodeList BiaoDuanItemList = YJItem.SelectNodes("DetailZheng");
                    QYK附件 DetailZhengItem = null;
                    foreach (XmlNode DetailZheng in BiaoDuanItemList)
                    {
                        XmlElement detailZhengEle = DetailZheng as XmlElement;

                        DetailZhengItem = new QYK附件();

                        ////////////////////////////////////////获取附件信息
                        DetailZhengItem.材料名称 = detailZhengEle.GetAttribute("mc");
                        DetailZhengItem.有效期 = detailZhengEle.GetAttribute("yxq");
                        DetailZhengItem.文件类型 = detailZhengEle.GetAttribute("Type");

                        if (DetailZheng.SelectSingleNode("PicItem") != null)
                        {
                            DetailZhengItem.唯一标识 = ((XmlElement)DetailZheng.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        string _MainNodeType = ((XmlElement)YJYQInfo).GetAttribute("Type");
                        string _ClientGuid = _QiTa.唯一标识;
                        DetailZhengItem.获取地址 = InitImgURL(_MainNodeType, _ClientGuid, DetailZheng);
                        DetailZhengItem.是否选中.Edit = !string.IsNullOrEmpty(DetailZhengItem.获取地址);
                        DetailZhengItem.文件ID = BRIRALINUtilHelper.InitFileID(DetailZheng);
                        DetailZhengItem.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(DetailZheng);
                        _QiTa.附件.Add(DetailZhengItem);
                    }
                    // As in A10, 文件ID follows the chosen linked attachment and not simply the
                    // first attachment.
                    if (_QiTa.附件.Count > 0)
                    {
                        var temp = _QiTa.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        _QiTa.获取地址 = temp?.获取地址;
                        _QiTa.文件ID = temp?.文件ID;
                    }
                    _YJYQList.Add(_QiTa);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("其他投标用证明材料实例化对象失败：" + ex.Message.ToString());
            }

            return _YJYQList;
        }
        /// <summary>
        /// 获取授权委托人
        /// </summary>
        /// <param name="YJYQInfo"></param>
        /// <returns></returns>
        private G7BRIRALINCollection<QYK授权委托人> InitBRIRALIN_SQWTR(XmlNode YJYQInfo, string DanWeiName)
        {
            if (YJYQInfo == null) return null;
            G7BRIRALINCollection<QYK授权委托人> _YJYQList = new G7BRIRALINCollection<QYK授权委托人>();
            try
            {
                XmlNodeList YJItemList = YJYQInfo.SelectNodes("WTItem");
                QYK授权委托人 _QiTa = null;
                foreach (XmlNode YJItem in YJItemList)
                {
                    _QiTa = new QYK授权委托人();
                    _QiTa.唯一标识 = YJItem.SelectSingleNode("WTGuid")?.InnerText;
                    _QiTa.姓名 = YJItem.SelectSingleNode("WTName")?.InnerText;
                    _QiTa.身份证号 = YJItem.SelectSingleNode("WTIDCardNo")?.InnerText;
                    _QiTa.所在单位 = DanWeiName;
                    _QiTa.文件类型 = "A13";

                    XmlNodeList BiaoDuanItemList = YJItem.SelectNodes("DetailZheng");
                    QYK附件 DetailZhengItem = null;
                    G7BRIRALINCollection<QYK附件> _DetailZhengList = new G7BRIRALINCollection<QYK附件>();

                    foreach (XmlNode DetailZheng in BiaoDuanItemList)
                    {
                        XmlElement detailZhengEle = DetailZheng as XmlElement;

                        DetailZhengItem = new QYK附件();

                        ////////////////////////////////////////获取附件信息
                        DetailZhengItem.材料名称 = detailZhengEle.GetAttribute("mc");
                        DetailZhengItem.有效期 = detailZhengEle.GetAttribute("yxq");
                        DetailZhengItem.文件类型 = detailZhengEle.GetAttribute("Type");

                        if (DetailZheng.SelectSingleNode("PicItem") != null)
                        {
                            DetailZhengItem.唯一标识 = ((XmlElement)DetailZheng.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
                        }
                        string _MainNodeType = ((XmlElement)YJYQInfo).GetAttribute("Type");
                        string _ClientGuid = _QiTa.唯一标识;
                        DetailZhengItem.获取地址 = InitImgURL(_MainNodeType, _ClientGuid, DetailZheng);

                        DetailZhengItem.是否选中.Edit = !string.IsNullOrEmpty(DetailZhengItem.获取地址);
                        DetailZhengItem.文件ID = BRIRALINUtilHelper.InitFileID(DetailZheng);
                        DetailZhengItem.PicFileIDs = BRIRALINUtilHelper.InitFileIDs(DetailZheng);
                        _DetailZhengList.Add(DetailZhengItem);
                    }

                    _QiTa.附件.AddRange(_DetailZhengList.OrderBy(x => x.文件类型).ToList());
                    if (_QiTa.附件.Count > 0)
                    {
                        var temp = _QiTa.附件.FirstOrDefault(p => p.文件类型 == "A142");
                        if (temp == null || string.IsNullOrEmpty(temp?.获取地址)) temp = _QiTa.附件.FirstOrDefault(p => !string.IsNullOrEmpty(p.获取地址));
                        _QiTa.获取地址 = temp?.获取地址;
                        _QiTa.文件ID = temp?.文件ID;
                    }
                    _YJYQList.Add(_QiTa);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("授权委托人实例化对象失败：" + ex.Message.ToString());
            }

            return _YJYQList;
        }
        /// <summary>
        /// 截取出图片地址（下载功能）
        /// </summary>
        /// <param name="mainNodeType">节点类型</param>
        /// <param name="client_Guid">Guid</param>
        /// <param name="sonItem">详细信息项</param>
        /// <returns></returns>
        private string InitImgURL(string mainNodeType, string client_Guid, XmlNode sonItem)
        {
            // An empty DetailZheng, or one without a PicItem, has no file, so it returns "" instead
            // of a link. Callers use IsNullOrEmpty on this result to decide selection and editability.
            if (sonItem.ChildNodes.Count < 1 || sonItem.SelectSingleNode("PicItem") == null)
            {
                return "";
            }
            // Section links take the unit guid and type from the instance, which InitQYKQYInfo
            // sets from A0. If this runs before those are set, DanWeiGuid= and DanWeiType= go out
            // empty.
            string _DanWeiGuid = this.DanWeiGuid;
            string _ClientGuid = client_Guid;
            string _DanWeiType = this.Node_DanWeiType;
            string _MainNodeType = mainNodeType;
            // The DetailZheng's own Type goes to the fileCode parameter, and the Main block Type
            // goes to type.
            string _Type = ((XmlElement)sonItem).GetAttribute("Type");
            string _FileGuid = ((XmlElement)sonItem.SelectSingleNode("PicItem")).GetAttribute("FileGuid");
            string _SysRunTime = _SysDate;

            return InitImgURL(_BRIRALINConfig.ImgViewer_ServerURL, _DanWeiGuid, _ClientGuid, _DanWeiType, _MainNodeType,
                                  _Type, _FileGuid, _SysRunTime, _BRIRALINConfig.SN);
        }
        #endregion

        #region 资质证书-可编辑
        /// <summary>
        /// 合并新的资质证书到本地企业库
        /// </summary>
        /// <param name="sourceBRIRALIN"></param> 
        /// <param name="destBRIRALIN"></param> 
        /// <returns></returns>
        public QYK企业 MergeBRIRALINItem(QYK企业 sourceBRIRALIN, QYK企业 destBRIRALIN)
        {
            // Each section is first merged at the top level by an extension call on the source
            // list, given the destination list. Source items are then paired with destination
            // items by 唯一标识 and their nested lists merged. The first six sections use
            // MergeBRIRALIN_SelectedItem at the top level and the remaining six use
            // MergeBRIRALIN_SelectedItem_FJ; every nested merge uses the _FJ call.
            sourceBRIRALIN.企业资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业资质);

            sourceBRIRALIN.项目负责人.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目负责人);
            // The pairing loop runs after the top-level merge, so it iterates the source list as
            // that call left it. FirstOrDefault takes the first destination item with the same
            // 唯一标识; if two destination items share an id, the later one is never paired.
            foreach (var sorceItem in sourceBRIRALIN.项目负责人)
            {
                var _TarBRIRALIN = destBRIRALIN.项目负责人.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                // A source item with no counterpart in destBRIRALIN keeps its nested lists as they
                // were.
                if (_TarBRIRALIN == null) continue;
                sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(_TarBRIRALIN.基本证件);
                // A person has two nested lists, certificates and projects, and both are merged
                // against the paired destination person.
                sorceItem.业绩情况.MergeBRIRALIN_SelectedItem_FJ(_TarBRIRALIN.业绩情况);
            }

            sourceBRIRALIN.项目管理人员.MergeBRIRALIN_SelectedItem(destBRIRALIN.项目管理人员);
            foreach (var sorceItem in sourceBRIRALIN.项目管理人员)
            {
                var _TarBRIRALIN = destBRIRALIN.项目管理人员.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (_TarBRIRALIN == null) continue;
                sorceItem.基本证件.MergeBRIRALIN_SelectedItem_FJ(_TarBRIRALIN.基本证件);
            }

            sourceBRIRALIN.企业经营资质.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业经营资质);
            foreach (var sorceItem in sourceBRIRALIN.企业经营资质)
            {
                var _TarBRIRALIN = destBRIRALIN.企业经营资质.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (_TarBRIRALIN == null) continue;
                sorceItem.附件列表.MergeBRIRALIN_SelectedItem_FJ(_TarBRIRALIN.附件列表);
            }

            sourceBRIRALIN.正在施工项目和新承接项目情况.MergeBRIRALIN_SelectedItem(destBRIRALIN.正在施工项目和新承接项目情况);
            foreach (var sorceItem in sourceBRIRALIN.正在施工项目和新承接项目情况)
            {
                var _TarBRIRALIN = destBRIRALIN.正在施工项目和新承接项目情况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (_TarBRIRALIN == null) continue;
                sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(_TarBRIRALIN.附件);
            }

            sourceBRIRALIN.企业业绩.MergeBRIRALIN_SelectedItem(destBRIRALIN.企业业绩);
            foreach (var sorceItem in sourceBRIRALIN.企业业绩)
            {
                var _TarBRIRALIN = destBRIRALIN.企业业绩.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (_TarBRIRALIN == null) continue;
                sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(_TarBRIRALIN.附件);
            }

            // 财务状况, 各类证书列表, 安全生产考核合格证列表 and 授权委托人列表 pair their nested 附件 lists. 企业信誉 and 诉讼仲裁 keep
            // their file on the record itself and have no pairing loop.
            sourceBRIRALIN.财务状况.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.财务状况);
            foreach (var sorceItem in sourceBRIRALIN.财务状况)
            {
                var _TarBRIRALIN = destBRIRALIN.财务状况.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (_TarBRIRALIN == null) continue;
                sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(_TarBRIRALIN.附件);
            }

            sourceBRIRALIN.企业信誉.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.企业信誉);
            sourceBRIRALIN.诉讼仲裁.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.诉讼仲裁);

            sourceBRIRALIN.各类证书列表.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.各类证书列表);
            foreach (var sorceItem in sourceBRIRALIN.各类证书列表)
            {
                var _TarBRIRALIN = destBRIRALIN.各类证书列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (_TarBRIRALIN == null) continue;
                sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(_TarBRIRALIN.附件);
            }

            sourceBRIRALIN.安全生产考核合格证列表.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.安全生产考核合格证列表);
            foreach (var sorceItem in sourceBRIRALIN.安全生产考核合格证列表)
            {
                var _TarBRIRALIN = destBRIRALIN.安全生产考核合格证列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (_TarBRIRALIN == null) continue;
                sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(_TarBRIRALIN.附件);
            }

            // Every section list on both records is dereferenced without a null check, so a record
            // whose section list is null makes the merge throw at that section.
            sourceBRIRALIN.授权委托人列表.MergeBRIRALIN_SelectedItem_FJ(destBRIRALIN.授权委托人列表);
            foreach (var sorceItem in sourceBRIRALIN.授权委托人列表)
            {
                var _TarBRIRALIN = destBRIRALIN.授权委托人列表.FirstOrDefault(p => p.唯一标识 == sorceItem.唯一标识);
                if (_TarBRIRALIN == null) continue;
                sorceItem.附件.MergeBRIRALIN_SelectedItem_FJ(_TarBRIRALIN.附件);
            }

            // The result is destBRIRALIN, not sourceBRIRALIN. Both objects may have been changed by the
            // merge calls above.
            return destBRIRALIN;
        }

        #endregion 
    }
}
