/*
 * Opens tender, prequalification, bid and old-template bid packages, unpacks them under a
 * caller-given folder, and builds a flat list of navigation entries that pair a slash-separated
 * menu path with a page model: an info table, a PDF viewer, a signature viewer or a download page.
 * OpenFile picks its parser by FileSort. Tender and prequalification packages carry a Base64 zip
 * inside XML. Bid files are decrypted through a security service and then unzipped, and
 * old-template files are either plain XML or a zip holding TB.xml. OpenFile's bid branch stores
 * the extracted body folder in PdfsFilePath, which ExportFile's bid branch copies, so that export
 * depends on an earlier OpenFile on the same instance. Both public methods turn an
 * AggregateException into one logged Exception with the joined messages; every other exception
 * passes through unchanged.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using static TORVIVO.Framework.GIssuance;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;

namespace TORVIVO.ComnViewerV5.FenroNia
{
    public class ZTViewer_v1_0
    {
        /// <summary>
        /// Holds the folder of decrypted bid body files. It stays null until OpenFile handles a
        /// 投标文件, and ExportFile copies this folder for that file type.
        /// </summary>
        public string PdfsFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the menu entries for the package at file, extracting its content under destpath.
        /// Only AggregateException is caught, so any other failure, such as a missing node or a bad
        /// number, reaches the caller and the partly built list is discarded.
        /// </summary>
        public ObservableCollection<NavMenu> OpenFile(FileSort sort, string file, string destpath)
        {

            ObservableCollection<NavMenu> items = new ObservableCollection<NavMenu>();
            try
            {

                switch (sort)
                {
                    case FileSort.招标文件:
                    case FileSort.资审文件:
                        {
                            XmlDocument DTDinfoDocument = new XmlDocument();
                            DTDinfoDocument.Load(file);
                            // Reads the Base64 zip payload embedded in the outer package XML; an
                            // empty payload is rejected on the next line.
                            string filecontent = ((XmlElement)DTDinfoDocument.SelectSingleNode("ZBFile/DTDFileContent")).InnerText;

                            if (String.IsNullOrEmpty(filecontent)) throw new Exception("文件信息损坏：FileContent为空！");

                            string Basepath = destpath;

                            #region 解开ZIP文件，获取文件夹
                            // Both tender and prequalification content goes to destpath/招标文件, and
                            // DTDInfo.xml is then expected at the top of that folder.
                            string tempdir = Path.Combine(Basepath, "招标文件");
                            ZipHelper.UnZipFileBase64(filecontent, tempdir);
                            #endregion

                            #region 装入DTDinfo文件
                            string DTDInfoPath = Path.Combine(tempdir, "DTDInfo.xml");
                            if (!GIssuance.File.IsExists(DTDInfoPath)) throw new Exception("验证不通过[缺失 DTDInfo.xml]");
                            // The variable now holds the inner DTDInfo.xml, so the attachment
                            // query below runs against it and not against the outer package.
                            DTDinfoDocument = new XmlDocument();
                            DTDinfoDocument.Load(DTDInfoPath);
                            XmlNode dtdinfNode = (DTDinfoDocument.SelectSingleNode("DTDInfo"));

                            // Keys are fixed labels for the info page; each is a distinct literal,
                            // so Add cannot hit a duplicate here.
                            Dictionary<String, String> dic = new Dictionary<string, string>();
                            dic.Add("标段唯一标识码", dtdinfNode.ReadNodeAttribute("BidSectionUnifiedCode"));
                            dic.Add("项目编号", dtdinfNode.ReadNodeAttribute("ProjectCode"));
                            dic.Add("项目名称", dtdinfNode.ReadNodeAttribute("ProjectName"));
                            dic.Add("标段编号", dtdinfNode.ReadNodeAttribute("BidSectionCode"));
                            dic.Add("标段名称", dtdinfNode.ReadNodeAttribute("BidSectionName"));
                            dic.Add("招标人", dtdinfNode.ReadNodeAttribute("TenderingUnit"));
                            dic.Add("招标代理", dtdinfNode.ReadNodeAttribute("BiddingAgency"));
                            dic.Add("范本名称", dtdinfNode.ReadNodeAttribute("DTDTemplateName"));


                            // BEMInfo.xml is optional; when it is absent, the two evaluation rows
                            // are simply left out of the info page.
                            string bemPath = Path.Combine(tempdir, "BEMInfo.xml");
                            if (System.IO.File.Exists(bemPath))
                            {
                                XmlDocument bemDoc = new XmlDocument();
                                bemDoc.Load(bemPath);
                                XmlNode dtdinfNode2 = bemDoc.SelectSingleNode("BEMInfo");
                                dic.Add("评标办法名称", dtdinfNode2.ReadAttribute("BEMName"));
                                // Only the exact value "1" maps to 否; any other value, including
                                // an empty one, maps to 是.
                                dic.Add("是否暗标", dtdinfNode2.ReadAttribute("DarkBidMode") == "1" ? "否" : "是");
                            }

                            //基本信息
                            items.Insert(0, new NavMenu("项目基本信息", new PM_项目信息页面(dic), ""));
                            #endregion

                            #region ...
                            // Each attachment is looked up as FileName.FileExtension inside
                            // tempdir; for example, FileName 招标公告 with FileExtension pdf becomes
                            // tempdir/招标公告.pdf. Attachments whose file was not extracted are
                            // skipped without error.
                            XmlNodeList files = DTDinfoDocument.SelectNodes("DTDInfo/DTDMainText/DTDFileForm/DTDFileAttachment");
                            foreach (XmlNode file1 in files)
                            {
                                //目录名
                                string nodeName = file1.ReadNodeAttribute("FileName");
                                //文件全名
                                string fileAbsoluteName = string.Format("{0}.{1}", file1.ReadNodeAttribute("FileName"), file1.ReadNodeAttribute("FileExtension"));
                                string filepath = Path.Combine(tempdir, fileAbsoluteName);
                                if (!System.IO.File.Exists(filepath)) continue;

                                // A slash in the name is swapped for a full-width slash so it is
                                // not read as a menu level. The extension is lower-cased, so PDF
                                // and pdf both open in the document viewer, and every other type
                                // gets a download page.
                                items.Add(new NavMenu(nodeName?.Replace("/", "／"), file1.ReadNodeAttribute("FileExtension").ToLower() == "pdf" ? (PageModelBase)new LookDocumentPageModel(filepath) : new PM_文件下载_附件(filepath), ""));
                            }
                            #endregion
                        }
                        break;
                    case FileSort.投标文件:
                        {
                            #region 解析
                            //打开标书
                            XmlDocument petitionDocument = LoadXmlDocument(file);
                            //获取内容

                            List<CAItem> cas = new List<CAItem>();
                            // Builds one lock-type CAItem from the envelope's key and signature
                            // fields; any node that is not found leaves its property null because
                            // of the ?. access.
                            cas.Add(new CAItem()
                            {
                                CA类型 = "CA锁",
                                数字信封 = petitionDocument.SelectSingleNode("DBDInfo//DBDFileDigitalSignal")?.InnerText,
                                加密公钥 = petitionDocument.SelectSingleNode("DBDInfo//TBREncryptPublicKey")?.InnerText,
                                签名公钥 = petitionDocument.SelectSingleNode("DBDInfo//TBRPublicKey")?.InnerText,
                                签名证书序列号 = petitionDocument.SelectSingleNode("UserIdentifier")?.InnerText
                            });
                            List<CAItem> cas2 = cas;
                            XmlNode fileSize = petitionDocument.SelectSingleNode("DBDInfo//DBDFileContentSize");
                            // When DBDFileContentSize is absent, Decrypt receives 1. When it is
                            // present, Convert.ToInt32 parses it and throws FormatException on
                            // non-numeric text, which is not caught here.
                            int length = 1;
                            string unsealed = Path.Combine(destpath, "投标文件");
                            string unsealedzip = Path.Combine(destpath, "解密电子投标文件.zip");
                            string dest = Path.Combine(unsealed, "解密电子投标文件");
                            if (fileSize != null)
                            {
                                length = Convert.ToInt32(fileSize.InnerText);
                            }
                            // Decrypts into destpath/解密电子投标文件.zip, and the next line unpacks that
                            // archive into destpath/投标文件/解密电子投标文件.
                            SecurityService<ISecurityExtensionForFenroNia>().Decrypt(file, unsealedzip, cas2, length);
                            Zip.UnZip(unsealedzip, dest);
                            string XmlBuffer = Path.Combine(dest, "电子投标文件正文");
                            // Bid documents use the 电子投标文件正文 folder. Otherwise the
                            // prequalification folder name is used without checking that it
                            // exists, and whichever path is chosen is the one ExportFile later
                            // copies.
                            if (!Directory.Exists(XmlBuffer))
                            {
                                XmlBuffer = Path.Combine(dest, "电子资格预审申请文件正文");
                            }
                            PdfsFilePath = XmlBuffer;
                            // LoadXmlDocument throws with the missing file's name if the decrypted
                            // archive lacks DBDFormInfo.xml.
                            XmlDocument xmlDocument = LoadXmlDocument(Path.Combine(dest, "DBDFormInfo.xml"));
                            foreach (XmlElement selectNode in xmlDocument.SelectNodes("//DBDInfo//DBDMainText//DBDFileForm"))
                            {
                                // Only forms marked IsCatalog="0" (either capitalisation) become
                                // viewer entries; catalog nodes are skipped. The target file's
                                // existence is not checked before the entry is created.
                                if (selectNode.GetAttribute("IsCatalog") == "0" || selectNode.GetAttribute("isCatalog") == "0")
                                {
                                    items.Add(new NavMenu(selectNode.ReadNodeAttribute("NodeFileName").Replace("/", "／"), new LookDocumentPageModel(Path.Combine(XmlBuffer, selectNode.ReadNodeAttribute("NodeFileName"))), ""));
                                }
                            }
                            #endregion
                        }
                        break;

                    case FileSort.网联老模板:
                        {
                            // Tries the file as plain XML first. If loading throws for any reason,
                            // the file is treated as a zip: it is unpacked into destpath and
                            // TB.xml must be found there.
                            XmlDocument TB = new XmlDocument();
                            try
                            {
                                TB.Load(file);
                            }
                            catch
                            {
                                #region 解开ZIP文件，获取文件夹
                                GFileHelper.DirectoryCreate(destpath);
                                Zip.UnZip(file, destpath);
                                #endregion

                                if (!GIssuance.File.IsExists(Path.Combine(destpath, "TB.xml"))) throw new Exception("验证不通过[缺失 TB.xml]");
                                TB.Load(Path.Combine(destpath, "TB.xml"));
                            }

                            // Any child under TBNetFileInfo makes every PDF entry below open in
                            // SignaturePageModel instead of the plain viewer.
                            bool HasSignature = TB.SelectSingleNode("XiangMuInfo/BiaoShu/TBNetFileInfo").ChildNodes.Count > 0;

                            #region 项目基本信息
                            items.Add(new NavMenu("项目基本信息", new PM_项目信息页面(CreateTBInfo(TB)), ""));
                            Dictionary<string, string> kb = CreateKBInfo(TB);
                            // The opening-info page is added only when at least one TBInfo row
                            // exists.
                            if (kb.Count > 0) items.Add(new NavMenu("开标信息", new PM_项目信息页面(CreateKBInfo(TB)), ""));
                            //经济标信息
                            if (!System.IO.File.Exists(Path.Combine(destpath, "JingJibiao", "Echo.xml")))
                            {
                                items.Add(new NavMenu("文件特征信息", new PM_项目信息页面(CreateMainInfo(TB, null)), ""));
                            }
                            else
                            {
                                XmlDocument jj = new XmlDocument();
                                jj.Load(System.IO.Path.Combine(destpath, "JingJibiao", "Echo.xml"));
                                items.Add(new NavMenu("文件特征信息", new PM_项目信息页面(CreateMainInfo(TB, jj)), ""));
                            }
                            #endregion

                            #region...
                            // The first pass records top-level catalogs, mapping each FileCatalog
                            // to its FileName. Input order matters: for catalogs 1, 1.1 and 2, it
                            // keeps 1, skips 1.1 because it starts with "1.", and keeps 2. A child
                            // listed before its parent is kept as a parent. The dot in the prefix
                            // stops 10.1 from matching 1. A repeated catalog value makes Add throw
                            // ArgumentException.
                            var parents = new Dictionary<string, string>();
                            foreach (XmlNode file1 in TB.SelectNodes("XiangMuInfo/BiaoShu/TBFiles"))
                            {
                                //忽略掉非目录文件
                                if (file1.Attributes["TenderName"] == null || string.IsNullOrEmpty(file1.Attributes["TenderName"].Value?.Trim()) || file1.Attributes["TBFileLx"].Value?.Trim() == "-1")
                                {
                                    continue;
                                }

                                var catalog = file1.Attributes["FileCatalog"].Value?.Trim();
                                //如果包含父目录，则跳过，只保留父目录
                                if (parents.Keys.Any(p => catalog.StartsWith($"{p}.")))
                                {
                                    continue;
                                }

                                parents.Add(catalog, file1.Attributes["FileName"].Value?.Trim());
                            }

                            // The second pass creates entries for all TBFiles, nesting each under
                            // its recorded parent where one matches.
                            foreach (XmlNode file1 in TB.SelectNodes("XiangMuInfo/BiaoShu/TBFiles"))
                            {

                                var fileName = file1.Attributes["FileName"].Value;
                                string fileName2 = file1.Attributes["TenderName"]?.Value;
                                // Without a TenderName, the extracted file is assumed to be
                                // FileName plus .pdf.
                                if (string.IsNullOrEmpty(fileName2)) fileName2 = fileName + ".pdf";
                                string filepath = "";
                                // If Path.Combine throws for this name, the entry is skipped
                                // instead of failing the whole open.
                                try
                                {
                                    filepath = Path.Combine(destpath, "BiaoShu", fileName2);
                                }
                                catch
                                {
                                    continue;
                                }

                                // A non-empty BinFile holds Base64 zip content, which is unpacked
                                // into BiaoShu. The path is then rebuilt from FileName plus
                                // TenderName's extension; for example, FileName 投标函 with
                                // TenderName a.pdf becomes BiaoShu/投标函.pdf.
                                if (file1.Attributes["BinFile"] != null && !string.IsNullOrEmpty(file1.Attributes["BinFile"].Value.Trim()))
                                {
                                    ZipHelper.UnZipFileBase64(file1.Attributes["BinFile"].Value, Path.Combine(destpath, "BiaoShu"), true);
                                    filepath = Path.Combine(destpath, "BiaoShu", fileName + System.IO.Path.GetExtension(fileName2));
                                }

                                // Skips files that are not on disk, entries marked TBFileLx -1,
                                // and entries where both BinFile and TenderName are blank.
                                if (!System.IO.File.Exists(filepath) || file1.Attributes["TBFileLx"].Value?.Trim() == "-1" || string.IsNullOrEmpty(file1.Attributes["BinFile"]?.Value?.Trim()) && string.IsNullOrEmpty(file1.Attributes["TenderName"]?.Value?.Trim()))
                                {
                                    continue;
                                }
                                var catalog = file1.Attributes["FileCatalog"].Value?.Trim();
                                // A top-level file gets a null key, because its catalog equals the
                                // recorded key and has no trailing dot, so it is listed directly
                                // under 投标文件格式. A file with catalog 1.1 and a parent 1 named 商务标
                                // lands at 投标文件格式/商务标/<FileName>.
                                var key = parents.Keys.FirstOrDefault(p => catalog.StartsWith($"{p}."));

                                if (key == null)
                                {
                                    items.Add(new NavMenu("投标文件格式/" + fileName?.Replace("/", "／"), GFileHelper.IsPDFName(filepath) ? (HasSignature ? (PageModelBase)new SignaturePageModel(filepath) : new LookDocumentPageModel(filepath)) : (PageModelBase)new PM_文件下载_附件(filepath), ""));
                                    continue;
                                }
                                else
                                {
                                    // Adds a folder entry with no page model for the parent, so
                                    // the child has a node to nest under.
                                    if (!items.Contains(p => p.Path == parents[key])) items.Add(new NavMenu("投标文件格式/" + parents[key]?.Replace("/", "／"), null, ""));

                                    items.Add(new NavMenu($"投标文件格式/{parents[key]?.Replace("/", "／")}/{fileName?.Replace("/", "／")}", GFileHelper.IsPDFName(filepath) ? (HasSignature ? (PageModelBase)new SignaturePageModel(filepath) : new LookDocumentPageModel(filepath)) : (PageModelBase)new PM_文件下载_附件(filepath), ""));
                                }
                            }
                            #endregion

                        }
                        break;
                    case FileSort.投标异或文件:
                    // 投标异或文件 falls through to the default case and is rejected like any other
                    // unsupported type.
                    default: throw new Exception("解析失败，不支持的文件类型");
                }
            }
            catch (AggregateException ex)
            {
                string msg = "";
                // The inner messages are joined with commas and the trailing comma is trimmed; for
                // example, messages A and B become "A,B". The new Exception carries only this
                // text, not the inner exceptions.
                foreach (var item in ex.InnerExceptions)
                {
                    msg += string.Format("{0},", item.Message);
                }
                msg = msg.Trim(',');
                ServiceManager.LoggerFacade.Error(msg);
                throw new Exception(msg);
            }



            return items;
        }

        /// <summary>
        /// Copies the package's viewable files into destpath. The folder is deleted and recreated
        /// first, so anything already in it is lost even if the export then fails.
        /// </summary>
        public void ExportFile(FileSort sort, string file, string destpath)
        {
            try
            {
                GFileHelper.DirectoryDelete(destpath);
                GFileHelper.DirectoryCreate(destpath);
                switch (sort)
                {
                    case FileSort.招标文件:
                    case FileSort.资审文件:
                        {
                            XmlDocument DTDinfoDocument = new XmlDocument();
                            DTDinfoDocument.Load(file);
                            string filecontent = ((XmlElement)DTDinfoDocument.SelectSingleNode("ZBFile/DTDFileContent")).InnerText;

                            if (String.IsNullOrEmpty(filecontent)) throw new Exception("文件信息损坏：FileContent为空！");

                            #region 解开ZIP文件，获取文件夹
                            // Extraction goes to a fresh GUID-named folder under the system temp
                            // path, so destpath receives only the copied files.
                            string tempdir = Path.Combine(Path.GetTempPath(), GuidHelper.GetGuid(), "招标文件");
                            ZipHelper.UnZipFileBase64(filecontent, tempdir);
                            #endregion

                            #region 装入DTDinfo文件
                            string DTDInfoPath = Path.Combine(tempdir, "DTDInfo.xml");
                            if (!GIssuance.File.IsExists(DTDInfoPath)) throw new Exception("验证不通过[缺失 DTDInfo.xml]");
                            DTDinfoDocument = new XmlDocument();
                            DTDinfoDocument.Load(DTDInfoPath);
                            XmlNode dtdinfNode = (DTDinfoDocument.SelectSingleNode("DTDInfo"));


                            #endregion

                            #region ...
                            // This path is relative to the DTDInfo node, which matches the
                            // absolute query used in OpenFile.
                            XmlNodeList files = dtdinfNode.SelectNodes("DTDMainText/DTDFileForm/DTDFileAttachment");
                            foreach (XmlNode file1 in files)
                            {
                                //目录名
                                string nodeName = file1.ReadNodeAttribute("FileName");
                                //文件全名
                                string fileAbsoluteName = string.Format("{0}.{1}", file1.ReadNodeAttribute("FileName"), file1.ReadNodeAttribute("FileExtension"));
                                string filepath = Path.Combine(tempdir, fileAbsoluteName);
                                if (!System.IO.File.Exists(filepath)) continue;

                                string exportPath = Path.Combine(destpath, fileAbsoluteName);
                                // Skips any name whose combined path resolves outside tempdir or
                                // destpath, such as one that contains ..\ segments.
                                if (!IsPathInside(tempdir, filepath) || !IsPathInside(destpath, exportPath)) continue;

                                GFileHelper.FileCopy(filepath, exportPath);
                            }

                            // These attachments are stored inline as Base64 in FileBase64; entries
                            // with an empty FileBase64 are skipped. The extension in FileName is
                            // replaced by FileExtension, so 说明.doc with docx becomes 说明.docx.
                            XmlNodeList extFiles = dtdinfNode.SelectNodes("DTDMainText/DBDFileOtherForm/DTDFileAttachment");
                            foreach (XmlNode file1 in extFiles)
                            {
                                //文件全名
                                string filebase64 = file1.ReadNodeAttribute("FileBase64");

                                if (string.IsNullOrEmpty(filebase64)) continue;

                                string nodeName = Path.GetFileNameWithoutExtension(file1.ReadNodeAttribute("FileName"));
                                string fileAbsoluteName = string.Format("{0}.{1}", nodeName, file1.ReadNodeAttribute("FileExtension"));
                                string filepath = Path.Combine(tempdir, fileAbsoluteName);

                                if (!IsPathInside(tempdir, filepath)) continue;

                                // The decoded file is written into tempdir first and then copied
                                // to destpath under the same file name.
                                FenroNiaComn.Base64StrToFile(filebase64, filepath);
                                if (System.IO.File.Exists(filepath))
                                    GFileHelper.FileCopy(filepath, Path.Combine(destpath, Path.GetFileName(filepath)));
                            }
                            #endregion
                        }
                        break;

                    case FileSort.投标文件:
                        // Copies the body folder found by an earlier OpenFile on this instance;
                        // without that call, PdfsFilePath is still null.
                        GFileHelper.DirectoryCopy(PdfsFilePath, destpath);
                        break;

                    case FileSort.投标异或文件:
                    default: throw new Exception("导出失败，不支持的文件类型");
                }
            }
            catch (AggregateException ex)
            {
                string msg = "";
                foreach (var item in ex.InnerExceptions)
                {
                    msg += string.Format("{0},", item.Message);
                }
                msg = msg.Trim(',');
                ServiceManager.LoggerFacade.Error(msg);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Builds the six project rows from attributes on the XiangMuInfo root; if that node is
        /// absent, ReadNodeAttribute is called on null.
        /// </summary>
        private Dictionary<string, string> CreateTBInfo(XmlDocument xmlDoc)
        {
            var dic = new Dictionary<string, string>();
            var node = xmlDoc.SelectSingleNode("XiangMuInfo");

            dic.Add("项目名称", node.ReadNodeAttribute("XiangMuMC"));
            dic.Add("标段编号", node.ReadNodeAttribute("BiaoDuanBM"));
            dic.Add("标段名称", node.ReadNodeAttribute("BiaoDuanMC"));
            dic.Add("招标人", node.ReadNodeAttribute("JianSheDW"));
            dic.Add("招标代理", node.ReadNodeAttribute("ZhaoBiaoDL"));
            dic.Add("投标单位", node.ReadNodeAttribute("TBDW"));

            return dic;
        }
        /// <summary>
        /// Creates one row per TBInfo node. KeyExt is appended in full-width brackets, so Key 投标报价
        /// with KeyExt 元 becomes 投标报价（元）. Two rows that produce the same composed key make Add
        /// throw.
        /// </summary>
        private Dictionary<string, string> CreateKBInfo(XmlDocument xmlDoc)
        {
            var dic = new Dictionary<string, string>();
            var nodes = xmlDoc.SelectNodes("XiangMuInfo/TBInfo");

            foreach (XmlNode item in nodes)
            {
                //拼接key
                var key = item.ReadNodeAttribute("Key");
                var keyExt = item.ReadNodeAttribute("KeyExt").Trim();

                if (!string.IsNullOrEmpty(keyExt))
                    key += string.Format("（{0}）", keyExt);

                dic.Add(key, item.ReadNodeAttribute("Value"));
            }
            return dic;
        }
        /// <summary>
        /// All four lookups use ?. so missing nodes or attributes give null values instead of
        /// exceptions. Replace turns every T into a space, so an ISO-style dateThh:mm:ss value
        /// reads as date hh:mm:ss.
        /// </summary>
        private Dictionary<string, string> CreateMainInfo(XmlDocument xmlDoc, XmlDocument bqXml)
        {
            var dic = new Dictionary<string, string>();

            dic.Add("文件创建时间", xmlDoc.SelectSingleNode("XiangMuInfo/BiaoShu")?.Attributes["CreatBiaoShuDate"]?.Value?.Replace("T", " "));
            dic.Add("文件生成时间", xmlDoc.SelectSingleNode("XiangMuInfo/BiaoShu")?.Attributes["EndBiaoShuDate"]?.Value?.Replace("T", " "));
            dic.Add("文件制作机器码", xmlDoc.SelectSingleNode("XiangMuInfo")?.Attributes["MachineKey"]?.Value);
            dic.Add("文件创建标识码", xmlDoc.SelectSingleNode("XiangMuInfo/BiaoShu")?.Attributes["CreateGuid"]?.Value);

            if (bqXml != null)
            {
                // The Jyxx lock number is added as is. Unit-project numbers are added only when
                // non-empty and not already listed; for example, Jyxx A with units A, B and blank
                // gives "A; B".
                List<string> dogs = new List<string>();

                //经济标
                XmlNode jybNode = bqXml.SelectSingleNode("JingJiBiao/Jyxx");
                if (jybNode != null)
                    dogs.Add(jybNode.Attributes["DogNum"]?.Value);

                //单位工程
                foreach (XmlNode item in bqXml.SelectNodes("JingJiBiao/Dxgcxx/Dwgcxx"))
                {
                    var dog = item.Attributes["DogNum"]?.Value;
                    if (!string.IsNullOrEmpty(dog) && !dogs.Contains(dog))
                    {
                        dogs.Add(dog);
                    }
                }

                dic.Add("造价软件加密锁号", string.Join("; ", dogs));
            }

            return dic;
        }

        /// <summary>
        /// 打开文件并返回XML文档
        /// </summary>
        /// <param name="xmlpath"></param>
        /// <returns></returns>
        private static bool IsPathInside(string baseDir, string path)
        {
            // Both paths are made absolute, and the root is given exactly one trailing separator
            // so C:\out does not match C:\outside\x. An empty baseDir means the current directory,
            // and the comparison ignores case.
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        private XmlDocument LoadXmlDocument(string xmlpath)
        {
            // Checks for the file first so the error names the missing file instead of surfacing a
            // generic load failure.
            if (!System.IO.File.Exists(xmlpath)) throw new Exception(string.Format("没有找到文件{0}！", Path.GetFileName(xmlpath)));
            XmlDocument dom = new XmlDocument();
            dom.Load(xmlpath);
            return dom;
        }
    }
}
