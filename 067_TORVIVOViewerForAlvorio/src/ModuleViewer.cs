/*
 * Opens a bid file given its path and file sort, unpacks it into a new temporary folder, and shows
 * it as a navigation tree in a workbench flow pad. It also adds an export tool. The export tool
 * copies the file behind each tree page into a folder the user picks, plus an Echo.xml list file
 * found near those pages. In debug mode, a further tool opens the temporary folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TORVIVO.ComnBidderV5;
using TORVIVO.ComnViewerV5.Alvorio;
using TORVIVO.Framework;

namespace TORVIVO.ViewerForAlvorio
{
    public class ModuleViewer : GEBViewerBase
    {
        public override string Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public override void InitWorkBench(string filepath, FileSort sort)
        {
            // The ticks value gives each call its own folder under datas\views, so opening several
            // files does not mix their contents; nothing here deletes the folder.
            var TempFolder = Path.Combine(ServiceManager.AppRoot, "datas", "views", DateTime.Now.Ticks.ToString());
            GFileHelper.DirectoryCreate(TempFolder);
            var nav = new ZTViewer_v3_0().OpenFile(sort, filepath, TempFolder);
            var PageModel = new NavTreeMainPageModel(nav, true);
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("标书查看", PageModel));
            var tools = ServiceManager.WorkBenchService.ToolPads;
            var Tool = new NavTool("导出");
            Tool.IcoImage = "导出.png";
            // The handler captures sort, filepath and PageModel from this call, so each export
            // uses the file this workbench was opened with.
            Tool.Command = new ToolCommand((sender) =>
            {
                if (PageModel == null)
                    return;
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                string path = string.Empty;
                string clssdname = string.Empty;
                // The sort picks the output folder suffix and the name the list file is saved
                // under; 控制价 reuses the 投标 name prefix but takes its own extension, and any other
                // sort throws after the folder was already chosen.
                switch (sort)
                {
                    case FileSort.招标:
                    case FileSort.清标:
                        path = Path.Combine(dialog.SelectedPath, string.Format("{0}_招标文件", Path.GetFileNameWithoutExtension(filepath)));
                        clssdname = string.Format("招标工程量清单{0}", Region.扩展名.招标清单文件);
                        break;
                    case FileSort.投标:
                    case FileSort.电子评审:
                        path = Path.Combine(dialog.SelectedPath, string.Format("{0}_投标文件", Path.GetFileNameWithoutExtension(filepath)));
                        clssdname = string.Format("投标工程量清单{0}", Region.扩展名.投标清单文件);
                        break;
                    case FileSort.控制价:
                        path = Path.Combine(dialog.SelectedPath, string.Format("{0}_控制价文件", Path.GetFileNameWithoutExtension(filepath)));
                        clssdname = string.Format("投标工程量清单{0}", Region.扩展名.控制价清单文件);
                        break;
                    default:
                        {
                            throw new Exception("请确认文件是否正确！");
                        }
                }
                if (Directory.Exists(path))
                {
                    if (MessageBox.Show("该路径有相同名称文件夹,确定覆盖吗？", "提示", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                        return;
                }
                // An existing folder is deleted only after the user confirms, so its old contents
                // are lost; cancelling leaves it untouched.
                GFileHelper.DirectoryDelete(path);
                GFileHelper.DirectoryCreate(path);

                // Takes the folder of the last signature or document page seen; attachment pages
                // supply a file but do not change it.
                var tempSourceFolder = "";
                foreach (var item in PageModel.NavTree)
                {
                    if (item.PageModel == null)
                        continue;
                    string file = string.Empty;
                    if (item.PageModel is SignaturePageModel)
                    {
                        file = (item.PageModel as SignaturePageModel).File;
                        tempSourceFolder = Path.GetDirectoryName(file);
                    }
                    if (item.PageModel is LookDocumentPageModel)
                    {
                        file = (item.PageModel as LookDocumentPageModel).File;
                        tempSourceFolder = Path.GetDirectoryName(file);
                    }
                    if (item.PageModel is PM_文件下载_附件)
                    {
                        file = (item.PageModel as PM_文件下载_附件).FilePath;
                    }
                    if (string.IsNullOrEmpty(file) || !File.Exists(file))
                    {
                        continue;
                    }
                    // Each copy is named after the tree item's header plus the source extension,
                    // so items sharing a header target the same file.
                    GFileHelper.FileCopy(file, Path.Combine(path, item.Header + Path.GetExtension(file)));
                }
                // For a page file at X\a\doc.pdf this tries X\a\JingJibiao\Echo.xml first, then
                // X\JingJibiao\Echo.xml; with no source folder only the relative path is checked.
                var jingjibiaoFile = Path.Combine(tempSourceFolder, "JingJibiao", "Echo.xml");
                if (!File.Exists(jingjibiaoFile) && !string.IsNullOrEmpty(tempSourceFolder))
                    jingjibiaoFile = Path.Combine(new DirectoryInfo(tempSourceFolder).Parent.FullName, "JingJibiao", "Echo.xml");

                if (File.Exists(jingjibiaoFile))
                    GFileHelper.FileCopy(jingjibiaoFile, Path.Combine(path, clssdname));

                GMessageHelper.ShowSuccessInfo("导出成功！");
                System.Diagnostics.Process.Start(path);
            });
            // The export button is enabled only while a tree menu is selected.
            Tool.Enabled = new Func<bool>(() => (PageModel != null && PageModel.SelectMenu != null));
            tools.Add(Tool);

            // This tool appears only in debug mode and opens the temporary unpack folder.
            if (ServiceManager.IsDebug)
            {
                var tools2 = ServiceManager.WorkBenchService.DebugTools;
                Tool = new NavTool("临时目录");
                Tool.Command = new ToolCommand((sender) =>
                {
                    System.Diagnostics.Process.Start(TempFolder);
                });
                tools2.Add(Tool);
            }
        }
    }
}
