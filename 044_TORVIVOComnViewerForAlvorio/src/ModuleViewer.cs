/*
 * Turns an opened file into a navigation tree for the viewer shell, and adds an export tool.
 * InitWorkBench calls OpenFile, which uses ReadFileSort to pick a file kind. OpenFile then unpacks
 * the base64 or zip content into a fresh temporary folder, checks that the expected index XML is
 * there, and builds NavMenu entries whose page models point at the extracted files, plus a 项目基本信息
 * entry from one of the Create…Info helpers. The export command later walks that same tree and
 * copies each entry's file to a chosen folder, together with any Echo.xml that
 * SaveBQDataToTempFile wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TORVIVO.Framework;
using TORVIVO.ComnBidderV5;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.ObjectModel;
namespace TORVIVO.ComnViewerForAlvorio
{
    /// <summary>
    /// 视图端模块
    /// </summary>
    public class ModuleViewer : GEBViewerBase
    {
        /// <summary>
        /// 设置视图端的加解密接口外部服务名称，由加密模块提供
        /// </summary>
        public interface ISecurityExtensionForAlvorio : IRegionService
        {
            string EncryptFile(string ZipBidFile, out string EncBase64Str, out string randHash);
            void DecryptFile(string Base64Str, string dest, string envelope);
            string GetCheckNo(string company, string code);
        }

        /// <summary>
        /// 壳程序样式接入点
        /// </summary>
        private NavTreeMainPageModel PageModel { get; set; }
        /// <summary>
        /// Each OpenFile call sets this to a new folder under AppRoot/datas/views, named by the
        /// current tick count, so separate opens never share extraction output. The debug tool
        /// opens this folder.
        /// </summary>
        private string TempFolder { get; set; }
        public override string Version
        {
            get
            {
                // Reports the version of the assembly containing this class as a dotted string.
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }
        /// <summary>
        /// 壳程序初始化完成和文件管理初始化完成后，触发此方法
        /// </summary>
        /// <param name="filepath">传入的文件地址，可截获打开指定文件</param>
        /// <param name="sort">传入的文件类型，自行判断文件类型，使用不同的方法初始化</param>
        public override void InitWorkBench(string filepath, FileSort sort)
        {
            // OpenFile runs before any pad is registered, so a file it rejects with an exception
            // leaves the workbench without these pads.
            PageModel = new NavTreeMainPageModel(OpenFile(filepath),true);
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("标书查看", PageModel));
            // The Enabled delegate below allows export only while a model exists and a menu item
            // is selected.
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("导出")
            {
                IcoImage = "导出.png",
                Command = (NavTool sender) =>
                {
                    if (PageModel != null)
                    {
                        FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                        if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                        {
                            // The prefix is the file name with its extension text removed; the
                            // extension groups below then add a folder suffix to it.
                            string prefix = new FileInfo(filepath).Name.Replace(new FileInfo(filepath).Extension, "");
                            string exportName = string.Empty;
                            // Extensions are compared in upper case. Each group picks a folder
                            // suffix and the name Echo.xml will be copied under. For example,
                            // "A.jstf" gives folder "A_投标文件" and the file name "投标工程量清单.13jt".
                            if (new FileInfo(filepath).Extension.ToUpper() == ".JSBF" || new FileInfo(filepath).Extension.ToUpper() == ".WXBF")
                            {
                                prefix += "_控制价文件";
                                exportName = "控制价清单.13jk";
                            }
                            else if (new FileInfo(filepath).Extension.ToUpper() == ".JSZF" || new FileInfo(filepath).Extension.ToUpper() == ".JSCF"
                                || new FileInfo(filepath).Extension.ToUpper() == ".WXZF" || new FileInfo(filepath).Extension.ToUpper() == ".WXCF" || new FileInfo(filepath).Extension.ToUpper() ==".WXZS" || new FileInfo(filepath).Extension.ToUpper() == ".WXCS")
                            {
                                prefix += "_招标文件";
                                exportName = "招标工程量清单.13jz";
                            }
                            else if (new FileInfo(filepath).Extension.ToUpper() == ".XCZF" || new FileInfo(filepath).Extension.ToUpper() ==".XCCF")
                            {
                                prefix += "_招标文件";
                                exportName = "招标工程量清单.18xczb";
                            }
                            else if (new FileInfo(filepath).Extension.ToUpper() == ".JSTF" || new FileInfo(filepath).Extension.ToUpper() == ".NJSTF" || new FileInfo(filepath).Extension.ToUpper() == ".NJSSF")
                            {
                                prefix += "_投标文件";
                                exportName = "投标工程量清单.13jt";
                            }
                            else if (new FileInfo(filepath).Extension.ToUpper() == ".XCTF" || new FileInfo(filepath).Extension.ToUpper() == ".NXCTF")
                            {
                                prefix += "_投标文件";
                                exportName = "投标工程量清单.18xctb";
                            }
                            else if (new FileInfo(filepath).Extension.ToUpper() == ".SZZF" || new FileInfo(filepath).Extension.ToUpper() == ".SZCF")
                            {
                                prefix += "_招标文件";
                                exportName = "招标工程量清单.18szzb";
                            }
                            else if (new FileInfo(filepath).Extension.ToUpper() == ".SZTF" || new FileInfo(filepath).Extension.ToUpper() ==".NSZTF")
                            {
                                prefix += "_投标文件";
                                exportName = "投标工程量清单.18sztb";
                            }
                             else{
                                // Any other extension aborts the export before any folder is
                                // created.
                                throw new Exception("请确认文件是否正确！");
                            }
                            string folder = System.IO.Path.Combine(folderBrowserDialog.SelectedPath, prefix);
                            // An existing folder with the same name is deleted with all its
                            // contents once the user confirms. Cancel leaves it untouched and ends
                            // the command.
                            if (System.IO.Directory.Exists(folder))
                            {
                                if (MessageBox.Show("该路径有相同名称文件夹,确定覆盖吗？", "提示", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                                    return;
                                System.IO.Directory.Delete(folder, true);
                            }
                            if (!System.IO.Directory.Exists(folder))
                            {
                                System.IO.Directory.CreateDirectory(folder);
                            }
                            string filePath = string.Empty;
                            // Entries without a page model are skipped; these are the grouping
                            // nodes added for bid catalogs. The project-information entry yields
                            // an empty path, so nothing is copied for it.
                            foreach (var temp in PageModel.NavTree)
                            {
                                if (temp.PageModel == null)
                                {
                                    continue;
                                }
                                string tempPath = string.Format("{0}_{1}", System.IO.Path.GetFileNameWithoutExtension(filepath), temp.Header);
                                if (temp.PageModel is SignaturePageModel)
                                    filePath = (temp.PageModel as SignaturePageModel).File;
                                else if (temp.PageModel is PM_项目信息页面)
                                    filePath = ""; 
                                else
                                    filePath = (temp.PageModel as PM_文件下载_附件).FilePath;
                                // Each file is saved under its menu header plus the source file's
                                // extension.
                                if (File.Exists(filePath))
                                    GFileHelper.FileCopy(filePath, System.IO.Path.Combine(folder, temp.Header + System.IO.Path.GetExtension(filePath)), 5);
                            }
                            string exportPath = System.IO.Path.Combine(folder, exportName);
                            // filePath still holds the value from the last entry that has a page
                            // model. That file's directory is where the search for Echo.xml
                            // starts.
                            DirectoryInfo directoryInfo = new FileInfo(filePath).Directory;
                            string xmlPath = System.IO.Path.Combine(directoryInfo.FullName, "JingJibiao", "Echo.xml");
                            if (!File.Exists(xmlPath))//投标文件就直接在上一个目录，招标在上上一级目录
                            {
                                directoryInfo = directoryInfo.Parent;
                                xmlPath = System.IO.Path.Combine(directoryInfo.FullName, "JingJibiao", "Echo.xml");
                            }
                            // If no Echo.xml is found, the export still reports success and
                            // contains only the copied files.
                            if (File.Exists(xmlPath))
                            {
                                GFileHelper.FileCopy(xmlPath, exportPath, 5);
                            }
                            GMessageHelper.ShowSuccessInfo("导出成功！");
                            // Opens the export folder in the system shell.
                            Process.Start(folder);
                        }
                    }
                },
                Enabled = () => PageModel != null && PageModel.SelectMenu != null
            });
            // Debug-only tool for inspecting the extraction output of the current file.
            if (ServiceManager.IsDebug)
            {
                ServiceManager.WorkBenchService.DebugTools.Add(new NavTool("临时目录")
                {
                    Command = (NavTool sender) =>
                    {
                        Process.Start(TempFolder);
                    }
                });
            }
        }
        /// <summary>
        /// 保存报表数据到临时文件夹
        /// </summary>
        public void SaveBQDataToTempFile(XmlNode bqNode, string xmlFilePath)
        {
            // Prepending a declaration to the node's outer XML makes that node the document root,
            // so the saved file starts at JingJiBiao instead of the whole project XML.
            XmlDocument docNew = new XmlDocument();
            docNew.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + bqNode.OuterXml);
            // Only the KBInfo child is dropped, and only if present; all other children are kept.
            if (docNew.SelectSingleNode("JingJiBiao/KBInfo") != null)
                docNew.SelectSingleNode("JingJiBiao").RemoveChild(docNew.SelectSingleNode("JingJiBiao/KBInfo"));
            // Writes Echo.xml into the given folder, replacing any earlier one. The export command
            // looks for this file under a JingJibiao folder.
            docNew.Save(System.IO.Path.Combine(xmlFilePath, "Echo.xml"));
        }

        /// <summary>
        /// 文件打开逻辑与初始化加载也可定义于此
        /// </summary>
        public ObservableCollection<NavMenu> OpenFile(string path)
        {
            // Only AggregateException is caught and reworded. Any other exception from parsing,
            // decoding or unzipping reaches the caller unchanged.
            try
            {
                ObservableCollection<NavMenu> NavTree = new ObservableCollection<NavMenu>();
                // A new folder is created on every call; older ones are not removed here.
                TempFolder = System.IO.Path.Combine(ServiceManager.AppRoot, "datas", "views", DateTime.Now.Ticks.ToString());
                GFileHelper.DirectoryCreate(TempFolder);
                // ReadFileSort chooses the branch from the extension and the file header. An
                // unrecognised kind falls through to default and throws.
                switch (ReadFileSort(path))
                {
                    //打开招标文件
                    case FileSort.招标文件:
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.Load(path);
                            // The ZBFile root carries the whole package as base64 text in
                            // ZBFileContent. That text is decoded to 招标文件.zip and unpacked into
                            // the 招标文件 folder.
                            string zbFileContent = (xmlDoc.SelectSingleNode("ZBFile/ZBFileContent") as XmlElement).InnerText;
                            if (string.IsNullOrEmpty(zbFileContent))
                                throw new Exception("文件信息损坏：ZBFileContent为空！");
                            SaveBase64ToFile(System.IO.Path.Combine(TempFolder, "招标文件.zip"), zbFileContent);
                            string zbFolder = System.IO.Path.Combine(TempFolder, "招标文件");
                            ZipHelper.UnZipFile(System.IO.Path.Combine(TempFolder, "招标文件.zip"), zbFolder);
                            // PBZB.xml is the index for everything else in this case; without it
                            // the file is rejected.
                            if (!GIssuance.File.IsExists(System.IO.Path.Combine(zbFolder, "PBZB.xml")))
                                throw new Exception("验证不通过[缺失 PBZB.xml]");
                            XmlDocument xmlTribe = new XmlDocument();
                            xmlTribe.Load(System.IO.Path.Combine(zbFolder, "PBZB.xml"));
                            XmlNode selectSingleNode = xmlTribe.SelectSingleNode("XiangMuInfo/JingJiBiao");
                            // Echo.xml is produced only when JingJiBiao has at least one Dxgcxx
                            // child. Otherwise a later export finds no Echo.xml to copy.
                            if (null != selectSingleNode && selectSingleNode.SelectNodes("Dxgcxx").Count > 0)
                            {
                                string xmlFilePath = System.IO.Path.Combine(zbFolder, "JingJibiao");
                                GFileHelper.DirectoryCreate(xmlFilePath);
                                SaveBQDataToTempFile(selectSingleNode, xmlFilePath);
                            }
                            ///招标文件
                            XmlNodeList zbFileNodes = xmlTribe.SelectNodes("XiangMuInfo/BiaoShu/ZBFileTender/ZBFile");
                            // Only entries with FileLx "1" become menu items, and only if the
                            // named file exists inside the unpacked folder. IsUnderFolder rejects
                            // a TenderName such as "..\x.pdf" that would resolve outside it.
                            foreach (XmlNode node in zbFileNodes)
                            {
                                string fileName = node.Attributes["FileName"].Value;
                                string tenderName = node.Attributes["TenderName"].Value;
                                string tenderLx = node.Attributes["TenderLx"].Value;
                                string fileLx = node.Attributes["FileLx"].Value;
                                if (fileLx == "1")
                                {
                                    string fileTemp = System.IO.Path.Combine(zbFolder, tenderName);
                                    if (System.IO.File.Exists(fileTemp) && IsUnderFolder(zbFolder, fileTemp))
                                        NavTree.Add(new NavMenu(fileName?.Replace("/", "／"), new SignaturePageModel(fileTemp, false,true), ""));
                                }
                            }
                            // Inserted at index 0 after the loop so the project summary is the
                            // first menu item.
                            NavTree.Insert(0, new NavMenu("项目基本信息", new PM_项目信息页面(CreateZBInfo(xmlTribe)), ""));
                            break;
                        }
                    //打开答疑文件
                    case FileSort.答疑文件:
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.Load(path);
                            // Same steps as the 招标文件 case, but the package is read from
                            // DYFile/DYFileContent. It is still unpacked under the 招标文件.zip and
                            // 招标文件 names and validated by PBZB.xml.
                            string zbFileContent = (xmlDoc.SelectSingleNode("DYFile/DYFileContent") as XmlElement).InnerText;
                            if (string.IsNullOrEmpty(zbFileContent))
                                throw new Exception("文件信息损坏：DYFileContent为空！");
                            SaveBase64ToFile(System.IO.Path.Combine(TempFolder, "招标文件.zip"), zbFileContent);
                            string zbFolder = System.IO.Path.Combine(TempFolder, "招标文件");
                            ZipHelper.UnZipFile(System.IO.Path.Combine(TempFolder, "招标文件.zip"), zbFolder);
                            if (!GIssuance.File.IsExists(System.IO.Path.Combine(zbFolder, "PBZB.xml")))
                                throw new Exception("验证不通过[缺失 PBZB.xml]");
                            XmlDocument xmlTribe = new XmlDocument();
                            xmlTribe.Load(System.IO.Path.Combine(zbFolder, "PBZB.xml"));
                            XmlNode selectSingleNode = xmlTribe.SelectSingleNode("XiangMuInfo/JingJiBiao");
                            if (null != selectSingleNode && selectSingleNode.SelectNodes("Dxgcxx").Count > 0)
                            {
                                string xmlFilePath = System.IO.Path.Combine(zbFolder, "JingJibiao");
                                GFileHelper.DirectoryCreate(xmlFilePath);
                                SaveBQDataToTempFile(selectSingleNode, xmlFilePath);
                            }

                            XmlNodeList zbFileNodes = xmlTribe.SelectNodes("XiangMuInfo/BiaoShu/ZBFileTender/ZBFile");
                            foreach (XmlNode node in zbFileNodes)
                            {
                                string fileName = node.Attributes["FileName"].Value;
                                string tenderName = node.Attributes["TenderName"].Value;
                                string tenderLx = node.Attributes["TenderLx"].Value;
                                string fileLx = node.Attributes["FileLx"].Value;
                                if (fileLx == "1")
                                {
                                    string fileTemp = System.IO.Path.Combine(zbFolder, tenderName);
                                    if (System.IO.File.Exists(fileTemp) && IsUnderFolder(zbFolder, fileTemp))
                                        NavTree.Add(new NavMenu(fileName?.Replace("/", "／"), new SignaturePageModel(fileTemp, false,true), ""));
                                }
                            }
                            NavTree.Insert(0, new NavMenu("项目基本信息", new PM_项目信息页面(CreateZBInfo(xmlTribe)), ""));
                            break;
                        }
                    case FileSort.投标文件:
                        {
                            // Encrypted bid files are refused outright; no tree is built.
                            throw new Exception("无法查看加密投标文件信息！");
                        }
                    case FileSort.未加密投标文件:
                        {
                            Dictionary<string, string> parents = null;
                            XmlDocument xmlTemp = new XmlDocument();
                            try
                            {
                                // The file may be plain XML. If loading fails, it is treated as a
                                // zip and the TB.xml inside it is loaded instead.
                                xmlTemp.Load(path);
                            }
                            catch
                            {
                                GFileHelper.DirectoryCreate(TempFolder);
                                GIssuance.Zip.UnZip(path, TempFolder);
                                if (!GIssuance.File.IsExists(System.IO.Path.Combine(TempFolder, "TB.xml")))
                                    throw new Exception("验证不通过[缺失 TB.xml]");
                                xmlTemp.Load(System.IO.Path.Combine(TempFolder, "TB.xml"));
                            }
                            NavTree.Add(new NavMenu("项目基本信息", new PM_项目信息页面(CreateTBInfo(xmlTemp)), ""));
                            var kbInfo = CreateKBInfo(xmlTemp);
                            // The 开标信息 entry appears only when at least one XiangMuInfo/TBInfo
                            // node exists.
                            if(kbInfo.Count > 0)
                                NavTree.Add(new NavMenu("开标信息", new PM_项目信息页面(CreateKBInfo(xmlTemp)), ""));
                            ///先找出所有一级目录
                            parents = new Dictionary<string, string>();
                            // First pass: records top-level catalogs and maps each to its file
                            // name. Entries with no TenderName or with TBFileLx "-1" are ignored.
                            // A catalog counts as a child when it begins with an already recorded
                            // key plus a dot, so "1", "1.1", "2" in document order give keys "1"
                            // and "2". A child listed before its parent becomes a key itself, and
                            // a repeated top-level catalog makes Add throw.
                            foreach (XmlNode node in xmlTemp.SelectNodes("XiangMuInfo/BiaoShu/TBFiles"))
                            {
                                if (node.Attributes["TenderName"] == null
                                    || string.IsNullOrEmpty(node.Attributes["TenderName"].Value == null ? node.Attributes["TenderName"].Value : node.Attributes["TenderName"].Value?.Trim())
                                    || node.Attributes["TBFileLx"].Value?.Trim() == "-1")
                                {
                                    continue;
                                }
                                string catalog = node.Attributes["FileCatalog"].Value?.Trim();
                                bool isChild = parents.Keys.Any(p => { return catalog.StartsWith($"{p}."); });
                                if (isChild)
                                {
                                    continue;
                                }
                                parents.Add(catalog, node.Attributes["FileName"].Value?.Trim());
                            }

                            // Second pass: places every displayable file either under its parent
                            // entry or directly in the 投标文件格式 branch.
                            foreach (XmlNode node in xmlTemp.SelectNodes("XiangMuInfo/BiaoShu/TBFiles"))
                            {
                                string fileName = node.Attributes["FileName"].Value;
                                string tenderName = node.Attributes["TenderName"]?.Value;
                                // Without a TenderName, the file is assumed to be fileName with a
                                // .pdf extension.
                                if (string.IsNullOrEmpty(tenderName))
                                    tenderName = fileName + ".pdf";
                                string fileTemp = "";
                                // Path.Combine rejects names containing invalid path characters.
                                // Such entries are skipped instead of failing the whole open.
                                try
                                {
                                    fileTemp = System.IO.Path.Combine(TempFolder, "BiaoShu", tenderName);
                                }
                                catch
                                {
                                    continue;
                                }

                                //文件落地到临时文件夹
                                if (node.Attributes["BinFile"] != null && !string.IsNullOrEmpty(node.Attributes["BinFile"].Value.Trim()))
                                {
                                    // An inline BinFile is a base64 zip unpacked into BiaoShu. The
                                    // extracted file is then expected at fileName plus
                                    // tenderName's extension; FileName "A" with TenderName "x.pdf"
                                    // gives BiaoShu\A.pdf.
                                    ZipHelper.UnZipFileBase64(node.Attributes["BinFile"].Value, System.IO.Path.Combine(TempFolder, "BiaoShu"), true);
                                    fileTemp = System.IO.Path.Combine(TempFolder, "BiaoShu", fileName + Path.GetExtension(tenderName));
                                }
                                // An entry is shown only if its file exists inside BiaoShu, its
                                // TBFileLx isn't "-1", and it has either a BinFile or a
                                // TenderName. Entries with neither are text-only.
                                if (System.IO.File.Exists(fileTemp) && IsUnderFolder(System.IO.Path.Combine(TempFolder, "BiaoShu"), fileTemp) && node.Attributes["TBFileLx"].Value?.Trim() != "-1" && !(string.IsNullOrEmpty(node.Attributes["BinFile"]?.Value?.Trim()) && string.IsNullOrEmpty(node.Attributes["TenderName"].Value?.Trim())))//过滤文本信息
                                {
                                    string catalog = node.Attributes["FileCatalog"].Value?.Trim();
                                    // A top-level catalog such as "1" finds no key, because it
                                    // does not start with "1.", so it is added directly. "1.2"
                                    // finds key "1" and is nested under it.
                                    string key = parents.Keys.FirstOrDefault(p => { return catalog.StartsWith($"{p}."); });
                                    if (key == null)
                                    {
                                        // PDF files open in the signature viewer; other types get
                                        // the download page model.
                                        NavTree.Add(new NavMenu("投标文件格式/" + fileName?.Replace("/", "／"), GFileHelper.IsPDFName(fileTemp) ? (PageModelBase)new SignaturePageModel(fileTemp, false,true) : new PM_文件下载_附件(fileTemp), ""));
                                    }
                                    else
                                    {
                                        // A header node with no page model is added for the parent
                                        // before its children. Menu paths use "/" as the level
                                        // separator, which is why slashes inside names become "／".
                                        if(!NavTree.Contains(p=>p.Path== parents[key]))
                                            NavTree.Add(new NavMenu($"投标文件格式/{parents[key]?.Replace("/", "／")}", null, ""));
                                        NavTree.Add(new NavMenu($"投标文件格式/{parents[key]?.Replace("/", "／")}/{fileName?.Replace("/", "／")}", GFileHelper.IsPDFName(fileTemp) ? (PageModelBase)new SignaturePageModel(fileTemp, false,true) : new PM_文件下载_附件(fileTemp), ""));
                                    }
                                }
                            }
                            break;
                        }
                    case FileSort.控制价文件:
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.Load(path);
                            // The BDFile/BDFileContent text is the base64 package. It is written
                            // to 控制价文件.zip and unpacked, and the BD.xml inside is required.
                            string UserIdentifier = (xmlDoc.SelectSingleNode("BDFile/BDFileContent") as XmlElement).InnerText;
                            if (string.IsNullOrEmpty(UserIdentifier))
                                throw new Exception("文件信息损坏：UserIdentifier！");
                            if (!Directory.Exists(TempFolder))
                                Directory.CreateDirectory(TempFolder);
                            Base64StrToFile(UserIdentifier, System.IO.Path.Combine(TempFolder, "控制价文件.zip"));
                            string zbFolder = System.IO.Path.Combine(TempFolder, "控制价文件");
                            ZipHelper.UnZipFile(System.IO.Path.Combine(TempFolder, "控制价文件.zip"), zbFolder);
                            if (!GIssuance.File.IsExists(System.IO.Path.Combine(zbFolder, "BD.xml")))
                                throw new Exception("验证不通过[缺失 BD.xml]");
                            XmlDocument tempDoc = new XmlDocument();
                            tempDoc.Load(System.IO.Path.Combine(zbFolder, "BD.xml"));

                            NavTree.Add(new NavMenu("项目基本信息", new PM_项目信息页面(CreateKZJInfo(tempDoc)), ""));
                            //控制价文件信息
                            XmlNodeList zbFileNodes = tempDoc.SelectSingleNode("XiangMuInfo/BiaoShu/KongZhiJia").ChildNodes;
                            // Each child of KongZhiJia names a file under BiaoShu. An EconFile
                            // node gets the fixed title 控制价文件; other nodes appear only when
                            // FileType is "1".
                            foreach (XmlNode node in zbFileNodes)
                            {
                                string fileName = node.Attributes["FileName"].Value;
                                string tenderName = node.Attributes["TenderName"].Value;
                                string fileTemp = System.IO.Path.Combine(zbFolder, "BiaoShu", tenderName);
                                if (System.IO.File.Exists(fileTemp) && IsUnderFolder(zbFolder, fileTemp))
                                {
                                    if (node.Name == "EconFile")
                                        NavTree.Add(new NavMenu("控制价文件", new SignaturePageModel(fileTemp, false,true), ""));
                                    else if (node.Attributes["FileType"].Value == "1")
                                        NavTree.Add(new NavMenu(fileName?.Replace("/", "／"), new SignaturePageModel(fileTemp, false,true), ""));
                                }
                            }
                            break;
                        }
                    default:
                        {
                            throw new Exception("解析失败，不支持的文件类型");
                        }
                }
                return NavTree;
            }
            catch (AggregateException ex)
            {
                string ss = "";
                // Inner messages are joined with commas; inner messages "A" and "B" give "A,B"
                // once the trailing comma is trimmed. The text is logged and rethrown as a plain
                // Exception without the inner exceptions.
                foreach (Exception x in ex.InnerExceptions)
                {
                    ss += string.Format("{0},", x.Message);
                }
                ss = ss.Trim(',');
                ServiceManager.LoggerFacade.Error(ss);
                throw new Exception(ss);
            }

        }

        /// <summary>
        /// Decodes the whole base64 string in memory and overwrites any file at the path. The
        /// stream is opened before decoding, so malformed base64 throws FormatException and leaves
        /// an empty file behind.
        /// </summary>
        public void SaveBase64ToFile(string @file, string base64)
        {
            using (FileStream filestream = new FileStream(@file, FileMode.Create, FileAccess.Write))
            {
                using (BinaryWriter writer = new BinaryWriter(filestream))
                {
                    writer.Write(Convert.FromBase64String(base64));
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Same result as SaveBase64ToFile, except that decoding happens before the file is opened,
        /// so invalid base64 leaves no file.
        /// </summary>
        private void Base64StrToFile(string base64Str, string outPath)
        {
            byte[] buff = Convert.FromBase64String(base64Str);
            using (FileStream fs = new FileStream(outPath, FileMode.Create, FileAccess.Write))
            {
                fs.Write(buff, 0, buff.Length);
                fs.Flush();
            }
        }

        /// <summary>
        /// Adding a separator to the normalised root keeps sibling folders from matching. With
        /// folder C:\t\a, the path C:\t\ab\x.pdf fails, and so does C:\t\a\..\x.pdf, which resolves
        /// to C:\t\x.pdf. The comparison ignores case.
        /// </summary>
        private static bool IsUnderFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The zip check for the unencrypted-bid extension runs before any text is read, because a
        /// zip package has no XML header to match.
        /// </summary>
        private FileSort ReadFileSort(string filepath)
        {
            string ext = Path.GetExtension(filepath).ToLower();
            if (ext == ServiceManager.Region.扩展名.未加密投标文件.ToLower() && ZipHelper.IsStartWithZipMark(filepath))
                return FileSort.未加密投标文件;

            string text = "";
            using (TextReader reader = System.IO.File.OpenText(filepath))
            {
                // Only the first 200 characters are read, so the XML declaration and root element
                // must appear near the start of the file.
                char[] buffer = new char[200];
                int readReturn = reader.Read(buffer, 0, buffer.Length);
                text = new string(buffer, 0, readReturn);
            }
            // Each kind needs both its configured extension, compared in lower case, and its root
            // element name within that prefix. Anything else is 无法识别.
            if (ext == ServiceManager.Region.扩展名.招标文件.ToLower() && text.Contains("<?xml") && text.Contains("<ZBFile"))
                return FileSort.招标文件;
            if (ext == ServiceManager.Region.扩展名.答疑文件.ToLower() && text.Contains("<?xml") && text.Contains("<DYFile"))
                return FileSort.答疑文件;
            if (ext == ServiceManager.Region.扩展名.投标文件.ToLower() && text.Contains("<?xml") && text.Contains("<TBFile"))
                return FileSort.投标文件;
            if (ext == ServiceManager.Region.扩展名.控制价文件.ToLower() && text.Contains("<?xml") && text.Contains("<BDFile"))
                return FileSort.控制价文件;
            if (ext == ServiceManager.Region.扩展名.未加密投标文件.ToLower() && text.Contains("<?xml") && text.Contains("<XiangMuInfo"))
                return FileSort.未加密投标文件;
            return FileSort.无法识别;
        }

        /// <summary>
        /// Builds the 项目基本信息 rows for the 招标文件 and 答疑文件 cases from attributes of the XiangMuInfo
        /// root.
        /// </summary>
        private Dictionary<string, string> CreateZBInfo(XmlDocument xmlDoc)
        {
            Dictionary<string, string> info = new Dictionary<string, string>();
            XmlNode node = xmlDoc.SelectSingleNode("XiangMuInfo");
            info.Add("项目编号", node.ReadNodeAttribute("BiaoDuanBM"));
            info.Add("项目名称", node.ReadNodeAttribute("XiangMuMC"));
            info.Add("标段编号", node.ReadNodeAttribute("BiaoDuanBM"));
            info.Add("标段名称", node.ReadNodeAttribute("BiaoDuanMC"));
            info.Add("招标人", node.ReadNodeAttribute("JianSheDW"));
            info.Add("招标代理", node.ReadNodeAttribute("ZhaoBiaoDL"));
            info.Add("范本名称", node.ReadNodeAttribute("UseZBTempName"));
            string pbMethod = node.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "PBBFName");
            // The evaluation-method row is added only when PBBFName is non-empty.
            if (!string.IsNullOrEmpty(pbMethod))
                info.Add("评标办法名称", pbMethod);
            // TechAB "1" maps to 是; any other returned value maps to 否.
            info.Add("是否暗标", node.ReadXPathNodeAttribute("BiaoShu/PFMethod/PBBFSet", "TechAB") == "1" ? "是" : "否");
            return info;
        }

        /// <summary>
        /// Rows for an unencrypted bid. Unlike CreateZBInfo, this includes the bidder (TBDW) and
        /// has no 项目编号 or evaluation rows.
        /// </summary>
        private Dictionary<string, string> CreateTBInfo(XmlDocument xmlDoc)
        {
            Dictionary<string, string> info = new Dictionary<string, string>();
            XmlNode node = xmlDoc.SelectSingleNode("XiangMuInfo");
            info.Add("项目名称", node.ReadNodeAttribute("XiangMuMC"));
            info.Add("标段编号", node.ReadNodeAttribute("BiaoDuanBM"));
            info.Add("标段名称", node.ReadNodeAttribute("BiaoDuanMC"));
            info.Add("招标人", node.ReadNodeAttribute("JianSheDW"));
            info.Add("招标代理", node.ReadNodeAttribute("ZhaoBiaoDL"));
            info.Add("投标单位", node.ReadNodeAttribute("TBDW"));
            return info;
        }
        private Dictionary<string, string> CreateKBInfo(XmlDocument xmlDoc)
        {
            var info = new Dictionary<string, string>();
            var nodes = xmlDoc.SelectNodes("XiangMuInfo/TBInfo");
            foreach(XmlNode node in nodes)
            {
                // Each TBInfo node becomes one row. A non-empty KeyExt is appended in full-width
                // parentheses, so Key "A" with KeyExt "B" gives "A（B）". Two nodes that yield the
                // same key make Add throw ArgumentException.
                string key = node.ReadNodeAttribute("Key");
                string keyExt = node.ReadNodeAttribute("KeyExt").Trim();
                if (!string.IsNullOrEmpty(keyExt))
                    key += $"（{keyExt}）";
                info.Add(key, node.ReadNodeAttribute("Value"));
            }
            return info;
        }

        /// <summary>
        /// Rows for a 控制价文件: the same fields CreateTBInfo reads, minus TBDW.
        /// </summary>
        private Dictionary<string, string> CreateKZJInfo(XmlDocument xmlDoc)
        {
            Dictionary<string, string> info = new Dictionary<string, string>();
            XmlNode node = xmlDoc.SelectSingleNode("XiangMuInfo");
            info.Add("项目名称", node.ReadNodeAttribute("XiangMuMC"));
            info.Add("标段编号", node.ReadNodeAttribute("BiaoDuanBM"));
            info.Add("标段名称", node.ReadNodeAttribute("BiaoDuanMC"));
            info.Add("招标人", node.ReadNodeAttribute("JianSheDW"));
            info.Add("招标代理", node.ReadNodeAttribute("ZhaoBiaoDL"));
            return info;
        }
    }
}
