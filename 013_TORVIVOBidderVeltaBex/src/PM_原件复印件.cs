/*
 * Page model that lists company certificates, filters them by name, and opens one by downloading
 * its attachment into a temp Attachments folder and launching it. SearchCommand and ViewCommand
 * build a new RelayCommand on every read. Search rebuilds ResultDatas from AllDatas, while viewing
 * runs the download inside a progress task. AttachmentPath keeps each download inside the
 * Attachments folder.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace TORVIVO.Bidder.VeltaBex
{
    public class PM_原件复印件 : WpfBRIRALINCheckedAndLinkPageModel<QYK各类证书>
    {
        public PM_原件复印件(G7BRIRALINCollection<QYK各类证书> list) : base(list)
        {
        }
        public ICommand SearchCommand
        {
            get
            {
                return new RelayCommand(k => { SearchHandler(k); }, () => { return true; });
            }
        }
        public override ICommand ViewCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    try
                    {
                        var one = sender as QYK各类证书;
                        G7ProgressBarTasker.Start((pbar) =>
                        {
                            pbar.SetPercent(5, "正在下载");
                            GFileHelper.DirectoryCreate(Path.Combine(ServiceManager.TempDatas, "Attachments"));
                            var tempFile = AttachmentPath(one.证书名称);
                            // The old copy of the same name is removed first, so a stale download
                            // is not what gets opened.
                            GFileHelper.FileDelete(tempFile);
                            TorleTo_BRIRALINWebServiceHelper webService = new TorleTo_BRIRALINWebServiceHelper();
                            webService.DownloadAttachment(one.唯一标识, tempFile, 1);
                            Process.Start(tempFile);
                        }, "Download", true, 0);
                    }
                    catch (System.Exception ex)
                    {
                        ServiceManager.LogAndShow(ex);
                    }
                }, () => { return true; });
            }
        }
        /// <summary>
        /// This list page reports no errors.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }

        private static string AttachmentPath(string fileName)
        {
            // Trailing separators are trimmed so the comparison below matches GetDirectoryName,
            // which returns the folder without one.
            var dir = Path.GetFullPath(Path.Combine(ServiceManager.TempDatas, "Attachments")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // GetFileName drops directory parts, so "x\y.pdf" becomes dir\y.pdf. An empty name or
            // ".." resolves outside dir, fails the parent check and throws.
            var path = Path.GetFullPath(Path.Combine(dir, Path.GetFileName(fileName ?? string.Empty)));
            if (!string.Equals(Path.GetDirectoryName(path), dir, System.StringComparison.OrdinalIgnoreCase))
                throw new System.Exception("附件名称无效！");
            return path;
        }

        private void SearchHandler(object sender)
        {
            try
            {
                // A null, empty or all-space key shows every item. Otherwise the match is a
                // case-sensitive substring of 证书名称, and items without a name are dropped.
                var key = (sender as string)?.Trim();
                this.ResultDatas.Clear();
                foreach (var p in this.AllDatas)
                {
                    if (string.IsNullOrEmpty(key) || p.证书名称?.Contains(key) == true)
                        this.ResultDatas.Add(p);
                }
            }
            catch (System.Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
    }
}
