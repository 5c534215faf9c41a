using TORVIVO.ComnViewerV5.GalnoVan;
using TORVIVO.Framework;
using System;

namespace TORVIVO.ViewerForGalnoVan
{
    /// <summary>
    /// The viewer module of the Shanghai (上海) files that 036's bidder region names: 046's GalnoVan reader shows the
    /// tender, Q&amp;A and bid files in the tree of "标书查看" and exports them with the "导出" tool.
    /// </summary>
    public class ModuleViewer : TORVIVO.Framework.GEBViewerBase
    {
        public override string Version
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public ZTViewer_v1_0 GalnoVan_ZTViewer { get; set; } = new ZTViewer_v1_0();

        public override void InitWorkBench(string filepath, FileSort sort)
        {
            // The region's 答疑文件 is the tenderee's Q&A file, which the reader reads as 招标答疑文件 (its 澄清文件, the
            // same value as 答疑文件, is the bidder's clarification in the bid's layout).
            if (sort == FileSort.答疑文件) sort = FileSort.招标答疑文件;
            string TempFolder = System.IO.Path.Combine(ServiceManager.AppRoot, "datas", "views", DateTime.Now.Ticks.ToString());
            GFileHelper.DirectoryCreate(TempFolder, 5);
            var navMenus = GalnoVan_ZTViewer.OpenFile(sort, filepath, TempFolder);
            var PageModel = new NavTreeMainPageModel(navMenus, true);
            ServiceManager.WorkBenchService.FlowPads.Add(new NavFlow("标书查看", PageModel));

            var tool = new NavTool("导出");
            tool.IcoImage = "导出.png";
            tool.Command = new ToolCommand(sender =>
            {
                if (PageModel == null) return;

                System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

                string filenameneedexport = System.IO.Path.GetFileNameWithoutExtension(filepath);
                if (sort == FileSort.招标文件) filenameneedexport = $"{filenameneedexport}_招标文件";
                if (sort == FileSort.投标文件) filenameneedexport = $"{filenameneedexport}_投标文件";
                string p_finalpath = System.IO.Path.Combine(dialog.SelectedPath, filenameneedexport);
                if (System.IO.Directory.Exists(p_finalpath))
                {
                    System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("该路径有相同名称文件夹,确定覆盖吗？", "提示", System.Windows.Forms.MessageBoxButtons.OKCancel);
                    if (result == System.Windows.Forms.DialogResult.Cancel) return;
                }

                GalnoVan_ZTViewer.ExportFile(sort, filepath, p_finalpath);
                GMessageHelper.ShowSuccessInfo("导出成功！");
                System.Diagnostics.Process.Start(p_finalpath);
            });
            tool.Enabled = new Func<bool>(() => { return PageModel != null; });
            ServiceManager.WorkBenchService.ToolPads.Add(tool);
            if (ServiceManager.IsDebug)
            {
                var debugTool = new NavTool("临时目录");
                debugTool.Command = new ToolCommand(sender => System.Diagnostics.Process.Start(TempFolder));
                ServiceManager.WorkBenchService.DebugTools.Add(debugTool);
            }
        }
    }
}
