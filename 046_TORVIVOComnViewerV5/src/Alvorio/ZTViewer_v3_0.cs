/*
 * Opens a tendering-package file of a given FileSort and returns the NavMenu entries a viewer
 * shows for it, in display order. The tender, clarification and control-price cases read a base64
 * zip out of an XML wrapper, write it under destpath, unpack it, check for a required index XML,
 * and build menu entries from it. The network-encrypted bid case loads the XML directly or unpacks
 * a zip, then groups bid files under parent catalogs. Helper methods turn index XML into key/value
 * dictionaries for PM_项目信息页面, and IsUnderFolder keeps every listed file inside its extraction
 * folder. Null-dereference warnings are suppressed because the XPath results are dereferenced
 * directly.
 */
#pragma warning disable CS8602
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.ComnViewerV5.Alvorio
{
    public class ZTViewer_v3_0
    {
        /// <summary>
        /// Builds the menu for one file; file is the source path and destpath a working folder that
        /// receives the decoded and unpacked content. Unsupported sorts and FileSort.投标文件 always
        /// throw. Only AggregateException is reshaped below; every other exception reaches the
        /// caller unchanged.
        /// </summary>
        public ObservableCollection<NavMenu> OpenFile(FileSort sort, string file, string destpath)
        {
            // Insertion order is menu order, so entries are appended in the order they should
            // appear; the tender cases later push their info page to the front.
            ObservableCollection<NavMenu> viewPath = new ObservableCollection<NavMenu>();
            try
            {
                switch (sort)
                {
                    case FileSort.招标文件:
                        XmlDocument xdZB = new XmlDocument();
                        xdZB.Load(file);
                        // The payload is the inner text of ZBFile/ZBFileContent; if that node is
                        // missing the cast yields null and the dereference throws before the empty
                        // check.
                        string base64 = (xdZB.SelectSingleNode("ZBFile/ZBFileContent") as XmlElement).InnerText;
                        if (string.IsNullOrEmpty(base64))
                        {
                            throw new Exception("文件信息损坏：ZBFileContent为空！");
                        }

                        //-1.复制--->生成文件(临时)
                        SaveBase64ToFile(Path.Combine(destpath, "招标文件.zip"), base64);

                        string zipFileRoot = Path.Combine(destpath, "招标文件");
                        // The zip is written next to the folder it is unpacked into, and both
                        // names are fixed, so each open reuses the same paths under destpath.
                        ZipHelper.UnZipFile(Path.Combine(destpath, "招标文件.zip"), zipFileRoot);

                        #region (校验格式)
                        // PBZB.xml is the index for everything that follows; without it nothing
                        // can be listed, so the open stops here.
                        if (!TORVIVO.Framework.GIssuance.File.IsExists(Path.Combine(zipFileRoot, "PBZB.xml")))
                            throw new Exception($"验证不通过[缺失 PBZB.xml]");
                        #endregion

                        XmlDocument xmlDocZB = new XmlDocument();
                        xmlDocZB.Load(Path.Combine(zipFileRoot, "PBZB.xml"));
                        #region ( 经济标 对应的项目工程信息 )
                        XmlNode bqZBNode = xmlDocZB.SelectSingleNode("XiangMuInfo/JingJiBiao");
                        // Echo.xml is written only when JingJiBiao has at least one Dxgcxx child.
                        if (bqZBNode != null && bqZBNode.SelectNodes("Dxgcxx").Count > 0)
                        {
                            string dir = Path.Combine(zipFileRoot, "JingJibiao");
                            GFileHelper.DirectoryCreate(dir, 5);
                            SaveBQDataToTempFile(bqZBNode, dir);
                        }
                        #endregion

                        // Only ZBFile entries whose FileLx is exactly "1" become menu items;
                        // TenderName is resolved relative to the unpacked root. All four
                        // attributes must be present, since each Value is read directly.
                        foreach (XmlNode file_pbnode in xmlDocZB.SelectNodes("XiangMuInfo/BiaoShu/ZBFileTender/ZBFile"))
                        {
                            string file_name = file_pbnode.Attributes["FileName"].Value;
                            string file_tender_name = file_pbnode.Attributes["TenderName"].Value;
                            string file_tender_lx = file_pbnode.Attributes["TenderLx"].Value;
                            string file_filelx = file_pbnode.Attributes["FileLx"].Value;
                            if (file_filelx == "1")
                            {
                                string file_fullname = Path.Combine(zipFileRoot, file_tender_name);
                                // Path.Combine returns TenderName unchanged when it is rooted, and
                                // ".." segments can climb out, so the folder check keeps the entry
                                // inside zipFileRoot. Names that leave it, or files that were not
                                // unpacked, are skipped.
                                if (IsUnderFolder(zipFileRoot, file_fullname) && File.Exists(file_fullname))
                                    viewPath.Add(new NavMenu(file_name?.Replace("/", "／"), new LookDocumentPageModel(file_fullname, true), ""));
                            }
                        }

                        // Inserted at index 0 after the loop so the project info page comes before
                        // the file entries.
                        viewPath.Insert(0, new NavMenu("项目基本信息", new PM_项目信息页面(CreateZBInfo(xmlDocZB)), ""));
                        break;
                    // Follows the 招标文件 steps with DYFile/DYFileContent as the payload, writing to
                    // the same 招标文件.zip and 招标文件 folder under destpath.
                    case FileSort.澄清文件:
                        XmlDocument xdDY = new XmlDocument();
                        xdDY.Load(file);
                        string base64DY = (xdDY.SelectSingleNode("DYFile/DYFileContent") as XmlElement).InnerText;
                        if (string.IsNullOrEmpty(base64DY))
                        {
                            throw new Exception("文件信息损坏：DYFileContent为空！");
                        }

                        //-1.复制--->生成文件(临时)
                        SaveBase64ToFile(Path.Combine(destpath, "招标文件.zip"), base64DY);

                        string zipFileRootDY = Path.Combine(destpath, "招标文件");
                        ZipHelper.UnZipFile(Path.Combine(destpath, "招标文件.zip"), zipFileRootDY);

                        #region (校验格式)
                        if (!TORVIVO.Framework.GIssuance.File.IsExists(Path.Combine(zipFileRootDY, "PBZB.xml")))
                            throw new Exception($"验证不通过[缺失 PBZB.xml]");
                        #endregion

                        XmlDocument xmlDocZBDY = new XmlDocument();
                        xmlDocZBDY.Load(Path.Combine(zipFileRootDY, "PBZB.xml"));
                        #region ( 经济标 对应的项目工程信息 )
                        XmlNode bqZBNodeDY = xmlDocZBDY.SelectSingleNode("XiangMuInfo/JingJiBiao");
                        if (bqZBNodeDY != null && bqZBNodeDY.SelectNodes("Dxgcxx").Count > 0)
                        {
                            string dir = Path.Combine(zipFileRootDY, "JingJibiao");
                            GFileHelper.DirectoryCreate(dir, 5);
                            SaveBQDataToTempFile(bqZBNodeDY, dir);
                        }
                        #endregion

                        foreach (XmlNode file_pbnode in xmlDocZBDY.SelectNodes("XiangMuInfo/BiaoShu/ZBFileTender/ZBFile"))
                        {
                            string file_name = file_pbnode.Attributes["FileName"].Value;
                            string file_tender_name = file_pbnode.Attributes["TenderName"].Value;
                            string file_tender_lx = file_pbnode.Attributes["TenderLx"].Value;
                            string file_filelx = file_pbnode.Attributes["FileLx"].Value;
                            if (file_filelx == "1")
                            {
                                string file_fullname = Path.Combine(zipFileRootDY, file_tender_name);
                                if (IsUnderFolder(zipFileRootDY, file_fullname) && File.Exists(file_fullname))
                                    viewPath.Add(new NavMenu(file_name?.Replace("/", "／"), new LookDocumentPageModel(file_fullname, true), ""));
                            }
                        }

                        viewPath.Insert(0, new NavMenu("项目基本信息", new PM_项目信息页面(CreateZBInfo(xmlDocZBDY)), ""));
                        break;
                    // Files of this sort are encrypted, so the method throws rather than returning
                    // a menu.
                    case FileSort.投标文件:
                        //【投标加密，无法查看】
                        throw new Exception("无法查看加密投标文件信息！");
                    case FileSort.投标网上直接加密文件:
                        XmlDocument xmlDocTB = new XmlDocument();
                        // The file is first tried as plain XML; any load failure is taken to mean
                        // it is a zip holding TB.xml.
                        try
                        {
                            xmlDocTB.Load(file);
                        }
                        catch
                        {
                            // The zip is unpacked straight into destpath, which is where the
                            // BiaoShu and JingJibiao paths below are resolved.
                            GFileHelper.DirectoryCreate(destpath, 5);
                            TORVIVO.Framework.GIssuance.Zip.UnZip(file, destpath);
                            if (!TORVIVO.Framework.GIssuance.File.IsExists(Path.Combine(destpath, "TB.xml")))
                                throw new Exception($"验证不通过[缺失 TB.xml]");
                            xmlDocTB.Load(Path.Combine(destpath, "TB.xml"));
                        }

                        // When TBNetFileInfo has any child node, PDF entries open in
                        // SignaturePageModel instead of LookDocumentPageModel. The node must
                        // exist, or the ChildNodes access throws.
                        bool isNetSvrSign = xmlDocTB.SelectSingleNode("XiangMuInfo/BiaoShu/TBNetFileInfo").ChildNodes.Count > 0;

                        viewPath.Add(new NavMenu("项目基本信息", new PM_项目信息页面(CreateTBInfo(xmlDocTB)), ""));
                        Dictionary<string, string> kbInfo = CreateKBInfo(xmlDocTB);
                        // The 开标信息 entry appears only when at least one XiangMuInfo/TBInfo node
                        // was found.
                        if (kbInfo.Count > 0)
                            viewPath.Add(new NavMenu("开标信息", new PM_项目信息页面(CreateKBInfo(xmlDocTB)), ""));

                        // Without Echo.xml the feature page lists only the four header fields;
                        // with it, the lock-number line is added.
                        if (!File.Exists(Path.Combine(destpath, "JingJibiao", "Echo.xml")))
                        {
                            viewPath.Add(new NavMenu("文件特征信息", new PM_项目信息页面(CreateMainInfo(xmlDocTB, null)), ""));
                        }
                        else
                        {
                            XmlDocument echo = new XmlDocument();
                            echo.Load(Path.Combine(destpath, "JingJibiao", "Echo.xml"));
                            viewPath.Add(new NavMenu("文件特征信息", new PM_项目信息页面(CreateMainInfo(xmlDocTB, echo)), ""));
                        }

                        //[父级目录缓存，忽略空目录]
                        Dictionary<string, string> parents = new Dictionary<string, string>();
                        // A catalog becomes a parent key only if no earlier key is its dotted
                        // prefix. For catalogs "1", "1.1", "1.2", "2" in document order, the keys
                        // are "1" and "2". Order matters: if "1.1" came before "1", both would
                        // become keys.
                        foreach (XmlNode tbnode in xmlDocTB.SelectNodes("XiangMuInfo/BiaoShu/TBFiles"))
                        {
                            if (string.IsNullOrEmpty(tbnode.Attributes["TenderName"]?.Value?.Trim()) || tbnode.Attributes["TBFileLx"].Value?.Trim() == "-1")
                                continue;

                            string catalog = tbnode.Attributes["FileCatalog"].Value?.Trim();
                            // The trailing dot keeps "10" from being treated as a child of "1".
                            if (parents.Keys.Any(p => catalog.StartsWith($"{p}.")))
                            {
                                continue;
                            }
                            parents.Add(catalog, tbnode.Attributes["FileName"].Value?.Trim());
                        }

                        // The second pass turns each bid file into a menu entry, nesting it under
                        // the parent whose catalog prefixes its own.
                        foreach (XmlNode nodeTB in xmlDocTB.SelectNodes("XiangMuInfo/BiaoShu/TBFiles"))
                        {
                            string fileName1 = nodeTB.Attributes["FileName"].Value;
                            string tenderName1 = nodeTB.Attributes["TenderName"]?.Value;

                            //投标文件 允许未插入PDF转格式的文件
                            if (string.IsNullOrEmpty(tenderName1))
                                tenderName1 = fileName1 + ".pdf";

                            string fileFullName1 = string.Empty;
                            // Path.Combine can throw on a name with invalid path characters; such
                            // an entry is skipped instead of aborting the whole menu.
                            try
                            {
                                fileFullName1 = Path.Combine(destpath, "BiaoShu", tenderName1);
                            }
                            catch
                            {
                                continue;
                            }

                            //静态文件
                            if (nodeTB.Attributes["BinFile"] != null && !string.IsNullOrEmpty(nodeTB.Attributes["BinFile"].Value.Trim()))
                            {
                                //生成文件到本地 
                                ZipHelper.UnZipFileBase64(nodeTB.Attributes["BinFile"].Value, Path.Combine(destpath, "BiaoShu"), true);
                                // The file unpacked from BinFile is addressed by FileName plus
                                // TenderName's extension. For example, FileName "报价" with
                                // TenderName "x.pdf" gives BiaoShu/报价.pdf.
                                fileFullName1 = Path.Combine(destpath, "BiaoShu", fileName1 + Path.GetExtension(tenderName1));
                            }

                            // An entry is dropped if its path leaves BiaoShu, the file does not
                            // exist, TBFileLx is "-1", or it has neither BinFile nor TenderName.
                            // Because && binds tighter than ||, the last two tests form one
                            // condition.
                            if (!IsUnderFolder(Path.Combine(destpath, "BiaoShu"), fileFullName1) || !File.Exists(fileFullName1) || nodeTB.Attributes["TBFileLx"].Value?.Trim() == "-1" || string.IsNullOrEmpty(nodeTB.Attributes["BinFile"]?.Value?.Trim()) && string.IsNullOrEmpty(nodeTB.Attributes["TenderName"]?.Value?.Trim()))
                                continue;

                            string catalog1 = nodeTB.Attributes["FileCatalog"].Value?.Trim();
                            // A parent catalog itself, such as "1", does not start with "1.", so
                            // it gets no key and is listed at the top level.
                            string key = parents.Keys.FirstOrDefault(p => catalog1.StartsWith($"{p}."));
                            if (key == null)
                            {
                                // Non-PDF files get a download page. PDFs get a plain viewer or a
                                // signature viewer depending on isNetSvrSign.
                                viewPath.Add(new NavMenu("投标文件格式/" + fileName1?.Replace("/", "／"), !GFileHelper.IsPDFName(fileFullName1) ? new PM_文件下载_附件(fileFullName1) : (PageModelBase)(!isNetSvrSign ? new LookDocumentPageModel(fileFullName1, true) : (PageModelBase)new SignaturePageModel(fileFullName1, false, true)), ""));
                                continue;
                            }

                            // A header with no page model is added for the parent before its first
                            // child, unless an entry whose Path equals the parent's name already
                            // exists.
                            if (!viewPath.Contains(p => p.Path == parents[key]))
                                viewPath.Add(new NavMenu("投标文件格式/" + parents[key]?.Replace("/", "／"), null, ""));

                            // "/" in a name is swapped for the full-width "／" because "/"
                            // separates levels in these paths, so a name cannot create an extra
                            // level.
                            viewPath.Add(new NavMenu($"投标文件格式/{parents[key]?.Replace("/", "／")}/{fileName1?.Replace("/", "／")}", !GFileHelper.IsPDFName(fileFullName1) ? new PM_文件下载_附件(fileFullName1) : (PageModelBase)(!isNetSvrSign ? new LookDocumentPageModel(fileFullName1, true) : (PageModelBase)new SignaturePageModel(fileFullName1, false, true)), ""));
                        }
                        break;
                    case FileSort.控制价文件:
                        XmlDocument xdKZJ = new XmlDocument();
                        xdKZJ.Load(file);
                        // The payload comes from BDFile/BDFileContent; the same null-cast caveat
                        // as the tender case applies.
                        string base64_kzj = (xdKZJ.SelectSingleNode("BDFile/BDFileContent") as XmlElement).InnerText;
                        if (string.IsNullOrEmpty(base64_kzj))
                        {
                            throw new Exception("文件信息损坏：UserIdentifier！");
                        }

                        // This case makes sure destpath exists before writing the zip into it.
                        if (!Directory.Exists(destpath))
                            Directory.CreateDirectory(destpath);
                        Base64StrToFile(base64_kzj, Path.Combine(destpath, "控制价文件.zip"));

                        string zipFileRootKZJ = Path.Combine(destpath, "控制价文件");
                        ZipHelper.UnZipFile(Path.Combine(destpath, "控制价文件.zip"), zipFileRootKZJ);

                        #region (校验格式)
                        if (!TORVIVO.Framework.GIssuance.File.IsExists(Path.Combine(zipFileRootKZJ, "BD.xml")))
                            throw new Exception($"验证不通过[缺失 BD.xml]");
                        #endregion

                        XmlDocument xmlDocKZJ = new XmlDocument();
                        xmlDocKZJ.Load(Path.Combine(zipFileRootKZJ, "BD.xml"));

                        viewPath.Add(new NavMenu("项目基本信息", new PM_项目信息页面(CreateKZJInfo(xmlDocKZJ)), ""));

                        #region
                        // Each child of KongZhiJia must carry FileName, TenderName, FileSignature
                        // and PbSignatureKey, since their Values are read directly.
                        foreach (XmlNode fileNode in xmlDocKZJ.SelectSingleNode("XiangMuInfo/BiaoShu/KongZhiJia").ChildNodes)
                        {
                            string fileName = fileNode.Attributes["FileName"].Value;
                            string tenderName = fileNode.Attributes["TenderName"].Value;
                            string fileSignature = fileNode.Attributes["FileSignature"].Value;
                            string pbSignatureKey = fileNode.Attributes["PbSignatureKey"].Value;

                            string zipSignFile = Path.Combine(zipFileRootKZJ, "BiaoShu", tenderName);
                            if (IsUnderFolder(Path.Combine(zipFileRootKZJ, "BiaoShu"), zipSignFile) && File.Exists(zipSignFile))
                            {
                                // The EconFile child is always titled 控制价文件. Other children are
                                // listed only when FileType is "1" and keep their own names.
                                if (fileNode.Name == "EconFile")
                                    viewPath.Add(new NavMenu("控制价文件", new LookDocumentPageModel(zipSignFile, true), ""));
                                else if (fileNode.Attributes["FileType"].Value == "1")
                                    viewPath.Add(new NavMenu(fileName?.Replace("/", "／"), new LookDocumentPageModel(zipSignFile, true), ""));
                            }
                        }
                        #endregion

                        break;
                    default:
                        throw new Exception("解析失败，不支持的文件类型");
                }
            }
            catch (AggregateException ex)
            {
                // Inner messages are joined with commas and the trailing comma is trimmed, so
                // inners "a" and "b" become "a,b". That text is logged, then rethrown as a plain
                // Exception.
                string message = "";
                foreach (Exception inner in ex.InnerExceptions)
                {
                    message += string.Format("{0},", inner.Message);
                }
                message = message.Trim(',');
                ServiceManager.LoggerFacade.Error(message, null);
                throw new Exception(message);
            }
            return viewPath;
        }

        /// <summary>
        /// 原样保存 BQDATA 区节点数据
        /// </summary>
        /// <param name="bqNode"></param>
        /// <param name="xmlFilePath"></param>
        private void SaveBQDataToTempFile(XmlNode bqNode, string xmlFilePath)
        {
            // The node is reparsed through its OuterXml into a standalone document, so removing
            // KBInfo does not touch the source document. Only the first KBInfo child is removed
            // before the file is saved as Echo.xml.
            XmlDocument tempDoc = new XmlDocument();
            tempDoc.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + bqNode.OuterXml);
            if (tempDoc.SelectSingleNode("JingJiBiao/KBInfo") != null)
                tempDoc.SelectSingleNode("JingJiBiao").RemoveChild(tempDoc.SelectSingleNode("JingJiBiao/KBInfo"));
            tempDoc.Save(Path.Combine(xmlFilePath, "Echo.xml"));
            return;
        }

        /// <summary>
        /// Returns true only when path, fully resolved, lies under folder. An empty folder means
        /// the current directory, and any resolution error counts as outside.
        /// </summary>
        private static bool IsUnderFolder(string folder, string path)
        {
            try
            {
                // Trailing separators are trimmed and then exactly one is added, so "C:\a\ab" is
                // not treated as inside "C:\a\a". The comparison ignores case. For example, folder
                // "C:\t" with path "C:\t\..\x.pdf" resolves to "C:\x.pdf", which does not start
                // with "C:\t\", so the result is false.
                string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        private void SaveBase64ToFile(string file, string base64)
        {
            // FileMode.Create overwrites any earlier file with the same name.
            // Convert.FromBase64String throws FormatException on malformed input.
            using (var fs = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                using (var bw = new BinaryWriter(fs))
                {
                    bw.Write(Convert.FromBase64String(base64));
                    bw.Close();
                }
            }
        }

        /// <summary>
        /// base64编码的文本 转为  压缩文件(二进制)
        /// </summary>
        /// <param name="base64Str">base64编码的文本</param>
        /// <param name="outPath">压缩文件路径</param>
        private void Base64StrToFile(string base64Str, string outPath)
        {
            // The whole payload is decoded into memory before writing, and FileMode.Create
            // replaces any existing zip.
            byte[] arr = Convert.FromBase64String(base64Str);
            using (FileStream fs = new FileStream(outPath, FileMode.Create, FileAccess.Write))
            {
                fs.Write(arr, 0, arr.Length);
                fs.Flush();
            }
        }

        /// <summary>
        /// Reads the tender project fields from XiangMuInfo attributes and its PBBFSet settings for
        /// the info page.
        /// </summary>
        private Dictionary<string, string> CreateZBInfo(XmlDocument xmlDoc)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            XmlNode xninfo = xmlDoc.SelectSingleNode("XiangMuInfo");
            dic.Add("项目编号", xninfo.ReadNodeAttribute("BiaoDuanBM"));
            dic.Add("项目名称", xninfo.ReadNodeAttribute("XiangMuMC"));
            dic.Add("标段编号", xninfo.ReadNodeAttribute("BiaoDuanBM"));
            dic.Add("标段名称", xninfo.ReadNodeAttribute("BiaoDuanMC"));
            dic.Add("招标人", xninfo.ReadNodeAttribute("JianSheDW"));
            dic.Add("招标代理", xninfo.ReadNodeAttribute("ZhaoBiaoDL"));
            dic.Add("范本名称", xninfo.ReadNodeAttribute("UseZBTempName"));
            //评标办法
            string pbmethod = xninfo.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "PBBFName");
            // The evaluation-method row is omitted when PBBFName is null or empty.
            if (!string.IsNullOrEmpty(pbmethod))
                dic.Add("评标办法名称", pbmethod);
            //是否暗标
            dic.Add("是否暗标", xninfo.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "TechAB") == "1" ? "是" : "否");
            return dic;
        }

        private Dictionary<string, string> CreateTBInfo(XmlDocument xmlDoc)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            XmlNode xninfo = xmlDoc.SelectSingleNode("XiangMuInfo");
            dic.Add("项目名称", xninfo.ReadNodeAttribute("XiangMuMC"));
            dic.Add("标段编号", xninfo.ReadNodeAttribute("BiaoDuanBM"));
            dic.Add("标段名称", xninfo.ReadNodeAttribute("BiaoDuanMC"));
            dic.Add("招标人", xninfo.ReadNodeAttribute("JianSheDW"));
            dic.Add("招标代理", xninfo.ReadNodeAttribute("ZhaoBiaoDL"));
            dic.Add("投标单位", xninfo.ReadNodeAttribute("TBDW"));
            return dic;
        }

        /// <summary>
        /// Each XiangMuInfo/TBInfo node yields one row. With no such nodes the dictionary is empty,
        /// which is how OpenFile decides to skip the opening-info entry.
        /// </summary>
        private Dictionary<string, string> CreateKBInfo(XmlDocument xmlDoc)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            XmlNodeList nodeList = xmlDoc.SelectNodes("XiangMuInfo/TBInfo");
            foreach (XmlNode xninfo in nodeList)
            {
                string key = xninfo.ReadNodeAttribute("Key");
                string keyext = xninfo.ReadNodeAttribute("KeyExt").Trim();
                // A non-empty KeyExt is appended in full-width parentheses, so Key "报价" with
                // KeyExt "元" becomes "报价（元）". Formatted keys must be distinct, since
                // Dictionary.Add throws on a duplicate.
                if (!string.IsNullOrEmpty(keyext))
                    key = string.Format("{0}（{1}）", key, keyext);
                dic.Add(key, xninfo.ReadNodeAttribute("Value"));
            }
            return dic;
        }

        private Dictionary<string, string> CreateKZJInfo(XmlDocument xmlDoc)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            XmlNode xninfo = xmlDoc.SelectSingleNode("XiangMuInfo");
            dic.Add("项目名称", xninfo.ReadNodeAttribute("XiangMuMC"));
            dic.Add("标段编号", xninfo.ReadNodeAttribute("BiaoDuanBM"));
            dic.Add("标段名称", xninfo.ReadNodeAttribute("BiaoDuanMC"));
            dic.Add("招标人", xninfo.ReadNodeAttribute("JianSheDW"));
            dic.Add("招标代理", xninfo.ReadNodeAttribute("ZhaoBiaoDL"));
            return dic;
        }

        /// <summary>
        /// Builds the file-feature rows from the bid XML. When the Echo.xml document is given, it
        /// also adds the lock numbers taken from it.
        /// </summary>
        private Dictionary<string, string> CreateMainInfo(XmlDocument xmlDoc, XmlDocument bqXml)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Null-conditional reads let missing nodes or attributes become null values instead of
            // throwing. Replacing "T" turns a value like yyyy-MM-ddTHH:mm:ss into yyyy-MM-dd
            // HH:mm:ss.
            dic.Add("文件创建时间", xmlDoc.SelectSingleNode("XiangMuInfo/BiaoShu")?.Attributes["CreatBiaoShuDate"]?.Value?.Replace("T", " "));
            dic.Add("文件生成时间", xmlDoc.SelectSingleNode("XiangMuInfo/BiaoShu")?.Attributes["EndBiaoShuDate"]?.Value?.Replace("T", " "));
            dic.Add("文件制作机器码", xmlDoc.SelectSingleNode("XiangMuInfo")?.Attributes["MachineKey"]?.Value);
            dic.Add("文件创建标识码", xmlDoc.SelectSingleNode("XiangMuInfo/BiaoShu")?.Attributes["CreateGuid"]?.Value);
            if (bqXml != null)
            {
                List<string> list = new List<string>();
                // The Jyxx DogNum is added first, without the empty or duplicate check applied to
                // the unit entries below.
                XmlNode jyxxNode = bqXml.SelectSingleNode("JingJiBiao/Jyxx");
                if (jyxxNode != null)
                    list.Add(jyxxNode.Attributes["DogNum"]?.Value);
                foreach (XmlNode item in bqXml.SelectNodes("JingJiBiao/Dxgcxx/Dwgcxx"))
                {
                    string dognum = item.Attributes["DogNum"]?.Value;
                    // Unit lock numbers are kept once each, in document order, skipping empties.
                    // Jyxx "A" with units "A", "B" and "" yields the list A, B.
                    if (string.IsNullOrEmpty(dognum) || list.Contains(dognum))
                        continue;

                    list.Add(dognum);
                }
                // The collected numbers are shown as one row joined with "; ", so the list above
                // displays as "A; B".
                dic.Add("造价软件加密锁号", list.Join("; "));
            }
            return dic;
        }
    }
}
