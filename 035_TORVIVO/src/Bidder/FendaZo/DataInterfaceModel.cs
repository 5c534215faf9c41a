/*
 * Gathers the values a bid-file export reads from a single object. Section, project and party
 * names come from DataModel.Current, certificate and key values from Security.Service, and a
 * machine key is joined from hardware codes, with SHA1 or MD5 digests built from these. The 投标单位
 * property walks each enterprise in G7BRIRALIN.企业 and turns its selected people, qualifications,
 * performance records and attachments into a three-level tree of headers, details and scan files,
 * read either from the enterprise's XML file in the solution's 企业库 folder or from the selection
 * data alone. Most digests prepend CreateData, which reads EndBiaoShuDate, so that time and the
 * settable signature, envelope and licence values must be assigned before the derived properties
 * are read. Derived values are recomputed on each read, not stored.
 */
using TORVIVO.Bidder.RenroNor;
using static TORVIVO.Framework.GIssuance;
using static TORVIVO.Framework.ServiceManager;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using TORVIVO.ComnBidderV5;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.IO;


using System.Security.Cryptography;
using TORVIVO.Framework;
using TORVIVO.CompanyPkg;

namespace TORVIVO.Bidder.FendaZo
{
    internal class DataInterfaceModel : DataInterfaceModelBase
    {
        /// <summary>
        /// These pass straight through to DataModel.Current on every read, so they reflect
        /// whichever project is current at that moment; BiaoDuanNo, BiaoDuanName, UnitName and
        /// CheckNo_CAINFO reuse them.
        /// </summary>
        public string 投标单位名称 => DataModel.Current.投标人;

        public string 标段编号 => DataModel.Current.标段编号;

        public string 标段名称 => DataModel.Current.标段名称;

        public string 项目名称 => DataModel.Current.项目名称;

        public string 招标人名称 => DataModel.Current.招标人;

        public string 招标代理名称 => DataModel.Current.招标代理;



        #region 节点一


        /// <summary>
        /// Set by callers; nothing shown in this class reads or computes it.
        /// </summary>
        public string CheckNo_TBXML { get; set; }

        // 磁盘驱动器标识
        private string DiskId
        {
            get
            {
                // Returns the string form of the first entry of Hardware.DiskID(), or an empty
                // string when the list is empty; in that case MachineKey still keeps its "@"
                // separators around an empty segment.
                string DiskID = "";
                if (Hardware.DiskID().Count > 0)
                {
                    DiskID = Hardware.DiskID()[0].ToString();
                }

                return DiskID;
            }
        }

        ///系统全局唯一工程标识：即标准格式的Guid字符串，在电子标的创建时生成，全局唯一，保持不变
        public string CreateGuid => DataModel.Current.工程标识;
         
        //创建标书的日期时间
        public string CreatBiaoShuDate => DataModel.Current.创建时间;

        //加密锁编号,MacHiNeKEY ，投标单位生成电子标后，使用MD5对二者同时摘要，供校验文件真实性              
        public string JiaoYanNumber => MD5Helper.GetMD5FromString(DogNum + CreateData);

        // 加密锁编号                   
        public string DogNum
        {
            // Prefers the CA serial from the security service and falls back to MachineKey when it
            // is null or empty, so JiaoYanNumber, the MD5 of DogNum plus CreateData, always has a
            // non-empty first part tied to this machine when no serial is available.
            get
            {
                string DogNums = Security.Service.GetCASerial();
                if (DogNums.IsNullOrEmpty())
                {
                    DogNums = MachineKey;
                }

                return DogNums;
            }

        }

        //数字证书序列号
        public string CertSN => Security.签名证书序列号;


        //封面页数txt格式
        public int TechPageCount { get; set; }


