/*
 * Builds the bidder-side data this module reads. It exposes machine facts, such as local IP,
 * external IP, MAC, OS version and a CPU code, and whether the current structure model holds a 清单
 * segment. It also rebuilds, for every company in the library, a tree of bid material:
 * TBNetFileInfo holds TBNetFileBT titles, each title holds TBNetFileMX details, and each detail
 * holds TBScanFileMX scans. A company whose QY_XML name ends in .xml is read from its XML file by
 * getXml_QYInfo. Any other company is built from its in-memory object by getJson_QYInfo. Both give
 * titles in the order A1, A12, A0, A5.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using TORVIVO.CompanyPkg;
using System.Collections;
using System.Xml.XPath;
using static TORVIVO.Framework.GIssuance;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;
using TORVIVO.Bidder.VeltaBex;

namespace TORVIVO.Bidder.ValreDex
{
    /// <summary>
    /// Extends DataInterfaceModelBase with machine info, the company material tree and plain list
    /// holders that callers fill for people, projects, files, management and the opening summary.
    /// </summary>
    class DataInterfaceModel : DataInterfaceModelBase
    {
        /// <summary>
        /// Keeps at most the first three items that Hardware.IP returns and joins them with no
        /// separator; if Hardware.IP returns null, the whole chain yields null.
        /// </summary>
        public string 本机ip
        {
            get { return Hardware.IP()?.Take(3).Join("")?.ToSafeString(); }
        }
        /// <summary>
        /// Returns Hardware.WebIP unchanged; each get calls it again, so nothing is cached here.
        /// </summary>
        public string 外网ip
        {
            get { return Hardware.WebIP(); }
        }

        /// <summary>
        /// Same shaping as 本机ip: at most the first three items of Hardware.Mac(true), joined with
        /// no separator, and null if Hardware.Mac returns null.
        /// </summary>
        public string 本机mac
        {
            get { return Hardware.Mac(true)?.Take(3).Join("")?.ToSafeString(); }
        }

        public string 操作系统信息
        {
            get { return Environment.OSVersion.VersionString; }
        }

        public string CPU信息
        {
            get { return CPU功能编码; }
        }

        /// <summary>
        /// True when the current structure model's 编制文件 has at least one entry whose FileSegment is
        /// a 清单节点; it is evaluated again on every get.
        /// </summary>
        public bool 是否有清单
        {
            get
            {
                return StructureModel<GModel>.Current.编制文件.Contains(p => p.FileSegment is 清单节点);
            }
        }
        /// <summary>
        /// 投标文件签名值
        /// </summary>
        public string TBFileDigitalSignal { get; set; }

        /// <summary>
        /// 数字信封
        /// </summary>
        public string DigitalEnvelope { get; set; }

        /// <summary>
        /// 投标单位集合
        /// </summary>
        public ObservableCollection<TBNetFileInfo> 投标单位
        {
            // The list is rebuilt from the company library on every get, one TBNetFileInfo per
            // company in G7BRIRALIN.企业 and in the same order, so edits to a returned list are not kept.
            get
            {
                ObservableCollection<TBNetFileInfo> list = new ObservableCollection<TBNetFileInfo>();
                foreach (var item in G7BRIRALIN.企业)
                {
                    TBNetFileInfo tBNetFileInfo = null;
                    // The extension check ignores case, so "A.XML" and "a.xml" both take the XML
                    // path; every other extension, or none, falls through to the object-based
                    // parser.
                    if(Path.GetExtension(item.QY_XML).ToLower() == ".xml")
                    {
                        XmlDocument xmldoc = new XmlDocument();
                        // With no resolver, the loader does not fetch external resources that the
                        // company file references.
                        xmldoc.XmlResolver = null;
                        // The file is expected under the current solution's WorkDir in a "企业库"
                        // folder, by the name stored in QY_XML.
                        xmldoc.Load(Path.Combine(TORVIVO.Framework.ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", item.QY_XML));
                        tBNetFileInfo = getXml_QYInfo(item, xmldoc);
                    }
                    else
                    {
                        // No file is read on this path; everything comes from the QYK企业 object's
                        // collections.
                        tBNetFileInfo = getJson_QYInfo(item);
                    }
                    list.Add(tBNetFileInfo);
                }
                return list;
            }
        }

        /// <summary>
        /// 解析json企业库
        /// </summary>
        /// <param name="QY">企业</param>
        /// <returns></returns>
        private TBNetFileInfo getJson_QYInfo(QYK企业 QY)
        {
            // DWGuid takes the company's 唯一标识, while the A0 title further down uses 企业ID as its
            // NameGuid, so the two ids are kept apart.
            TBNetFileInfo netFileInfo = new TBNetFileInfo()
            {
                DWGuid = QY.唯一标识,
                DWName = QY.企业名称
            };
            // num1 numbers titles within one section and is reset before each section, num2
            // numbers details within one title, and num3 numbers scans within one detail.
            int num1 = 0;
            int num2 = 0;
            int num3 = 0;
            num1 = 0;
            // Only selected project leaders whose 企业ID equals this company's become A1 titles;
            // others in the selection are skipped.
            foreach (QYK人员 item in QY.项目负责人.Selection)
            {
                if (item.企业ID != QY.企业ID)
                    continue;
                TBNetFileBT netFileBt = new TBNetFileBT()
                {
                    Xh = num1++,
                    ZLMC = "项目负责人",
                    ZLLX = "A1",
                    Name = item.姓名,
                    NameGuid = item.唯一标识,
                };
                num2 = 0;
                foreach (QYK附件 child in item.基本证件)
                {
                    // Each detail is appended first and then filled through Last(), so the fields
                    // always land on the detail just added.
                    netFileBt.ListTBNetFileMXs.Add(new TBNetFileMX());
                    netFileBt.ListTBNetFileMXs.Last().Xh = num2++;
                    netFileBt.ListTBNetFileMXs.Last().ZLMC = child.材料名称;
                    netFileBt.ListTBNetFileMXs.Last().ZLLX = child.文件类型;
                    // The object path has no validity data, so every detail here gets the same
                    // fixed validity string.
                    netFileBt.ListTBNetFileMXs.Last().ZLYXQ = "2990-01-01T00:00:00";
                    // num3 is reset right before one scan is added, so each detail on this path
                    // has exactly one scan, with Xh 0 and both FileID and FileGuid set to the
                    // attachment's 文件ID.
                    num3 = 0;
                    netFileBt.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                    {
                        Xh = num3++,
                        FileID = child.文件ID,
                        FileGuid = child.文件ID,
                    });
                }
                netFileInfo.ListTBNetFileBTs.Add(netFileBt);
            }
            num1 = 0;
            // Other proofs become A12 titles named by their own 材料名称; they follow the same 企业ID
            // filter and detail layout as the leaders.
            foreach (QYK其他投标用证明材料 item in QY.其他投标用证明材料.Selection)
            {
                if (item.企业ID != QY.企业ID)
                    continue;
                TBNetFileBT netFileBt = new TBNetFileBT()
                {
                    Xh = num1++,
                    ZLMC = item.材料名称,
                    ZLLX = "A12",
                    NameGuid = item.唯一标识,
                };
                num2 = 0;
                foreach (QYK附件 child in item.附件)
                {
                    netFileBt.ListTBNetFileMXs.Add(new TBNetFileMX());
                    netFileBt.ListTBNetFileMXs.Last().Xh = num2++;
                    netFileBt.ListTBNetFileMXs.Last().ZLMC = child.材料名称;
                    netFileBt.ListTBNetFileMXs.Last().ZLLX = child.文件类型;
                    netFileBt.ListTBNetFileMXs.Last().ZLYXQ = "2990-01-01T00:00:00";
                    num3 = 0;
                    netFileBt.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                    {
                        Xh = num3++,
                        FileID = child.文件ID,
                        FileGuid = child.文件ID,
                    });
                }
                netFileInfo.ListTBNetFileBTs.Add(netFileBt);
            }
            num1 = 0;
            // A single A0 title stands for the whole company, so its Xh is always 0.
            TBNetFileBT netFileBt1 = new TBNetFileBT()
            {
                Xh = num1++,
                ZLMC = "资格审查材料",
                ZLLX = "A0",
                Name = QY.企业名称,
                NameGuid = QY.企业ID,
            };
            num2 = 0;
            // 企业资质 is walked in full, not through a Selection, and each qualification that matches
            // the 企业ID becomes one detail of the single A0 title.
            foreach (QYK企业资质 item in QY.企业资质)
            {
                if (item.企业ID != QY.企业ID)
                    continue;
                netFileBt1.ListTBNetFileMXs.Add(new TBNetFileMX());
                netFileBt1.ListTBNetFileMXs.Last().Xh = num2++;
                netFileBt1.ListTBNetFileMXs.Last().ZLMC = item.材料名称;
                netFileBt1.ListTBNetFileMXs.Last().ZLLX = item.文件类型;
                netFileBt1.ListTBNetFileMXs.Last().ZLYXQ = "2990-01-01T00:00:00";
                num3 = 0;
                netFileBt1.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                {
                    Xh = num3++,
                    FileID = item.文件ID,
                    FileGuid = item.文件ID,
                });
                // The title is added on the first matching qualification only. Three matches give
                // one A0 title with details 0, 1 and 2, and no match leaves the company with no A0
                // title.
                if (!netFileInfo.ListTBNetFileBTs.Contains(netFileBt1))
                    netFileInfo.ListTBNetFileBTs.Add(netFileBt1);
            }
            num1 = 0;
            TBNetFileBT netFileBt2;
            // Selected performance records that match the 企业ID become titles of type "A5★0", named
            // after the project, with one detail per attachment.
            foreach (QYK企业业绩 item in QY.企业业绩.Selection)
            {
                if (item.企业ID != QY.企业ID)
                    continue;
                netFileBt2 = new TBNetFileBT()
                {
                    Xh = num1++,
                    ZLMC = "业绩要求",
                    ZLLX = "A5★0",
                    Name = item.项目名称,
                    NameGuid = item.唯一标识,
                };
                num2 = 0;
                foreach (QYK附件 child in item.附件)
                {
                    netFileBt2.ListTBNetFileMXs.Add(new TBNetFileMX());
                    netFileBt2.ListTBNetFileMXs.Last().Xh = num2++;
                    netFileBt2.ListTBNetFileMXs.Last().ZLMC = child.材料名称;
                    netFileBt2.ListTBNetFileMXs.Last().ZLLX = child.文件类型;
                    netFileBt2.ListTBNetFileMXs.Last().ZLYXQ = "2990-01-01T00:00:00";
                    num3 = 0;
                    netFileBt2.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                    {
                        Xh = num3++,
                        FileID = child.文件ID,
                        FileGuid = child.文件ID,
                    });
                }
                netFileInfo.ListTBNetFileBTs.Add(netFileBt2);
            }
            return netFileInfo;
        }


        /// <summary>
        /// 解析xml企业库
        /// </summary>
        /// <param name="QY">企业</param>
        /// <param name="xmldoc">xml对象</param>
        /// <returns></returns>
        private TBNetFileInfo getXml_QYInfo(QYK企业 QY, XmlDocument xmldoc)
        {
            // The XML path picks entries by the selected records' 唯一标识 rather than by 企业ID, and
            // takes names, types, validity and scans from the file.
            TBNetFileInfo netFileInfo = new TBNetFileInfo()
            {
                DWGuid = QY.唯一标识,
                DWName = QY.企业名称
            };
            int num1 = 0;
            int num2 = 0;
            int num3 = 0;
            num1 = 0;
            // For each selected leader, every PMItem under the A1 Main whose PMGuid matches yields
            // a title. A leader with no matching PMItem adds nothing, and one with two matches
            // adds two titles.
            foreach (QYK人员 item in QY.项目负责人.Selection)
            {
                // The Main node is looked up again on each pass of the outer loop, and the same
                // element comes back each time.
                var zm = xmldoc.SelectSingleNode("ZhengType/Main[@Type='A1']") as XmlElement;
                foreach (XmlElement element in zm.SelectNodes("PMItem"))
                {
                    if (element.SelectSingleNode("PMGuid").InnerText != item.唯一标识)
                        continue;
                    TBNetFileBT netFileBt = new TBNetFileBT()
                    {
                        Xh = num1++,
                        ZLMC = zm.GetAttribute("mc"),
                        ZLLX = zm.GetAttribute("Type"),
                        Name = element.SelectSingleNode("PMName").InnerText,
                        NameGuid = element.SelectSingleNode("PMGuid").InnerText,
                    };
                    num2 = 0;
                    // Each DetailZheng becomes one detail, numbered by num2 from 0 in document
                    // order.
                    foreach (XmlElement element2 in element.SelectNodes("DetailZheng"))
                    {
                        netFileBt.ListTBNetFileMXs.Add(new TBNetFileMX());
                        netFileBt.ListTBNetFileMXs.Last().Xh = num2++;
                        netFileBt.ListTBNetFileMXs.Last().ZLMC = element2.GetAttribute("mc");
                        netFileBt.ListTBNetFileMXs.Last().ZLLX = element2.GetAttribute("Type");
                        // XmlElement.GetAttribute returns an empty string for a missing attribute.
                        // A blank or whitespace-only yxq therefore falls back to the fixed
                        // validity string, and a non-blank one is stored as written, untrimmed.
                        netFileBt.ListTBNetFileMXs.Last().ZLYXQ = !string.IsNullOrEmpty(element2.GetAttribute("yxq")?.Trim())
                           ? element2.GetAttribute("yxq")
                           : "2990-01-01T00:00:00";
                        num3 = 0;
                        // Unlike the object path, a detail here gets one scan per PicItem,
                        // numbered from 0, with FileID and FileGuid read from separate attributes.
                        foreach (XmlElement element3 in element2.SelectNodes("PicItem"))
                        {
                            netFileBt.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                            {
                                Xh = num3++,
                                FileID = element3.GetAttribute("FileID"),
                                FileGuid = element3.GetAttribute("FileGuid"),
                            });
                        }
                    }
                    netFileInfo.ListTBNetFileBTs.Add(netFileBt);
                }
            }
            num1 = 0;
            foreach (QYK其他投标用证明材料 item in QY.其他投标用证明材料.Selection)
            {
                // A12 titles take their name from ZhengMingName and their Name from BeiZhu, and
                // they are matched to the selected proofs by ZMGuid.
                var zm = xmldoc.SelectSingleNode("ZhengType/Main[@Type='A12']") as XmlElement;
                foreach (XmlElement element in zm.SelectNodes("ZMItem"))
                {
                    if (element.SelectSingleNode("ZMGuid").InnerText != item.唯一标识)
                        continue;
                    TBNetFileBT netFileBt = new TBNetFileBT()
                    {
                        Xh = num1++,
                        ZLMC = element.SelectSingleNode("ZhengMingName").InnerText,
                        ZLLX = zm.GetAttribute("Type"),
                        Name = element.SelectSingleNode("BeiZhu").InnerText,
                        NameGuid = element.SelectSingleNode("ZMGuid").InnerText,
                    };
                    num2 = 0;
                    foreach (XmlElement element2 in element.SelectNodes("DetailZheng"))
                    {
                        netFileBt.ListTBNetFileMXs.Add(new TBNetFileMX());
                        netFileBt.ListTBNetFileMXs.Last().Xh = num2++;
                        netFileBt.ListTBNetFileMXs.Last().ZLMC = element2.GetAttribute("mc");
                        netFileBt.ListTBNetFileMXs.Last().ZLLX = element2.GetAttribute("Type");
                        netFileBt.ListTBNetFileMXs.Last().ZLYXQ = !string.IsNullOrEmpty(element2.GetAttribute("yxq")?.Trim())
                          ? element2.GetAttribute("yxq")
                          : "2990-01-01T00:00:00";
                        num3 = 0;
                        foreach (XmlElement element3 in element2.SelectNodes("PicItem"))
                        {
                            netFileBt.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                            {
                                Xh = num3++,
                                FileID = element3.GetAttribute("FileID"),
                                FileGuid = element3.GetAttribute("FileGuid"),
                            });
                        }
                    }
                    netFileInfo.ListTBNetFileBTs.Add(netFileBt);
                }
            }
            num1 = 0;
            // The A0 Main is looked up once and is not tied to any selection: each DanWeiItem
            // whose DanWeiGuid equals the company's 唯一标识 yields a title. Usually one matches, but
            // duplicates would give several titles numbered 0, 1, and so on.
            var element4 = xmldoc.SelectSingleNode("ZhengType/Main[@Type='A0']") as XmlElement;
            foreach (XmlElement element in element4.SelectNodes("DanWeiItem"))
            {
                if (element.SelectSingleNode("DanWeiGuid").InnerText != QY.唯一标识)
                    continue;
                TBNetFileBT netFileBt = new TBNetFileBT()
                {
                    Xh = num1++,
                    ZLMC = element4.GetAttribute("mc"),
                    ZLLX = element4.GetAttribute("Type"),
                    Name = element.SelectSingleNode("DanWeiName").InnerText,
                    NameGuid = element.SelectSingleNode("DanWeiGuid").InnerText,
                };
                num2 = 0;
                // Company qualification details and their scans are read with the same rules as
                // the leaders' details, including the yxq fallback.
                foreach (XmlElement element5 in element.SelectNodes("DetailZheng"))
                {
                    netFileBt.ListTBNetFileMXs.Add(new TBNetFileMX());
                    netFileBt.ListTBNetFileMXs.Last().Xh = num2++;
                    netFileBt.ListTBNetFileMXs.Last().ZLMC = element5.GetAttribute("mc");
                    netFileBt.ListTBNetFileMXs.Last().ZLLX = element5.GetAttribute("Type");
                    netFileBt.ListTBNetFileMXs.Last().ZLYXQ = !string.IsNullOrEmpty(element5.GetAttribute("yxq")?.Trim())
                       ? element5.GetAttribute("yxq")
                       : "2990-01-01T00:00:00";
                    num3 = 0;
                    foreach (XmlElement element3 in element5.SelectNodes("PicItem"))
                    {
                        netFileBt.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                        {
                            Xh = num3++,
                            FileID = element3.GetAttribute("FileID"),
                            FileGuid = element3.GetAttribute("FileGuid"),
                        });
                    }
                }
                netFileInfo.ListTBNetFileBTs.Add(netFileBt);
            }
            num1 = 0;
            foreach (QYK企业业绩 item in QY.企业业绩.Selection)
            {
                // Performance entries are matched by YJGuid against each selected 企业业绩's 唯一标识.
                var zm = xmldoc.SelectSingleNode("ZhengType/Main[@Type='A5']") as XmlElement;
                foreach (XmlElement element in zm.SelectNodes("YJItem"))
                {
                    if (element.SelectSingleNode("YJGuid").InnerText != item.唯一标识)
                        continue;
                    TBNetFileBT netFileBt = new TBNetFileBT()
                    {
                        Xh = num1++,
                        ZLMC = zm.GetAttribute("mc"),
                        ZLLX = zm.GetAttribute("Type") + "★0",
                        Name = element.SelectSingleNode("YJName").InnerText,
                        NameGuid = element.SelectSingleNode("YJGuid").InnerText,
                    };
                    num2 = 0;
                    foreach (XmlElement element2 in element.SelectNodes("DetailZheng"))
                    {
                        netFileBt.ListTBNetFileMXs.Add(new TBNetFileMX());
                        netFileBt.ListTBNetFileMXs.Last().Xh = num2++;
                        netFileBt.ListTBNetFileMXs.Last().ZLMC = element2.GetAttribute("mc");
                        netFileBt.ListTBNetFileMXs.Last().ZLLX = element2.GetAttribute("Type");
                        netFileBt.ListTBNetFileMXs.Last().ZLYXQ = !string.IsNullOrEmpty(element2.GetAttribute("yxq")?.Trim())
                       ? element2.GetAttribute("yxq")
                       : "2990-01-01T00:00:00";
                        num3 = 0;
                        foreach (XmlElement element3 in element2.SelectNodes("PicItem"))
                        {
                            netFileBt.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX()
                            {
                                Xh = num3++,
                                FileID = element3.GetAttribute("FileID"),
                                FileGuid = element3.GetAttribute("FileGuid"),
                            });
                        }
                    }
                    netFileInfo.ListTBNetFileBTs.Add(netFileBt);
                }
            }
            return netFileInfo;
        }


        /// <summary>
        /// All six list properties start empty, so reading them never gives null unless a caller
        /// assigns null. This class itself never adds to them.
        /// </summary>
        public List<MAppiont> 主要人员列表 { get; set; } = new List<MAppiont>();
        public List<MProject> 类似项目列表 { get; set; } = new List<MProject>();
        public List<MFile> 原件复印件 { get; set; } = new List<MFile>();
        public List<MFile> 资格审查资料 { get; set; } = new List<MFile>();

        public List<MManger> 管理机构 { get; set; } = new List<MManger>();
        public List<MTBInfo> 开标一览表 { get; set; } = new List<MTBInfo>();
    }

    /// <summary>
    /// 投标单位
    /// </summary>
    public class TBNetFileInfo
    {
        /// <summary>
        /// 单位名称
        /// </summary>
        public string DWName { get; set; }
        /// <summary>
        /// 企业ID
        /// </summary>
        public string DWGuid { get; set; }
        /// <summary>
        /// Starts empty; the two parsers append titles in section order, A1, A12, A0 then A5, and
        /// Xh restarts at 0 in each section.
        /// </summary>
        public ObservableCollection<TBNetFileBT> ListTBNetFileBTs { get; set; } = new ObservableCollection<TBNetFileBT>();
    }

    /// <summary>
    /// 标题
    /// </summary>
    public class TBNetFileBT
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Xh { get; set; }

        /// <summary>
        /// 明细种类
        /// </summary>
        public string ZLMC { get; set; }

        /// <summary>
        /// 种类类型
        /// </summary>
        public string ZLLX { get; set; }

        /// <summary>
        /// 相关名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 名称GUID
        /// </summary>
        public string NameGuid { get; set; }

        /// <summary>
        /// 明细文件
        /// </summary>
        public ObservableCollection<TBNetFileMX> ListTBNetFileMXs { get; set; } = new ObservableCollection<TBNetFileMX>();
    }

    /// <summary>
    /// 明细
    /// </summary>
    public class TBScanFileMX
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Xh { get; set; }

        /// <summary>
        /// 附件图片ID
        /// </summary>
        public string FileID { get; set; }

        /// <summary>
        /// 附件图片的唯一标识
        /// </summary>
        public string FileGuid { get; set; }
    }

    /// <summary>
    /// 种类明细
    /// </summary>
    public class TBNetFileMX
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Xh { get; set; }
        /// <summary>
        /// 明细种类名称
        /// </summary>
        public string ZLMC { get; set; }
        /// <summary>
        /// 种类类型
        /// </summary>
        public string ZLLX { get; set; }

        /// <summary>
        /// 种类有效期限
        /// </summary>
        public string ZLYXQ { get; set; }

        /// <summary>
        /// Holds the scans of one detail. On the object path it always has exactly one item, and on
        /// the XML path it has one item per PicItem, which may be none.
        /// </summary>
        public ObservableCollection<TBScanFileMX> ListTBScanFileMXMXs { get; set; } = new ObservableCollection<TBScanFileMX>();
    }
    /// <summary>
    /// Holds a single helper that turns a list's emptiness into text.
    /// </summary>
    public static class DataInterfaceExtension
    {
        /// <summary>
        /// Returns "True" when the list has any items and "false" when it is empty; the two
        /// literals differ in case, so callers comparing the text must match exactly.
        /// </summary>
        public static string HaveData(this IList list)
        {
            return list.Count > 0 ? "True" : "false";
        }
    }

    /// <summary>
    /// 人员信息
    /// </summary>
    public class MAppiont
    {
        /// <summary>
        /// ID and the other fields below are plain strings with no validation, so ages, dates and
        /// numbers are kept as text just as they are supplied.
        /// </summary>
        public string ID { get; set; }

        public string 姓名 { get; set; }
        public string 年龄 { get; set; }
        public string 拟在本项目中担任的职务 { get; set; }
        public string 技术职称 { get; set; }
        public string 资历 { get; set; }
        public string filepath { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public string sex { get; set; }
        public string shool { get; set; }
        public string zhuanye { get; set; }
        public string zhenshuno { get; set; }
        public string zhuceno { get; set; }
        public string jinchangdata { get; set; }
    }
    /// <summary>
    /// One similar-project record for 类似项目列表; every field, including the contract price and the
    /// dates, is free text.
    /// </summary>
    public class MProject
    {
        public string ID { get; set; }

        public string 名称及编号 { get; set; }
        public string 合同项目所在地 { get; set; }
        public string 发包人名称 { get; set; }
        public string 发包人地址 { get; set; }
        public string 发包人电话 { get; set; }
        public string 签约合同价 { get; set; }
        public string 开工日期 { get; set; }
        public string 完工日期 { get; set; }
        public string 承担的工作 { get; set; }
        public string 工程质量 { get; set; }
        public string 项目经理 { get; set; }
        public string 技术负责人 { get; set; }
        public string 监理人和总监理工程师以及电话 { get; set; }
        public string 合同项目项目描述 { get; set; }
    }
    /// <summary>
    /// One attachment entry used by both 原件复印件 and 资格审查资料; it keeps the file, a display name, an
    /// attachment id and a path as separate strings.
    /// </summary>
    public class MFile
    {
        public string file { get; set; }
        public string name { get; set; }
        public string attachmentid { get; set; }
        public string filepath { get; set; }
    }
}
