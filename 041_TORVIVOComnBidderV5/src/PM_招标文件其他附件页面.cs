/*
 * Backs the view for a tender attachment that is shown as a download rather than inline. It keeps
 * the file path given to the constructor and exposes only its name. ExportCommand copies the file
 * to a place chosen in a save dialog that opens on the desktop, then opens the target folder.
 * Cancelling does nothing, and any failure is logged and shown as a warning instead of being
 * thrown.
 */
using TORVIVO.Framework;
using System;
using System.Diagnostics;
using System.IO;

namespace TORVIVO.ComnBidderV5
{
    public class PM_招标文件其他附件页面 : WpfPageModel
    {
        string _File = string.Empty;
        public string FileName
        {
            get
            {
                return Path.GetFileName(this._File);
            }
        }

        RelayCommand _ExportCommand;
        public RelayCommand ExportCommand
        {
            get { return _ExportCommand; }
            set
            {
                if (object.Equals(_ExportCommand, value))
                    return;
                _ExportCommand = value;
                this.RaisePropertyChanged(nameof(ExportCommand));
            }
        }

        public PM_招标文件其他附件页面(string file)
        {
            _File = file;
            this.ExportCommand = new RelayCommand(ExportFileHandler);
        }
        private void ExportFileHandler(object sender)
        {
            try
            {
                var fileDlg = new Microsoft.Win32.SaveFileDialog();
                fileDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                // The filter repeats the source extension, so '.docx' gives '另存为(*.docx)|.docx';
                // the suggested name is the source name without its extension.
                fileDlg.Filter = $"另存为(*{Path.GetExtension(_File)})|{Path.GetExtension(_File)}";
                fileDlg.FileName = Path.GetFileNameWithoutExtension(_File);
                if (fileDlg.ShowDialog() != true)
                    return;
                GFileHelper.FileCopy(_File, fileDlg.FileName);
                GMessageHelper.Success("文件下载成功！");
                Process.Start(Path.GetDirectoryName(fileDlg.FileName));
            }
            catch (Exception ex)
            {
                ServiceManager.LoggerFacade.Error(ex);
                GMessageHelper.ShowWarningInfo($"导出失败，原因：{ex.Message}");
            }
        }

        public override int SumErrorCount()
        {
            return 0;
        }
    }
}