        /// <summary>
        /// 投标单位基础信息JSON解析
        /// </summary>
        public ObservableCollection<TBNetFileInfo> 投标单位
        {
            // A fresh collection is built on every read and any XML is reloaded from disk each
            // time, so two reads return separate objects with separate contents.
            get
            {
                ObservableCollection<TBNetFileInfo> dnetfiles = new ObservableCollection<TBNetFileInfo>();
                foreach (var item in G7BRIRALIN.企业)
                {
                    TBNetFileInfo dnetfile = null;
                    // The extension is lowercased before comparing, so both "a.XML" and "a.xml"
                    // take the XML path; any other extension builds the entry from selection data
                    // only.
                    if (Path.GetExtension(item.QY_XML).ToLower() == ".xml")
                    {
                        XmlDocument xmldoc = new XmlDocument();
                        // The file is resolved under the current solution's work directory in the
                        // 企业库 subfolder; XmlDocument.Load throws if the file is missing or is not
                        // well-formed XML.
                        xmldoc.Load(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "企业库", item.QY_XML));
                        dnetfile = getXml_QYInfo(item, xmldoc);
                    }
                    else
                    {
                        dnetfile = getJson_QYInfo(item);
                    }

                    // One entry is added per enterprise, in the same order as G7BRIRALIN.企业.
                    dnetfiles.Add(dnetfile);
                }

                return dnetfiles;
            }
        }

        /// <summary>
        /// Builds the tree purely from the enterprise's selection data. Each category restarts Xh1
        /// at 0, so header numbers count within a category, not across the whole result; Xh2
        /// numbers the kept details under one header, and every detail carries exactly one
        /// scan-file entry whose FileID and FileGuid both come from the material's 文件ID.
        /// </summary>
        private TBNetFileInfo getJson_QYInfo(QYK企业 QY)
        {
            // DWGuid takes the enterprise's 唯一标识 here, while the A0 header on this path uses 企业ID
            // as its NameGuid.
            TBNetFileInfo result = new TBNetFileInfo()
            {
                DWGuid = QY.唯一标识,
                DWName = QY.企业名称,
            };

            int Xh1 = 0;
            int Xh2 = 0;
            int Xh3 = 0;
            //项目负责人
            Xh1 = 0;
            foreach (var item_XM in QY.项目负责人.Selection)
            {
                // Items whose 企业ID differs from this enterprise produce no header, so records
                // assigned to another bidding unit are left out of the tree.
                if (item_XM.企业ID != QY.企业ID)
                {//分配给投标单位的，暂时页面不显示。
                    continue;
                }

                TBNetFileBT notetbfb = new TBNetFileBT()
                {
                    Xh = Xh1++,
                    ZLMC = "项目负责人",
                    ZLLX = "A1",
                    Name = item_XM.姓名,
                    NameGuid = item_XM.唯一标识,
                };

                Xh2 = 0;
                foreach (var item_XMCailiao in item_XM.基本证件)
                {
                    // Only materials whose 是否选中 equals false are dropped; the others are numbered
                    // consecutively, e.g. ticks of true, false, true give details with Xh 0 and 1.
                    if (item_XMCailiao.是否选中 == false)
                    {//取消勾选
                        continue;
                    }

                    // On this path ZLYXQ is always the same fixed literal, because no validity
                    // value is read from the material.
                    notetbfb.ListTBNetFileMXs.Add(new TBNetFileMX
                    {
                        Xh = Xh2++,
                        ZLMC = item_XMCailiao.材料名称,
                        ZLLX = item_XMCailiao.文件类型,
                        ZLYXQ = "2990-01-01T00:00:00",
                    });
                    // Xh3 is reset for each detail and incremented once, so every scan entry built
                    // here has Xh 0.
                    Xh3 = 0;
                    // Last() is the detail added just above, which attaches the scan entry to that
                    // detail.
                    notetbfb.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX
                    {
                        Xh = Xh3++,
                        FileID = item_XMCailiao.文件ID,
                        FileGuid = item_XMCailiao.文件ID,
                    });
                }

                result.ListTBNetFileBTs.Add(notetbfb);
            }

