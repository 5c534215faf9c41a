/*
 * Opens a document file in the viewer workbench. InitWorkBench unpacks the file with ZTViewer_v1_0
 * into a new temporary folder and wraps the returned menus in a navigation page model. It then
 * registers that page as a flow pad and adds an export tool. The export lambda captures filepath,
 * sort and PageModel, so it acts on the file opened by this call. In debug mode a tool that opens
 * the temporary folder is also added.
 */
using TORVIVO.ComnViewerV5.TorleTo;
using TORVIVO.Framework;
using System;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Collections.ObjectModel;

namespace TORVIVO.ViewerForTorleTo
{
    public class ModuleViewer : GEBViewerBase
    {
        public ModuleViewer():base()
        {

        }
        public override string Version
        {
            get
            {
                // Reports the version of the assembly that contains this class.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }
        public override void InitWorkBench(string filepath, FileSort sort)
        {
            // Tick-stamped, so each opened file unpacks into its own folder under datas/views.
            String TempFolder = Path.Combine(ServiceManager.AppRoot, "datas", "views", DateTime.Now.Ticks.ToString());
            GFileHelper.DirectoryCreate(TempFolder, 5);

            ObservableCollection<NavMenu> navMenus = new ZTViewer_v1_0().OpenFile(sort, filepath, TempFolder);

            NavTreeMainPageModel PageModel = new NavTreeMainPageModel(navMenus, true);
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("标书查看", PageModel));

            //工具
            NavTool tool = new NavTool("导出");
            tool.IcoImage = "导出.png";
            tool.Command = (sender) => 
            {
                if (PageModel == null) return;
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                if (DialogResult.OK != dialog.ShowDialog())
                {
                    return;
                }
                // Example: "proj.zbf" opened as a construction tender gives the folder name
                // "proj_招标文件", while a sort matching none of the checks keeps plain "proj".
                string json_File = Path.GetFileNameWithoutExtension(filepath);
                if (sort == FileSort.招标文件_施工 || sort == FileSort.招标文件_工程设计)
                    json_File = string.Format("{0}_招标文件", Path.GetFileNameWithoutExtension(filepath));
                if (sort == FileSort.投标文件_施工 || sort == FileSort.投标文件_工程设计)
                    json_File = string.Format("{0}_投标文件", Path.GetFileNameWithoutExtension(filepath));
                if (sort == FileSort.控制价文件)
                    json_File = string.Format("{0}_控制价文件", Path.GetFileNameWithoutExtension(filepath));
                String path = Path.Combine(dialog.SelectedPath, json_File);

                // The prompt appears only when the folder already exists; OK exports into that
                // existing folder.
                if (Directory.Exists(path) &&
                   MessageBox.Show("该路径有相同名称文件夹,确定覆盖吗？", "提示", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    return;
                }
                new ZTViewer_v1_0().ExportFile(sort, filepath,path);
                GMessageHelper.ShowSuccessInfo("导出成功！");
                // Starting a process on a directory path opens it in the shell's file browser.
                Process.Start(path);
            };
            tool.Enabled = () => PageModel != null;
            ServiceManager.WorkBenchService.ToolPads.Add(tool);



            if (ServiceManager.IsDebug)
            {
                // Opens TempFolder, the folder captured from this InitWorkBench call.
                ServiceManager.WorkBenchService.DebugTools.Add(new NavTool("临时目录") { Command = (sender) => Process.Start(TempFolder) });
            }
        }
    }
}
