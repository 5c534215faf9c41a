/*
 * Lets the user tick enterprise-library certificate attachments in a grouped, searchable grid,
 * then turns the ticked rows into one file path. The constructor loads rows from G7BRIRALIN.QYData
 * into dataSource, binds them to dataGrid, and attaches grouping and the keyword filter to the
 * grid's default view. The search box's Tag is "N" while the grey placeholder is showing and "Y"
 * while the user is editing; the text handlers check it so the placeholder never becomes a
 * keyword. GetAttachment shows the window, downloads each ticked row through the web service
 * helper into its own temp subfolder, and merges the files into a PDF when more than one is
 * ticked.
 */
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// AttachmentSelection.xaml 的交互逻辑
    /// </summary>
    public partial class AttachmentSelection : Window
    {
        // 搜索关键词
        string sKeyword = "";
        /// <summary>
        /// Holds the grouping and the filter, and is refreshed whenever sKeyword changes.
        /// </summary>
        ICollectionView viewSource = null;     //当前数据视图
        /// <summary>
        /// Rows built by loadAttachmentData; after the dialog closes, GetAttachment reads each
        /// row's isChecked from this list.
        /// </summary>
        List<Attachment> dataSource = null;
        public AttachmentSelection()
        {
            InitializeComponent();

            // 展示文件附件
            loadAttachmentData();

            // Tag is set to "N" before Text, so the TextChanged raised by the placeholder is
            // ignored and sKeyword stays empty.
            searchTextBox.Tag = "N";
            searchTextBox.Text = "请输入关键词";
            searchTextBox.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));
        }

        /// <summary>
        /// Shows the dialog and returns a path: null on cancel, when nothing is ticked, or when the
        /// user stops after a failed download; the single downloaded file when one item is ticked
        /// (null when its download failed); otherwise a new merged PDF in the temp folder.
        /// </summary>
        public static string GetAttachment()
        {
            var dlg = new AttachmentSelection();
            // The dialog is shown through the application dispatcher; the nullable result is
            // compared with true, so both false and null count as cancel.
            var result = Application.Current.Dispatcher.Invoke(() =>
            {
                return GMessageHelper.ShowDialogWithBg(dlg);
            });
            if (result != true) return null;

            // 下载附件
            string tempdir = Path.Combine(Path.GetTempPath(), "TORVIVO", "企业库附件文件列表");
            GFileHelper.DirectoryDelete(tempdir);
            List<Attachment> path = new List<Attachment>();
            foreach (var item in dlg.dataSource)
            {
                if (item.isChecked)
                {
                    // Each ticked row gets its own subfolder, named by how many rows were
                    // collected before it (the third ticked row goes to tempdir\2), so two
                    // attachments with the same name do not overwrite each other.
                    string itemdir = Path.Combine(tempdir, path.Count.ToString());
                    string downpath = GetDownloadPath(itemdir, item.certName);
                    GFileHelper.DirectoryCreate(itemdir);
                    TorleTo_BRIRALINWebServiceHelper web = new TorleTo_BRIRALINWebServiceHelper();
                    // A name rejected by GetDownloadPath counts as a failed download; answering no
                    // aborts the whole call, and answering yes keeps the row with its path, which
                    // may be null.
                    if (downpath == null || !web.DownloadAttachment(item.certGuid, downpath))
                    {
                        if (!GMessageHelper.Question($"【{item.certName}】文件下载失败，是否继续？")) return null;
                    }
                    item.certFilePath = downpath;
                    path.Add(item);
                }
            }
            if (path.Count <= 0) return null;
            // With exactly one row nothing is merged; File.Exists is false for a null path or a
            // file that was not written, so the caller gets null in that case.
            if (path.Count == 1)
                return File.Exists(path[0].certFilePath) ? path[0].certFilePath : null;

            string tempPath = Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
            // 合并附件
            string tempFileName = Path.Combine(tempdir, GuidHelper.GetGuidN() + ".PDF");

            // Rows whose name was rejected are left out of the outline; rows whose file is missing
            // stay in with an empty target but keep their title.
            List<Outline> ly = new List<Outline>();
            foreach (var item in path.ToArray())
            {
                if (item.certFilePath == null)
                {
                    continue;
                }
                ly.Add(new Outline() { title = item.certName, target = (File.Exists(item.certFilePath) ? item.certFilePath : "") });
            }
            // The merged output is the GUID-named file inside tempdir, so repeated calls in one
            // session do not reuse a name; tempPath and the four flags are passed as they stand.
            PDFHelper.MergePdfFilesInsertFileName(tempPath, tempFileName, ly, false, false, false, false);
            return tempFileName;
        }

        /// <summary>
        /// 获取附件在下载目录中的保存路径，路径不在该目录内时返回 null
        /// </summary>
        private static string GetDownloadPath(string dir, string name)
        {
            // Example: dir "C:\T\0" gives root "C:\T\0\"; name "a.pdf" gives "C:\T\0\a.pdf", which
            // is kept; name "..\a.pdf" resolves to "C:\T\a.pdf" and returns null; a null name
            // resolves to "C:\T\0" itself, which lacks the trailing separator and also returns
            // null.
            string root = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(dir, name ?? ""));
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? full : null;
        }

        /// <summary>
        /// Rows are grouped by 序号: the first row of each run only supplies the type and is not
        /// listed. Example: 序号 A, A, A, B, B yields A-typed rows 001 and 002 and one B-typed row
        /// 001.
        /// </summary>
        void loadAttachmentData()
        {
            try
            {
                dataSource = new List<Attachment>();
                var collection = G7BRIRALIN.QYData.各类证书列表;
                int num = 0;
                string id = "";
                string type = "";
                foreach (var item in collection)
                {
                    // Rows with an empty 序号 are skipped and neither start nor end a run.
                    if (string.IsNullOrEmpty(item.序号)) continue;
                    if (id != item.序号)
                    {
                        id = item.序号;
                        num = 0;
                        type = item.文件类型;
                        continue;
                    }
                    dataSource.Add(new Attachment
                    {
                        certIndex = string.Format("{0:D3}", ++num),
                        certType = type,
                        certName = item.证书名称,
                        certGuid = item.唯一标识,
                        isEnableCheck = GFileHelper.IsPDFName(item.证书名称)
                    });
                }
                if (dataSource != null)
                {
                    dataGrid.ItemsSource = dataSource;
                    viewSource = CollectionViewSource.GetDefaultView(dataGrid.ItemsSource);
                    // 按证书类型分组
                    viewSource.GroupDescriptions.Add(new PropertyGroupDescription("certType"));
                    // The filter is set after grouping, and viewSource stays null if loading
                    // throws, so a later Refresh is skipped.
                    viewSource.Filter = OnDataSourceFilter;
                }
            }
            catch (Exception)
            {
                // Any exception leaves the grid unbound; rows added before the failure stay in
                // dataSource and are still read by GetAttachment.
                return;
            }
        }

        /// <summary>
        /// 获取数据列表过滤方法
        /// </summary>
        private bool OnDataSourceFilter(object item)
        {
            if (string.IsNullOrEmpty(sKeyword)) return true; // 关键词为空时，返回所有数据

            Attachment data = item as Attachment;
            // Items that are not Attachment objects always pass the filter.
            if (data == null) return true;
            // string.Contains is an ordinal, case-sensitive match on certName.
            return data.certName.Contains(sKeyword) ;
        }

        private void searchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            // Ignores changes made while the placeholder is showing.
            if (txtBox == null || txtBox.Tag.ToString() == "N") return;

            string tmp = sKeyword;
            sKeyword = txtBox.Text;
            // Refresh re-runs OnDataSourceFilter over every row, so it is skipped when the keyword
            // has not changed.
            if (sKeyword != tmp)
            {
                viewSource?.Refresh();  // 刷新过滤内容
            }
        }

        private void searchTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // BeginChange/EndChange hold TextChanged back until EndChange, when Tag is already
            // "Y", so clearing the placeholder is seen as an empty keyword.
            searchTextBox.BeginChange();
            if (searchTextBox.Tag.ToString() == "N") searchTextBox.Text = "";
            searchTextBox.Foreground = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            searchTextBox.Tag = "Y";
            searchTextBox.EndChange();
        }

        private void searchTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // The placeholder is restored only when the box was left empty; Tag is "N" by
            // EndChange, so the placeholder text is ignored and sKeyword stays empty.
            if (searchTextBox.Text.IsNullOrEmpty())
            {
                searchTextBox.BeginChange();
                searchTextBox.Text = "请输入关键词"; searchTextBox.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                searchTextBox.Tag = "N";
                searchTextBox.EndChange();
            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // true is the only result that makes GetAttachment go on to download.
            DialogResult = true;
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }


        private void btnPreview_Click(object sender, RoutedEventArgs e)
        {
            bool result = false;
            string msg = "";
            string downPath = "";
            try
            {
                Attachment item = dataGrid.SelectedItem as Attachment;
                string tempdir = Path.Combine(Path.GetTempPath(), "TORVIVO", "企业库附件文件列表");
                // Preview saves straight into tempdir, not a numbered subfolder; with no row
                // selected, item is null and the resulting exception's message is shown.
                downPath = GetDownloadPath(tempdir, item.certName);
                GFileHelper.DirectoryCreate(tempdir);
                TorleTo_BRIRALINWebServiceHelper webReource = new TorleTo_BRIRALINWebServiceHelper();
                if (downPath != null && webReource.DownloadAttachment(item.certGuid, downPath))
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            finally
            {
                // One failure message covers a rejected name or a failed download (msg empty) and
                // any exception (msg filled).
                if (!result)
                {
                    GMessageHelper.ShowFailInfo($"附件下载失败！{msg}");
                }
            }
        }
    }
}
