/*
 * Gathers the values that make up a bid file's data interface. Most read-only properties pass
 * through fields of DModel.Current or the Security service, while derived values combine these and
 * hash the result. CreateData, which returns EndBiaoShuDate, is prefixed to the strings hashed for
 * MachineKeyHash, VersionHash and SoftVersionHash, and is appended to DogNum for JiaoYanNumber, so
 * changing the deadline changes all of them. Settable members such as TBFileDigitalSignal,
 * DigitalEnvelope and Ehash must be assigned before the hashes or the check number that read them.
 * 投标单位 rebuilds, on each read, a tree of company certificate data from each company's XML file,
 * and the small classes at the end are the nodes of that tree and the element types of the lists.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using static TORVIVO.Framework.GIssuance;
using TORVIVO.CompanyPkg;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Security.Cryptography;

namespace TORVIVO.Bidder.RenroNor
{
    class DataInterfaceModel : DataInterfaceModelBase
    {
        /// <summary>
        /// 投标单位名称
        /// </summary>
        public string 投标单位名称 { get { return DModel.Current.投标人; } }
        /// <summary>
        /// 标段编号
        /// </summary>
        public string 标段编号 { get { return DModel.Current.标段编号; } }
        /// <summary>
        /// 标段名称
        /// </summary>
        public string 标段名称 { get { return DModel.Current.标段名称; } }
        /// <summary>
        /// 项目名称
        /// </summary>
        public string 项目名称 { get { return DModel.Current.项目名称; } }
        /// <summary> 
        /// 招标人名称
        /// </summary>
        public string 招标人名称 { get { return DModel.Current.招标人; } }

        /// <summary>
        /// 招标代理名称
        /// </summary>
        public string 招标代理名称 { get { return DModel.Current.招标代理; } }

        /// <summary>
        /// 生成投标文件时，签章时间
        /// </summary>
        public string CheckNo_TBXML { get; set; }


        /// <summary>
        /// Returns the first entry of Hardware.DiskID() as text, or an empty string when that list
        /// is empty. It is the second of the four parts of MachineKey, so an empty disk id leaves
        /// two adjacent @ signs in that key.
        /// </summary>
        private string DiskId
        {
            get
            {
                string diskId = "";
                if (Hardware.DiskID().Count > 0)
                {
                    diskId = Hardware.DiskID()[0].ToString();
                }
                return diskId;
            }
        }
        /// <summary>
        /// 招标书创建系统唯一标识 Guid
        /// </summary>
        public string CreateGuid
        {
            get
            {
                return DModel.Current.工程标识;
            }
        }

        /// <summary>
        /// 投标书生成时间
        /// </summary>
        public string CreatBiaoShuDate { get { return DModel.Current.创建时间; } }


        /// <summary>
        /// 联合校验号
        /// </summary>
        public string JiaoYanNumber
        {
            get
            {
                // MD5 of DogNum followed directly by CreateData, with no separator. Both parts are
                // read fresh on each get, so the value follows any later change to EndBiaoShuDate
                // or to the inserted CA device.
                return MD5Helper.GetMD5FromString(DogNum + CreateData, null);
            }
        }
        /// <summary>
        /// 加密锁序列号
        /// 如果没有加密锁，则返回电脑硬件标识组合
        /// </summary>
        public string DogNum
        {
            get
            {
                // Prefers the CA serial from the security service. When IsNullOrEmpty reports it
                // blank, MachineKey is used instead, and that key always contains its three @
                // separators, so the fallback is never empty.
                string sn = Security.Service.GetCASerial();
                if (sn.IsNullOrEmpty())
                {
                    sn = MachineKey;
                }
                return sn;
            }
        }
        /// <summary>
        /// 证书序列号
        /// </summary>
        public string CertSN
        {
            get
            {
                return Security.签名证书序列号;
            }
        }


        /// <summary>
        /// 投标扩展信息表
        /// </summary>
        public List<TBExInfo> 投标扩展信息表 { get; set; } = new List<TBExInfo>();

        /// <summary>
        /// Starts at 0, and nothing in this class changes it.
        /// </summary>
        public int TechPageCount { get; set; } = 0;
        /// <summary>
        /// 投报单位
        /// </summary>
        public ObservableCollection<TBNetFileInfo> 投标单位
        {
            // Builds a new collection on every read, loading each company's XML file again from
            // the 企业库 folder of the current solution's work directory. Repeated reads repeat that
            // file I/O and return separate objects, so callers that need one consistent tree
            // should keep the result.
            get
            {
                ObservableCollection<TBNetFileInfo> list = new ObservableCollection<TBNetFileInfo>();
                // Produces one TBNetFileInfo per company in G7BRIRALIN.企业, in that order. Its
                // entries come from four groups in a fixed order: A1 project leaders, A12 other
                // proof materials, A0 the unit itself and A5 performance records.
                foreach (QYK企业 nd in G7BRIRALIN.企业)
                {
                    XmlDocument tempKeyData = new XmlDocument();
                    tempKeyData.Load(Path.Combine(
                        Framework.ServiceManager.SlnService.CurrentSln.WorkDir,
                        "企业库",
                        nd.QY_XML
                        ));
                    // DWGuid and DWName are taken from the company record, not from its XML file.
                    TBNetFileInfo tbNetFile = new TBNetFileInfo
                    {
                        DWGuid = nd.唯一标识,
                        DWName = nd.企业名称
                    };
                    // xh numbers entries within one group and is reset before each group, xh2
                    // numbers details within one entry, and xh3 numbers pictures within one
                    // detail. Example: two selected leaders that each match one PMItem get Xh 0
                    // and 1, and the A12 group then starts again at 0.
                    int xh = 0;
                    int xh2 = 0;
                    int xh3 = 0;
                    xh = 0;
                    foreach (QYK人员 qyrenyun in nd.项目负责人.Selection)
                    {
                        // The Main element of a group is found by its Type attribute. Whenever
                        // something in this group is selected, the file must contain that element,
                        // because its child nodes are read directly.
                        XmlElement mainNode = tempKeyData.SelectSingleNode(@"ZhengType/Main[@Type='A1']") as XmlElement;
                        foreach (XmlElement pmNode in mainNode.SelectNodes("PMItem"))
                        {
                            // Only PMItem nodes whose PMGuid text equals the selected person's
                            // 唯一标识 produce an entry. A person with no matching node adds nothing,
                            // and one with two matching nodes adds two entries.
                            if (pmNode.SelectSingleNode("PMGuid").InnerText != qyrenyun.唯一标识)
                            {
                                continue;
                            }
                            TBNetFileBT tbFile = new TBNetFileBT()
                            {
                                Xh = xh++,
                                ZLMC = mainNode.GetAttribute("mc"),
                                ZLLX = mainNode.GetAttribute("Type"),
                                Name = pmNode.SelectSingleNode("PMName").InnerText,
                                NameGuid = pmNode.SelectSingleNode("PMGuid").InnerText,
                            };
                            xh2 = 0;
                            // Each DetailZheng becomes a detail row. When the yxq attribute is
                            // missing or blank after trimming, the fixed string
                            // 2990-01-01T00:00:00 is used; otherwise the attribute is kept as
                            // written, untrimmed.
                            foreach (XmlElement detail in pmNode.SelectNodes("DetailZheng")) { 
                                tbFile.ListTBNetFileMXs.Add(new TBNetFileMX()
                                    {
                                        Xh = xh2++,
                                        ZLMC = detail.GetAttribute("mc"),
                                        ZLLX = detail.GetAttribute("Type"),
                                        ZLYXQ = !string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? detail.GetAttribute("yxq") : "2990-01-01T00:00:00",                                        
                                    });
                                xh3 = 0;
                                // Pictures are attached to Last(), which is the detail row added
                                // just above. This loop must therefore stay after that Add, or the
                                // pictures would land on the previous detail.
                                foreach (XmlElement pic in detail.SelectNodes("PicItem"))
                                {
                                    tbFile.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                                        {
                                            Xh = xh3++,
                                            FileID = pic.GetAttribute("FileID"),
                                            FileGuid = pic.GetAttribute("FileGuid"),
                                        });
                                }
                            }
                            // The entry is added only after all of its details and pictures are
                            // filled in.
                            tbNetFile.ListTBNetFileBTs.Add(tbFile);
                        }
                    }

                    xh = 0;
                    // Only proof materials chosen in the company's 其他投标用证明材料 selection are looked
                    // up, matched by ZMGuid.
                    foreach (QYK其他投标用证明材料 qyrenyun in nd.其他投标用证明材料.Selection)
                    {
                        // A12 entries take ZLMC from ZhengMingName and Name from BeiZhu of the
                        // matched ZMItem, rather than from the Main attribute and a name node as
                        // the other groups do.
                        XmlElement mainNode = tempKeyData.SelectSingleNode(@"ZhengType/Main[@Type='A12']") as XmlElement;
                        foreach (XmlElement zmNode in mainNode.SelectNodes("ZMItem"))
                        {
                            if (zmNode.SelectSingleNode("ZMGuid").InnerText != qyrenyun.唯一标识)
                            {
                                continue;
                            }
                            TBNetFileBT tbFile = new TBNetFileBT()
                            {
                                Xh = xh++,
                                ZLMC = zmNode.SelectSingleNode("ZhengMingName").InnerText,
                                ZLLX = mainNode.GetAttribute("Type"),
                                Name = zmNode.SelectSingleNode("BeiZhu").InnerText,
                                NameGuid = zmNode.SelectSingleNode("ZMGuid").InnerText,
                            };
                            xh2 = 0;
                            foreach (XmlElement detail in zmNode.SelectNodes("DetailZheng"))
                            {
                                tbFile.ListTBNetFileMXs.Add(new TBNetFileMX()
                                {
                                    Xh = xh2++,
                                    ZLMC = detail.GetAttribute("mc"),
                                    ZLLX = detail.GetAttribute("Type"),
                                    ZLYXQ = !string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? detail.GetAttribute("yxq") : "2990-01-01T00:00:00",                                    
                                });
                                xh3 = 0;
                                foreach (XmlElement pic in detail.SelectNodes("PicItem"))
                                {
                                    tbFile.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                                    {
                                        Xh = xh3++,
                                        FileID = pic.GetAttribute("FileID"),
                                        FileGuid = pic.GetAttribute("FileGuid"),
                                    });
                                }
                            }
                            tbNetFile.ListTBNetFileBTs.Add(tbFile);
                        }
                    }

                    xh = 0;
                    {
                        // The A0 group depends on no user selection: it matches DanWeiItem nodes
                        // against the company's own 唯一标识, so only items belonging to this company
                        // are taken. The file must contain the A0 Main element for every company.
                        XmlElement mainNode = tempKeyData.SelectSingleNode(@"ZhengType/Main[@Type='A0']") as XmlElement;
                        foreach (XmlElement pmNode in mainNode.SelectNodes("DanWeiItem"))
                        {
                            if (pmNode.SelectSingleNode("DanWeiGuid").InnerText != nd.唯一标识)
                            {
                                continue;
                            }
                            TBNetFileBT tbFile = new TBNetFileBT()
                            {
                                Xh = xh++,
                                ZLMC = mainNode.GetAttribute("mc"),
                                ZLLX = mainNode.GetAttribute("Type"),
                                Name = pmNode.SelectSingleNode("DanWeiName").InnerText,
                                NameGuid = pmNode.SelectSingleNode("DanWeiGuid").InnerText,
                            };
                            xh2 = 0;
                            foreach (XmlElement detail in pmNode.SelectNodes("DetailZheng"))
                            {
                                tbFile.ListTBNetFileMXs.Add(new TBNetFileMX()
                                {
                                    Xh = xh2++,
                                    ZLMC = detail.GetAttribute("mc"),
                                    ZLLX = detail.GetAttribute("Type"),
                                    ZLYXQ = !string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? detail.GetAttribute("yxq") : "2990-01-01T00:00:00",                                    
                                });
                                xh3 = 0;
                                foreach (XmlElement pic in detail.SelectNodes("PicItem"))
                                {
                                    tbFile.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                                    {
                                        Xh = xh3++,
                                        FileID = pic.GetAttribute("FileID"),
                                        FileGuid = pic.GetAttribute("FileGuid"),
                                    });
                                }
                            }
                            tbNetFile.ListTBNetFileBTs.Add(tbFile);
                        }
                    }

                    xh = 0;
                    // Only performance records chosen in the company's 企业业绩 selection are looked
                    // up, matched by YJGuid.
                    foreach (QYK企业业绩 qyYeji in nd.企业业绩.Selection)
                    {
                        XmlElement mainNode = tempKeyData.SelectSingleNode(@"ZhengType/Main[@Type='A5']") as XmlElement;
                        foreach (XmlElement yjNode in mainNode.SelectNodes("YJItem"))
                        {
                            if (yjNode.SelectSingleNode("YJGuid").InnerText != qyYeji.唯一标识)
                            {
                                continue;
                            }
                            // Built in the same way as the A1 group, except that ★0 is appended to
                            // the Main Type for ZLLX, so A5 becomes A5★0.
                            TBNetFileBT tbFile = new TBNetFileBT()
                            {
                                Xh = xh++,
                                ZLMC = mainNode.GetAttribute("mc"),
                                ZLLX = mainNode.GetAttribute("Type")+"★0",
                                Name = yjNode.SelectSingleNode("YJName").InnerText,
                                NameGuid = yjNode.SelectSingleNode("YJGuid").InnerText,
                            };
                            xh2 = 0;
                            foreach (XmlElement detail in yjNode.SelectNodes("DetailZheng"))
                            {
                                tbFile.ListTBNetFileMXs.Add(new TBNetFileMX()
                                {
                                    Xh = xh2++,
                                    ZLMC = detail.GetAttribute("mc"),
                                    ZLLX = detail.GetAttribute("Type"),
                                    ZLYXQ = !string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? detail.GetAttribute("yxq") : "2990-01-01T00:00:00",                                    
                                });
                                xh3 = 0;
                                foreach (XmlElement pic in detail.SelectNodes("PicItem"))
                                {
                                    tbFile.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                                    {
                                        Xh = xh3++,
                                        FileID = pic.GetAttribute("FileID"),
                                        FileGuid = pic.GetAttribute("FileGuid"),
                                    });
                                }
                            }
                            tbNetFile.ListTBNetFileBTs.Add(tbFile);
                        }
                    }
                    // The company is added even when no group produced entries, and is then left
                    // with an empty ListTBNetFileBTs.
                    list.Add(tbNetFile);
                }
                return list;
            }
        }

        /// <summary>
        /// 招标书系统唯一标识
        /// </summary>
        public string UseZBFileGuid { get { return DModel.Current.招标文件标识; } }


        /// <summary>
        /// 招标书相关附件标识
        /// </summary>
        public string FileGLGuid { get; set; }

        /// <summary>
        /// 投标人签名证书序列号，用户唯一标识
        /// </summary>
        public string UserIdentifier { get { return Security.Service.GetSignCertSN(); } }

        /// <summary>
        /// 标文件进行投标人私钥签名生成的Base64编码
        /// </summary>
        public string Cryptograph { get; set; }
        /// <summary>
        /// TBFile.bst的数字签名
        /// </summary>
        public string TBFileDigitalSignal { get; set; }

        /// <summary>
        /// ETBFile.bst数字签名的hash值
        /// </summary>
        public string ETBFileDigitalSignalHash { get { return GetSha1Hash(TBFileDigitalSignal); } }

        /// <summary>
        /// 加密公钥（加密招标书开标一览表）
        /// </summary>
        public string ZBREncryptPublicKey { get { return DModel.Current.招标加密公钥; } }

        /// <summary>
        /// 加密公钥（只有加了数字信封的投标书使用，用于加密数字信封）
        /// </summary>
        public string TBREncryptPublicKey
        {
            get
            {
                return Security.Service.GetPublicEncryptKey();
            }
        }

        /// <summary>
        /// 验签公钥（加密招标书开标一览表数字信息）
        /// </summary>
        public string TBRPublicKey { get { return Security.Service.GetPublicSignKey(); } }

        /// <summary>
        /// Assigned from outside. EDigitalEnvelopeHash reads it on each get, so it has to be set
        /// first.
        /// </summary>
        public string DigitalEnvelope { get; set; }

        /// <summary>
        /// SHA1 of DigitalEnvelope through GetSha1Hash. Reading it while DigitalEnvelope is null
        /// makes Encoding.UTF8.GetBytes throw ArgumentNullException, and the same holds for
        /// ETBFileDigitalSignalHash and TBFileDigitalSignal.
        /// </summary>
        public string EDigitalEnvelopeHash { get { return GetSha1Hash(DigitalEnvelope); } }

        /// <summary>
        /// These English-named aliases return the same values as 标段编号, 标段名称 and 投标单位名称.
        /// </summary>
        public string BiaoDuanNo { get { return 标段编号; } }

        public string BiaoDuanName { get { return 标段名称; } }

        public string UnitName { get { return 投标单位名称; } }

        /// <summary>
        /// 创建时间，取投标书截至时间，精确到秒
        /// </summary>
        public string CreateData { get { return EndBiaoShuDate; } }

        /// <summary>
        /// 机器hash（一机一锁）
        /// </summary>
        public string MachineKey { get { return MAC地址 + "@" + DiskId + "@" + CPU功能编码 + "@" + 主板硬件编码; } }

        /// <summary>
        /// SHA1 of CreateData followed by MachineKey, with no separator. CreateData defaults to the
        /// construction time formatted as yyyy-MM-ddTHH:mm:ss, so two models built at different
        /// seconds hash differently on the same machine unless EndBiaoShuDate is set.
        /// </summary>
        public string MachineKeyHash { get { return GetSha1Hash(CreateData + MachineKey); } }

        /// <summary>
        /// Fixed at 3.0. VersionHash hashes CreateData with this string appended.
        /// </summary>
        public string Version { get { return "3.0"; } }

        public string VersionHash { get { return GetSha1Hash(CreateData + Version); } }

        /// <summary>
        /// 创建时间 + “投标书/投标文件 or 招标书/招标文件” + XML文件中的销售点编码 + UEKEY序列号 + XML文档原始文件的HASH
        /// 实时取值
        /// </summary>
        public string OrgHash { get; set; } 

        /// <summary>
        /// 创建时间 + ”投标书/投标文件 or 招标书/招标文件“ + XML文件中的销售点编码 + UEKEY序列号 + ” MD5(标段编号、标段名称、投标单位名称、工具名称、加密XML文档原始文件的 SHA1)”
        /// </summary>
        public string Ehash { get; set; } 

        /// <summary>
        /// 工具名称
        /// </summary>
        public string SoftName { get { return "SOFT_NAME_PLACEHOLDER"; } }


        public string CheckNo_CAINFO
        {
            get
            {
                // Joins Ehash, TBFileDigitalSignal, the section number, the section name, the
                // bidder name and SoftName with underscores, in that order. The result goes with a
                // fixed key to GetCheckNo of the security extension. Ehash and TBFileDigitalSignal
                // should be assigned before this is read, since unset ones add nothing between
                // their underscores.
                string md5Str = Ehash + "_" + TBFileDigitalSignal + "_" + 标段编号 + "_" + 标段名称 + "_" + 投标单位名称 + "_" + SoftName;
                return TORVIVO.Framework.GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("CHECKNO_KEY_PLACEHOLDER", md5Str);
            }
        }
        /// <summary>
        /// 投标文件类型 0：XML标书 1：.Bst标书
        /// </summary>
        public string FileType { get { return "0"; } }
        /// <summary>
        /// 工具版本 with V in front. SoftVersionHash hashes CreateData, FileType (always 0 here) and
        /// this string joined without separators.
        /// </summary>
        public string SoftVersion { get { return "V"+工具版本; } }

        /// <summary>
        /// 文件类型 + 版本号
        /// </summary>
        public string SoftVersionHash { get { return GetSha1Hash(CreateData + FileType + SoftVersion); } }
        public string FileGLGuid_bhn { get; set; }

        /// <summary>
        /// 投标文件列表
        /// </summary>
        public ObservableCollection<TBFile> 投标文件列表 { get; set; } = new ObservableCollection<TBFile>();

        /// <summary>
        /// 开标一览表
        /// </summary>
        public List<TBInfo> 开标一览表 { get; set; } = new List<TBInfo>();
        /// <summary>
        /// SHA1 HASH对象
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string GetSha1Hash(string input)
        {
            // Hashes the UTF-8 bytes of the input, so non-ASCII text such as Chinese names hashes
            // by its multi-byte encoding.
            byte[] inputBytes = Encoding.UTF8.GetBytes(input);
            SHA1CryptoServiceProvider sha1CryptoServiceProvider = new SHA1CryptoServiceProvider();
            byte[] bytes = sha1CryptoServiceProvider.ComputeHash(inputBytes);
            var builder = new StringBuilder();
            // Each byte becomes two lowercase hex digits, and the whole string is then uppercased.
            // The result is always 40 uppercase hex characters; for example, byte 0x0A gives 0a,
            // then 0A.
            for (int i = 0; i < bytes.Length; i++)
            {
                builder.Append(bytes[i].ToString("x2"));
            }
            return builder.ToString().ToUpper();
        }
        /// <summary>
        /// 投标书截至的标准时间
        /// </summary>
        public string EndBiaoShuDate { get; set; } = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
    }
    /// <summary>
    /// Element type of 开标一览表, holding a name, value, unit and remark per row. The list starts
    /// empty, and this class adds nothing to it.
    /// </summary>
    public class TBInfo
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Unit { get; set; }
        public string AttributeBeiZhu { get; set; }
    }
    /// <summary>
    /// Element type of 投标扩展信息表, holding key/value rows with an extra key field and a key type.
    /// </summary>
    public class TBExInfo
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string KeyExt { get; set; }
        public string KeyType { get; set; }
    }
    /// <summary>
    /// Element type of 投标文件列表. Each instance carries its own Ehash and FileType, which are separate
    /// from the model-level properties of the same names.
    /// </summary>
    public class TBFile
    {
        public int Xh { get; set; }
        public string FileName { get; set; }
        public string TBFileLx { get; set; }
        public string FileType { get; set; }
        public string Ehash { get; set; }
        public string FileSignature { get; set; }
        public string PbSignatureKey { get; set; }
        public string FileCatalog { get; set; }
        public string TenderName { get; set; }
        public string BinFile { get; set; }
        public string SignatureType { get; set; }
    }
    /// <summary>
    /// One per company in 投标单位. ListTBNetFileBTs holds the entries from all four groups, in group
    /// order.
    /// </summary>
    public class TBNetFileInfo
    {
        public string DWName { get; set; }
        public string DWGuid { get; set; }
        public ObservableCollection<TBNetFileBT> ListTBNetFileBTs { get; set; } = new ObservableCollection<TBNetFileBT>();
    }
    /// <summary>
    /// One matched XML item. Xh counts within its group, and ZLLX holds the group's Main Type, with
    /// ★0 appended for A5.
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
    /// One DetailZheng. ZLYXQ is its yxq attribute or the fixed fallback string, and Xh restarts at
    /// 0 for each entry.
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
    /// One PicItem. Xh restarts at 0 for each detail row.
    /// </summary>
    public class TBScanFileMX
    {
        public int Xh { get; set; }
        public string FileID { get; set; }
        public string FileGuid { get; set; }
    }
}
