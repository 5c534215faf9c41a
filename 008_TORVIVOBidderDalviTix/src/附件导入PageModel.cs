/*
 * Lets the user import compressed attachments into the current solution's work directory and
 * delete them, keeping a shared list of records in step with the files on disk. The add command
 * checks the chosen file's name characters, then its size, then its leading bytes, and throws at
 * the first failure; the catch logs the error and shows it. A file that passes is copied under
 * Attachment/ and recorded with its name, size in KB, import time and relative path. A record with
 * the same name is replaced in place once the user confirms.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Microsoft.Win32;

namespace TORVIVO.Bidder.DalviTix
{
    public class 附件导入PageModel : WpfPageModel
    {
        /// <summary>
        /// The list handed to the constructor is used directly, so every add, replace or remove
        /// here is visible to whoever passed it in.
        /// </summary>
        public ObservableCollection<G8OtherFile> FileList { get; set; }
        public G8OtherFile SelectedItem { get; set; }
        public 附件导入PageModel(ObservableCollection<G8OtherFile> list)
        {
            FileList = list;
        }

        public ICommand AddCommand
        {
            get
            {
                // Each read of this property builds a new command, and the second delegate always
                // allows it to run.
                return new RelayCommand((sender) =>
                {
                    try
                    {
                        OpenFileDialog dlg = new OpenFileDialog();
                        dlg.Filter = string.Format("支付文件类型(*.zip;*.rar;)|*.zip;*.rar;");
                        if (dlg.ShowDialog() != true) return;
                        string file = dlg.FileName;

                        if (!CheckFileNameIsRight(Path.GetFileNameWithoutExtension(file)))
                        {
                            throw new Exception($"文件名[{Path.GetFileNameWithoutExtension(file)}] 中存在特殊字符建议去除此文件名称中的特殊字符后重新导入(建议使用中文、英文或教字的组台) !");
                        }
                        FileInfo fileinfo = new FileInfo(file);
                        // Checked before the content test, which reads the whole file into memory,
                        // so that read is capped at 200 MB.
                        if (fileinfo.Length > 200 * 1024 * 1024)
                        {
                            throw new Exception("文件大小不能超过200M！");
                        }
                        if (!CheckFileIsZiporRAAPack(file))
                        {
                            throw new Exception("上传失败，不是正确的压缩文件，请重新压缩后导入！");
                        }

                        // The relative path is both the copy target under WorkDir and the Path
                        // stored on the record, which is what DelCommand later deletes.
                        string destpath = $"Attachment/{Path.GetFileName(file)}";
                        ///看是否存在
                        var item = FileList.FirstOrDefault(p => p.Name == Path.GetFileNameWithoutExtension(file));
                        // Records match on the name without extension, so "a.zip" and "a.rar"
                        // count as the same attachment. If the user declines, nothing is copied
                        // and the list is left as it was.
                        if (item != null)
                        {
                            if (GMessageHelper.Question("文件已存在，是否重新导入！"))
                            {
                                //直接复制
                                GFileHelper.FileCopy(file, Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, destpath));
                                //删除
                                var index = FileList.IndexOf(item);
                                FileList.Remove(item);
                                var FilesObj = new G8OtherFile()
                                {
                                    Name = Path.GetFileNameWithoutExtension(file),
                                    Size = (Convert.ToInt32((fileinfo.Length))/1024).ToString(),
                                    ImportTime = DateTime.Now.ToLocalTime().ToString(),
                                    Path = $"Attachment/{Path.GetFileName(file)}",
                                };

                                // The new record is put back at the old index so the replaced
                                // entry keeps its place in the list.
                                FileList.Insert(index, FilesObj);
                            }
                        }
                        else
                        {
                            //直接复制
                            GFileHelper.FileCopy(file, Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, destpath));

                            var FilesObj = new G8OtherFile()
                            {
                                Name = Path.GetFileNameWithoutExtension(file),
                                Size = (Convert.ToInt32((fileinfo.Length)) / 1024).ToString(),
                                ImportTime = DateTime.Now.ToLocalTime().ToString(),
                                Path = $"Attachment/{Path.GetFileName(file)}",
                            };
                            FileList.Add(FilesObj);
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow(ex, "");
                    }
                }, () => { return true; });
            }
        }
        bool CheckFileNameIsRight(string strMessage)
        {
            bool check = false;
            // The + rejects an empty name; spaces, dots and underscores all fail, so "报价文件01"
            // passes while "bid_v2" does not.
            string reg = "^[一-龥a-zA-Z0-9]+$";//不能有特殊字符
            if (Regex.IsMatch(strMessage, reg))
            {
                check = true;
            }
            else
            {
                check = false;
            }
            return check;
        }
        private bool CheckFileIsZiporRAAPack(string filePath)
        {
            FileStream fs = File.OpenRead(filePath);  
            byte[] fileByte2 = new byte[fs.Length];
            fs.Read(fileByte2, 0, (int)fs.Length);
            fs.Close();
            string base64Str = Convert.ToBase64String(fileByte2);
            // The Base64 text is compared against two fixed prefixes, so in practice only the
            // first few bytes of the file decide the result.
            if (base64Str.StartsWith("UEs") || base64Str.StartsWith("UmF"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public ICommand DelCommand
        {
            get
            {
                return new RelayCommand((sender) =>
                {
                    try
                    {
                        // Checked here as well as in the can-execute delegate, in case the command
                        // runs while no row is selected.
                        if (SelectedItem == null)
                        {
                            GMessageHelper.ShowWarningInfo("请选择删除数据！");
                            return;
                        }
                        if (GMessageHelper.Question("确定删除该附件？"))
                        {
                            //删除
                            GFileHelper.FileDelete(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, SelectedItem.Path));

                            FileList.Remove(SelectedItem);
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow("删除失败", ex);
                    }
                }, () => { return SelectedItem != null; })
                {
                };
            }
        }


        /// <summary>
        /// This page always reports zero errors, whatever the list holds.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }
    }

}