            //其他投标用证明材料
            Xh1 = 0;
            // Other proof materials use the item's own material name as ZLMC with type A12, and
            // set no person name.
            foreach (var item_QT in QY.其他投标用证明材料.Selection)
            {
                if (item_QT.企业ID != QY.企业ID)
                {//分配给投标单位的，暂时页面不显示。
                    continue;
                }

                TBNetFileBT notetbfb = new TBNetFileBT()
                {
                    Xh = Xh1++,
                    ZLMC = item_QT.材料名称,
                    ZLLX = "A12",
                    NameGuid = item_QT.唯一标识,
                };
                Xh2 = 0;
                foreach (var item_QTCailiao in item_QT.附件)
                {
                    if (item_QTCailiao.是否选中 == false)
                    {
                        continue;
                    }
                    notetbfb.ListTBNetFileMXs.Add(new TBNetFileMX
                    {
                        Xh = Xh2++,
                        ZLMC = item_QTCailiao.材料名称,
                        ZLLX = item_QTCailiao.文件类型,
                        ZLYXQ = "2990-01-01T00:00:00",
                    });
                    Xh3 = 0;
                    notetbfb.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX
                    {
                        Xh = Xh3++,
                        FileID = item_QTCailiao.文件ID,
                        FileGuid = item_QTCailiao.文件ID,
                    });
                }

