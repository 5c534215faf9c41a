/*
 * Opens a document file into a navigation tree on the workbench and adds an export button to the
 * toolbar. InitWorkBench has FenroNia_ZTViewer unpack the file into a new temporary folder and
 * wraps the returned menus in a page model shown as a flow pad. The export command reuses the same
 * viewer, file path and sort that were captured when the file was opened. In debug mode, a second
 * tool opens the temporary folder.
 */
using TORVIVO.ComnViewerV5;
using TORVIVO.ComnViewerV5.FenroNia;
using TORVIVO.Framework;
using System;

namespace TORVIVO.ViewerForFenroNia
{
    public class ModuleViewer : TORVIVO.Framework.GEBViewerBase
    {
        public override string Version
        {
            get
            {
                // The version is read from this module's own assembly, not from the host's.
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// OpenFile and the later ExportFile calls both go through this one instance.
        /// </summary>
        public ZTViewer_v1_0 FenroNia_ZTViewer { get; set; } = new ZTViewer_v1_0();

        public override void InitWorkBench(string filepath, FileSort sort)
        {
            // Naming the folder by tick count gives each call its own subfolder.
            string TempFolder = System.IO.Path.Combine(ServiceManager.AppRoot, "datas", "views", DateTime.Now.Ticks.ToString());
            GFileHelper.DirectoryCreate(TempFolder, 5);
            var navMenus = FenroNia_ZTViewer.OpenFile(sort, filepath, TempFolder);
            var PageModel = new NavTreeMainPageModel(navMenus, true);
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("标书查看", PageModel));

            var pads = ServiceManager.WorkBenchService.ToolPads;
            var tool = new NavTool("导出");
            tool.IcoImage = "导出.png";
            tool.Command = new ToolCommand(sender =>
            {
                if (PageModel == null) return;

                System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

                // The default name is the file name without its extension. Each of the three sort
                // groups adds its own suffix, so "a.zip" with Toubiao becomes "a_" plus the bid
                // suffix. Other sorts keep "a".
                string filenameneedexport = System.IO.Path.GetFileNameWithoutExtension(filepath);
                if (sort == FileSort.Zhaobiao || sort == FileSort.ZhaobiaoTiaokuan) filenameneedexport = $"{System.IO.Path.GetFileNameWithoutExtension(filepath)}_招标文件";
                if (sort == FileSort.Toubiao || sort == FileSort.ToubiaoTiaokuan) filenameneedexport = $"{System.IO.Path.GetFileNameWithoutExtension(filepath)}_投标文件";
                if (sort == FileSort.ViewOnly) filenameneedexport = $"{System.IO.Path.GetFileNameWithoutExtension(filepath)}_控制价文件";
                string p_finalpath = System.IO.Path.Combine(dialog.SelectedPath, filenameneedexport);
                // If a folder with that name already exists, Cancel stops the export. OK exports
                // into the existing folder.
                if (System.IO.Directory.Exists(p_finalpath))
                {
                    System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("该路径有相同名称文件夹,确定覆盖吗？", "提示", System.Windows.Forms.MessageBoxButtons.OKCancel);
                    if (result == System.Windows.Forms.DialogResult.Cancel) return;
                }

                FenroNia_ZTViewer.ExportFile(sort, filepath, p_finalpath);
                GMessageHelper.ShowSuccessInfo("导出成功！");
                // Once the export succeeds, the exported folder is opened.
                System.Diagnostics.Process.Start(p_finalpath);
            });
            tool.Enabled = new Func<bool>(() => { return PageModel != null; });
            pads.Add(tool);
            // The temporary-folder tool is added only when the app runs in debug mode.
            if (ServiceManager.IsDebug)
            {
                var p_toolpads = ServiceManager.WorkBenchService.DebugTools;
                tool = new NavTool("临时目录");
                tool.Command = new ToolCommand(sender =>
                {
                    System.Diagnostics.Process.Start(TempFolder);
                });
                p_toolpads.Add(tool);
            }
        }
    }
}
