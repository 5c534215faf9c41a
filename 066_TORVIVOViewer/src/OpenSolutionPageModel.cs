/*
 * Page model for opening tender files. It loads the recent-file history and offers an open-file
 * dialog whose filter is built from every region's extensions. Both paths end in OpenSolution,
 * which checks for duplicates and existence before handing the file to the workbench.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TORVIVO.Viewer
{
    public class OpenSolutionPageModel
    {
        public List<string> RecentlyUsedSlns { get; set; }

        public OpenSolutionPageModel()
        {
            // If the history helper returns null, RecentlyUsedSlns stays null rather than becoming
            // empty.
            RecentlyUsedSlns = RecentlyLogHelper.Viewer.GetHistoryList(false)?.Select(p => p.FullName).ToList();
        }

        /// <summary>
        /// Each read of the property builds a new RelayCommand.
        /// </summary>
        public RelayCommand OpenCommand { get { return new RelayCommand(OpenHandler); } }

        private void OpenHandler(object sender)
        {
            try
            {
                var filter = "";
                // Each region contributes five extension categories, which JoinExts appends into
                // one string passed by ref. That string serves as both the label and the pattern
                // of the filter.
                foreach (var x in ServiceManager.DicRegions.Values)
                {
                    ServiceManager.JoinExts(ref filter, x.扩展名.招标文件);
                    ServiceManager.JoinExts(ref filter, x.扩展名.投标文件);
                    ServiceManager.JoinExts(ref filter, x.扩展名.答疑文件);
                    ServiceManager.JoinExts(ref filter, x.扩展名.控制价文件);
                    ServiceManager.JoinExts(ref filter, x.扩展名.未加密投标文件);
                }
                var dlg = new Microsoft.Win32.OpenFileDialog() { Filter = $"标书文件({filter})|{filter}" };
                if (dlg.ShowDialog() == true)
                {
                    OpenSolution(dlg.FileName);
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow("打开失败", ex);
            }
        }

        public void OpenSolution(string file)
        {
            // The already-open check runs before the existence check. An open file therefore gets
            // a warning and no exception, while a missing file throws to the caller.
            if (ServiceManager.SearchOpenedProcess(file) != null)
            {
                GMessageHelper.ShowWarningInfo("文件已经打开");
            }
            else if (!File.Exists(file))
                throw new Exception("很抱歉，找不到您的文件。该项目可能已移动、重命名或删除。");
            else
                ServiceManager.WorkBenchService.TryOpenFile(file, false);
        }
    }
}