                result.ListTBNetFileBTs.Add(notetbfb);
            }

            //资格审查材料
            {
                // This block runs unconditionally, so exactly one A0 header with Xh 0 is always
                // added, even when no qualification passes the filter and the header ends up with
                // no details.
                Xh1 = 0;
                TBNetFileBT notetbfb = new TBNetFileBT()
                {
                    Xh = Xh1++,
                    ZLMC = "资格审查材料",
                    ZLLX = "A0",
                    Name = QY.企业名称,
                    NameGuid = QY.企业ID,
                };
                Xh2 = 0;
                // Unlike the other categories, qualifications are filtered only by 企业ID; 是否选中 is
                // not checked here.
                foreach (var item_QYZZ in QY.企业资质.Selection)
                {
                    if (item_QYZZ.企业ID != QY.企业ID)
                    {//分配给投标单位的，暂时页面不显示。
                        continue;
                    }

                    notetbfb.ListTBNetFileMXs.Add(new TBNetFileMX
                    {
                        Xh = Xh2++,
                        ZLMC = item_QYZZ.材料名称,
                        ZLLX = item_QYZZ.文件类型,
                        ZLYXQ = "2990-01-01T00:00:00",
                    });
                    Xh3 = 0;
                    notetbfb.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX
                    {
                        Xh = Xh3++,
                        FileID = item_QYZZ.文件ID,
                        FileGuid = item_QYZZ.文件ID,
                    });
                }
                result.ListTBNetFileBTs.Add(notetbfb);
            }

            //项目管理人员
            Xh1 = 0;
            // Same shape as the project-lead block, but tagged A3 and titled as management staff
            // qualification.
            foreach (var item_XM in QY.项目管理人员.Selection)
            {
                if (item_XM.企业ID != QY.企业ID)
                {
                    continue;
                }

                TBNetFileBT notetbfb = new TBNetFileBT()
                {
                    Xh = Xh1++,
                    ZLMC = "项目管理人员资格",
                    ZLLX = "A3",
                    Name = item_XM.姓名,
                    NameGuid = item_XM.唯一标识,
                };

                Xh2 = 0;
                foreach (var item_XMCailiao in item_XM.基本证件)
                {
                    if (item_XMCailiao.是否选中 == false)
                    {
                        continue;
                    }
                    notetbfb.ListTBNetFileMXs.Add(new TBNetFileMX
                    {
                        Xh = Xh2++,
                        ZLMC = item_XMCailiao.材料名称,
                        ZLLX = item_XMCailiao.文件类型,
                        ZLYXQ = "2990-01-01T00:00:00",
                    });
                    Xh3 = 0;
                    notetbfb.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX
                    {
                        Xh = Xh3++,
                        FileID = item_XMCailiao.文件ID,
                        FileGuid = item_XMCailiao.文件ID,
                    });
                }
                result.ListTBNetFileBTs.Add(notetbfb);
            }

            //企业业绩
            Xh1 = 0;
            // Performance records are tagged "A5★1" on this path, whereas the XML path appends
            // "★0" to the same category's Type.
            foreach (var item_YJ in QY.企业业绩.Selection)
            {
                if (item_YJ.企业ID != QY.企业ID)
                {
                    continue;
                }

                TBNetFileBT notetbfb = new TBNetFileBT()
                {
                    Xh = Xh1++,
                    ZLMC = "业绩要求",
                    ZLLX = "A5★1",
                    Name = item_YJ.项目名称,
                    NameGuid = item_YJ.唯一标识,
                };

                Xh2 = 0;
                foreach (var item_YJCailiao in item_YJ.附件)
                {
                    if (item_YJCailiao.是否选中 == false)
                    {
                        continue;
                    }
                    notetbfb.ListTBNetFileMXs.Add(new TBNetFileMX
                    {
                        Xh = Xh2++,
                        ZLMC = item_YJCailiao.材料名称,
                        ZLLX = item_YJCailiao.文件类型,
                        ZLYXQ = "2990-01-01T00:00:00",
                    });
                    Xh3 = 0;
                    notetbfb.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX
                    {
                        Xh = Xh3++,
                        FileID = item_YJCailiao.文件ID,
                        FileGuid = item_YJCailiao.文件ID,
                    });
                }
                result.ListTBNetFileBTs.Add(notetbfb);
            }

            //企业经营资质
            Xh1 = 0;
            foreach (var item_JYZZ in QY.企业经营资质.Selection)
            {
                if (item_JYZZ.企业ID != QY.企业ID)
                {
                    continue;
                }

                // Operating qualifications use the certificate name for both ZLMC and Name.
                TBNetFileBT notetbfb = new TBNetFileBT()
                {
                    Xh = Xh1++,
                    ZLMC = item_JYZZ.资质证书名称,
                    ZLLX = "A17",
                    Name = item_JYZZ.资质证书名称,
                    NameGuid = item_JYZZ.唯一标识,
                };

                Xh2 = 0;
                foreach (var item_YJCailiao in item_JYZZ.附件列表)
                {
                    if (item_YJCailiao.是否选中 == false)
                    {
                        continue;
                    }
                    // Each kept attachment becomes a detail with a fixed name and type A1718
                    // rather than its own name, so details under an A17 header differ only by Xh
                    // and file id.
                    notetbfb.ListTBNetFileMXs.Add(new TBNetFileMX
                    {
                        Xh = Xh2++,
                        ZLMC = "投标企业资质材料",
                        ZLLX = "A1718",
                        ZLYXQ = "2990-01-01T00:00:00",
                    });
                    Xh3 = 0;
                    notetbfb.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX
                    {
                        Xh = Xh3++,
                        FileID = item_YJCailiao.文件ID,
                        FileGuid = item_YJCailiao.文件ID,
                    });
                }
                result.ListTBNetFileBTs.Add(notetbfb);
            }


            // Headers are appended in the category order A1, A12, A0, A3, A5, A17.
            return result;
        }

        /// <summary>
        /// Builds the same tree from the enterprise's XML and covers only the A1, A12, A0 and A5
        /// categories. For A1, A12 and A5, each selected item's 唯一标识 is matched against the guid
        /// child of every item element under ZhengType/Main of that Type, so a guid listed twice
        /// yields two headers and an unlisted guid yields none. Header names, types and detail data
        /// come from XML attributes, not from the selection.
        /// </summary>
        private TBNetFileInfo getXml_QYInfo(QYK企业 QY, XmlDocument xmldoc)
        {//以下代码从XML提取而来，不一定错误2021年10月1日

            //投标单位基本信息
            //获取图片
            //基本证件，直接序号乘以1000 + 100即可
            //其他，如主体是A12，item是，则请移步常规处理序号

            TBNetFileInfo result = new TBNetFileInfo()
            {
                DWGuid = QY.唯一标识,
                DWName = QY.企业名称,
            };

            int Xh1 = 0;
            int Xh2 = 0;
            int Xh3 = 0;

            #region A1 项目负责人
            Xh1 = 0;
            foreach (var item_XM in QY.项目负责人.Selection)
            {
                // The result is cast with as, so the XML must contain this Main element whenever
                // any project lead is selected, or SelectNodes is called on null.
                XmlElement mainA1 = xmldoc.SelectSingleNode("ZhengType/Main[@Type='A1']") as XmlElement;
                foreach (XmlElement item in mainA1.SelectNodes("PMItem"))
                {
                    // Every PMItem must contain PMGuid, since its InnerText is read without
                    // checking the node first.
                    if (item.SelectSingleNode("PMGuid").InnerText != item_XM.唯一标识)
                    {
                        continue;
                    }

                    TBNetFileBT notetbfb = new TBNetFileBT()
                    {
                        Xh = Xh1++,
                        ZLMC = mainA1.GetAttribute("mc"),
                        ZLLX = mainA1.GetAttribute("Type"),
                        Name = item.SelectSingleNode("PMName").InnerText,
                        NameGuid = item.SelectSingleNode("PMGuid").InnerText,
                    };

                    Xh2 = 0;
                    foreach (XmlElement detail in item.SelectNodes("DetailZheng"))//遍历子证件
                    {
                        // A detail is dropped only when a 基本证件 entry with the same 材料名称 exists and
                        // is unticked; when none matches, ?. yields null, null == false is false,
                        // and the detail is kept.
                        if (item_XM.基本证件.FirstOrDefault(p => p.材料名称 == detail.GetAttribute("mc"))?.是否选中 == false)
                        {//取消勾选
                            continue;
                        }

                        // XmlElement.GetAttribute returns an empty string for a missing attribute,
                        // so a missing, empty or whitespace-only yxq falls back to the fixed
                        // default, while a present value is used untrimmed.
                        notetbfb.ListTBNetFileMXs.Add(new TBNetFileMX
                        {
                            Xh = Xh2++,
                            ZLMC = detail.GetAttribute("mc"),
                            ZLLX = detail.GetAttribute("Type"),
                            ZLYXQ = !string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? detail.GetAttribute("yxq") : "2990-01-01T00:00:00",
                        });
                        Xh3 = 0;
                        // Unlike the selection path, every PicItem becomes its own scan entry,
                        // numbered 0, 1, 2 and so on, with FileID and FileGuid read from separate
                        // attributes.
                        foreach (XmlElement pic in detail.SelectNodes("PicItem"))//遍历图片
                        {
                            notetbfb.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX
                            {
                                Xh = Xh3++,
                                FileID = pic.GetAttribute("FileID"),
                                FileGuid = pic.GetAttribute("FileGuid"),
                            });
                        }
                    }
                    result.ListTBNetFileBTs.Add(notetbfb);
                }
            }
            #endregion A1 项目负责人

            #region A12 其他投标用证明材料
            Xh1 = 0;
            foreach (var item_QT in QY.其他投标用证明材料.Selection)
            {
                // A12 headers take ZLMC from ZhengMingName and Name from BeiZhu, and their details
                // are matched against the item's 附件 by material name.
                XmlElement mainA12 = xmldoc.SelectSingleNode("ZhengType/Main[@Type='A12']") as XmlElement;
                foreach (XmlElement item in mainA12.SelectNodes("ZMItem"))
                {
                    if (item.SelectSingleNode("ZMGuid").InnerText != item_QT.唯一标识)
                    {
                        continue;
                    }

                    TBNetFileBT notetbfb = new TBNetFileBT()
                    {
                        Xh = Xh1++,
                        ZLMC = item.SelectSingleNode("ZhengMingName").InnerText,
                        ZLLX = mainA12.GetAttribute("Type"),
                        Name = item.SelectSingleNode("BeiZhu").InnerText,
                        NameGuid = item.SelectSingleNode("ZMGuid").InnerText,
                    };

                    Xh2 = 0;
                    foreach (XmlElement detail in item.SelectNodes("DetailZheng"))//遍历子证件
                    {
                        if (item_QT.附件.FirstOrDefault(p => p.材料名称 == detail.GetAttribute("mc"))?.是否选中 == false)
                        {//取消勾选
                            continue;
                        }

                        notetbfb.ListTBNetFileMXs.Add(new TBNetFileMX
                        {
                            Xh = Xh2++,
                            ZLMC = detail.GetAttribute("mc"),
                            ZLLX = detail.GetAttribute("Type"),
                            ZLYXQ = !string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? detail.GetAttribute("yxq") : "2990-01-01T00:00:00",
                        });
                        Xh3 = 0;
                        foreach (XmlElement pic in detail.SelectNodes("PicItem"))//遍历图片
                        {
                            notetbfb.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX
                            {
                                Xh = Xh3++,
                                FileID = pic.GetAttribute("FileID"),
                                FileGuid = pic.GetAttribute("FileGuid"),
                            });
                        }
                    }
                    result.ListTBNetFileBTs.Add(notetbfb);
                }
            }
            #endregion

            #region A0 资格审查材料
            Xh1 = 0;
            // A0 is not driven by the selection: every DanWeiItem is read and only the one whose
            // DanWeiGuid equals the enterprise's 唯一标识 is kept, so Xh1 stays at 0 unless that guid
            // repeats.
            XmlElement mainA0 = xmldoc.SelectSingleNode("ZhengType/Main[@Type='A0']") as XmlElement;
            foreach (XmlElement item in mainA0.SelectNodes("DanWeiItem"))
            {
                if (item.SelectSingleNode("DanWeiGuid").InnerText != QY.唯一标识)
                {//因为A0中只有单位的证件，所以如果不是当前企业，无需遍历
                    continue;
                }
                TBNetFileBT notetbfb = new TBNetFileBT()
                {
                    Xh = Xh1++,
                    ZLMC = mainA0.GetAttribute("mc"),
                    ZLLX = mainA0.GetAttribute("Type"),
                    Name = item.SelectSingleNode("DanWeiName").InnerText,
                    NameGuid = item.SelectSingleNode("DanWeiGuid").InnerText,
                };

                Xh2 = 0;
                foreach (XmlElement detail in item.SelectNodes("DetailZheng"))//遍历子证件
                {
                    // Details are checked against the enterprise's 企业资质 by material name, using
                    // the same keep-when-unmatched rule as A1.
                    if (QY.企业资质.FirstOrDefault(p => p.材料名称 == detail.GetAttribute("mc"))?.是否选中 == false)
                    {//取消勾选
                        continue;
                    }

                    notetbfb.ListTBNetFileMXs.Add(new TBNetFileMX
                    {
                        Xh = Xh2++,
                        ZLMC = detail.GetAttribute("mc"),
                        ZLLX = detail.GetAttribute("Type"),
                        ZLYXQ = !string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? detail.GetAttribute("yxq") : "2990-01-01T00:00:00",
                    });
                    Xh3 = 0;
                    foreach (XmlElement pic in detail.SelectNodes("PicItem"))//遍历图片
                    {
                        notetbfb.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX
                        {
                            Xh = Xh3++,
                            FileID = pic.GetAttribute("FileID"),
                            FileGuid = pic.GetAttribute("FileGuid"),
                        });
                    }
                }
                result.ListTBNetFileBTs.Add(notetbfb);
            }
            #endregion

            #region A5 企业业绩
            Xh1 = 0;
            foreach (var item_YJ in QY.企业业绩.Selection)
            {
                var mianA5 = xmldoc.SelectSingleNode("ZhengType/Main[@Type='A5']") as XmlElement;
                foreach (XmlElement item in mianA5.SelectNodes("YJItem"))
                {
                    if (item.SelectSingleNode("YJGuid").InnerText != item_YJ.唯一标识)
                    {
                        continue;
                    }

                    // The header type appends "★0" to the Type attribute, e.g. a Type of A5 gives
                    // A5★0.
                    TBNetFileBT notetbfb = new TBNetFileBT()
                    {
                        Xh = Xh1++,
                        ZLMC = mianA5.GetAttribute("mc"),
                        ZLLX = mianA5.GetAttribute("Type") + "★0",
                        Name = item.SelectSingleNode("YJName").InnerText,
                        NameGuid = item.SelectSingleNode("YJGuid").InnerText,
                    };

                    Xh2 = 0;
                    foreach (XmlElement detail in item.SelectNodes("DetailZheng"))//遍历子证件
                    {
                        // A5 details are checked against the 附件 of the performance item by
                        // material name, so ticking on that item's attachments decides here.
                        if (item_YJ.附件.FirstOrDefault(p => p.材料名称 == detail.GetAttribute("mc"))?.是否选中 == false)
                        {//取消勾选
                            continue;
                        }

                        notetbfb.ListTBNetFileMXs.Add(new TBNetFileMX
                        {
                            Xh = Xh2++,
                            ZLMC = detail.GetAttribute("mc"),
                            ZLLX = detail.GetAttribute("Type"),
                            ZLYXQ = !string.IsNullOrEmpty(detail.GetAttribute("yxq")?.Trim()) ? detail.GetAttribute("yxq") : "2990-01-01T00:00:00",
                        });
                        Xh3 = 0;
                        foreach (XmlElement pic in detail.SelectNodes("PicItem"))//遍历图片
                        {
                            notetbfb.ListTBNetFileMXs.Last().ListTBScanFileMXMXs.Add(new TBScanFileMX
                            {
                                Xh = Xh3++,
                                FileID = pic.GetAttribute("FileID"),
                                FileGuid = pic.GetAttribute("FileGuid"),
                            });
                        }
                    }
                    result.ListTBNetFileBTs.Add(notetbfb);
                }
            }
            #endregion
            // Headers are appended in the category order A1, A12, A0, A5.
            return result;
        }



        // 招标用户标识



        /// <summary>
        /// 系统唯一的该招标文件的标识,TBTYAN004.20_1 24.06.21 投标客户端需要传入此工程标识
        /// </summary>
        public string UseZBFileGuid => DataModel.Current.招标文件标识;
        /// <summary>
        /// 前提需要审核，审核通过后，创建工程，并填补创建工程的对应标段表的Guid，最后严格同招标人一致，2024年6月24日
        /// </summary>
        public string FileGLGuid { get; set; }

        // 投标人标识，明文用途及摘要的内容为数字证书序列号
        public string UserIdentifier => Security.Service.GetSignCertSN();
        //摘要算法为SHA1，使用投标人自己的数字证书
        public string Cryptograph { get; set; }



        //标书文件的数字签名
        public string TBFileDigitalSignal { get; set; }

        //标书文件的数字签名的Hash，SHA1算法
        public string ETBFileDigitalSignalHash => GetSha1Hash(TBFileDigitalSignal);

        // 平台公开信封的加密公钥ZBREncryptPublicKey
        public string ZBREncryptPublicKey => DataModel.Current.招标加密公钥;

        // 投标人非对称加密公钥TBREncryptPublicKey
        public string TBREncryptPublicKey => Security.Service.GetPublicEncryptKey();

        // 投标人非对称签名公钥TBRPublicKey
        public string TBRPublicKey => Security.Service.GetPublicSignKey();

        // 最终用投标人非对称加密公钥进行加密后的数字信封DigitalEnvelope
        public string DigitalEnvelope { get; set; }



        //数字信封数据Hash，SHA1算法EDigitalEnvelopeHash
        public string EDigitalEnvelopeHash => GetSha1Hash(DigitalEnvelope);

        //投标人标段唯一标识
        public string BiaoDuanNo => 标段编号;

        //投标人标段名称
        public string BiaoDuanName => 标段名称;

        // 投标人企业名称
        public string UnitName => 投标单位名称;

        //投标文件制作时间
        public string CreateData => EndBiaoShuDate;

        //本机唯一标识
        public string MachineKey => MAC地址 + "@" + DiskId + "@" + CPU功能编码 + "@" + 主板硬件编码;

        //本机唯一标识的Hash，SHA1算法，由投标文件制作时间参与加密
        public string MachineKeyHash => GetSha1Hash(CreateData + MachineKey);

        // 客户端版本号
        public string Version => "3.0";

        //客户端版本号的Hash，SHA1算法，由投标文件制作时间参与加密
        public string VersionHash => GetSha1Hash(CreateData + Version);

        //数据拆分和抽取后的校验Code，用于校验数据拆分和抽取过程中的摘要的真实性，该Code将作为摘要的最终计算结果。
        public string OrgHash { get; set; }


        //营业执照hash值
        public string Ehash { get; set; }

        /// <summary>
        /// 客户端软件名称
        /// </summary>
        public string SoftName => "zennolin";


        //检验码CheckNo_CAINFO
        public string CheckNo_CAINFO
        {
            get
            {
 

                // The six parts are joined with underscores; a null part becomes empty text, so a
                // null Ehash, for example, gives a string that starts with "_".
                string str = Ehash + "_" + TBFileDigitalSignal + "_" + 标段编号 + "_" + 标段名称 + "_" + 投标单位名称 + "_" + SoftName;
 
                // The joined string and a fixed key string go to GetCheckNo on the security
                // extension service, so the result changes whenever Ehash, TBFileDigitalSignal or
                // any section or unit name changes.
                return TORVIVO.Framework.GIssuance.SecurityService<ISecurityExtensionForEpoint>().GetCheckNo("CHECKNO_KEY_PLACEHOLDER", str);

            }
        }



        //客户端投标软件类型，一般与FileType的值取得一样：0，客户端输出的是投标文件；1，客户端输出的是投标预检文件
        public string FileType => "0";


        // 客户端全局版本号+子版本号，不仅仅是限客户端版本号 
        public string SoftVersion => 工具版本;

        //客户端全局版本号的+子版本号的HASH
        public string SoftVersionHash => GetSha1Hash(CreateData + FileType + SoftVersion);


        /// <summary>
        /// 返回标段关联Guid，不然服务端报错 2024年1月8日
        /// </summary>
        public string FileGLGuid_bhn { get; set; }

        /// <summary>
        /// Returns the SHA1 of the UTF-8 bytes of input as 40 uppercase hex characters.
        /// Encoding.UTF8.GetBytes throws on a null string, so ETBFileDigitalSignalHash and
        /// EDigitalEnvelopeHash need their settable sources assigned first. MachineKeyHash,
        /// VersionHash and SoftVersionHash always pass a non-null string, because concatenation
        /// turns null parts into empty text.
        /// </summary>
        public string GetSha1Hash(string input)
        {
            // 计算输入字符串的SHA1哈希  
            byte[] inputBytes = Encoding.UTF8.GetBytes(input);
            byte[] hashBytes;
            using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
            {
                hashBytes = sha1.ComputeHash(inputBytes);
            }

            // 将字节哈希值转换为十六进制字符串  
            StringBuilder hashString = new StringBuilder();
            for (int i = 0; i < hashBytes.Length; i++)
            {
                // Each of the 20 hash bytes becomes two lowercase hex digits, e.g. 0x0A gives
                // "0a", and the final ToUpper turns that into "0A".
                hashString.Append(hashBytes[i].ToString("x2"));
            }
            // 返回SHA1哈希值的十六进制字符串表示  
            return hashString.ToString().ToUpper();
        }

        //投标时间
        public string EndBiaoShuDate { get; set; } = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");


        /// <summary>
        /// These three collections start empty so they are never null unless reassigned; nothing
        /// shown in this class reads or fills them.
        /// </summary>
        public List<TBInfo> 开标一览表 { get; set; } = new List<TBInfo>();

        public ObservableCollection<TBFile> 投标文件列表 { get; set; } = new ObservableCollection<TBFile>();
        public List<TBExInfo> 投标扩展信息表 { get; set; } = new List<TBExInfo>();



        #endregion
    }

}
