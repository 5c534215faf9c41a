/*
 * Opens a packaged file, unzips it into a new timestamped folder under the application root, and
 * turns its contents into navigation menu entries for the workbench. InitWorkBench calls OpenFile,
 * which sets TempFolder and picks one of three loaders by file extension. Each loader reads
 * structure.xml plus a data-interface XML and returns NavMenu items backed by PDF or info-table
 * page models. For the checked variants, the package is first verified against MD5 values stored
 * in its zip comment; for the encrypted one, inner .enc packages are then decrypted and unzipped.
 * TempFolder is shared state read later by the export and debug tools, so OpenFile must have run
 * before either is used.
 */
using TORVIVO.Framework;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Diagnostics;

namespace TORVIVO.ComnViewerForBraletorJava
{
    /// <summary>
    /// 移植好的JAVA的查看文件方法
    /// </summary>
    public class ModuleViewer : GEBViewerBase
    {
        #region 属性
        /// <summary>
        /// Holds the menu built by OpenFile; the export command and its Enabled predicate both test
        /// it for null before touching it.
        /// </summary>
        NavTreeMainPageModel PageModel { get; set; }

        /// <summary>
        /// 临时解压根目录，后期此目录需要定期清理，以防止一直累计
        /// </summary>
        private string TempFolder { get; set; }

