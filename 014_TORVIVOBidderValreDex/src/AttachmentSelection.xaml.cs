/*
 * Lets the user tick company certificate attachments in a grouped, filterable grid and turns the
 * ticked ones into one file path. The constructor fills dataSource and binds it through a default
 * collection view that groups by certType and filters on sKeyword, which the search box handlers
 * keep in step with the typed text. GetAttachment shows the dialog, downloads each ticked row
 * under a temp folder, and returns either the single file or a new PDF merged from all of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using TORVIVO.Framework;
using TORVIVO.CompanyPkg;
using TORVIVO.Bidder.VeltaBex;

namespace TORVIVO.Bidder.ValreDex
{
    /// <summary>
    /// AttachmentSelection.xaml 的交互逻辑
    /// </summary>
    public partial class AttachmentSelection : Window
    {
        public AttachmentSelection()
        {
            InitializeComponent();
            loadAttachmentData();

            // Tag is set to "N" before Text, so the TextChanged raised by the placeholder is
            // ignored and does not become the keyword.
            searchTextBox.Tag = "N";
            searchTextBox.Text = "请输入关键词";
            searchTextBox.Foreground = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));
        }

        private string sKeyword = "";
        private System.ComponentModel.ICollectionView viewSource = null;
        private List<Attachment> dataSource = null;
        /// <summary>
        /// Reads dataSource after the dialog closes, so isChecked holds the user's ticks; returns
        /// null when ShowDialogWithBg gives false, nothing is ticked, or the user stops after a
        /// failed download.
        /// </summary>
        public static string GetAttachment()
        {
            AttachmentSelection dlg = new AttachmentSelection();

            if (!Application.Current.Dispatcher.Invoke(() => GMessageHelper.ShowDialogWithBg(dlg)))
                return null;

            string tempRoot = Path.Combine(Path.GetTempPath(), "TORVIVO", "企业库附件文件列表");
            GFileHelper.DirectoryDelete(tempRoot, 5);

            List<Attachment> listFiles = new List<Attachment>();
            foreach (Attachment ai in dlg.dataSource) 
            { 
                if (!ai.isChecked)
                    continue;

                // The file is named after certName inside its own numbered subfolder, so two ticked
                // rows with the same name write to different paths.
                string tempDir = Path.Combine(tempRoot, listFiles.Count.ToString());
                string tempFile = Path.Combine(tempDir, ai.certName);
                GFileHelper.DirectoryCreate(tempRoot, 5);
                GFileHelper.DirectoryCreate(tempDir, 5);

                TorleTo_BRIRALINWebServiceHelper svr = new TorleTo_BRIRALINWebServiceHelper();
                // If the user declines to continue, the whole call returns null; if they accept,
                // the row is still kept and its certFilePath is still set.
                if (!svr.DownloadAttachment(ai.certGuid , tempFile, 5))
                {
                    if (!GMessageHelper.Question("【" + ai.certName + "】文件下载失败，是否继续？"))
                    {
                        return null;
                    }
                }

                ai.certFilePath = tempFile;
                listFiles.Add(ai);
            }

            if (listFiles.Count <= 0)
                return null;
            
            // A single file is returned as downloaded, with no merge, so it need not be a PDF;
            // null when its download failed.
            if (listFiles.Count == 1)
            {
                return File.Exists(listFiles[0].certFilePath) ? listFiles[0].certFilePath : null;
            }

            string target = Path.Combine(ServiceManager.ExesRoot , "temp.pdf");
            // A new GUID name means each merge writes a fresh file, and that path is what the
            // caller receives.
            string pdfName = Path.Combine(tempRoot, GuidHelper.GetGuidN() + ".PDF");

            List<Outline> listOutlines = new List<Outline>();
            
            foreach (Attachment ai in listFiles.ToArray())
            {
                if (ai.certFilePath == null)
                {
                    continue;
                }

                // A row whose file is missing is still passed to the merge, with an empty target.
                listOutlines.Add(new Outline
                {
                    title = ai.certName,
                    target = File.Exists(ai.certFilePath) ? ai.certFilePath : ""});
            }

            PDFHelper.MergePdfFilesInsertFileName(target, pdfName, listOutlines, false, false, false, false);

            return pdfName;
        }

        private void loadAttachmentData()
        {
            try
            {
                dataSource = new List<Attachment>();
                var lists = G7BRIRALIN.QYData.各类证书列表;
                int mmm = 0;
                string type = "";
                string ss = "";
                // Rows are grouped by 序号 in order: the first row of each new value only sets the
                // group's 文件类型 and is skipped. Later rows with that value are numbered from 001.
                // Example: three rows with 序号 "A" yield two entries, 001 and 002.
                foreach (QYK各类证书 briraLinModel in lists)
                {
                    if (string.IsNullOrEmpty(briraLinModel.序号))
                        continue;

                    if (type != briraLinModel.序号)
                    {
                        mmm = 0;
                        type = briraLinModel.序号;
                        ss = briraLinModel.文件类型;
                        continue;
                    }

                    dataSource.Add(new Attachment()
                    {
                        certIndex = string.Format("{0:D3}", ++mmm),
                        certType = ss,
                        certName = briraLinModel.证书名称,
                        certGuid = ((BRIRALINModel)briraLinModel).唯一标识,
                        isEnableCheck = GFileHelper.IsPDFName(briraLinModel.证书名称),
                    });
                }

                if (dataSource != null)
                {
                    dataGrid.ItemsSource = dataSource;
                    viewSource = CollectionViewSource.GetDefaultView(dataGrid.ItemsSource);
                    viewSource.GroupDescriptions.Add(new PropertyGroupDescription("certType"));
                    viewSource.Filter = OnDataSourceFilter;
                }
            }
            catch (Exception)
            {
                return;
            }
        }
        private bool OnDataSourceFilter(object item)
        {
            // An empty keyword shows every row; otherwise string.Contains matches
            // case-sensitively, so "pdf" does not find "PDF".
            if (sKeyword.IsNullOrEmpty()) return true;
            Attachment row = item as Attachment;
            if (row == null) return true;
            return row.certName.Contains(sKeyword);
        }

        private void searchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            // While Tag is "N" the box shows the placeholder, which must not filter; the view
            // refreshes only when the keyword really changes.
            if (tb == null || tb.Tag.ToString() == "N") return;

            string tmp = sKeyword;
            sKeyword = tb.Text;
            if (sKeyword != tmp)
            {
                viewSource?.Refresh();
            }
        }

        private void searchTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // BeginChange holds TextChanged until EndChange, when Tag is already "Y", so clearing
            // the placeholder sets sKeyword to empty.
            searchTextBox.BeginChange();
            if (searchTextBox.Tag.ToString() == "N") searchTextBox.Text = "";
            searchTextBox.Foreground = new SolidColorBrush(Color.FromRgb(0x33, 0x33, 0x33));
            searchTextBox.Tag = "Y";
            searchTextBox.EndChange();
        }

        private void searchTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Tag returns to "N" within the same change, so the TextChanged from restoring the
            // placeholder is ignored.
            if (searchTextBox.Text.IsNullOrEmpty())
            {
                searchTextBox.BeginChange();
                searchTextBox.Text = "请输入关键词";
                searchTextBox.Foreground = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));
                searchTextBox.Tag = "N";
                searchTextBox.EndChange();
            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Only this handler sets DialogResult to true.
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
            // Downloads the selected row straight into the temp root under its certName and
            // reports only failure; with no selection, the exception's message goes into the
            // notice.
            bool success = false;
            string error = "";
            string tempFile = "";
            try
            {
                Attachment attachment = dataGrid.SelectedItem as Attachment;
                string tempRoot = Path.Combine(Path.GetTempPath(), "TORVIVO", "企业库附件文件列表");
                tempFile = Path.Combine(tempRoot, attachment.certName);
                GFileHelper.DirectoryCreate(tempRoot, 5);

                TorleTo_BRIRALINWebServiceHelper svr = new TorleTo_BRIRALINWebServiceHelper();
                if (svr.DownloadAttachment(attachment.certGuid, tempFile, 5))
                {
                    success = true;
                }
            }
            catch (Exception xe)
            {
                error = TypeExtension.Message(xe);
            }
            finally
            {
                if (!success)
                {
                    GMessageHelper.ShowFailInfo($"附件下载失败！{error}");
                }
            }
        }
    }

    /// <summary>
    /// 分组条目数量
    /// </summary>
    public class GroupItemNumStatistics:System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// A group of 3 items gives "[ 3 ]"; null, empty or non-enumerable input gives an empty
        /// string.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string sText = "";
            System.Collections.Generic.IEnumerable<object> list = value as System.Collections.Generic.IEnumerable<object>;
            if (list != null && list.Count() > 0)
                sText = string.Format("[ {0} ]", list.Count());

            return sText;
        }

        /// <summary>
        /// Returns null, so the conversion is one-way.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
