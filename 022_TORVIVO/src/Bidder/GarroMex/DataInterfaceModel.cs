/*
 * Builds the data model for a tender file export. It collects cover fields from the current
 * project model, machine and CA identifiers, signature and envelope values with their hashes, and
 * the credential tree of each bidding company. The 投标单位 getter rebuilds a four-level tree each
 * time it is read: company, credential header, detail, scanned picture. It does this by loading
 * each company's XML from the solution work directory and matching the selected items by GUID.
 * CreateData returns EndBiaoShuDate, so assigning EndBiaoShuDate shifts every hash and code
 * derived from it. Settable values such as TBFileDigitalSignal, DigitalEnvelope and Ehash must be
 * assigned before the hashes and check number built on them are read.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using static TORVIVO.Framework.GIssuance;
using static TORVIVO.Framework.GIssuance.Security;

namespace TORVIVO.Bidder.GarroMex
{
    /// <summary>
    /// Most members are expression-bodied, so their values are recomputed from the current project
    /// model, the service or the hardware on every read rather than cached.
    /// </summary>
    class DataInterfaceModel : DataInterfaceModelBase
    {
        #region 一、封面

        /// <summary>
        /// The cover properties read DataModel&lt;DModel&gt;.Current on each access, so they always
        /// reflect whichever project model is current at read time.
        /// </summary>
        public string 投标单位名称 => DataModel<DModel>.Current.投标人;
       
        public string 标段编号 => DataModel<DModel>.Current.标段编号;

        public string 标段名称 => DataModel<DModel>.Current.标段名称;

        public string 项目名称 => DataModel<DModel>.Current.项目名称;

        public string 招标人名称 => DataModel<DModel>.Current.招标人;

        public string 招标代理名称 => DataModel<DModel>.Current.招标代理;
        public string CheckNo_TBXML { get; set; }
        #endregion

        #region 二、杭建交验+标表-2.1文件生成机器标识码

        /// <summary>
        /// Returns the string form of the first entry from Hardware.DiskID(), or an empty string
        /// when that list has no entries; the list is queried twice per read.
        /// </summary>
        private string DiskId
        {
            get
            {
                string id = "";
                if (Hardware.DiskID().Count > 0)
                {
                    id = Hardware.DiskID()[0].ToString();
                }
                return id;
            }
        }

        /// <summary>
        /// Project identifier and creation time come straight from the current model; the creation
        /// time here is separate from CreateData, which comes from EndBiaoShuDate.
        /// </summary>
        public string CreateGuid => DataModel<DModel>.Current.工程标识;
        public string CreatBiaoShuDate => DataModel<DModel>.Current.创建时间;

        /// <summary>
        /// MD5 over DogNum directly followed by CreateData with no separator, so it changes
        /// whenever the CA serial, the machine key fallback or EndBiaoShuDate changes.
        /// </summary>
        public string JiaoYanNumber => MD5Helper.GetMD5FromString(DogNum+CreateData);

        /// <summary>
        /// Uses the CA serial when Service.GetCASerial returns a non-empty value; otherwise it
        /// falls back to the composite MachineKey, so the value is never the empty serial itself.
        /// </summary>
        public string DogNum
        {
            get
            {
                string res = Service.GetCASerial();
                if (res.IsNullOrEmpty())
                {
                    res = MachineKey;
                }
                return res;
            }
        }
        public string CertSN => Security.签名证书序列号;
        #endregion

        /// <summary>
        /// 开标一览表
        /// </summary>
        public List<TBInfo> 开标一览表 { get; set; } = new List<TBInfo>();//开标一览表获取

        /// <summary>
        /// Plain settable value; nothing in this class assigns or reads it.
        /// </summary>
        public int TechPageCount { get; set; }
        /// <summary>
        /// 投标单位
        /// </summary>
        public ObservableCollection<TBNetFileInfo> 投标单位
        {
            get
            {
                ObservableCollection<TBNetFileInfo> res = new ObservableCollection<TBNetFileInfo>();
                // Produces one TBNetFileInfo per company in G7BRIRALIN.企业, and each company has
                // its own XML document.
                foreach (var briralin in G7BRIRALIN.企业)
                {
                    XmlDocument doc = new XmlDocument();
                    // The XML path is WorkDir/企业库/<QY_XML>; a missing or malformed file makes
                    // XmlDocument.Load throw, which aborts the whole getter.
                    doc.Load(System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", briralin.QY_XML));
                    
                    TBNetFileInfo mQYInfo = new TBNetFileInfo() { DWGuid = briralin.唯一标识, DWName = briralin.企业名称 };
                    //项目经理证书
                    int 项目经理XH = 0;
                    // 项目经理XH numbers project-manager headers across all selected managers of this
                    // company, 项目经理YX numbers details within one header, and 项目经理enclYX numbers
                    // pictures within one detail.
                    int 项目经理YX = 0, 项目经理enclYX = 0;
                    // For each selected project manager, every PMItem under Main[@Type='A1'] whose
                    // PMGuid matches becomes a header, so duplicate PMItems in the XML produce
                    // duplicate headers; if the A1 element is absent, the as-cast yields null and
                    // SelectNodes throws.
                    foreach (var mqypm in briralin.项目负责人.Selection)
                    {
                        XmlElement pm_node = doc.SelectSingleNode("ZhengType/Main[@Type='A1']") as XmlElement;
                        foreach (XmlElement pmitemnode in pm_node.SelectNodes("PMItem"))
                        {
                            if (pmitemnode.SelectSingleNode("PMGuid").InnerText != mqypm.唯一标识) continue;
                            
                            // The header's ZLMC and ZLLX come from the A1 Main element's mc and
                            // Type attributes, not from the item, so every project-manager header
                            // shares the same category name.
                            TBNetFileBT mTBNetFileBT = new TBNetFileBT()
                            {
                                Xh = 项目经理XH++,
                                ZLMC = pm_node.GetAttribute("mc"),
                                ZLLX = pm_node.GetAttribute("Type"), //证件证照类型
                                Name = pmitemnode.SelectSingleNode("PMName").InnerText,
                                NameGuid = pmitemnode.SelectSingleNode("PMGuid").InnerText
                            };
                            // Resetting here makes detail numbering restart at 0 for each header.
                            项目经理YX = 0;

                            foreach (XmlElement pmdetalinode in pmitemnode.SelectNodes("DetailZheng"))
                            {
                                // When yxq is missing, empty or only whitespace, ZLYXQ falls back
                                // to a fixed timestamp string; otherwise the raw, untrimmed
                                // attribute is kept.
                                mTBNetFileBT.ListTBNetFileMXs.Add(new TBNetFileMX()
                                {
                                    Xh = 项目经理YX++,
                                    ZLMC = pmdetalinode.GetAttribute("mc"),
                                    ZLLX = pmdetalinode.GetAttribute("Type"),
                                    ZLYXQ = !string.IsNullOrEmpty(	(pmdetalinode.GetAttribute("yxq"))?.Trim()) ? pmdetalinode.GetAttribute("yxq") : "2990-01-01T00:00:00",
                                });
                                项目经理enclYX = 0;
                                //任意个
                                foreach (XmlElement pmpicnode in pmdetalinode.SelectNodes("PicItem"))
                                {
                                    // Last() attaches the picture to the detail added just above,
                                    // which keeps each PicItem under its own DetailZheng.
                                    mTBNetFileBT.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                                    {
                                        Xh = 项目经理enclYX++,
                                        FileID = pmpicnode.GetAttribute("FileID"),
                                        FileGuid = pmpicnode.GetAttribute("FileGuid")
                                    });
                                }
                            }//当前项目经理,结束

                            mQYInfo.ListTBNetFileBTs.Add(mTBNetFileBT);
                        }
                    }

                    // Other proof materials (Main Type A12) restart header numbering at 0; their
                    // ZLMC comes from the item's ZhengMingName and their Name from BeiZhu.
                    项目经理YX = 0;
                    foreach (var item in briralin.其他投标用证明材料.Selection)
                    {
                        XmlElement pm_node = doc.SelectSingleNode("ZhengType/Main[@Type='A12']") as XmlElement;
                        foreach (XmlElement pmitemnode in pm_node.SelectNodes("ZMItem"))
                        {
                            if (pmitemnode.SelectSingleNode("ZMGuid").InnerText != item.唯一标识) continue;
                            
                            TBNetFileBT mTBNetFileBT =
                                new TBNetFileBT()
                                {
                                    Xh = 项目经理YX++,
                                    ZLMC = pmitemnode.SelectSingleNode("ZhengMingName").InnerText,
                                    ZLLX = pm_node.GetAttribute("Type"), //证件证照类型
                                    Name = pmitemnode.SelectSingleNode("BeiZhu").InnerText,
                                    NameGuid = pmitemnode.SelectSingleNode("ZMGuid").InnerText
                                };
                            // Reset once per header here, so detail Xh starts at 0 for each A12
                            // header, while picture Xh uses the local mzdbjmx that restarts for
                            // each detail.
                            项目经理enclYX = 0;
                            foreach (XmlElement pmdetalinode in pmitemnode.SelectNodes("DetailZheng"))
                            {
                                mTBNetFileBT.ListTBNetFileMXs.Add(new TBNetFileMX()
                                {
                                    Xh = 项目经理enclYX++,
                                    ZLMC = pmdetalinode.GetAttribute("mc"),
                                    ZLLX = pmdetalinode.GetAttribute("Type"), //证件证照类型
                                    ZLYXQ = !string.IsNullOrEmpty(pmdetalinode.GetAttribute("yxq")?.Trim()) ? pmdetalinode.GetAttribute("yxq") : "2990-01-01T00:00:00",
                                });
                                //任意
                                int mzdbjmx = 0;
                                foreach (XmlElement pmpicnode in pmdetalinode.SelectNodes("PicItem"))
                                {
                                    mTBNetFileBT.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                                    {
                                        Xh = mzdbjmx++,
                                        FileID = pmpicnode.GetAttribute("FileID"),
                                        FileGuid = pmpicnode.GetAttribute("FileGuid")
                                    });
                                }
                            }
                            mQYInfo.ListTBNetFileBTs.Add(mTBNetFileBT);
                        }
                    }

                    //单位类证照
                    项目经理YX = 0;
                    // Unit certificates (Main Type A0) are not driven by a user selection: every
                    // DanWeiItem whose DanWeiGuid equals the company's own 唯一标识 is included.
                    XmlElement mdwnode = doc.SelectSingleNode("ZhengType/Main[@Type='A0']") as XmlElement;
                    foreach (XmlElement dwitemnode in mdwnode.SelectNodes("DanWeiItem"))
                    {
                        // Items belonging to other companies in the shared A0 list are skipped by
                        // this GUID comparison.
                        if (dwitemnode.SelectSingleNode("DanWeiGuid").InnerText != briralin.唯一标识) continue; //非本企业
                        TBNetFileBT mTBNetFileBT = new TBNetFileBT()
                        {
                            Xh = 项目经理YX++,
                            ZLMC = mdwnode.GetAttribute("mc"),
                            ZLLX = mdwnode.GetAttribute("Type"),
                            Name = dwitemnode.SelectSingleNode("DanWeiName").InnerText,
                            NameGuid = dwitemnode.SelectSingleNode("DanWeiGuid").InnerText
                        };
                        项目经理enclYX = 0;
                        foreach (XmlElement pmdetalinode in dwitemnode.SelectNodes("DetailZheng"))
                        {
                            mTBNetFileBT.ListTBNetFileMXs.Add(new TBNetFileMX()
                            {
                                Xh = 项目经理enclYX++,
                                ZLMC = pmdetalinode.GetAttribute("mc"),
                                ZLLX = pmdetalinode.GetAttribute("Type"),
                                ZLYXQ = !string.IsNullOrEmpty(pmdetalinode.GetAttribute("yxq")?.Trim()) ? pmdetalinode.GetAttribute("yxq") : "2990-01-01T00:00:00"
                            });
                            //任意
                            int mzdbjmx = 0;
                            foreach (XmlElement pmpicnode in pmdetalinode.SelectNodes("PicItem"))
                            {
                                mTBNetFileBT.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                                {
                                    Xh = mzdbjmx++,
                                    FileID = pmpicnode.GetAttribute("FileID"),
                                    FileGuid = pmpicnode.GetAttribute("FileGuid")
                                });
                            }
                        }
                        mQYInfo.ListTBNetFileBTs.Add(mTBNetFileBT);
                    }

                    //企业业绩
                    项目经理YX = 0;
                    // Company performance records (Main Type A5) follow the same
                    // selection-and-GUID matching as the other categories, with header numbering
                    // restarted at 0.
                    foreach (var item in briralin.企业业绩.Selection)
                    {
                        XmlElement yjnode = doc.SelectSingleNode("ZhengType/Main[@Type='A5']") as XmlElement;
                        foreach (XmlElement yrnode in yjnode.SelectNodes("YJItem"))
                        {
                            if (yrnode.SelectSingleNode("YJGuid").InnerText != item.唯一标识) continue;
                            
                            // Unlike the other categories, ZLLX here gets the suffix ★0 appended
                            // to the Main element's Type attribute.
                            TBNetFileBT mTBNetFileBT = new TBNetFileBT()
                            {
                                Xh = 项目经理YX++,
                                ZLMC = yjnode.GetAttribute("mc"),
                                ZLLX = yjnode.GetAttribute("Type") + "★0",
                                Name = yrnode.SelectSingleNode("YJName").InnerText,
                                NameGuid = yrnode.SelectSingleNode("YJGuid").InnerText
                            };
                            项目经理enclYX = 0;
                            foreach (XmlElement pmdetalinode in yrnode.SelectNodes("DetailZheng"))
                            {
                                mTBNetFileBT.ListTBNetFileMXs.Add(new TBNetFileMX()
                                {
                                    Xh = 项目经理enclYX++,
                                    ZLMC = pmdetalinode.GetAttribute("mc"),
                                    ZLLX = pmdetalinode.GetAttribute("Type"),
                                    ZLYXQ = !string.IsNullOrEmpty(pmdetalinode.GetAttribute("yxq")?.Trim()) ? pmdetalinode.GetAttribute("yxq") : "2990-01-01T00:00:00"
                                });
                                //任意
                                int mzdbjmx = 0;
                                foreach (XmlElement pmpicnode in pmdetalinode.SelectNodes("PicItem"))
                                {
                                    mTBNetFileBT.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                                    {
                                        Xh = mzdbjmx++,
                                        FileID = pmpicnode.GetAttribute("FileID"),
                                        FileGuid = pmpicnode.GetAttribute("FileGuid")
                                    });
                                }
                            }
                            mQYInfo.ListTBNetFileBTs.Add(mTBNetFileBT);
                        }
                    }

                    // One entry per company in G7BRIRALIN.企业, even when it has no certificates at all.
                    res.Add(mQYInfo);
                }

                // A new collection is built on every read, so each access reloads all company XML
                // files, and changes made to a returned collection are not seen by later reads.
                return res;
            }
        }

        /// <summary>
        /// 投标文件列表
        /// </summary>
        public ObservableCollection<TBFile> 投标文件列表 { get; set; } = new ObservableCollection<TBFile>();

        /// <summary>
        /// 投标扩展信息表
        /// </summary>
        public List<TBExInfo> 投标扩展信息表 { get; set; } = new List<TBExInfo>();

        /// <summary>
        /// 文件关联标识
        /// </summary>
        public string UseZBFileGuid => DataModel<DModel>.Current.招标文件标识;

        public string FileGLGuid { get; set; }
        /// <summary>
        /// Serial number of the signing certificate, fetched from Service on every read; CertSN
        /// reads the signing serial from Security instead.
        /// </summary>
        public string UserIdentifier => Service.GetSignCertSN();
        /// <summary>
        /// Cryptograph and FileGLGuid are plain settable values that are never assigned in this
        /// class. TBFileDigitalSignal and DigitalEnvelope must be set before their SHA-1 hash
        /// properties are read, because a null value reaches Encoding.UTF8.GetBytes, which throws.
        /// </summary>
        public string Cryptograph { get; set; }
        /// <summary>
        /// 投标文件数字签名
        /// </summary>
        public string TBFileDigitalSignal { get; set; }
        /// <summary>
        /// 投标文件数字签名摘要值
        /// </summary>
        public string ETBFileDigitalSignalHash => GetSha1Hash(TBFileDigitalSignal);
        /// <summary>
        /// 招标人加密公钥
        /// </summary>
        public string ZBREncryptPublicKey => DataModel<DModel>.Current.招标加密公钥;
        /// <summary>
        /// 投标人加密公钥
        /// </summary>
        public string TBREncryptPublicKey => Service.GetPublicEncryptKey();
        /// <summary>
        /// 投标人签名公钥
        /// </summary>
        public string TBRPublicKey => Service.GetPublicSignKey();
        /// <summary>
        /// 数字信封
        /// </summary>
        public string DigitalEnvelope { get; set; }
        /// <summary>
        ///数字信封摘要值
        /// </summary>
        public string EDigitalEnvelopeHash => GetSha1Hash(DigitalEnvelope);
        /// <summary>
        ///标段编号
        /// </summary>
        public string BiaoDuanNo => 标段编号;
        /// <summary>
        ///标段名称
        /// </summary>
        public string BiaoDuanName => 标段名称;
        /// <summary>
        ///投标人名称
        /// </summary>
        public string UnitName => 投标单位名称;
        /// <summary>
        ///创建时间
        /// </summary>
        public string CreateData => EndBiaoShuDate;

        /// <summary>
        /// Captured once when the instance is created, as local time in yyyy-MM-ddTHH:mm:ss form
        /// with no zone. Through CreateData it feeds JiaoYanNumber, MachineKeyHash, VersionHash and
        /// SoftVersionHash, so assigning EndBiaoShuDate changes all of them together.
        /// </summary>
        string _EndBiaoShuDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
        /// <summary>
        /// 封装完成时间
        /// </summary>
        public string EndBiaoShuDate
        {
            get => _EndBiaoShuDate;
            set => _EndBiaoShuDate = value;
        }

        /// <summary>
        ///客户端机器识别码
        /// </summary>
        public string MachineKey => MAC地址 + "@" + DiskId + "@" + CPU功能编码 + "@" + 主板硬件编码;

        /// <summary>
        ///机器识别码散列值
        /// </summary>
        public string MachineKeyHash => GetSha1Hash(CreateData + MachineKey);

        /// <summary>
        ///版本
        /// </summary>
        public string Version => "3.0";

        /// <summary>
        ///版本散列值
        /// </summary>
        public string VersionHash => GetSha1Hash(CreateData + Version);

        /// <summary>
        /// OrgHash is only stored here; nothing in this class reads it.
        /// </summary>
        public string OrgHash { get;set; }

        /// <summary>
        /// Ehash is the first segment of the text passed to GetCheckNo in CheckNo_CAINFO.
        /// </summary>
        public string Ehash { get; set; }


        /// <summary>
        /// Constant used as the last underscore-separated segment of the CheckNo_CAINFO input.
        /// </summary>
        public string SoftName => "zennolin";

        /// <summary>
        /// Joins Ehash, TBFileDigitalSignal, 标段编号, 标段名称, 投标单位名称 and SoftName with underscores, for
        /// example "E_S_B1_N_U_" followed by SoftName, and passes that text with a fixed key string
        /// to the security extension's GetCheckNo. Null parts concatenate as empty text.
        /// </summary>
        public string CheckNo_CAINFO => SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("BraletorSoft230000", Ehash + "_" + TBFileDigitalSignal + "_" + 标段编号 + "_" + 标段名称 + "_" + 投标单位名称 + "_" + SoftName);

        /// <summary>
        /// Fixed file type "0", hashed as part of SoftVersionHash.
        /// </summary>
        public string FileType => "0";


        public string SoftVersion => 工具版本;
        /// <summary>
        /// Hashes CreateData, FileType and SoftVersion concatenated with no separators, so the
        /// timestamp is immediately followed by "0" and then the tool version.
        /// </summary>
        public string SoftVersionHash => GetSha1Hash(CreateData + FileType + SoftVersion);

        public string FileGLGuid_bhn { get; set; }

        /// <summary>
        /// Encodes the input as UTF-8, hashes it with SHA-1 and returns the 20-byte digest as 40
        /// uppercase hex characters. A null input throws from Encoding.UTF8.GetBytes.
        /// </summary>
        public string GetSha1Hash(string input)
        {
            byte[] data = Encoding.UTF8.GetBytes(input);
            byte[] result = new SHA1CryptoServiceProvider().ComputeHash(data);
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < result.Length; i++)
            {
                // The "x2" format gives two lowercase, zero-padded hex digits per byte; for
                // example, byte 10 becomes "0a".
                stringBuilder.Append(result[i].ToString("x2"));
            }

            string output = stringBuilder.ToString();
            // The uppercase conversion happens once at the end, so "0a" ends up as "0A" in the
            // returned digest.
            return output.ToUpper();
        }
    }

    #region 基本数据类型

    #region 开标一览表


    /// <summary>
    /// 开标一览表信息
    /// </summary>
    public class TBInfo
    {

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 值单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string AttributeBeiZhu { get; set; }

    }
    #endregion


    #region 投标扩展信息表


    /// <summary>
    /// 投标扩展信息
    /// </summary>
    public class TBExInfo
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string KeyExt { get; set; }
        /// <summary>
        /// 标识符【0-文本格式，1-二进制格式（指二进制文件如图片）】
        /// </summary>
        public string KeyType { get; set; }



    }
    #endregion

    /// <summary>
    /// 投标文件列表
    /// </summary>
    public class TBFile
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Xh { get; set; }

        /// <summary>
        /// 文件名【含后缀名】
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 投标文件类型
        /// 0：施工组织方案标
        /// 1：商务存档标
        /// 2：组织机构投标文件
        /// </summary>
        public string TBFileLx { get; set; }

        /// <summary>
        /// 文件类型
        /// TXT
        /// XLS
        /// DOC
        /// RAR
        /// </summary>
        public string FileType { get; set; }
        /// <summary>
        /// 文件摘要值
        /// </summary>
        public string Ehash { get; set; }

        /// <summary>
        /// 文件数字签名
        /// </summary>
        public string FileSignature { get; set; }

        /// <summary>
        /// 投标文件验签公钥
        /// </summary>
        public string PbSignatureKey { get; set; }

        /// <summary>
        /// 目录
        /// </summary>
        public string FileCatalog { get; set; }

        /// <summary>
        /// 投标人名称
        /// </summary>
        public string TenderName { get; set; }

        /// <summary>
        /// 文件的base64编码（优先）
        /// </summary>
        public string BinFile { get; set; }

        /// <summary>
        /// 签名类型——直接取签名的证书的算法，如510
        /// </summary>
        public string SignatureType { get; set; }
    }

    #endregion

    #region 网上证件获取

    /// <summary>
    /// One instance per bidding company: DWGuid and DWName identify the company, and
    /// ListTBNetFileBTs holds its matched credentials in category order A1, A12, A0, A5.
    /// </summary>
    public class TBNetFileInfo
    {
        public string DWName { get; set; }
        public string DWGuid { get; set; }
        public ObservableCollection<TBNetFileBT> ListTBNetFileBTs { get; set; } = new ObservableCollection<TBNetFileBT>();


    }

    /// <summary>
    /// Credential header. Xh starts at 0 and restarts for each category within a company; for A1 it
    /// keeps counting across all selected project managers.
    /// </summary>
    public class TBNetFileBT
    {
        public int Xh { get; set; }
        public string ZLMC { get; set; }
        public string ZLLX { get; set; }
        public string Name { get; set; }
        public string NameGuid { get; set; }
        public ObservableCollection<TBNetFileMX> ListTBNetFileMXs { get; set; } = new ObservableCollection<TBNetFileMX>();

    }

    /// <summary>
    /// Detail document under a header. ZLYXQ holds the yxq attribute or, when that is blank, the
    /// fixed fallback timestamp string.
    /// </summary>
    public class TBNetFileMX
    {
        public int Xh { get; set; }
        public string ZLMC { get; set; }
        public string ZLLX { get; set; }
        public string ZLYXQ { get; set; }
        public ObservableCollection<TBScanFileMX> ListTBScanFileMXMXs { get; set; } = new ObservableCollection<TBScanFileMX>();
    }

    /// <summary>
    /// Scanned picture reference copied from a PicItem's FileID and FileGuid attributes. Xh
    /// restarts at 0 within each detail.
    /// </summary>
    public class TBScanFileMX
    {
        public int Xh { get; set; }
        public string FileID { get; set; }
        public string FileGuid { get; set; }
    }
    #endregion
}
