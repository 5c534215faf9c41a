/*
 * Offers one file for download. FilePath is set by the constructor, FileName is derived from it,
 * and DownloadCommand saves a copy through a save dialog that opens on the desktop. After the
 * copy, the folder holding it is opened; cancelling the dialog does nothing, and failures are
 * logged and shown as a warning.
 */
using TORVIVO.Framework;
using System;
using System.Diagnostics;
using System.IO;

namespace TORVIVO.ComnBidderV5
{
    public class PM_文件下载_附件 : WpfPageModel
    {
        string _FilePath;
        public string FilePath
        {
            get { return _FilePath; }
            set
            {
                if (string.Equals(_FilePath, value))
                    return;
                _FilePath = value;
                // FileName has no backing field, so a change to FilePath also raises FileName's
                // notice and keeps bound views in step.
                this.RaisePropertyChanged(nameof(FileName));
                this.RaisePropertyChanged(nameof(FilePath));
            }
        }
        public string FileName
        {
            get
            {
                return Path.GetFileName(this.FilePath);
            }
        }

        RelayCommand _DownloadCommand;
        public RelayCommand DownloadCommand
        {
            get { return _DownloadCommand; }
            set
            {
                if (object.Equals(_DownloadCommand, value))
                    return;
                _DownloadCommand = value;
                this.RaisePropertyChanged(nameof(DownloadCommand));
            }
        }

        public PM_文件下载_附件(string filepath)
        {
            this.FilePath = filepath;
            this.DownloadCommand = new RelayCommand(DownloadFileHandler);
        }
        /// <summary>
        /// Copies FilePath to the chosen name. The filter and default name come from the source, so
        /// 'plan.pdf' is offered as 'plan' with filter '另存为(*.pdf)|.pdf'.
        /// </summary>
        private void DownloadFileHandler(object sender)
        {
            try
            {
                var fileDlg = new Microsoft.Win32.SaveFileDialog();
                fileDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                fileDlg.Filter = $"另存为(*{Path.GetExtension(FilePath)})|{Path.GetExtension(FilePath)}";
                fileDlg.FileName = Path.GetFileNameWithoutExtension(FilePath);
                if (fileDlg.ShowDialog() != true)
                    return;
                GFileHelper.FileCopy(FilePath, fileDlg.FileName);
                GMessageHelper.Success("文件下载成功！");
                Process.Start(Path.GetDirectoryName(fileDlg.FileName));
            }
            catch (Exception ex)
            {
                ServiceManager.LoggerFacade.Error(ex);
                GMessageHelper.ShowWarningInfo($"下载失败，原因：{ex.Message}");
            }
        }

        public override int SumErrorCount()
        {
            return 0;
        }
    }
}
