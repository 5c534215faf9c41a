/*
 * Builds the data behind bid-file generation. Tender identifiers are read live from
 * DataModel<DModel>.Current, machine and certificate identity comes from GIssuance, and check
 * values are derived with SHA-1 or MD5. Four of the hash properties prepend CreateData, which is
 * EndBiaoShuDate as captured when the instance was created, so they stay consistent with one
 * another until EndBiaoShuDate is reassigned. Values the caller sets, such as Ehash,
 * TBFileDigitalSignal and DigitalEnvelope, must be assigned before the properties that join or
 * hash them are read. The 投标单位 getter rebuilds its result on every read: it loads each company's
 * XML from the solution work directory and copies the selected certificate entries, their detail
 * records and their scan file references into a three-level list.
 */
using TORVIVO.Bidder.RenroNor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using TORVIVO.ComnBidderV5;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5.DorsaTra.Template
{
    /// <summary>
    /// Holds no state of its own for tender data: the name, section and party properties forward to
    /// DataModel&lt;DModel&gt;.Current on every read, so they follow whatever model is current at
    /// that moment rather than the one present when this object was created.
    /// </summary>
    class DataInterfaceModel : DataInterfaceModelBase
    {
        /// <summary>
        /// 投标单位名称
        /// </summary>
        public string 投标单位名称
        {
            get
            {
                // Read on every access, not cached; UnitName and the bidder-name part of
                // CheckNo_CAINFO both go through this getter, so all of them change together when
                // the current model changes.
                return  DataModel<DModel>.Current.投标人;
            }
        }
        /// <summary>
        /// 标段编号
        /// </summary>
        public string 标段编号  => DataModel<DModel>.Current.标段编号;
        /// <summary>
        /// 标段名称
        /// </summary>
        public string 标段名称 => DataModel<DModel>.Current.标段名称;
        /// <summary>
        /// 项目名称
        /// </summary>
        public string 项目名称 => DataModel<DModel>.Current.项目名称;
        /// <summary>
        /// 招标人名称
        /// </summary>
        public string 招标人名称 => DataModel<DModel>.Current.招标人;
        /// <summary>
        /// 招标代理名称
        /// </summary>
        public string 招标代理名称 => DataModel<DModel>.Current.招标代理;

        /// <summary>
        /// 开标一览表
        /// </summary>
        public List<TBInfo> 开标一览表 {get;set;}=new List<TBInfo>();
        /// <summary>
        /// TB.XML数据标识检查号
        /// </summary>
        public string CheckNo_TBXML { get; set; }
        string DiskId
        {
            get
            {
                // Stays empty when the hardware list has no entries, which leaves an empty middle
                // segment in MachineKey, for example "mac@@cpu@board".
                string diskid = "";
                // DiskID() is queried twice, once for the count and once for the value, so each
                // read of DiskId goes back to the hardware service rather than using a stored
                // list.
                if (GIssuance.Hardware.DiskID().Count > 0)
                {
                    // Only the first reported disk is used; any further entries have no effect on
                    // MachineKey or MachineKeyHash.
                    diskid = GIssuance.Hardware.DiskID()[0].ToString();
                }
                return diskid;
            }
        }
        #region 投标文件信息
        /// <summary>
        /// 工程标识//投标文件生成GUID
        /// </summary>
        public string CreateGuid => DataModel<DModel>.Current.工程标识;
        /// <summary>
        /// 投标文件生成日期 与招标书时间保持一致
        /// datetime
        /// </summary>
        public string CreatBiaoShuDate=>DataModel<DModel>.Current.创建时间;
        /// <summary>
        /// 结尾时间//标书结尾时间
        /// </summary>
        public string EndBiaoShuDate { get; set; }=DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

        /// <summary>
        /// 投标文件列表
        /// </summary>
        public ObservableCollection<TBFile> 投标文件列表 { get; set; } = new ObservableCollection<TBFile>();

        #region 投标文件生成_检查号
        /// <summary>
        /// 投标文件生成_检查号
        /// </summary>
        public string JiaoYanNumber
        {
            // CreateData is EndBiaoShuDate, which is set to local time in the yyyy-MM-ddTHH:mm:ss
            // format when the object is constructed, so this check number changes whenever
            // EndBiaoShuDate is reassigned and whenever DogNum changes.
            get
            {
                // Joins the two values with no separator before hashing: a serial "ABC" and a time
                // "2000-01-01T08:00:00" hash the single string "ABC2000-01-01T08:00:00", so a
                // maintainer must keep both parts and their order identical wherever this number
                // is recomputed for comparison.
                return MD5Helper.GetMD5FromString(DogNum + CreateData);
            }
        }
        #endregion

        #region 注册码
        public string DogNum
        {
            // 加密狗换为CA证书

            get {
                // Queried from the security service on every read, so two reads can differ if the
                // certificate source changes between them.
                var dogNum = GIssuance.Security.Service.GetCASerial();
                // When no CA serial is available the machine fingerprint stands in, so
                // JiaoYanNumber can still be produced on a machine without a certificate, but it
                // then depends on the MAC, disk, CPU and board values instead.
                if (dogNum.IsNullOrEmpty())
                    dogNum = MachineKey;
                
                // The result is either the CA serial or the four-part MachineKey; callers cannot
                // tell from the string alone which one was used.
                return dogNum; }
        }
        #endregion
        #region 签名证书序列号
        /// <summary>
        /// 签名证书序列号
        /// </summary>
        public string CertSN
        {
            // Comes from a different call than UserIdentifier, which reads GetSignCertSN from the
            // service; the two are separate properties and are not compared here.
            get {return GIssuance.Security.签名证书序列号; }
        }
        #endregion
        /// <summary>
        /// 技术标页数
        /// </summary>
        public int TechPageCount { get; set; }
        ///<summary>
        /// 文件生成时间 datetime
        /// </summary>
        public string CreateData => EndBiaoShuDate;

        /// <summary>
        /// 机器码
        /// </summary>
        public string MachineKey => MAC地址 + "@" + DiskId + "@" + CPU功能编码 + "@" + 主板硬件编码;
        /// <summary>
        /// 机器码 sha-1 hash
        /// </summary>
        public string MachineKeyHash => GetSha1Hash(CreateData+ MachineKey);
        /// <summary>
        /// 采标系统版本号 
        /// </summary>
        public string Version => "3.0";
        /// <summary>
        /// 算法说明hash
        /// </summary>
        public string VersionHash => GetSha1Hash(CreateData+Version);
        /// <summary>
        /// 投标文件必须加密，否则上传失败
        /// </summary>
        public string OrgHash { get;  set; }
        /// <summary>
        /// 投标文件Hash值 必须加密，否则上传失败
        /// </summary>
        public string Ehash { get;  set; }
        /// <summary>
        /// This fixed name is the last segment of the CheckNo_CAINFO plaintext, so changing it
        /// changes every check number computed afterwards.
        /// </summary>
        public string SoftName => "示例软件";//" Gslfile提供方的系统名称
        /// <summary>
        /// 检查号
        /// </summary>
        public string CheckNo_CAINFO
        {
          // Computed fresh on each read from the current values, so reading it before Ehash and
          // TBFileDigitalSignal are assigned yields a different check number than reading it
          // after.
          get 
            {
                // Six values are joined with "_" in a fixed order; C# string concatenation treats
                // null as empty, so an unset Ehash with signature "S" and section number "B01"
                // gives "_S_B01_…" rather than failing.
                string plainText = Ehash + "_" + TBFileDigitalSignal + "_" + 标段编号 + "_" + 标段名称 + "_" + 投标单位名称 + "_" + SoftName;

                // The check number comes from the Epoint security extension using the plaintext
                // above and the key string passed here; both must match what the receiving side
                // uses for the same inputs.
                return GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("YOUR_CHECKNO_KEY", plainText);
            }
        }
        /// <summary>
        /// //Stirng
        /// </summary>
        public string FileType =>"0";

        /// <summary>
        /// 电子对象
        /// </summary>
        public List<TBExInfo> 投标扩展信息表 { get; set; } =new List<TBExInfo>();
        /// <summary>
        /// 生成软件版本
        /// </summary>
        public string SoftVersion =>工具版本;
        /// <summary>
        /// 生成软件版本Hah
        /// </summary>
        public string SoftVersionHash => GetSha1Hash(CreateData + FileType + SoftVersion);
        #endregion

        #region 投标单位

        public ObservableCollection<TBNetFileInfo> 投标单位
        {
            // Each read reloads every company XML from disk and returns a new collection, so edits
            // made to a returned item are not seen on the next read; callers needing the same list
            // twice should keep the first result.
            get
            {
                // Filled in company order and returned once every company has been processed; any
                // XML load or lookup error stops the whole getter, and no partial list is
                // returned.
                ObservableCollection<TBNetFileInfo> tbunit = new ObservableCollection<TBNetFileInfo>();

                // Each company in G7BRIRALIN.企业 produces exactly one TBNetFileInfo, in the same order,
                // even when none of its selections match anything in its XML.
                foreach (var comp in G7BRIRALIN.企业)
                {

                    // A new document is created per company, so nodes from one company's file can
                    // never match selections of another.
                    XmlDocument xmldoc = new XmlDocument();
                    // The path is WorkDir\企业库\<QY_XML>; the file must exist and be well-formed
                    // XML, otherwise Load throws and the getter fails for all companies.
                    xmldoc.Load(System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", comp.QY_XML));
                    // The header carries the company's own identifier and name; the certificate
                    // records of all the sections below are appended to its ListTBNetFileBTs.
                    TBNetFileInfo itembasic = new TBNetFileInfo()
                    {
                        DWGuid = comp.唯一标识,
                        DWName = comp.企业名称
                    };


               


                    // XH numbers records within one section, XHN numbers detail records within one
                    // record, and XHM numbers scan files within one detail record; each is reset
                    // before the level it numbers.
                    int XH = 0;
                    int XHN = 0;
                    int XHM = 0;
                    //企业财务状况
                    XH = 0;
                    // For every selected financial entry, the A6 section is scanned for items with
                    // the same guid. Each match becomes one record, so duplicate guids in the XML
                    // or in the selection produce duplicate records.
                    foreach (var cwzk in comp.财务状况.Selection)
                    {
                        // The A6 Main node must be present in the company XML; if it is absent,
                        // the cast result is null and the SelectNodes call on the next line
                        // throws.
                        XmlElement singleitemes = (XmlElement)xmldoc.SelectSingleNode("ZhengType/Main[@Type='A6']");
                        var 确定证件 = singleitemes.SelectNodes("CWItem");
                        foreach (XmlElement detailitem in 确定证件)
                        {
                            // Matching compares the CWGuid child's text with the selection's
                            // identifier exactly; an item without a CWGuid child makes InnerText
                            // throw.
                            if (detailitem.SelectSingleNode("CWGuid").InnerText != cwzk.唯一标识)
                            {
                                continue;

                            }
                            var detailitemtemp = new TBNetFileBT();
                            // XH is not reset per selected entry, so two selected entries with one
                            // match each get Xh 0 and 1 within this section.
                            detailitemtemp.Xh = XH++;
                            detailitemtemp.ZLMC = singleitemes.GetAttribute("mc");
                            detailitemtemp.ZLLX = singleitemes.GetAttribute("Type");
                            // For this section the record name is the year text, while ZLMC and
                            // ZLLX come from the section node's mc and Type attributes.
                            detailitemtemp.Name =  detailitem.SelectSingleNode("CWYear").InnerText;
                            detailitemtemp.NameGuid = detailitem.SelectSingleNode("CWGuid").InnerText;

                            // Restarting at 0 here means detail numbering is local to each record:
                            // record 0 and record 1 both have details numbered from 0.
                            XHN = 0;
                            foreach (XmlElement detail in detailitem.SelectNodes("DetailZheng"))
                            {

                                // A detail is skipped only when an attachment with the same 材料名称
                                // exists and is unchecked. If no attachment matches, the
                                // null-conditional gives null, null == false is false, and the
                                // detail is kept. For example, with attachments {X: unchecked} and
                                // details X, Y, only Y is added and it gets Xh 0.
                                if (cwzk.附件.FirstOrDefault(p => p.材料名称 == detail.GetAttribute("mc"))?.是否选中 == false) continue;
                                detailitemtemp.ListTBNetFileMXs.Add(new TBNetFileMX());
                                detailitemtemp.ListTBNetFileMXs.Last().Xh = XHN++;

                                detailitemtemp.ListTBNetFileMXs.Last().ZLMC = detail.GetAttribute("mc");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLLX = detail.GetAttribute("Type");
                                // When yxq is missing, empty or whitespace, GetAttribute returns
                                // an empty or blank string and the fixed default date string is
                                // stored instead; otherwise the attribute is stored untrimmed.
                                detailitemtemp.ListTBNetFileMXs.Last().ZLYXQ = string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? "2990-01-01T00:00:00": detail.GetAttribute("yxq");

                                // Scan files are numbered from 0 within each detail, in document
                                // order of the PicItem nodes.
                                XHM = 0;
                                foreach (XmlElement picitem in detail.SelectNodes("PicItem"))
                                {

                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX());
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().Xh = XHM++;
                                    // GetAttribute returns an empty string for a missing
                                    // attribute, so a PicItem without FileID or FileGuid still
                                    // yields an entry, with empty values.
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileID = picitem.GetAttribute("FileID");
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileGuid = picitem.GetAttribute("FileGuid");
                                }
                            }
                            // The record is added even when every detail was filtered out, leaving
                            // it with an empty ListTBNetFileMXs.
                            itembasic.ListTBNetFileBTs.Add(detailitemtemp);

                        }
                    }
                    // Resetting here makes each section number its records from 0, so Xh values
                    // repeat across sections in the same company and are unique only within a
                    // section.
                    XH = 0;
                    //正在施工项目负责人项目负责人
                    foreach (var enterpmss in comp.项目负责人.Selection)
                    {
                        // Same pattern as A6, but for the A1 section: items are PMItem matched on
                        // PMGuid, and the record name is PMName.
                        XmlElement singleitemes = (XmlElement)xmldoc.SelectSingleNode("ZhengType/Main[@Type='A1']");
                        var 确定证件 = singleitemes.SelectNodes("PMItem");
                        foreach (XmlElement detailitem in 确定证件)
                        {
                            if (detailitem.SelectSingleNode("PMGuid").InnerText != enterpmss.唯一标识)
                            {
                                continue;

                            }
                            var detailitemtemp = new TBNetFileBT();
                            detailitemtemp.Xh = XH++;
                            detailitemtemp.ZLMC = singleitemes.GetAttribute("mc");
                            detailitemtemp.ZLLX = singleitemes.GetAttribute("Type");
                            detailitemtemp.Name =detailitem.SelectSingleNode("PMName").InnerText;
                            detailitemtemp.NameGuid = detailitem.SelectSingleNode("PMGuid").InnerText;
                            XHN = 0;
                            foreach (XmlElement detail in detailitem.SelectNodes("DetailZheng"))
                            {

                                // The filter checks the selected person's 基本证件 list, not a
                                // company-wide list; the same missing-entry rule applies, so
                                // details without a matching attachment are kept.
                                if (enterpmss.基本证件.FirstOrDefault(p => p.材料名称 == detail.GetAttribute("mc"))?.是否选中 == false) continue;
                                detailitemtemp.ListTBNetFileMXs.Add(new TBNetFileMX());
                                detailitemtemp.ListTBNetFileMXs.Last().Xh = XHN++;

                                detailitemtemp.ListTBNetFileMXs.Last().ZLMC = detail.GetAttribute("mc");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLLX = detail.GetAttribute("Type");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLYXQ = string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? "2990-01-01T00:00:00" : detail.GetAttribute("yxq");


                                XHM = 0;
                                foreach (XmlElement picitem in detail.SelectNodes("PicItem"))
                                {

                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX());
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().Xh = XHM++;
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileID = picitem.GetAttribute("FileID");
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileGuid = picitem.GetAttribute("FileGuid");
                                }
                            }
                            itembasic.ListTBNetFileBTs.Add(detailitemtemp);

                        }
                    }
                    XH = 0;
                    //企业诉讼仲裁
                    foreach (var search in comp.诉讼仲裁.Selection)
                    {
                        // A8 items are matched on SSGuid; unlike A6 and A1, no attachment filter
                        // is applied below, so every DetailZheng under a matched item is copied.
                        XmlElement singleitemes = (XmlElement)xmldoc.SelectSingleNode("ZhengType/Main[@Type='A8']");
                        var 确定证件 = singleitemes.SelectNodes("SSItem");
                        foreach (XmlElement detailitem in 确定证件)
                        {
                            if (detailitem.SelectSingleNode("SSGuid").InnerText != search.唯一标识)
                            {
                                continue;

                            }
                            var detailitemtemp = new TBNetFileBT();
                            detailitemtemp.Xh = XH++;
                            detailitemtemp.ZLMC = singleitemes.GetAttribute("mc");
                            detailitemtemp.ZLLX = singleitemes.GetAttribute("Type");
                            // The record name for this section is the BeiZhu child's text, which
                            // must exist for the matched item.
                            detailitemtemp.Name = detailitem.SelectSingleNode("BeiZhu").InnerText;
                            detailitemtemp.NameGuid = detailitem.SelectSingleNode("SSGuid").InnerText;

                            XHN = 0;
                            foreach (XmlElement detail in detailitem.SelectNodes("DetailZheng"))
                            {
                                detailitemtemp.ListTBNetFileMXs.Add(new TBNetFileMX());
                                detailitemtemp.ListTBNetFileMXs.Last().Xh = XHN++;

                                detailitemtemp.ListTBNetFileMXs.Last().ZLMC = detail.GetAttribute("mc");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLLX = detail.GetAttribute("Type");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLYXQ = string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? "2990-01-01T00:00:00" : detail.GetAttribute("yxq");

                                XHM = 0;
                                foreach (XmlElement picitem in detail.SelectNodes("PicItem"))
                                {

                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX());
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().Xh = XHM++;
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileID = picitem.GetAttribute("FileID");
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileGuid = picitem.GetAttribute("FileGuid");
                                }
                            }
                            itembasic.ListTBNetFileBTs.Add(detailitemtemp);

                        }
                    }
                    //企业资质
                    XH = 0;
                    {
                        // This section is not driven by a selection list: it runs once per company
                        // and matches DanWeiItem nodes against the company's own identifier, so
                        // zero, one or several records can result.
                        XmlElement singleitemes = (XmlElement)xmldoc.SelectSingleNode("ZhengType/Main[@Type='A0']");
                        var 确定证件 = singleitemes.SelectNodes("DanWeiItem");
                        foreach (XmlElement detailitem in 确定证件)
                        {
                            // Only items whose DanWeiGuid equals comp.唯一标识 are taken; items
                            // belonging to other units in the same file are skipped.
                            if (detailitem.SelectSingleNode("DanWeiGuid").InnerText != comp.唯一标识)
                            {
                                continue;

                            }
                            var detailitemtemp = new TBNetFileBT();
                            detailitemtemp.Xh = XH++;
                            detailitemtemp.ZLMC = singleitemes.GetAttribute("mc");
                            detailitemtemp.ZLLX = singleitemes.GetAttribute("Type");
                            detailitemtemp.Name = detailitem.SelectSingleNode("DanWeiName").InnerText;
                            detailitemtemp.NameGuid = detailitem.SelectSingleNode("DanWeiGuid").InnerText;
                            XHN = 0;
                            foreach (XmlElement detail in detailitem.SelectNodes("DetailZheng"))
                            {

                                // Details are filtered against comp.企业资质 with the same rule as
                                // above: only an existing, unchecked entry with the same 材料名称
                                // removes a detail.
                                if (comp.企业资质.FirstOrDefault(p => p.材料名称 == detail.GetAttribute("mc"))?.是否选中 == false) continue;
                                detailitemtemp.ListTBNetFileMXs.Add(new TBNetFileMX());
                                detailitemtemp.ListTBNetFileMXs.Last().Xh = XHN++;

                                detailitemtemp.ListTBNetFileMXs.Last().ZLMC = detail.GetAttribute("mc");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLLX = detail.GetAttribute("Type");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLYXQ = string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? "2990-01-01T00:00:00" : detail.GetAttribute("yxq");
                                XHM = 0;
                                foreach (XmlElement picitem in detail.SelectNodes("PicItem"))
                                {

                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX());
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().Xh = XHM++;
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileID = picitem.GetAttribute("FileID");
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileGuid = picitem.GetAttribute("FileGuid");
                                }
                            }
                            itembasic.ListTBNetFileBTs.Add(detailitemtemp);

                        }
                    }
                    XH = 0;
                    //企业信豫评价
                    foreach (var hj in comp.企业信誉.Selection)
                    {

                        // A7 items are matched on HJGuid, and all their details are copied without
                        // filtering.
                        XmlElement singleitemes = (XmlElement)xmldoc.SelectSingleNode("ZhengType/Main[@Type='A7']");
                        var 确定证件 = singleitemes.SelectNodes("HJItem");
                        foreach (XmlElement detailitem in 确定证件)
                        {
                            if (detailitem.SelectSingleNode("HJGuid").InnerText != hj.唯一标识)
                            {
                                continue;

                            }
                            var detailitemtemp = new TBNetFileBT();
                            detailitemtemp.Xh = XH++;
                            // Here ZLMC comes from the item's HJName rather than the section's mc
                            // attribute, and Name is set to a single space, not an empty string.
                            detailitemtemp.ZLMC = detailitem.SelectSingleNode("HJName").InnerText;
                            detailitemtemp.ZLLX = singleitemes.GetAttribute("Type");
                            detailitemtemp.Name = " ";
                            detailitemtemp.NameGuid = detailitem.SelectSingleNode("HJGuid").InnerText;

                            XHN = 0;
                            foreach (XmlElement detail in detailitem.SelectNodes("DetailZheng"))
                            {
                                detailitemtemp.ListTBNetFileMXs.Add(new TBNetFileMX());
                                detailitemtemp.ListTBNetFileMXs.Last().Xh = XHN++;

                                detailitemtemp.ListTBNetFileMXs.Last().ZLMC = detail.GetAttribute("mc");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLLX = detail.GetAttribute("Type");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLYXQ = string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? "2990-01-01T00:00:00" : detail.GetAttribute("yxq");
                                XHM = 0;
                                foreach (XmlElement picitem in detail.SelectNodes("PicItem"))
                                {

                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX());
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().Xh = XHM++;
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileID = picitem.GetAttribute("FileID");
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileGuid = picitem.GetAttribute("FileGuid");
                                }
                            }
                            itembasic.ListTBNetFileBTs.Add(detailitemtemp);

                        }
                    }
                    XH = 0;

                    //项目管理
                    foreach (var xmman in comp.项目管理人员.Selection)
                    {
                        // A3 items are matched on XMGLPMGuid, and the record name is XMGLPMName.
                        XmlElement singleitemes = (XmlElement)xmldoc.SelectSingleNode("ZhengType/Main[@Type='A3']");
                        var 确定证件 = singleitemes.SelectNodes("XMItem");
                        foreach (XmlElement detailitem in 确定证件)
                        {
                            if (detailitem.SelectSingleNode("XMGLPMGuid").InnerText != xmman.唯一标识)
                            {
                                continue;

                            }
                            var detailitemtemp = new TBNetFileBT();
                            detailitemtemp.Xh = XH++;
                            detailitemtemp.ZLMC = singleitemes.GetAttribute("mc");
                            detailitemtemp.ZLLX = singleitemes.GetAttribute("Type");
                            detailitemtemp.Name = detailitem.SelectSingleNode("XMGLPMName").InnerText;
                            detailitemtemp.NameGuid = detailitem.SelectSingleNode("XMGLPMGuid").InnerText;

                            XHN = 0;
                            foreach (XmlElement detail in detailitem.SelectNodes("DetailZheng"))
                            {

                                // Filtered against the selected person's 基本证件 list with the same
                                // keep-when-absent rule as A1.
                                if (xmman.基本证件.FirstOrDefault(p=>p.材料名称==detail.GetAttribute("mc"))?.是否选中==false) continue;
                                detailitemtemp.ListTBNetFileMXs.Add(new TBNetFileMX());
                                detailitemtemp.ListTBNetFileMXs.Last().Xh = XHN++;

                                detailitemtemp.ListTBNetFileMXs.Last().ZLMC = detail.GetAttribute("mc");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLLX = detail.GetAttribute("Type");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLYXQ = string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? "2990-01-01T00:00:00" : detail.GetAttribute("yxq");
                                XHM = 0;
                                foreach (XmlElement picitem in detail.SelectNodes("PicItem"))
                                {

                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX());
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().Xh = XHM++;
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileID = picitem.GetAttribute("FileID");
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileGuid = picitem.GetAttribute("FileGuid");
                                }
                            }
                            itembasic.ListTBNetFileBTs.Add(detailitemtemp);

                        }
                    }
                    //企业业绩a5
                    XH = 0;
                    foreach (var enterprise in comp.企业业绩.Selection)
                    {
                        // A5 items are YJItem nodes matched on YJGuid; all details are copied
                        // without filtering.
                        XmlElement singleitemes = (XmlElement)xmldoc.SelectSingleNode("ZhengType/Main[@Type='A5']");
                        var 确定证件 = singleitemes.SelectNodes("YJItem");
                        foreach (XmlElement detailitem in 确定证件)
                        {
                            if (detailitem.SelectSingleNode("YJGuid").InnerText != enterprise.唯一标识)
                            {
                                continue;

                            }
                            var detailitemtemp = new TBNetFileBT();
                            detailitemtemp.Xh = XH++;
                            detailitemtemp.ZLMC = singleitemes.GetAttribute("mc");
                            // The section Type gets the literal suffix "★0" appended, so a Type of
                            // "A5" is stored as "A5★0"; no other section in this getter appends
                            // it.
                            detailitemtemp.ZLLX = singleitemes.GetAttribute("Type")+"★0";
                            detailitemtemp.Name = detailitem.SelectSingleNode("YJName").InnerText;
                            detailitemtemp.NameGuid = detailitem.SelectSingleNode("YJGuid").InnerText;


                            XHN = 0;
                            foreach (XmlElement detail in detailitem.SelectNodes("DetailZheng"))
                            {

                                detailitemtemp.ListTBNetFileMXs.Add(new TBNetFileMX());
                                detailitemtemp.ListTBNetFileMXs.Last().Xh = XHN++;

                                detailitemtemp.ListTBNetFileMXs.Last().ZLMC = detail.GetAttribute("mc");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLLX = detail.GetAttribute("Type");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLYXQ = string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? "2990-01-01T00:00:00" : detail.GetAttribute("yxq");
                                XHM = 0;
                                foreach (XmlElement picitem in detail.SelectNodes("PicItem"))
                                {

                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX());
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().Xh = XHM++;
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileID = picitem.GetAttribute("FileID");
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileGuid = picitem.GetAttribute("FileGuid");
                                }
                            }
                            itembasic.ListTBNetFileBTs.Add(detailitemtemp);

                        }
                    }
                    //正在施工项目情况 a9
                    XH = 0;
                    foreach (var enterzzsg in comp.正在施工项目和新承接项目情况.Selection)
                    {
                        XmlElement singleitemes = (XmlElement)xmldoc.SelectSingleNode("ZhengType/Main[@Type='A9']");
                        // A9 uses the same YJItem/YJGuid node names as A5 but reads them under its
                        // own Main node, so a guid present in both sections is matched separately
                        // for each.
                        var 确定证件 = singleitemes.SelectNodes("YJItem");
                        foreach (XmlElement detailitem in 确定证件)
                        {
                            if (detailitem.SelectSingleNode("YJGuid").InnerText != enterzzsg.唯一标识)
                            {
                                continue;

                            }
                            var detailitemtemp = new TBNetFileBT();
                            detailitemtemp.Xh = XH++;
                            detailitemtemp.ZLMC = singleitemes.GetAttribute("mc");
                            detailitemtemp.ZLLX = singleitemes.GetAttribute("Type");
                            detailitemtemp.Name = detailitem.SelectSingleNode("YJName").InnerText;
                            detailitemtemp.NameGuid = detailitem.SelectSingleNode("YJGuid").InnerText;


                            XHN = 0;
                            foreach (XmlElement detail in detailitem.SelectNodes("DetailZheng"))
                            {

                                detailitemtemp.ListTBNetFileMXs.Add(new TBNetFileMX());
                                detailitemtemp.ListTBNetFileMXs.Last().Xh = XHN++;

                                detailitemtemp.ListTBNetFileMXs.Last().ZLMC = detail.GetAttribute("mc");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLLX = detail.GetAttribute("Type");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLYXQ = string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? "2990-01-01T00:00:00" : detail.GetAttribute("yxq");
                                XHM = 0;
                                foreach (XmlElement picitem in detail.SelectNodes("PicItem"))
                                {

                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX());
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().Xh = XHM++;
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileID = picitem.GetAttribute("FileID");
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileGuid = picitem.GetAttribute("FileGuid");
                                }
                            }
                            itembasic.ListTBNetFileBTs.Add(detailitemtemp);

                        }
                    }

                    //企业经营范围
                    XH = 0;
                    foreach (var jyfm in comp.企业经营资质.Selection)
                    {

                        // A17 items are ZiZhiItem nodes matched on ZiZhiGuid, and all details are
                        // copied.
                        XmlElement singleitemes = (XmlElement)xmldoc.SelectSingleNode("ZhengType/Main[@Type='A17']");
                        var 确定证件 = singleitemes.SelectNodes("ZiZhiItem");
                        foreach (XmlElement detailitem in 确定证件)
                        {
                            if (detailitem.SelectSingleNode("ZiZhiGuid").InnerText != jyfm.唯一标识)
                            {
                                continue;

                            }
                            var detailitemtemp = new TBNetFileBT();
                            detailitemtemp.Xh = XH++;
                            // Both ZLMC and Name take the ZiZhiName text, so the two fields are
                            // identical for records of this section.
                            detailitemtemp.ZLMC = detailitem.SelectSingleNode("ZiZhiName").InnerText;
                            detailitemtemp.ZLLX = singleitemes.GetAttribute("Type");
                            detailitemtemp.Name = detailitem.SelectSingleNode("ZiZhiName").InnerText;
                            detailitemtemp.NameGuid = detailitem.SelectSingleNode("ZiZhiGuid").InnerText;

                            XHN = 0;
                            foreach (XmlElement detail in detailitem.SelectNodes("DetailZheng"))
                            {
                                detailitemtemp.ListTBNetFileMXs.Add(new TBNetFileMX());
                                detailitemtemp.ListTBNetFileMXs.Last().Xh = XHN++;

                                detailitemtemp.ListTBNetFileMXs.Last().ZLMC = detail.GetAttribute("mc");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLLX = detail.GetAttribute("Type");
                                detailitemtemp.ListTBNetFileMXs.Last().ZLYXQ = string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? "2990-01-01T00:00:00" : detail.GetAttribute("yxq");
                                XHM = 0;
                                foreach (XmlElement picitem in detail.SelectNodes("PicItem"))
                                {

                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX());
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().Xh = XHM++;
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileID = picitem.GetAttribute("FileID");
                                    detailitemtemp.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Last().FileGuid = picitem.GetAttribute("FileGuid");
                                }
                            }
                            itembasic.ListTBNetFileBTs.Add(detailitemtemp);

                        }
                    }



                    // Added after all nine sections have been processed, so a company's records
                    // appear in the fixed order A6, A1, A8, A0, A7, A3, A5, A9, A17.
                    tbunit.Add(itembasic);
                }
                return tbunit;
            }
        }


        /// <summary>
        /// 使用的招标文件标识
        /// </summary>
        public string UseZBFileGuid { get {return DataModel<DModel>.Current.招标文件标识; } }




        /// <summary>
        /// 招投标文件关联试图标识
        /// </summary> 
        public string FileGLGuid { get;set; }
        #endregion

        #region 投标文件二进制编码


        /// <summary>
        /// Fetched from the service on every read, not stored.
        /// </summary>
        public string UserIdentifier { get { return GIssuance.Security.Service.GetSignCertSN(); } }//用户的签名证书序列号

        /// <summary>
        /// Plain caller-set value; nothing in this class derives another value from it.
        /// </summary>
        public string Cryptograph { get; set; }//用户标识类型

        /// <summary>
        /// 数字签名内容
        /// </summary>
        public string TBFileDigitalSignal { get; set; }

        /// <summary>
        /// 数字签名内容的Hash值
        /// </summary>
        public string ETBFileDigitalSignalHash { get { return GetSha1Hash(TBFileDigitalSignal); } }//招标文件数字签名内容的Hash值

        /// <summary>
        /// 招标文件加密公钥
        /// </summary>
        public string ZBREncryptPublicKey { get { return DataModel<DModel>.Current.招标加密公钥; } }//招标文件加密公钥 base64String


        /// <summary>
        /// 投标文件加密公钥
        /// </summary>
        public string TBREncryptPublicKey { get {return GIssuance.Security.Service.GetPublicEncryptKey(); } }// 投标文件加密公钥 base64String


        /// <summary>
        /// 投标文件签名公钥
        /// </summary>
        public string TBRPublicKey { get {return GIssuance.Security.Service.GetPublicSignKey(); } }//投标文件签名公钥base64String



        /// <summary>
        /// 数字信封
        /// </summary>
        public string DigitalEnvelope { get; set; }//数字信封


        /// <summary>
        /// DigitalEnvelope must be set before this is read; Encoding.UTF8.GetBytes throws on null,
        /// so an unset envelope makes this getter throw, and the same holds for
        /// ETBFileDigitalSignalHash with TBFileDigitalSignal.
        /// </summary>
        public string EDigitalEnvelopeHash { get { return GetSha1Hash(DigitalEnvelope); } }//数字信封Hash

        #endregion

        #region 投标文件二进制编码_旧版
        /// <summary>
        /// These three forward to the properties above and therefore read
        /// DataModel&lt;DModel&gt;.Current each time.
        /// </summary>
        public string BiaoDuanNo => 标段编号;

        public string BiaoDuanName => 标段名称;
        public string UnitName => 投标单位名称;

        #endregion

        /// <summary>
        /// 20个字节摘要
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string GetSha1Hash(string input)
        {
            // A new provider is created per call and disposed at the end of the using block, so
            // the method keeps no state between calls.
            using (var sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider())
            {
                // The text is encoded as UTF-8, so Chinese characters contribute their multi-byte
                // UTF-8 forms to the digest.
                byte[] inputBytes = Encoding.UTF8.GetBytes(input);
                byte[] hashBytes = sha1.ComputeHash(inputBytes);
                StringBuilder strBuilder = new StringBuilder();
                // SHA-1 gives 20 bytes, so the loop appends 20 pairs and the result is 40
                // characters long.
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    // The "x2" format writes each byte as two lowercase hex digits with a leading
                    // zero, so 0x0A becomes "0a" and never just "a".
                    strBuilder.Append(hashBytes[i].ToString("x2"));
                }
                // Uppercasing at the end means byte 0xAB ends up as "AB"; a comparison with a
                // lowercase digest of the same input needs a case-insensitive match.
                return strBuilder.ToString().ToUpper(); 
            }
        }

        public string FileGLGuid_bhn { get; set; }
    }

}
