/*
 * Assembles the data that the bidder tool hands over for online filing and for the Q&A side. It
 * takes bid metadata from the current DModel, identity and key values from the security service, a
 * hardware-derived machine key, and a tree of qualification material for each company. Nearly
 * every property is computed again on each read, so DogNum, MachineKey and the hash values reflect
 * conditions at the moment they are read. Several hashes put CreateData in front of another value,
 * and CreateData is EndBiaoShuDate, so changing EndBiaoShuDate changes JiaoYanNumber,
 * MachineKeyHash, VersionHash and SoftVersionHash together. 投标单位 sends each company down either an
 * XML-backed path or an object-model path to build its headers, details and scan-file entries.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.ComnBidderV5;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using TORVIVO.Framework;
using static TORVIVO.Framework.GIssuance;
using static TORVIVO.Framework.GIssuance.Security;
using System.Security.Cryptography;
using System.IO;

namespace TORVIVO.Bidder.RenvoRio
{
    /// <summary>
    /// 投标人生成程序 网上备案 与 答疑端 交接 数据接口模型 至少包含 下列数据
    /// 该数据接口提供给外部，外部有可能以程序集形式集成、COM的形式集成
    /// </summary>
    class DataInterfaceModel : DataInterfaceModelBase
    {

        /// <summary>
        /// These six name properties read DataModel&lt;DModel&gt;.Current on every access, so they
        /// return whatever model is current when read, not the one current when this instance was
        /// created.
        /// </summary>
        public string 投标单位名称 => DataModel<DModel>.Current.投标人;
        public string 标段编号 => DataModel<DModel>.Current.标段编号;
        public string 标段名称 => DataModel<DModel>.Current.标段名称;
        public string 项目名称 => DataModel<DModel>.Current.项目名称;
        public string 招标人名称 => DataModel<DModel>.Current.招标人;
        public string 招标代理名称 => DataModel<DModel>.Current.招标代理;


        /// <summary>
        /// 校验码 TBXML 用
        /// </summary>
        public string CheckNo_TBXML { get; set; }

        /// <summary>
        /// Returns the string form of the first entry from Hardware.DiskID(), or an empty string
        /// when that list is empty; in that case MachineKey still gets the segment, just empty
        /// between its separators.
        /// </summary>
        private string DiskId
        {
            get
            {
                string diskID = string.Empty;
                if (Hardware.DiskID().Count > 0)
                {
                    diskID = Hardware.DiskID()[0].ToString();
                }
                return diskID;
            }
        }

        /// <summary>
        /// 工程标识
        /// </summary>
        public string CreateGuid => DataModel<DModel>.Current.工程标识;

        /// <summary>
        /// 招标文件创建时间
        /// </summary>
        public string CreatBiaoShuDate => DataModel<DModel>.Current.创建时间;

        /// <summary>
        /// 校验码
        /// </summary>
        public string JiaoYanNumber
        {
            // MD5 of DogNum followed directly by CreateData with no separator, so the result
            // changes if either the certificate serial or EndBiaoShuDate changes.
            get
            {
                return MD5Helper.GetMD5FromString(this.DogNum + this.CreateData, null);
            }
        }

        /// <summary>
        /// 获取加密锁号
        /// </summary>
        public string DogNum
        {
            get
            {
                // When the service returns no serial (null or empty), the hardware MachineKey is
                // used instead, so DogNum and JiaoYanNumber depend on whether a certificate is
                // available.
                string dogno = Service.GetCASerial();
                if (dogno.IsNullOrEmpty())
                {
                    dogno = MachineKey;
                }
                return dogno;
            }



        }
        /// <summary>
        /// 证书序列号(备案软件接口修改时，要修改这个)
        /// </summary>
        public string CertSN => Security.签名证书序列号;

        /// <summary>
        /// Set once when the instance is created, as local time formatted
        /// year-month-dayThour:minute:second with no zone; it stays fixed for this instance unless
        /// reassigned.
        /// </summary>
        public string EndBiaoShuDate { get; set; } = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

        /// <summary>
        /// Starts as an empty list, so callers can add rows without a null check unless it is
        /// reassigned.
        /// </summary>
        public List<TBInfo> 开标一览表 { get; set; } = new List<TBInfo>();

        /// <summary>
        /// 投标文件列表
        /// </summary>
        public ObservableCollection<TBFile> 投标文件列表 { get; set; } = new ObservableCollection<TBFile>();

        /// <summary>
        /// 投标扩展信息表
        /// </summary>
        public List<TBExInfo> 投标扩展信息表 { get; set; } = new List<TBExInfo>();

        /// <summary>
        /// 技术响应文件打印页数
        /// </summary>
        public int TechPageCount { get; set; }

        /// <summary>
        /// 投标单位GUID值数组
        /// </summary>
        public ObservableCollection<TBNetFileInfo> 投标单位
        {
            get
            {
                ObservableCollection<TBNetFileInfo> result = new ObservableCollection<TBNetFileInfo>();

                // A new collection is built on every read, so each access reloads every company's
                // XML from disk. Output order follows the order of G7BRIRALIN.企业.
                foreach (var QY in G7BRIRALIN.企业)
                {
                    TBNetFileInfo _result = null;
                    // Comparison is made case-insensitive by ToLower, so ".XML" also takes the XML
                    // path; any other extension, or none, goes to getJson_QYInfo.
                    if (Path.GetExtension(QY.QY_XML).ToLower() == ".xml")
                    {
                        var xmldoc = new XmlDocument();
                        // The company file is resolved under the current solution's WorkDir in the
                        // 企业库 folder; Load reads it from disk on every access of this property.
                        xmldoc.Load(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", QY.QY_XML));
                        _result = getXml_QYInfo(QY, xmldoc);
                    }
                    else
                    {
                        _result = getJson_QYInfo(QY);
                    }
                    result.Add(_result);
                }
                return result;
            }
        }
        /// <summary>
        /// Builds one company's material tree from the object model alone, in four groups: project
        /// leaders (A1), other proof materials (A12), one combined qualification header (A0), then
        /// performance records. Xh restarts at 0 for each group, so it is unique only within a
        /// group. Items whose 企业ID differs from the company's are skipped.
        /// </summary>
        private TBNetFileInfo getJson_QYInfo(QYK企业 QY)
        {
            //单位类数据 
            var TBNetFileInfo = new TBNetFileInfo { DWGuid = QY.唯一标识, DWName = QY.企业名称 };
            //事件，自加型。。。
            int xh = 0;
            // c numbers the detail rows under a header and e numbers the scan files under a
            // detail; in this method each detail gets exactly one scan file, so e is always 0 when
            // used.
            int c = 0;
            int e = 0;
            //验证资格审查用
            //项目负责人
            xh = 0;


            //项目负责人
#pragma warning disable CS8620
            foreach (QYK人员 人员 in QY.项目负责人.Selection)
#pragma warning restore CS8620
            {
                // Selected people who belong to another company are skipped and take no Xh number,
                // so numbering stays consecutive, for example 0, 1, 2 even when a skipped person
                // sits between them.
                if (人员.企业ID != QY.企业ID) continue;
                // Each header is appended first and then filled through Last(), so every
                // assignment below targets the entry just added.
                TBNetFileInfo.ListTBNetFileBTs.Add(new TBNetFileBT());
                TBNetFileInfo.ListTBNetFileBTs.Last().Xh = xh; xh++;
                TBNetFileInfo.ListTBNetFileBTs.Last().ZLMC = "项目负责人";
                TBNetFileInfo.ListTBNetFileBTs.Last().ZLLX = "A1";
                TBNetFileInfo.ListTBNetFileBTs.Last().Name = 人员.姓名;
                TBNetFileInfo.ListTBNetFileBTs.Last().NameGuid = 人员.唯一标识;
                c = 0;
                // Each 基本证件 attachment becomes one detail row, with c counting from 0 under this
                // person.
                foreach (QYK附件 imagepath in 人员.基本证件)
                {
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Add(new TBNetFileMX());
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().Xh = c; c++;
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLMC = imagepath.材料名称;
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLLX = imagepath.文件类型;
                    // The object model supplies no validity date, so every detail here gets the
                    // fixed default validity string that the XML path uses only when yxq is blank.
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLYXQ = "2990-01-01T00:00:00";
                    e = 0;
                    var a = TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ListTBScanFileMXMXs;
                    // FileID and FileGuid both take 文件ID, whereas the XML path reads them from two
                    // separate attributes.
                    var b = new TBScanFileMX { Xh = e++, FileID = imagepath.文件ID, FileGuid = imagepath.文件ID };
                    a.Add(b);
                }
            }
            //其他投标用证明材料
            xh = 0;
#pragma warning disable CS8620
            // Same header/detail pattern as above, but Name is not set for these entries and ZLMC
            // comes from the material's own name.
            foreach (QYK其他投标用证明材料 材料 in QY.其他投标用证明材料.Selection)
#pragma warning restore CS8620
            {
                if (材料.企业ID != QY.企业ID) continue;
                TBNetFileInfo.ListTBNetFileBTs.Add(new TBNetFileBT());
                TBNetFileInfo.ListTBNetFileBTs.Last().Xh = xh; xh++;
                TBNetFileInfo.ListTBNetFileBTs.Last().ZLMC = 材料.材料名称;
                TBNetFileInfo.ListTBNetFileBTs.Last().ZLLX = "A12";
                TBNetFileInfo.ListTBNetFileBTs.Last().NameGuid = 材料.唯一标识;
                c = 0;
                foreach (QYK附件 trem in 材料.附件)
                {
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Add(new TBNetFileMX());
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().Xh = c; c++;
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLMC = trem.材料名称;
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLLX = trem.文件类型;
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLYXQ = "2990-01-01T00:00:00";
                    e = 0;
                    var a = TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ListTBScanFileMXMXs;
                    var b = new TBScanFileMX { Xh = e++, FileID = trem.文件ID, FileGuid = trem.文件ID };
                    a.Add(b);
                }
            }

            //企业资质
            xh = 0;
            // All qualification files go into one header rather than one header per file, with the
            // company name as Name and 企业ID as NameGuid.
            var 资质材料 = new TBNetFileBT();
            资质材料.Xh = xh; xh++;
            资质材料.ZLMC = "资格审查材料";
            资质材料.ZLLX = "A0";
            资质材料.Name = QY.企业名称;
            资质材料.NameGuid = (QY.企业ID);
            c = 0;
            foreach (QYK企业资质 企业资质 in QY.企业资质)
            {
                if (企业资质.企业ID != QY.企业ID) continue;
                资质材料.ListTBNetFileMXs.Add(new TBNetFileMX());
                资质材料.ListTBNetFileMXs.Last().Xh = c; c++;
                资质材料.ListTBNetFileMXs.Last().ZLMC = 企业资质.材料名称;
                资质材料.ListTBNetFileMXs.Last().ZLLX = 企业资质.文件类型;
                资质材料.ListTBNetFileMXs.Last().ZLYXQ = "2990-01-01T00:00:00";
                e = 0;
                var a = 资质材料.ListTBNetFileMXs.Last().ListTBScanFileMXMXs;
                var b = new TBScanFileMX { Xh = e++, FileID = 企业资质.文件ID, FileGuid = 企业资质.文件ID };
                a.Add(b);
            }
            // The combined header is added only when at least one qualification matched; a company
            // with none gets no A0 entry at all.
            if (资质材料.ListTBNetFileMXs.Count > 0)
                TBNetFileInfo.ListTBNetFileBTs.Add(资质材料);

            //企业业绩
            xh = 0;
#pragma warning disable CS8620
            // Performance records are filtered by 企业ID in the same way as people; each one becomes
            // its own header named after the project.
            foreach (QYK企业业绩 s_XitongYeji in QY.企业业绩.Selection)
#pragma warning restore CS8620
            {
                if (s_XitongYeji.企业ID != QY.企业ID) continue;
                TBNetFileInfo.ListTBNetFileBTs.Add(new TBNetFileBT());
                TBNetFileInfo.ListTBNetFileBTs.Last().Xh = xh; xh++;
                TBNetFileInfo.ListTBNetFileBTs.Last().ZLMC = "业绩要求";
                // The type code carries a ★0 suffix, the same suffix the XML path appends to the
                // A5 Type attribute.
                TBNetFileInfo.ListTBNetFileBTs.Last().ZLLX = "A5★0";
                TBNetFileInfo.ListTBNetFileBTs.Last().Name = s_XitongYeji.项目名称;
                TBNetFileInfo.ListTBNetFileBTs.Last().NameGuid = (s_XitongYeji.唯一标识);
                c = 0;
                foreach (QYK附件 trem in s_XitongYeji.附件)
                {
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Add(new TBNetFileMX());
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().Xh = c; c++;
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLMC = trem.材料名称;
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLLX = trem.文件类型;
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLYXQ = "2990-01-01T00:00:00";
                    e = 0;
                    var a = TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ListTBScanFileMXMXs;
                    var b = new TBScanFileMX { Xh = e++, FileID = trem.文件ID, FileGuid = trem.文件ID };
                    a.Add(b);
                }
            }

            return TBNetFileInfo;
        }
#pragma warning disable CS8603
        /// <summary>
        /// Builds the same four groups as getJson_QYInfo and in the same order, except that
        /// qualifications come third. Headers, details and scan files here are read from the
        /// company XML. Each selected object-model item is joined to XML items by GUID, so header
        /// order follows the Selection order, and an XML item appearing twice with one GUID
        /// produces two headers. Group names and type codes come from the mc and Type attributes of
        /// each ZhengType/Main element.
        /// </summary>
        private TBNetFileInfo getXml_QYInfo(QYK企业 QY, XmlDocument xmldoc)
        {
            //单位类数据 
            var TBNetFileInfo = new TBNetFileInfo { DWGuid = QY.唯一标识, DWName = QY.企业名称 };
            //事件，自加型。。。
            int xh = 0;
            int c = 0;
            int e = 0;
            //验证资格审查用
            //项目负责人
            xh = 0;

            //项目负责人
#pragma warning disable CS8620
            foreach (QYK人员 人员 in QY.项目负责人.Selection)
#pragma warning restore CS8620
            {
                // The path is evaluated from the document node, so it only matches when the root
                // element is ZhengType. The full PMItem list is scanned again for every selected
                // person.
                foreach (XmlElement PMItem in (xmldoc.SelectSingleNode("ZhengType/Main[@Type='A1']") as XmlElement).SelectNodes("PMItem"))
                {
                    // Only PMItems whose PMGuid text equals the person's 唯一标识 produce a header; no
                    // 企业ID check is made on this path.
                    if (PMItem.SelectSingleNode("PMGuid").InnerText != 人员.唯一标识)
                        continue;
                    TBNetFileInfo.ListTBNetFileBTs.Add(new TBNetFileBT());
                    TBNetFileInfo.ListTBNetFileBTs.Last().Xh = xh++;
                    // Header name and type come from the Main element's attributes rather than
                    // fixed strings, so the XML decides what the A1 group is called.
                    TBNetFileInfo.ListTBNetFileBTs.Last().ZLMC = (xmldoc.SelectSingleNode("ZhengType/Main[@Type='A1']") as XmlElement).GetAttribute("mc");
                    TBNetFileInfo.ListTBNetFileBTs.Last().ZLLX = (xmldoc.SelectSingleNode("ZhengType/Main[@Type='A1']") as XmlElement).GetAttribute("Type");
                    TBNetFileInfo.ListTBNetFileBTs.Last().Name = PMItem.SelectSingleNode("PMName").InnerText;
                    TBNetFileInfo.ListTBNetFileBTs.Last().NameGuid = PMItem.SelectSingleNode("PMGuid").InnerText;
                    c = 0;
                    foreach (XmlElement trem in PMItem.SelectNodes("DetailZheng"))
                    {
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Add(new TBNetFileMX());
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().Xh = c++;
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLMC = trem.GetAttribute("mc");
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLLX = trem.GetAttribute("Type");
                        // A missing yxq attribute reads as an empty string, so both missing and
                        // whitespace-only values get the default; a non-blank value is stored as
                        // read, surrounding spaces included.
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLYXQ = (!string.IsNullOrEmpty(trem.GetAttribute("yxq")?.Trim()) ? trem.GetAttribute("yxq") : "2990-01-01T00:00:00");
                        //ZLYXQ="若没有有效期则传默认有效期2990-01-01T00:00:00到期Guid"
                        e = 0;
                        // Each PicItem under a detail becomes one scan-file entry, with e
                        // numbering them 0, 1, 2… within that detail, so a detail with three
                        // pictures yields Xh 0 to 2.
                        foreach (var picitem in trem.SelectNodes("PicItem"))
                        {
                            var a = TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ListTBScanFileMXMXs;
                            // FileID and FileGuid come from separate attributes of the same
                            // PicItem element.
                            var b = new TBScanFileMX { Xh = e++, FileID = (picitem as XmlElement).GetAttribute("FileID"), FileGuid = (picitem as XmlElement).GetAttribute("FileGuid") };
                            a.Add(b);
                        }
                    }
                }

            }

            //其他投标用证明材料
            xh = 0;
#pragma warning disable CS8620
            foreach (QYK其他投标用证明材料 材料 in QY.其他投标用证明材料.Selection)
#pragma warning restore CS8620
            {
                // Proof materials are matched through ZMItem/ZMGuid under the Main element whose
                // Type is A12, using the same nested scan as for project leaders.
                foreach (XmlElement HTFJitem in (xmldoc.SelectSingleNode("ZhengType/Main[@Type='A12']") as XmlElement).SelectNodes("ZMItem"))
                {
                    if (HTFJitem.SelectSingleNode("ZMGuid").InnerText != 材料.唯一标识)
                        continue;
                    TBNetFileInfo.ListTBNetFileBTs.Add(new TBNetFileBT());
                    TBNetFileInfo.ListTBNetFileBTs.Last().Xh = xh++;
                    // ZLMC comes from the item's ZhengMingName text and Name from its BeiZhu text,
                    // while the type code still comes from the Main element.
                    TBNetFileInfo.ListTBNetFileBTs.Last().ZLMC = HTFJitem.SelectSingleNode("ZhengMingName").InnerText;
                    TBNetFileInfo.ListTBNetFileBTs.Last().ZLLX = (xmldoc.SelectSingleNode("ZhengType/Main[@Type='A12']") as XmlElement).GetAttribute("Type");
                    TBNetFileInfo.ListTBNetFileBTs.Last().Name = HTFJitem.SelectSingleNode("BeiZhu").InnerText;
                    TBNetFileInfo.ListTBNetFileBTs.Last().NameGuid = HTFJitem.SelectSingleNode("ZMGuid").InnerText;
                    c = 0;
                    foreach (XmlElement trem in HTFJitem.SelectNodes("DetailZheng"))
                    {
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Add(new TBNetFileMX());
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().Xh = c++;
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLMC = trem.GetAttribute("mc");
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLLX = trem.GetAttribute("Type");
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLYXQ = (!string.IsNullOrEmpty(trem.GetAttribute("yxq")?.Trim()) ? trem.GetAttribute("yxq") : "2990-01-01T00:00:00");
                        //ZLYXQ="若没有有效期则传默认有效期2990-01-01T00:00:00到期Guid"
                        e = 0;
                        foreach (var picitem in trem.SelectNodes("PicItem"))
                        {
                            var a = TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ListTBScanFileMXMXs;
                            var b = new TBScanFileMX { Xh = e++, FileID = (picitem as XmlElement).GetAttribute("FileID"), FileGuid = (picitem as XmlElement).GetAttribute("FileGuid") };
                            a.Add(b);
                        }
                    }
                }
            }

            //企业资质
            xh = 0;
            // Unlike the other groups, qualifications are driven by the XML alone: every
            // DanWeiItem whose DanWeiGuid equals the company's 唯一标识 becomes its own header. A
            // header is added even when it has no DetailZheng, which differs from the single
            // merged header on the other path.
            foreach (XmlElement DanWeiItem in (xmldoc.SelectSingleNode("ZhengType/Main[@Type='A0']") as XmlElement).SelectNodes("DanWeiItem"))
            {
                if (DanWeiItem.SelectSingleNode("DanWeiGuid").InnerText != QY.唯一标识)
                    continue;
                TBNetFileInfo.ListTBNetFileBTs.Add(new TBNetFileBT());
                TBNetFileInfo.ListTBNetFileBTs.Last().Xh = xh++;
                TBNetFileInfo.ListTBNetFileBTs.Last().ZLMC = (xmldoc.SelectSingleNode("ZhengType/Main[@Type='A0']") as XmlElement).GetAttribute("mc");
                TBNetFileInfo.ListTBNetFileBTs.Last().ZLLX = (xmldoc.SelectSingleNode("ZhengType/Main[@Type='A0']") as XmlElement).GetAttribute("Type");
                TBNetFileInfo.ListTBNetFileBTs.Last().Name = DanWeiItem.SelectSingleNode("DanWeiName").InnerText;
                TBNetFileInfo.ListTBNetFileBTs.Last().NameGuid = DanWeiItem.SelectSingleNode("DanWeiGuid").InnerText;
                c = 0;
                foreach (XmlElement trem in DanWeiItem.SelectNodes("DetailZheng"))
                {
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Add(new TBNetFileMX());
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().Xh = c++;
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLMC = trem.GetAttribute("mc");
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLLX = trem.GetAttribute("Type");
                    TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLYXQ = (!string.IsNullOrEmpty(trem.GetAttribute("yxq")?.Trim()) ? trem.GetAttribute("yxq") : "2990-01-01T00:00:00");
                    //ZLYXQ="若没有有效期则传默认有效期2990-01-01T00:00:00到期"
                    e = 0;
                    foreach (var picitem in trem.SelectNodes("PicItem"))
                    {
                        var a = TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ListTBScanFileMXMXs;
                        var b = new TBScanFileMX { Xh = e++, FileID = (picitem as XmlElement).GetAttribute("FileID"), FileGuid = (picitem as XmlElement).GetAttribute("FileGuid") };
                        a.Add(b);
                    }
                }
            }

            //企业业绩
            xh = 0;
#pragma warning disable CS8620
            // Performance records are joined to YJItem entries by YJGuid, so a selected record
            // with no matching XML item produces no header.
            foreach (QYK企业业绩 s_XitongYeji in QY.企业业绩.Selection)
#pragma warning restore CS8620
            {
                foreach (XmlElement QiYeYeji in (xmldoc.SelectSingleNode("ZhengType/Main[@Type='A5']") as XmlElement).SelectNodes("YJItem"))
                {
                    if (QiYeYeji.SelectSingleNode("YJGuid").InnerText != s_XitongYeji.唯一标识)
                        continue;
                    TBNetFileInfo.ListTBNetFileBTs.Add(new TBNetFileBT());
                    TBNetFileInfo.ListTBNetFileBTs.Last().Xh = xh++;
                    TBNetFileInfo.ListTBNetFileBTs.Last().ZLMC = (xmldoc.SelectSingleNode("ZhengType/Main[@Type='A5']") as XmlElement).GetAttribute("mc");
                    // ★0 is appended to the XML type, so a Type of A5 becomes A5★0, the same as
                    // the fixed code on the other path.
                    TBNetFileInfo.ListTBNetFileBTs.Last().ZLLX = (xmldoc.SelectSingleNode("ZhengType/Main[@Type='A5']") as XmlElement).GetAttribute("Type") + "★0";
                    TBNetFileInfo.ListTBNetFileBTs.Last().Name = QiYeYeji.SelectSingleNode("YJName").InnerText;
                    TBNetFileInfo.ListTBNetFileBTs.Last().NameGuid = QiYeYeji.SelectSingleNode("YJGuid").InnerText;
                    c = 0;
                    foreach (XmlElement trem in QiYeYeji.SelectNodes("DetailZheng"))
                    {
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Add(new TBNetFileMX());
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().Xh = c++;
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLMC = trem.GetAttribute("mc");
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLLX = trem.GetAttribute("Type");
                        TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ZLYXQ = (!string.IsNullOrEmpty(trem.GetAttribute("yxq")?.Trim()) ? trem.GetAttribute("yxq") : "2990-01-01T00:00:00");
                        //ZLYXQ="若没有有效期则传默认有效期2990-01-01T00:00:00到期GUid"
                        e = 0;
                        foreach (var picitem in trem.SelectNodes("PicItem"))
                        {
                            var a = TBNetFileInfo.ListTBNetFileBTs.Last().ListTBNetFileMXs.Last().ListTBScanFileMXMXs;
                            var b = new TBScanFileMX { Xh = e++, FileID = (picitem as XmlElement).GetAttribute("FileID"), FileGuid = (picitem as XmlElement).GetAttribute("FileGuid") };
                            a.Add(b);
                        }
                    }
                }
            }
            return TBNetFileInfo;
        }
#pragma warning restore CS8603
        /// <summary>
        /// 招标文件标识
        /// </summary>
        public string UseZBFileGuid => DataModel<DModel>.Current.招标文件标识;
        /// <summary>
        /// 引用的招标文件索引GUID值
        /// </summary>
        public string FileGLGuid { get; set; }
        /// <summary>
        /// 投标人用户唯一标识
        /// </summary>
        public string UserIdentifier => Service.GetSignCertSN();
        /// <summary>
        /// 投标人单位印章,加密锁提供功能
        /// </summary>
        public string Cryptograph { get; set; }
        /// <summary>
        /// 投标文件摘要数字签名
        /// </summary>
        public string TBFileDigitalSignal { get; set; }
        /// <summary>
        /// 投标文件摘要Hash
        /// </summary>
        public string ETBFileDigitalSignalHash => GetSha1Hash(this.TBFileDigitalSignal);

        /// <summary>
        /// 招标人加密公钥，(RSA非对称密码的长度为：A密钥+B数据+C密钥，对应的RSA算法如下所示：表①)
        /// </summary>
        public string ZBREncryptPublicKey => DataModel<DModel>.Current.招标加密公钥;
        /// <summary>
        /// 投标人加密公钥，(RSA非对称密码的长度为：A密钥+B数据+C密钥，对应的RSA算法如下所示：表①)
        /// </summary>
        public string TBREncryptPublicKey => Service.GetPublicEncryptKey();

        /// <summary>
        /// 投标人签名公钥，(RSA非对称密码的长度为：A密钥+B数据+C密钥，对应的RSA算法如下所示：表①)
        /// </summary>
        public string TBRPublicKey => Service.GetPublicSignKey();
        /// <summary>
        /// 数字信封校验码(加密后的数据交换秘钥数据与投标文件相同秘钥值产产生的MD5值)
        /// </summary>
        public string DigitalEnvelope { get; set; }
        /// <summary>
        /// 数字信封校验码Hash
        /// </summary>
        public string EDigitalEnvelopeHash => GetSha1Hash(this.DigitalEnvelope);

        /// <summary>
        /// 标段编号
        /// </summary>
        public string BiaoDuanNo => this.标段编号;
        /// <summary>
        /// 标段名称
        /// </summary>
        public string BiaoDuanName => this.标段名称;
        /// <summary>
        /// 投标企业名称
        /// </summary>
        public string UnitName => this.投标单位名称;

        /// <summary>
        /// CreateData is only another name for EndBiaoShuDate; it is the shared prefix of the
        /// date-bound hashes below.
        /// </summary>
        public string CreateData => EndBiaoShuDate;

        /// <summary>
        /// 机器识别码信息(规则:机器MAC+硬盘ID+机器CPU识别码上，匹配获取到的硬件编号信息)
        /// </summary>
        public string MachineKey => MAC地址 + "@" + DiskId + "@" + CPU功能编码 + "@" + 主板硬件编码;

        /// <summary>
        /// 机器识别码信息Hash
        /// </summary>
        public string MachineKeyHash => GetSha1Hash(this.CreateData + this.MachineKey);
        /// <summary>
        /// MachineKey的MD5加密Hash
        /// </summary>
        public string MachineKeyMD5 => SecurityHelper.MD5StringHash(MachineKey);

        /// <summary>
        /// 软件发行版本(方使后期平台兼容)
        /// </summary>
        public string Version => "3.0";
        /// <summary>
        /// SHA-1 of CreateData followed by the fixed version text "3.0", so it changes whenever
        /// EndBiaoShuDate changes.
        /// </summary>
        public string VersionHash => GetSha1Hash(CreateData + Version);
        /// <summary>
        /// 机构码信息
        /// </summary>
        public string OrgHash { get; set; }

        /// <summary>
        /// Ehash is supplied by the caller and forms the first segment of CheckNo_CAINFO.
        /// </summary>
        public string Ehash { get; set; }
        /// <summary>
        /// SoftName is a constant that forms the last segment of the CheckNo_CAINFO input.
        /// </summary>
        public string SoftName => "BRALETOR";
        public string CheckNo_CAINFO
        {
            get
            {
                // The six values are joined with underscores in a fixed order. A null value adds
                // nothing, so a null Ehash makes the string begin with an underscore and the
                // segment count stays the same.
                string checkInfo = Ehash + "_" + this.TBFileDigitalSignal + "_" + this.标段编号 + "_" + this.标段名称 + "_" + this.投标单位名称 + "_" + SoftName;
                // The joined text and a fixed key string go to the security extension's
                // GetCheckNo, and its result is computed again on every read.
                return SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("YOUR_EPOINT_SOFT_KEY", checkInfo);
            }
        }
        /// <summary>
        /// 通讯文件类型。0全量，1增量
        /// </summary>
        public string FileType => "0";
        /// <summary>
        /// SoftVersion returns 工具版本 unchanged; it is used only through SoftVersionHash here.
        /// </summary>
        public string SoftVersion => this.工具版本;
        /// <summary>
        /// Hashes CreateData, then the file type "0", then the tool version, joined with no
        /// separators.
        /// </summary>
        public string SoftVersionHash => GetSha1Hash(CreateData + FileType + SoftVersion);
        /// <summary>
        /// 引用的图纸会签文件索引GUID值
        /// </summary>
        public string FileGLGuid_bhn { get; set; }

        #region

        /// <summary>
        /// 获取Sha1Hash
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string GetSha1Hash(string input)
        {
            // Input is encoded as UTF-8, so Chinese text hashes to the same bytes on any machine.
            // Encoding.GetBytes throws on a null string, so TBFileDigitalSignal and
            // DigitalEnvelope must be set before their hash properties are read.
            byte[] bytes = Encoding.UTF8.GetBytes(input);
            var sha1 = new SHA1CryptoServiceProvider();
            // SHA-1 always produces 20 bytes, so the result is always 40 hex characters.
            byte[] sha1HashBytes = sha1.ComputeHash(bytes);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < sha1HashBytes.Length; i++)
            {
                // Each byte becomes two lowercase hex digits ("x2" pads, so 0x0A gives "0a"); the
                // final ToUpper turns the whole string into uppercase, giving "0A".
                sb.Append(sha1HashBytes[i].ToString("x2"));
            }

            return sb.ToString().ToUpper();
        }
        #endregion
    }

    /// <summary>
    /// 开标一览表
    /// </summary>
    public class TBInfo
    {
        /// <summary>
        /// 字段名字
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Value holds the field's content as text, paired with Name and Unit to form one row of
        /// 开标一览表.
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 一览表单位
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// 属性备注
        /// </summary>
        public string AttributeBeiZhu { get; set; }
    }

    /// <summary>
    /// 投标扩展信息
    /// </summary>
    public class TBExInfo
    {
        /// <summary>
        /// One row of 投标扩展信息表: Key and Value form the pair, and KeyExt and KeyType are carried as
        /// plain text with no processing here.
        /// </summary>
        public string Key { get; set; }

        public string Value { get; set; }

        public string KeyExt { get; set; }

        public string KeyType { get; set; }
    }
}
