/*
 * Lets the user reuse a historical project file in a new solution.
 * jsSelectHisSolutionForNewSolution picks a .GTB8 file and rejects the current solution's own file
 * and any project whose 专业标识 the region cannot reuse. LoadHisSolutionDatasFromFile then unpacks
 * the file to a temporary folder and loads its structure and data into hisGModel and hisDModel.
 * jsGetHisValue reads from that history data and jsSetValueFromHis writes chosen values into the
 * current data model, so both need a file loaded first. The key "范本编辑导入PDF附件章节" switches both
 * methods to a chapter list and to copying attached user files from the unpacked folder onto
 * matching PDF nodes.
 */
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace TORVIVO.ComnBidderV5
{
    public class JsSelectHisAdapter
    {
        /// <summary>
        /// These are filled by LoadHisSolutionDatasFromFile and stay null before a history file is
        /// loaded.
        /// </summary>
        DModel hisDModel = null;
        GModel hisGModel = null;


        /// <summary>
        /// Folder holding the unpacked history project; file paths stored in the history data are
        /// resolved against it.
        /// </summary>
        public String HisWorkDir { get; private set; }
        public String hisfilepath { get; set; }

        /// <summary>
        /// Same grouping as the quick-edit pages, but read from Resource/HisPages.
        /// </summary>
        public String jsLoadPageGroups()
        {
            var list = new List<Dictionary<String, String>>();
            var files = Directory.GetFiles(Path.Combine(TORVIVO.Framework.ServiceManager.SlnService.CurrentSln.WorkDir, "Resource", "HisPages"),
                "*.json", SearchOption.TopDirectoryOnly);
            foreach (var file in files)
            {
                var pagename = Path.GetFileNameWithoutExtension(file);
                if (pagename.Count(p => p == '.') == 2)
                { //满足形如 123.开标分析.设备开标分析
                    list.Add(new Dictionary<string, string>()
                    {
                        { "type", pagename.Split('.')[1] },
                        { "name", pagename.Split('.')[2]},
                    });
                }
            }
            return list.SerializeObject();
        }

        public String jsLoadGroupStructure(String groupname)
        {
            var files = Directory.GetFiles(Path.Combine(TORVIVO.Framework.ServiceManager.SlnService.CurrentSln.WorkDir, "Resource", "HisPages"),
                "*.json", SearchOption.TopDirectoryOnly);
            var file = files.FirstOrDefault(p =>
                p.EndsWith(String.Format(".{0}.json", groupname)));
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return "";
            else return File.ReadAllText(file, Encoding.UTF8);
        }

        //弹出框选择历史工程文件
        public String jsSelectHisSolutionForNewSolution()
        {
            // Runs the dialog through GApplication.Invoke. It returns the chosen path, or an empty
            // string when the user cancels or any check fails.
            return GApplication.Invoke(() =>
            {
                try
                {
                    OpenFileDialog openFileDialog = new OpenFileDialog();
                    openFileDialog.Filter = "WELDANIA8工程|*.GTB8";
                    if (openFileDialog.ShowDialog() == true)
                    {
                        var filepath = openFileDialog.FileName;
                        var currentpath = SlnService.CurrentSln.FullName;
                        // Paths are compared case-insensitively by lowering both sides.
                        if (currentpath.ToLower() == filepath.ToLower())
                            throw new Exception("不能选择新工程文件做历史文件！");
                        Project project;
                        try
                        {
                            // The project header comes from the zip comment of the file, and any
                            // read or cast failure is reported as an unrecognized file.
                            project = (Project)ZipHelper.ReadCommentBytes(filepath);
                        }
                        catch
                        {
                            throw new Exception("历史文件无法识别，请重新选择！");
                        }
                        // The history project must have the region's own 专业标识 or one listed in its
                        // 复用标识集.
                        if (project.专业标识 != ServiceManager.Region.专业标识 && !ServiceManager.Region.复用标识集.Contains(project.专业标识))
                            throw new Exception("因地区项目类型不同，结构差异大，不能复用");

                        LoadHisSolutionDatasFromFile(filepath);
                        // This is logged only after loading has succeeded.
                        ServiceManager.DaldarenLogFrameworkAction(FnSort.自动化历史工程复用,
                            new Dictionary<string, string>() { { "FilePath", filepath } });
                        return filepath;
                    }
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex);
                }
                return "";
            });
        }

        public void LoadHisSolutionDatasFromFile(String hisfile)
        {
            hisfilepath = hisfile;
            // The temp folder name is the MD5 of the history path, so the same path always maps to
            // the same folder under TempDatas/his.
            var temppath = Path.Combine(ServiceManager.TempDatas, "his", MD5Helper.GetMD5FromString(hisfile));
            HisWorkDir = Path.Combine(temppath, $"工程文件");//这个是确定命名的，不是绑定工程文件的名称！！
            ZipHelper.UnZipFile(hisfile, temppath);
            // The structure comes from Structure.xml and the data from UTF-8 Data.json, both
            // inside the fixed 工程文件 subfolder.
            hisGModel = XmlHelper.LoadFromXml<GModel>(Path.Combine(HisWorkDir, "Structure.xml"));
            hisDModel = File.ReadAllText(Path.Combine(HisWorkDir, "Data.json"), Encoding.UTF8).DeserializeObject<DModel>();
        }

        public String jsGetHisValue(String propertyname)
        {
            try
            {
                // The special key returns a chapter list built from the current structure rather
                // than a stored value.
                if (propertyname == "范本编辑导入PDF附件章节")
                {
                    var documents = hisDModel.Documents;

                    var list = new List<Dictionary<String, String>>();
                    foreach (var docnode in StructureModel<GModel>.Current.编制文件)
                    {
                        // A node without a segment is listed as a folder when any descendant holds
                        // a PDF node. Nodes that are neither such folders nor PDF nodes are
                        // skipped.
                        if (docnode.FileSegment == null && StructureModel<GModel>.Current.编制文件.FindAllChilds(docnode).Contains(p => p.FileSegment is PDF节点))
                        {
                            list.Add(new Dictionary<string, string>()
                            {
                                { "catalog",docnode.Catalog },
                                { "title",docnode.Title }
                            });
                        }
                        else if (docnode.FileSegment is PDF节点)
                        {
                            //一定添加这个节点
                            var node = docnode.FileSegment as PDF节点;
                            // A PDF node with no matching history document is still listed,
                            // without a size.
                            if (node == null || !documents.ContainsKey(node.DocumentID))
                            {
                                list.Add(new Dictionary<string, string>()
                                {
                                    { "catalog",docnode.Catalog },
                                    { "title",docnode.Title }
                                });
                            }
                            else
                            {
                                //显示大小
                                var doc = documents[node.DocumentID];
                                // A size is added only when the history document names a user file
                                // that exists in the unpacked folder.
                                if (string.IsNullOrEmpty(doc.UserFile) || !File.Exists(Path.Combine(HisWorkDir, doc.UserFile)))
                                {
                                    list.Add(new Dictionary<string, string>()
                                    {
                                        { "catalog",docnode.Catalog },
                                        { "title",docnode.Title }
                                    });
                                }
                                else
                                {
                                    var size = (decimal)new FileInfo(Path.Combine(HisWorkDir, doc.UserFile)).Length;
                                    // Files over 1048576 bytes are shown in MB and others in KB,
                                    // rounded to two places with halves away from zero. For
                                    // example, 1572864 bytes give 1.5MB, and exactly 1048576 bytes
                                    // give 1024KB.
                                    var sizetxt = size > 1048576 ? string.Format("{0}MB", Math.Round(size / 1024 / 1024, 2, MidpointRounding.AwayFromZero))
                                        : string.Format("{0}KB", Math.Round((decimal)size / 1024, 2, MidpointRounding.AwayFromZero));
                                    list.Add(new Dictionary<string, string>()
                                    {
                                        { "catalog",docnode.Catalog },
                                        { "title",docnode.Title },
                                        { "size",sizetxt }
                                    });
                                }
                            }
                        }
                    }
                    return list.SerializeObject();
                }
                else return ReadValue(hisDModel, propertyname, "").SerializeObject();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex);
                return "";
            }
        }

        /// <summary>
        /// A public DModel property with that name takes priority; otherwise the KVDB entry is
        /// used, and Default when neither exists.
        /// </summary>
        private String ReadValue(DModel dm, String key, String Default = null)
        {
            var prop = dm.GetType()?.GetProperty(key);
            if (prop != null)
            {
                return prop.GetValue(dm).ToSafeString(Default);
            }
            return dm.KVDB.ContainsKey(key) ? dm.KVDB[key] : Default;
        }

        public void jsSetValueFromHis(String propertyname, String value)
        {
            try
            {
                if (ServiceManager.IsDebug && String.IsNullOrEmpty(propertyname))
                {
                    GMessageHelper.ShowWarningInfo("前端传入了null字段名");
                    return;
                }

                if (propertyname == "范本编辑导入PDF附件章节")
                {
                    var documents = hisDModel.Documents;
                    // The value is decoded twice: first to a JSON string, then to a list of
                    // dictionaries read by their catalog, title and Selection keys.
                    var hisdictlist = value.DeserializeObject<String>().DeserializeObject<List<Dictionary<String, String>>>();
                    //从历史里面把所有文件拷到工作目录里面去
                    foreach (var dic in hisdictlist)
                    {
                        // Only entries whose Selection is exactly "true" are copied.
                        if (dic.TryGetValue("Selection", "") != "true") continue;
                        // Chapters are matched by both Catalog and Title, first in the current
                        // structure and then in the history structure. An entry that is missing
                        // from either structure, or has no segment, is skipped.
                        var node = StructureModel<GModel>.Current.编制文件.FirstOrDefault(p => p.Catalog == dic.TryGetValue("catalog", "")
                            && p.Title == dic.TryGetValue("title", ""));
                        if (node == null || node.FileSegment == null) continue;//没有在目录中找到历史文件对应文件，不管
                                                                               //这个地方找不到历史文件说明不兼容
                        var hisnode = hisGModel.编制文件.FirstOrDefault(p => p.Catalog == dic.TryGetValue("catalog", "")
                             && p.Title == dic.TryGetValue("title", ""));
                        if (hisnode == null || hisnode.FileSegment == null) continue;


                        if (node.FileSegment is PDF节点)
                        {
                            var pdfnode = hisnode.FileSegment as PDF节点;
                            var newnode = node.FileSegment as PDF节点;
                            // Copying needs both nodes to be PDF nodes and the history data to
                            // hold the document.
                            if (pdfnode != null && newnode != null && documents.ContainsKey(pdfnode.DocumentID))
                            {
                                var doc = documents[pdfnode.DocumentID];
                                // Entries whose user file is missing from the unpacked folder are
                                // skipped rather than failing.
                                if (string.IsNullOrEmpty(doc.UserFile) || !File.Exists(Path.Combine(HisWorkDir, doc.UserFile))) continue;

                                (node.FileSegment as PDF节点).CommitAndMountUserFile(Path.Combine(HisWorkDir, doc.UserFile), Path.Combine(HisWorkDir, doc.UserSourceFile));
                            }
                        }
                    }
                    // The special key never falls through to the plain value write below.
                    return;
                }
                // Plain keys are JSON-decoded and written to the current model, and no change list
                // is kept here.
                DataModel<DModel>.Current.WriteValue(propertyname, value.DeserializeObject<string>());
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShowInDebug(ex);
            }
        }

        public void copySelectDatasToNewSolution(String json)
        {
        }
    }
}