        /// <summary>
        /// api插件内容版本
        /// </summary>
        public override string Version
        {
            get
            {
                // Reads the version of the assembly containing this code, so the reported plugin
                // version follows this module's own build.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Registers one flow pad built from the opened file, an export tool, and in debug mode a
        /// tool that opens the temporary folder; the tools capture filepath and read TempFolder
        /// when clicked.
        /// </summary>
        public override void InitWorkBench(string filepath, FileSort sort)
        {
            // Swaps one DLL file name for another inside the region's 加解密 setting; if the setting
            // does not contain the first name, it stays unchanged.
            ServiceManager.Region.加解密 = ServiceManager.Region.加解密.Replace("TORVIVO.Security.EvlaRel.dll", "TORVIVO.Security.EvlaRelTorraTec.dll");
            // OpenFile runs synchronously here and sets TempFolder as a side effect; if it throws,
            // none of the pads or tools below are registered.
            PageModel = new NavTreeMainPageModel(OpenFile(filepath), true);
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("标书查看", PageModel));
            //工具栏：导出
            ServiceManager.WorkBenchService.ToolPads.Add(new NavTool("导出")
            {
                IcoImage = "导出.png",
                Command = new ToolCommand((sender) => {
                    if (PageModel != null)
                    {
                        // Export relies on the structure.xml unpacked into TempFolder, not on the
                        // menu, to decide which files to copy.
                        var structurePath = Path.Combine(TempFolder, "structure.xml");
                        if (!File.Exists(structurePath))
                        {
                            GMessageHelper.ShowSuccessInfo("未找到配置文件：Structure.xml");
                            return;
                        }
                        FolderBrowserDialog dialog = new FolderBrowserDialog();
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // Replace removes every occurrence of the extension text from the
                            // name, e.g. "bid.abc" with extension ".abc" gives folder name "bid".
                            string filename = new FileInfo(filepath).Name.Replace(new FileInfo(filepath).Extension, "");
                            var outputFolder = Path.Combine(dialog.SelectedPath, filename);
                            // An existing folder of the same name is only replaced after the user
                            // confirms; Cancel aborts the whole export, OK deletes it recursively
                            // before recreating it.
                            if (Directory.Exists(outputFolder))
                            {
                                if (MessageBox.Show("该路径有相同名称文件夹,确定覆盖吗？", "提示", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                                    return;
                                Directory.Delete(outputFolder, true);
                            }

                            if (!Directory.Exists(outputFolder))
                            {
                                Directory.CreateDirectory(outputFolder);
                            }
                            // 解析Structure.xml
                            var doc = new XmlDocument();
                            doc.Load(structurePath);
                            XmlNode structure = doc.DocumentElement;
                            // Each child of the structure root describes one packed file through
                            // its 文件名称 and 文件路径 attributes.
                            foreach (XmlNode node in structure.ChildNodes)
                            {
                                var fileName = node.ReadNodeAttribute("文件名称");
                                // Forward slashes become backslashes and one leading backslash is
                                // dropped, so Path.Combine does not treat the path as rooted, e.g.
                                // "/pdf/a.pdf" becomes "pdf\a.pdf".
                                var filePath = node.ReadNodeAttribute("文件路径").Replace("/", "\\");
                                if (filePath.Substring(0, 1) == "\\") filePath = filePath.Substring(1);
                                // The extension comes from the display name, not from the stored
                                // path, and only four extensions are exported; all other entries
                                // are skipped.
                                var ext = Path.GetExtension(fileName).ToLower();
                                if (ext.ToLower() == ".pdf" || ext.ToLower() == ".xlsx" || ext.ToLower() == ".xls" || ext.ToLower() == ".sxkj")
                                {
                                    string from = Path.Combine(TempFolder, filePath);
                                    string to = Path.Combine(outputFolder, fileName);
                                    // Both ends are resolved to full paths and must stay inside
                                    // their root folders, so entries whose paths climb out with
                                    // ".." segments are skipped silently, as are sources that
                                    // don't exist.
                                    if (IsUnderFolder(TempFolder, from) && IsUnderFolder(outputFolder, to) && File.Exists(from))
                                    {
                                        GFileHelper.FileCopy(from, to);
                                    }
                                }
                            }
                            // The success message and opening the output folder through the shell
                            // happen even if no entry matched and nothing was copied.
                            GMessageHelper.ShowSuccessInfo("导出成功！");
                            //打开导出目录
                            System.Diagnostics.Process.Start(outputFolder);
                        }

                    }
                }),
                Enabled = () => PageModel!=null && PageModel.SelectMenu != null,
            });

            //开发调试时启用
            if (ServiceManager.IsDebug)
            {
                // Debug-only tool that opens the current TempFolder through the shell, for
                // inspecting the unpacked contents.
                ServiceManager.WorkBenchService.DebugTools.Add(new NavTool("临时目录")
                {
                    Command = new ToolCommand( (sender) =>
                    {
                        Process.Start(TempFolder);
                    })
                });
            }
        }

        /// <summary>
        /// Trailing separators are trimmed and exactly one is appended before the prefix test, so
        /// folder "C:\out" accepts "C:\out\a.pdf" but rejects "C:\outside\a.pdf"; the comparison
        /// ignores case.
        /// </summary>
        private static bool IsUnderFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 保存标准电子表格数据文件
        /// </summary>
        /// <param name="bqNode"></param>
        /// <param name="xmlFilePath"></param>
        public void SaveBQDataToTempFile(XmlNode bqNode, string xmlFilePath)
        {
            // The node's outer XML is wrapped with a UTF-8 declaration and reparsed as its own
            // document; its root must be JingJiBiao with a KBInfo child, which is removed, or the
            // removal call fails.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(@"<?xml version=""1.0"" encoding=""UTF-8""?>" + bqNode.OuterXml);
            doc.SelectSingleNode("JingJiBiao").RemoveChild(doc.SelectSingleNode("JingJiBiao/KBInfo"));
            // xmlFilePath is treated as a folder; the result is always written as Echo.xml inside
            // it, replacing any existing file.
            doc.Save(Path.Combine(xmlFilePath, "Echo.xml"));
        }

        //解压文件并生成菜单项
        public System.Collections.ObjectModel.ObservableCollection<NavMenu> OpenFile(string path)
        {
            // Only AggregateException is caught below; every other exception, including the
            // loaders' G7Exception, reaches the caller unchanged.
            try
            {
                System.Collections.ObjectModel.ObservableCollection<NavMenu> navMenu = new System.Collections.ObjectModel.ObservableCollection<NavMenu>();

                // DateTime.Now.Ticks gives each open its own folder, so repeated opens never share
                // or overwrite unpacked files.
                TempFolder = Path.Combine(ServiceManager.AppRoot, "datas", "views", DateTime.Now.Ticks.ToString());
                GFileHelper.DirectoryCreate(TempFolder);

                string ext = Path.GetExtension(path).ToLower();
                // The extension is compared case-insensitively against four extensions configured
                // for the region; the first match decides which loader runs.
                if (ext == ServiceManager.Region.扩展名.招标文件.ToLower())
                {
                    // This branch unzips without the zip-comment integrity check that the two bid
                    // branches perform.
                    ZipHelper.UnZipFile(path, TempFolder);
                    return UnZipAndLoadZBFiles(TempFolder);
                }
                else if (ext == ServiceManager.Region.扩展名.投标文件.ToLower())
                {
                    //单个校验
                    if (!CheckGeb8FileMark(path)) throw new Exception("文件校验未通过，与原始文件不一致 无法查看！");

                    // CheckGeb8FileMark has already unpacked the same package into its own
                    // separate folder; this second unzip fills TempFolder for loading.
                    ZipHelper.UnZipFile(path, TempFolder);

                    try
                    {
                        //解密加密的文件包
                        string[] encFiles = Directory.GetFiles(TempFolder, "*.enc", SearchOption.AllDirectories);
                        // Every .enc file in the whole tree is decrypted, each to a .zip of the
                        // same name beside it, with source and target kept at matching list
                        // indexes.
                        if (encFiles.Length != 0)
                        {
                            List<string> sourceFiles = new List<string>();
                            List<string> targetFiles = new List<string>();
                            foreach (string encFile in encFiles)
                            {
                                sourceFiles.Add(encFile);
                                targetFiles.Add(Path.ChangeExtension(encFile, ".zip"));
                            }
                            var caDoc = new XmlDocument();
                            // The envelope settings come only from the XML beside the first .enc
                            // file and are applied to every file in the batch.
                            caDoc.Load(Path.ChangeExtension(sourceFiles[0], ".xml"));
                            string envelopeParam = string.Empty;
                            // 加密方式 "1" sends base64 of JSON {type:"1", envelope:数字信封}; "2" sends
                            // the 扩展项 attribute as stored; any other value, including a missing
                            // one, sends the JSON form with numeric type 1.
                            string encryptType = caDoc.SelectSingleNode("CA信息/加密信封/信封项").ReadNodeAttribute("加密方式");
                            if (encryptType == "1")
                            {
                                envelopeParam = Base64Helper.EncodeBase64("utf-8", JsonHelper.SerializeObject(new { type = encryptType, envelope = caDoc.SelectSingleNode("CA信息/加密信封").ReadNodeAttribute("数字信封") }));
                            }
                            else if (encryptType == "2")
                            {
                                envelopeParam = caDoc.SelectSingleNode("CA信息/加密信封/信封项").ReadNodeAttribute("扩展项");
                            }
                            else
                            {
                                envelopeParam = Base64Helper.EncodeBase64("utf-8", JsonHelper.SerializeObject(new { type = 1, envelope = caDoc.SelectSingleNode("CA信息/加密信封").ReadNodeAttribute("数字信封") }));
                            }
                            GIssuance.SecurityService<ISecurityEx>().DecryptFileList(sourceFiles, targetFiles, envelopeParam);
                            foreach (string encFile in encFiles)
                            {
                                // Each decrypted zip unpacks into a folder named after the .enc
                                // file directly under TempFolder, whatever subfolder the .enc sat
                                // in, e.g. TempFolder\sub\a.enc goes to TempFolder\a.
                                ZipHelper.UnZipFile(Path.ChangeExtension(encFile, ".zip"), Path.Combine(TempFolder, Path.GetFileNameWithoutExtension(encFile)), false);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    return UnZipAndLoadTBFiles(TempFolder);
                }
                else if (ext == ServiceManager.Region.扩展名.未加密投标文件.ToLower())
                {
                    // Same integrity check as the encrypted variant, but the contents are loaded
                    // as unpacked, with no decryption step.
                    if (!CheckGeb8FileMark(path)) throw new Exception("文件校验未通过，与原始文件不一致 无法查看！");
                    ZipHelper.UnZipFile(path, TempFolder);
                    return UnZipAndLoadTBFiles(TempFolder);
                }
                else if (ext == ServiceManager.Region.扩展名.控制价文件.ToLower())
                {
                    ZipHelper.UnZipFile(path, TempFolder);
                    return UnZipAndLoadKZJFiles(TempFolder);
                }
                else
                {
                    throw new Exception("解析失败，不支持的文件类型");
                }
            }
            catch (AggregateException ex)
            {
                // Inner messages are joined with commas and the trailing comma trimmed, e.g.
                // "A,B," becomes "A,B"; the joined text is logged and rethrown as a plain
                // Exception.
                string message = "";
                foreach (var m in ex.InnerExceptions)
                {
                    message += string.Format("{0},", m.Message);
                }
                message = message.Trim(',');

                ServiceManager.LoggerFacade.Error(message, null);
                throw new Exception(message);
            }
        }

        //写BASE64数据数据到文件
        public void SaveBase64ToFile(string file, string base64)
        {
            // FileMode.Create truncates or creates the file before decoding, so invalid base64
            // raises FormatException and leaves an empty file behind.
            using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                using (BinaryWriter sw = new BinaryWriter(fs))
                {
                    sw.Write(Convert.FromBase64String(base64));
                    sw.Close();
                }
            }
        }

        private void Base64StrToFile(string base64Str, string outPath)
        {
            // Decoding happens before the file is opened, so invalid base64 throws without
            // creating or truncating outPath.
            byte[] bytes = Convert.FromBase64String(base64Str);           
            using (FileStream fs = new FileStream(outPath, FileMode.Create, FileAccess.Write))
            {
                fs.Write(bytes, 0, bytes.Length);
                fs.Flush();
            }
        }

        /// <summary>
        ///  解压文件招标文件
        /// </summary>
        /// <param name="tmppath"></param>
        private System.Collections.ObjectModel.ObservableCollection<NavMenu> UnZipAndLoadZBFiles(string tmppath)
        {
            // Builds the tender-file menu: the 文件标识='1' entry names the data-interface XML, the
            // '2' entry names the main PDF; both must be listed and exist or a G7Exception stops
            // loading.
            var navMenu = new System.Collections.ObjectModel.ObservableCollection<NavMenu>();

            //读取企业上传文件
            var structurePath = Path.Combine(tmppath, "structure.xml");
            if (string.IsNullOrEmpty(structurePath) || !File.Exists(structurePath))
                throw new G7Exception("解包失败，文件中缺少structure.xml文件");
            var doc = new XmlDocument();
            doc.Load(structurePath);

            var interfacefilepath = doc.ReadXPathNodeAttribute("文件组成/文件[@文件标识='1']", "文件路径").AsFilePath();

            if (string.IsNullOrEmpty(interfacefilepath))
                throw new G7Exception("文件不符合规范，没有指定招投数据接口！");
            var filename = Path.Combine(tmppath, interfacefilepath);
            if (!File.Exists(filename))
                throw new G7Exception("文件不符合规范，缺少招投数据接口文件！");

            var pdfInterfaceFile = doc.ReadXPathNodeAttribute("文件组成/文件[@文件标识='2']", "文件路径").AsFilePath();
            if (string.IsNullOrEmpty(pdfInterfaceFile))
                throw new G7Exception("文件不符合规范，没有指定招标文件PDF！");
            if (!File.Exists(Path.Combine(tmppath, pdfInterfaceFile)))
                throw new G7Exception("文件不符合规范，缺少招标文件PDF！");
            // The 文件名称 attribute supplies the menu header, with its extension removed, instead of
            // the unpacked file's name.
            var pdfInterfaceFileName = doc.ReadXPathNodeAttribute("文件组成/文件[@文件标识='2']", "文件名称");   //填补文件名显示

            var interfaceFile = Path.Combine(tmppath, pdfInterfaceFile);
            // Added first, but the 项目基本信息 item inserted at index 0 below pushes it to second
            // place.
            navMenu.Add(new NavMenu(Path.GetFileNameWithoutExtension(pdfInterfaceFileName), new SignaturePageModel(interfaceFile)));

            //读取企业上传文件
            var navXmlDoc = new XmlDocument();
            navXmlDoc.Load(filename);

            //插入 项目基本信息到第一个
            navMenu.Insert(0, new NavMenu("项目基本信息", new PM_项目信息页面(CreateZBInfo(navXmlDoc))));

            // Only list files with 文件类型 "1" become menu items; entries whose file is missing are
            // skipped without error.
            foreach (XmlNode node in navXmlDoc.SelectNodes("项目信息/标段信息"))
            {
                //"招标清单文件内容节点则需要匹配读取文件列表节点，进行文件格式的过滤
                foreach (XmlNode listFileListNode in node.SelectNodes("招标清单文件/清单文件信息列表"))
                {
                    if (listFileListNode.ReadNodeAttribute("文件类型") != "1") continue;   //排除非PDF文件,标准清单对象XML
                    var path = Path.Combine(tmppath, listFileListNode.ReadNodeAttribute("文件路径").AsFilePath());
                    if (!File.Exists(path)) continue;

                    string fileName = listFileListNode.ReadNodeAttribute("文件名称").TrimEnd(Path.GetExtension(listFileListNode.ReadNodeAttribute("文件路径").AsFilePath()), StringComparison.Ordinal);

                    // With more than one 标段信息 node, headers are prefixed with the 标段名称 as
                    // "name/file" so same-named files from different sections stay apart.
                    if (navXmlDoc.SelectNodes("项目信息/标段信息").Count > 1)
                        navMenu.Add(new NavMenu(string.Format("{0}/{1}", node.ReadNodeAttribute("标段名称"), fileName),
                        new SignaturePageModel(Path.Combine(tmppath, listFileListNode.ReadNodeAttribute("文件路径").AsFilePath()))));
                    else
                        navMenu.Add(new NavMenu(fileName, new SignaturePageModel(Path.Combine(tmppath, listFileListNode.ReadNodeAttribute("文件路径").AsFilePath()))));
                }
            }

            //“招标文件”节点，父级是"项目信息"节点，单个节点指向非签章的招标文件PDF
            foreach (XmlNode node in navXmlDoc.SelectNodes("项目信息"))
            {
                //招标文件
                foreach (XmlNode listFileListNode in node.SelectNodes("招标文件/文件信息列表"))
                {
                    // The header is built from 文件名称 and the extension of 文件路径; an item whose
                    // header already exists in the menu is skipped, so a file listed in both
                    // places appears once.
                    var header = listFileListNode.ReadNodeAttribute("文件名称").TrimEnd(Path.GetExtension(listFileListNode.ReadNodeAttribute("文件路径").AsFilePath()), StringComparison.Ordinal);
                    if (navMenu.Contains(a => a.Header == header))
                        continue;
                    navMenu.Add(new NavMenu(header, new SignaturePageModel(Path.Combine(tmppath, listFileListNode.ReadNodeAttribute("文件路径").AsFilePath()))));
                }
            }

            //返回菜单操作对象
            return navMenu;
        }

        /// <summary>
        ///  解压文件控制价
        /// </summary>
        /// <param name="tmppath"></param>
        private System.Collections.ObjectModel.ObservableCollection<NavMenu> UnZipAndLoadKZJFiles(string tmppath)
        {
            // Builds the control-price menu from Project.xml (for the info page) and
            // structure.xml; Project.xml is checked first, so when both are missing the error
            // names Project.xml.
            var navMenu = new System.Collections.ObjectModel.ObservableCollection<NavMenu>();

            //读取企业上传文件--文件结构文档
            var structurePath = Path.Combine(tmppath, "structure.xml");
            //控制价文档
            var kzjXmlPath = Path.Combine(tmppath, "Project.xml");
            if (string.IsNullOrEmpty(kzjXmlPath) || !File.Exists(kzjXmlPath))
                throw new G7Exception("解包失败，文件中缺少Project.xml文件");

            var kzjdoc = new XmlDocument(); //控制价自身XML对象
            kzjdoc.Load(kzjXmlPath);

            if (string.IsNullOrEmpty(structurePath) || !File.Exists(structurePath))
                throw new G7Exception("解包失败，文件中缺少structure.xml文件");
            var structureDoc = new XmlDocument();//控制价结构XML对象
            structureDoc.Load(structurePath);

            // The 文件标识='4' interface file is only checked for presence; its contents are not read
            // here.
            var interfacefilepath = structureDoc.ReadXPathNodeAttribute("文件组成/文件[@文件标识='4']", "文件路径").AsFilePath();

            if (string.IsNullOrEmpty(interfacefilepath))
                throw new G7Exception("文件不符合规范，没有指定控制价数据接口！");
            var filename = Path.Combine(tmppath, interfacefilepath);
            if (!File.Exists(filename))
                throw new G7Exception("文件不符合规范，缺少控制价数据接口文件！");

            var pdfInterfaceFile = structureDoc.ReadXPathNodeAttribute("文件组成/文件[@文件标识='5']", "文件路径").AsFilePath();
            if (string.IsNullOrEmpty(pdfInterfaceFile))
                throw new G7Exception("文件不符合规范，没有指定控制价文件PDF！");
            if (!File.Exists(Path.Combine(tmppath, pdfInterfaceFile)))
                throw new G7Exception("文件不符合规范，缺少控制价文件PDF！");
            var pdfInterfaceFileName = structureDoc.ReadXPathNodeAttribute("文件组成/文件[@文件标识='5']", "文件名称");   //填补文件名显示

            // Menu order is fixed: info page first, then the PDF named by the 文件标识='5' entry.
            navMenu.Add(new NavMenu("项目基本信息", new PM_项目信息页面(CreateKZJInfo(kzjdoc))));

            var interfaceFile = Path.Combine(tmppath, pdfInterfaceFile);
            navMenu.Add(new NavMenu(Path.GetFileNameWithoutExtension(pdfInterfaceFileName), new SignaturePageModel(interfaceFile)));

            //返回菜单操作对象
            return navMenu;
        }

        //投标文件处理
        private System.Collections.ObjectModel.ObservableCollection<NavMenu> UnZipAndLoadTBFiles(string tmppath)
        {
            // Handles one or more 文件标识='7' interface files: each adds its own 项目基本信息 item, while
            // opening-sheet values, stage files and list files are pooled across all of them and
            // appended afterwards.
            var navMenu = new System.Collections.ObjectModel.ObservableCollection<NavMenu>();

            //读取企业上传文件XML主控文件
            var structurePath = Path.Combine(tmppath, "structure.xml");
            if (string.IsNullOrEmpty(structurePath) || !File.Exists(structurePath))
                throw new G7Exception("解包失败，投标文件中缺少structure.xml文件");
            var structureDoc = new XmlDocument();
            structureDoc.Load(structurePath);
            //读取主控文件XMLNode
            var interfacefileNodes = structureDoc.SelectNodes("文件组成/文件[@文件标识='7']");
            // At least one interface entry is required; each listed one must also have a path that
            // exists, or loading stops with a G7Exception.
            if (interfacefileNodes == null || interfacefileNodes.Count < 1)
                throw new G7Exception("投标文件不符合规范，没有指定投标开评标数据接口！");
            //内容存储   
            var dicTBInfo = new Dictionary<string, string>();
            List<XmlNode> listFees = new List<XmlNode>();
            SortedDictionary<string, List<XmlNode>> sortFiles = new SortedDictionary<string, List<XmlNode>>();
            foreach (XmlNode interfacefileNode in interfacefileNodes)
            {
                var interfacefilepath = interfacefileNode.ReadNodeAttribute("文件路径").AsFilePath();
                if (string.IsNullOrEmpty(interfacefilepath))
                    throw new G7Exception("投标文件不符合规范，没有指定投标开评标数据接口！");
                var filename = Path.Combine(tmppath, interfacefilepath);
                if (!File.Exists(filename))
                    throw new G7Exception("投标文件不符合规范，缺少投标开评标数据接口文件！");
                //读取企业上传文件
                var navXmlDoc = new XmlDocument();
                navXmlDoc.Load(filename);

                //插入 项目基本信息
                navMenu.Add(new NavMenu("项目基本信息", new PM_项目信息页面(CreateTBInfo(navXmlDoc))));

                //存储开标一览表信息             
                var dicKBInfo = CreateKBInfo(navXmlDoc);
                // First value wins: a key already taken by an earlier interface file is not
                // overwritten by a later one.
                foreach (var item in dicKBInfo)
                {
                    //存储前对KEY进行判断
                    if (!dicTBInfo.ContainsKey(item.Key))
                        dicTBInfo.Add(item.Key, item.Value);
                }

                //报价、清单、投标文件格式解析
                XmlNode fileListNodeParent = navXmlDoc.SelectSingleNode("投标项目/标段信息");

                foreach (XmlNode node in fileListNodeParent.SelectNodes("文件信息/投标文件"))
                {
                    // Files are grouped by their 评审阶段 attribute; SortedDictionary keeps groups in
                    // key order, so stage "1" is listed before "2".
                    if (!sortFiles.ContainsKey(node.ReadNodeAttribute("评审阶段")))
                        sortFiles.Add(node.ReadNodeAttribute("评审阶段"), new List<XmlNode>());
                    sortFiles[node.ReadNodeAttribute("评审阶段")].Add(node);
                }
                foreach (XmlNode node in fileListNodeParent.SelectNodes("投标清单文件/清单文件信息列表[@文件类型='1']"))
                {
                    listFees.Add(node);
                }
            }
            // The 开标信息 page is added only when at least one opening-sheet or price entry was
            // found.
            if (dicTBInfo.Count > 0)
                navMenu.Add(new NavMenu("开标信息", new PM_项目信息页面(dicTBInfo)));
            foreach (var item in sortFiles)
            {
                // Key "1" maps to the first-stage label and any other key to the second-stage
                // label; with only one group, the generic "投标文件格式/" prefix is used instead.
                var stage = item.Key == "1" ? "第一阶段投标文件格式" : "第二阶段投标文件格式";
                foreach (XmlNode node in item.Value)
                {
                    var fileName = node.ReadNodeAttribute("文件名称").TrimEnd(Path.GetExtension(node.ReadNodeAttribute("文件路径").AsFilePath()), StringComparison.Ordinal);
                    var filePath = Path.Combine(tmppath, node.ReadNodeAttribute("文件路径").AsFilePath());
                    // Headers use the unpacked file's name without extension, not the 文件名称
                    // attribute.
                    if (sortFiles.Count <= 1)
                        navMenu.Add(new NavMenu(string.Format("投标文件格式/{0}", Path.GetFileNameWithoutExtension(filePath)), new SignaturePageModel(filePath)));
                    else
                        navMenu.Add(new NavMenu(string.Format("{0}/{1}", stage, Path.GetFileNameWithoutExtension(filePath)), new SignaturePageModel(filePath)));
                }
            }
            // List files with 文件类型='1' come last, after every stage group, under the same
            // "投标文件格式/" prefix.
            foreach (var node in listFees)
            {
                var fileName = node.ReadNodeAttribute("文件名称").TrimEnd(Path.GetExtension(node.ReadNodeAttribute("文件路径").AsFilePath()), StringComparison.Ordinal);
                var filePath = Path.Combine(tmppath, node.ReadNodeAttribute("文件路径").AsFilePath());
                navMenu.Add(new NavMenu("投标文件格式/" + Path.GetFileNameWithoutExtension(filePath), new SignaturePageModel(filePath)));
            }
            return navMenu;
        }

        /// <summary>
        /// 创建招标文件隐藏详细--虚拟表格
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        private Dictionary<string, string> CreateZBInfo(XmlDocument xmlDoc)
        {
            // Eight fixed keys; project fields come from the 项目信息 root, bid fields from the first
            // 标段信息 found anywhere beneath it in document order.
            var dic = new Dictionary<string, string>();

            var projectNode = xmlDoc.SelectSingleNode("项目信息");
            var bidNode = xmlDoc.SelectSingleNode("项目信息//标段信息");

            dic.Add("项目编号", projectNode.ReadNodeAttribute("招标项目编号"));
            dic.Add("项目名称", projectNode.ReadNodeAttribute("招标项目名称"));
            dic.Add("标段编号", bidNode.ReadNodeAttribute("标段编号"));
            dic.Add("标段名称", bidNode.ReadNodeAttribute("标段名称"));
            dic.Add("范本编号", projectNode.ReadNodeAttribute("范本模板编号"));
            dic.Add("范本名称", projectNode.ReadNodeAttribute("范本模板名称"));
            dic.Add("评标办法编号", bidNode.ReadNodeAttribute("评标办法模板编号"));
            dic.Add("评标办法名称", bidNode.ReadNodeAttribute("评标办法模板名称"));
            return dic;
        }


        /// <summary>
        /// 创建投标文件隐藏详细--虚拟表格
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        private Dictionary<string, string> CreateTBInfo(XmlDocument xmlDoc)
        {
            // Five fixed keys read from attributes of the 投标项目 root and its first descendant 标段信息.
            var dic = new Dictionary<string, string>();

            var projectNode = xmlDoc.SelectSingleNode("投标项目");
            var bidNode = xmlDoc.SelectSingleNode("投标项目//标段信息");

            dic.Add("项目编号", projectNode.ReadNodeAttribute("项目编号"));
            dic.Add("项目名称", projectNode.ReadNodeAttribute("项目名称"));
            dic.Add("标段编号", bidNode.ReadNodeAttribute("标段编号"));
            dic.Add("标段名称", bidNode.ReadNodeAttribute("标段名称"));
            dic.Add("投标单位", projectNode.ReadNodeAttribute("投标单位名称"));

            return dic;
        }

        /// <summary>
        /// 创建控制价文件隐藏详细--虚拟表格
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        public Dictionary<string, string> CreateKZJInfo(XmlDocument xmlDoc)
        {
            // Unlike the other info builders, this reads the inner text of child elements rather
            // than attributes; if 项目信息 or either child element is missing, the call throws.
            var dic = new Dictionary<string, string>();

            var projectNode = xmlDoc.SelectSingleNode("项目信息");
            var projectName = projectNode.SelectSingleNode("招标项目名称");
            var tenderCompanyNode = projectNode.SelectSingleNode("招标人");


            dic.Add("招标项目名称", projectName.InnerText);
            dic.Add("招标人", tenderCompanyNode.InnerText);
            return dic;
        }

        /// <summary>
        /// 创建投标文件开评标一览表--虚拟表格
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        private Dictionary<string, string> CreateKBInfo(XmlDocument xmlDoc)
        {
            var dic = new Dictionary<string, string>();
           

            // Opening-sheet rows are keyed by 明细名称 and assigned through the indexer, so a repeated
            // name keeps its last value instead of throwing.
            XmlNode node = xmlDoc.SelectSingleNode("投标项目/标段信息/开标一览表");
            if (node != null)
            {
                foreach (XmlNode item in node.ChildNodes)
                {
                    String key = item.ReadNodeAttribute("明细名称");
                    // These two deposit rows are left out of the displayed table.
                    if (key == "投标保证金递交情况" || key == "投标保证金递交方式") continue;//不再显示
                    dic[item.ReadNodeAttribute("明细名称")] = item.ReadNodeAttribute("明细内容");
                }
            }

            XmlNode tbbjb = xmlDoc.SelectSingleNode("投标项目/标段信息/投标报价表");
            if (tbbjb != null)
            {
                foreach (XmlNode child in tbbjb.ChildNodes)
                {
                    // Price rows are added after the opening-sheet rows, so a 报价名称 equal to an
                    // existing 明细名称 replaces that value.
                    dic[child.ReadNodeAttribute("报价名称")] = child.ReadNodeAttribute("报价内容");
                }
            }

            return dic;
        }

        //单个文件校验-安全校验投标文件用
        private bool CheckGeb8FileMark(string path)
        {
            try
            {
                // The zip comment carries the expected file list with MD5 values; the package is
                // unpacked into its own timestamped folder and compared against it.
                ZipComment oldc = (ZipComment)ZipHelper.ReadComment(path);
                string tempfolder = Path.Combine(ServiceManager.AppRoot, "datas", "views", DateTime.Now.Ticks.ToString());
                ZipHelper.UnZipFile(path, tempfolder);
                foreach (var item in oldc.文件列表)
                {
                    // Every listed file must exist and its MD5 must match ignoring case; the first
                    // missing or mismatched file fails the check.
                    if (!File.Exists(Path.Combine(tempfolder, item.File)))
                    {
                        return false;
                    }
                    string md5 = SecurityHelper.MD5FileHash(Path.Combine(tempfolder, item.File));
                    if (item.MD5.ToUpper() != md5.ToUpper())
                    {
                        return false;
                    }
                }
                // Only top-level files are checked against the list, case-insensitively; files
                // inside subfolders are not compared this way.
                string[] names = Directory.GetFiles(tempfolder, "*.*", SearchOption.TopDirectoryOnly);
                for (int i = 0; i < names.Length; i++)
                {
                    string abc = names[i];
                    if (!oldc.文件列表.Contains(p => p.File.ToUpper() == Path.GetFileName(abc).ToUpper()))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, such as an unreadable comment or a bad archive, is logged and
                // treated as a failed check rather than thrown.
                ServiceManager.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Nested in ModuleViewer, so outside code refers to it as
        /// ModuleViewer.ISecurityExtensionForBraletor; it adds file-mode encryption, decryption and
        /// a check-number lookup to IRegionService.
        /// </summary>
        public interface ISecurityExtensionForBraletor : IRegionService
        {
            /// <summary>
            /// 文件模式加密
            /// </summary>
            /// <param name="ZipBidFile">zip文件路径</param>
            /// <param name="EncBase64Str">获取的加密base64字符串</param>
            /// <param name="randHash">获取随机生成的hash字符串</param>
            /// <returns></returns>
            string EncryptFile(string ZipBidFile, out string EncBase64Str, out string randHash);

            /// <summary>
            /// 文件模式解密
            /// </summary>
            /// <param name="Base64Str"></param>
            /// <param name="dest"></param>
            /// <param name="envelope"></param>
            void DecryptFile(string Base64Str, string dest, string envelope);

            /// <summary>
            /// 获取招投标指纹校验码
            /// </summary>
            /// <param name="company"></param>
            /// <param name="code"></param>
            /// <returns></returns>
            string GetCheckNo(string company, string code);
        }
    }
}
