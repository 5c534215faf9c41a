/*
 * Exposes the guarantee (保函) section of the current bid to the JavaScript front end. It reads and
 * writes the guarantee fields, stores a payment voucher file, and gets or sets the guarantee and
 * deposit type strings. The field definitions live in StructureModel<GModel>.Current.保函信息, and
 * their values live in DataModel<DModel>.Current, keyed by each item's Name. Because
 * getGuaranteeList seeds the definitions when the list is empty, it must run before
 * setGuaranteeValue will accept any name. Voucher files are copied into a "保函" folder in the
 * solution's work directory. 保函支付凭证 keeps the path relative to that directory, and the lookup,
 * preview and delete methods rebuild the absolute path from it. Most methods catch exceptions, log
 * and show them through ServiceManager.LogAndShow, and return null, false or nothing instead of
 * throwing.
 */
using TORVIVO.Framework;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace TORVIVO.ComnBidderV5
{
    public class JsGuaranteeAdapter
    {
        /// <summary>
        /// Returns the guarantee fields as a JSON array of JsGuaranteeItem. Each entry has type
        /// "text", editable true, and its current value read from the data model under the item's
        /// Name. If anything throws, the error is shown and null is returned.
        /// </summary>
        public string getGuaranteeList()
        {
            try
            {
                // Seeding runs only while the list is empty, so the seven items are added once and
                // later calls reuse them. Each item gets its AttributeBeiZhu tag straight after it
                // is added, which is why Last() refers to the new item.
                if (!(StructureModel<GModel>.Current.保函信息.Count > 0))
                {
                    ServiceManager.LogAction(780001, "初始化产品保函信息");                               // 初始化产品保函信息 ID=780001
                    StructureModel<GModel>.Current.保函信息.Add(new G8Item("保单号"));
                    (StructureModel<GModel>.Current.保函信息.Last().Tags).Add(new Tag("AttributeBeiZhu", "bdbh"));
                    StructureModel<GModel>.Current.保函信息.Add(new G8Item("出函机构"));
                    (StructureModel<GModel>.Current.保函信息.Last().Tags).Add(new Tag("AttributeBeiZhu", "chjg"));
                    StructureModel<GModel>.Current.保函信息.Add(new G8Item("经办人姓名"));
                    (StructureModel<GModel>.Current.保函信息.Last().Tags).Add(new Tag("AttributeBeiZhu", "jbrname"));
                    StructureModel<GModel>.Current.保函信息.Add(new G8Item("经办人电话"));
                    (StructureModel<GModel>.Current.保函信息.Last().Tags).Add(new Tag("AttributeBeiZhu", "jbrtel"));
                    StructureModel<GModel>.Current.保函信息.Add(new G8Item("保函金额"));
                    (StructureModel<GModel>.Current.保函信息.Last().Tags).Add(new Tag("AttributeBeiZhu", "bhje"));
                    StructureModel<GModel>.Current.保函信息.Add(new G8Item("保证金金额"));
                    (StructureModel<GModel>.Current.保函信息.Last().Tags).Add(new Tag("AttributeBeiZhu", "extbzj"));
                    // Here Name and Text differ, and values are read and written by Name. The data
                    // model key is therefore "保函有限期", while the front end is given "保函有效期" as the
                    // text.
                    StructureModel<GModel>.Current.保函信息.Add(new G8Item()
                    {
                        Name = "保函有限期",
                        Text = "保函有效期",
                    });
                    (StructureModel<GModel>.Current.保函信息.Last().Tags).Add(new Tag("AttributeBeiZhu", "bhyxq"));
                }
                var newList = new List<JsGuaranteeItem>();
                foreach (var item in StructureModel<GModel>.Current.保函信息)
                {
                    newList.Add(new JsGuaranteeItem()
                    {
                        name = item.Name,
                        text = item.Text,
                        type = "text",
                        value = DataModel<DModel>.Current[item.Name],//保函只有一个工程标段，所以不需要根据工程标段查询工程数据
                        editable = true
                    });
                }
                return JsonHelper.SerializeObject(newList);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
            return null;
        }

        /// <summary>
        /// Stores value in the data model under name, but only when name matches an item's Name in
        /// 保函信息. An unknown name throws, and so does any name used before getGuaranteeList has
        /// seeded the list. The exception is logged and shown, and nothing is stored.
        /// </summary>
        public void setGuaranteeValue(string name, string value)
        {
            try
            {
                var item = StructureModel<GModel>.Current.保函信息.FirstOrDefault(p =>
                    {
                        return p.Name == name;
                    });
                if (item == null)
                {
                    throw new Exception(string.Format("没有保函信息项：{0}", name));
                }

                DataModel<DModel>.Current[name] = value;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        /// <summary>
        /// Saves a voucher under WorkDir\保函, records its relative path, and returns true only if
        /// every step succeeds. If sourceBase64 is empty and the name ends in .docx, template.docx
        /// from the program folder is copied instead of decoding Base64. For example, filename
        /// "a.pdf" is written to WorkDir\保函\a.pdf and 保函支付凭证 becomes "保函\a.pdf". Unlike the dialog
        /// methods, this method leaves 保函支付凭证原文件 unchanged.
        /// </summary>
        public bool savePaymentFileOfBase64ToLocal(string filename, string sourceBase64)
        {
            bool result = false;
            try
            {
                string guaranteeDir = Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "保函");
                string resultFile = Path.Combine(guaranteeDir, filename);     // 合并文件名
                // The containment check runs before the folder is created or anything is written.
                // A name such as "..\x.pdf", or a rooted path (which Path.Combine returns as is),
                // is rejected before the disk is touched.
                if (!IsInsideFolder(guaranteeDir, resultFile))
                {
                    throw new Exception(string.Format("文件名不正确：{0}", filename));
                }
                GFileHelper.DirectoryCreate(guaranteeDir);     // 创建目录
                string extension = Path.GetExtension(filename);                                                        // 获取文件名后缀
                if (string.IsNullOrEmpty(sourceBase64) && extension.ToLower() == ".docx")                              // 空白文件来源为空，默认为转换文件
                {
                    string tempfile = Path.Combine(ServiceManager.ExesRoot, "template.docx");                          // 生成文件名
                    GFileHelper.FileCopy(tempfile, resultFile);                                                        // 拷贝文件
                }
                else
                {
                    EpointComn.Base64StrToFile(sourceBase64, resultFile);                                               // 将 sourceBase64 中的 base64 转化为文件， resultFile 文件路径
                }


                DataModel<DModel>.Current.保函支付凭证 = Path.Combine("保函", filename);                              //  保函根节点路径 + 文件名
                result = true;
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
            return result;
        }

        /// <summary>
        /// Resolves both paths with Path.GetFullPath and checks, ignoring case, that the file path
        /// starts with the folder path plus one trailing separator. The added separator stops a
        /// sibling such as "C:\w\保函2\a.pdf" from matching the folder "C:\w\保函". A file path equal
        /// to the folder itself fails, because it lacks that separator.
        /// </summary>
        private static bool IsInsideFolder(string folder, string file)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(file).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        //js 调用该方法
        public string getUploadedPaymentFileNew()
        {
            // Returns an empty string when no voucher is recorded. Otherwise it returns the
            // absolute path built from the work directory and the stored relative path.
            if (string.IsNullOrEmpty(DataModel<DModel>.Current.保函支付凭证))
                return "";

            return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, DataModel<DModel>.Current.保函支付凭证);
        }

        public void preViewPaymentFile()
        {
            try
            {
                // Opens the voucher by passing its absolute path to Process.Start. Failures, such
                // as a missing file, are logged and shown.
                Process.Start(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, DataModel<DModel>.Current.保函支付凭证));
            }
            catch (Exception ex) { ServiceManager.LogAndShow(ex, ""); }
        }

        public string getUploadedPaymentFile()                                              // 获取保函支付凭证
        {
            // Returns the original path picked in a file dialog, not the copy under the work
            // directory.
            return DataModel<DModel>.Current.保函支付凭证原文件;
        }

        public void deletePaymentFilePath()                                                 // 删除文件路径 删除上传保函支付凭证是，所保存的路径。
        {
            try
            {
                // The file is deleted before the two fields are cleared. If the delete throws,
                // both paths stay recorded.
                GFileHelper.FileDelete(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, DataModel<DModel>.Current.保函支付凭证));
                DataModel<DModel>.Current.保函支付凭证 = "";
                DataModel<DModel>.Current.保函支付凭证原文件 = "";
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }
        /// <summary>
        /// Lets the user pick a PDF and, if it is at most 5 MB, copies it into WorkDir\保函 under its
        /// own file name. It then records both the relative path of the copy and the original path.
        /// A larger file is neither copied nor recorded, but its path and byte size are still
        /// returned in the serialized PaymentFile, so only the size shows the caller that case.
        /// Cancelling returns null.
        /// </summary>
        public string selectAndUploadPDFPaymentFileNewOfJson()
        {
            return GApplication.Invoke(() =>
            {
                try
                {
                    var dlg = new Microsoft.Win32.OpenFileDialog();

                    dlg.Filter = String.Format("保函文件({0})|{0}",
                                              "*.pdf;");//pdf 保函使用

                    bool? result = dlg.ShowDialog();
                    if (result != true)
                        return null;

                    // NEW RESULT FILEPATH
                    string resultFilePath = dlg.FileName;

                    FileInfo f = new FileInfo(resultFilePath);
                    long fileSize = f.Length;

                    // A file of exactly 5242880 bytes is accepted. A file of 5242881 bytes skips
                    // the copy and leaves any earlier voucher paths unchanged.
                    if (fileSize <= 5242880)// 5 * 1024*1024
                    {
                        GFileHelper.DirectoryCreate(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "保函"));
                        GFileHelper.FileCopy(resultFilePath, Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "保函", Path.GetFileName(resultFilePath)));
                                                                                                                                                          // 之前报错，这里是将文件夹 + 文件名相加
                        DataModel<DModel>.Current.保函支付凭证 = Path.Combine("保函", Path.GetFileName(resultFilePath));
                        DataModel<DModel>.Current.保函支付凭证原文件 = resultFilePath;
                    }

                    PaymentFile model = new PaymentFile();
                    model.filePath = resultFilePath;
                    model.size = fileSize;

                    return JsonHelper.SerializeObject(model);
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex, "");
                }
                return null;
            });
        }
        /// <summary>
        /// Works like the PDF picker, but the dialog also offers Word and image files.
        /// </summary>
        public string selectAndUploadPaymentFileNewOfJson()                                                                   //保函支付凭证
        {
            return GApplication.Invoke(() =>
            {
                try
                {
                    var dlg = new Microsoft.Win32.OpenFileDialog();

                    dlg.Filter = String.Format("文件({0})|{0}",
                                             "*.docx;*.doc;*.pdf;*.jpg;*.png;");//扩充所传保函支持的文件类型

                    bool? result = dlg.ShowDialog();
                    if (result != true)
                        return null;

                    // NEW RESULT FILEPATH
                    string resultFilePath = dlg.FileName;

                    FileInfo f = new FileInfo(resultFilePath);
                    long fileSize = f.Length;

                    if (fileSize <= 5242880)// 5 * 1024*1024
                    {
                        GFileHelper.DirectoryCreate(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "保函"));
                        GFileHelper.FileCopy(resultFilePath, Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "保函", Path.GetFileName(resultFilePath)));
                        DataModel<DModel>.Current.保函支付凭证 = Path.Combine("保函", Path.GetFileName(resultFilePath));
                        DataModel<DModel>.Current.保函支付凭证原文件 = resultFilePath;
                    }


                    PaymentFile model = new PaymentFile();                                                                         // 设置文件路径和大小，主要用于前端通过下载链接查看。
                    model.filePath = resultFilePath;
                    model.size = fileSize;

                    return JsonHelper.SerializeObject(model);       
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex, "");
                }
                return null;
            });
        }

        /// <summary>
        /// Uses the same selection, 5 MB check and copy as selectAndUploadPaymentFileNewOfJson, but
        /// returns plain text instead of JSON.
        /// </summary>
        public string selectAndUploadPaymentFileNew()                                                                               //保函支付凭证
        {
            return GApplication.Invoke(() =>
            {
                try
                {
                    var dlg = new Microsoft.Win32.OpenFileDialog();

                    dlg.Filter = String.Format("文件({0})|{0}",
                                             "*.docx;*.doc;*.pdf;*.jpg;*.png;");//扩充所传保函支持的文件类型

                    bool? result = dlg.ShowDialog();
                    if (result != true)
                        return null;

                    // NEW RESULT FILEPATH
                    string resultFilePath = dlg.FileName;

                    FileInfo f = new FileInfo(resultFilePath);
                    long fileSize = f.Length;

                    if (fileSize <= 5242880)// 5 * 1024*1024
                    {
                        GFileHelper.DirectoryCreate(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "保函"));
                        GFileHelper.FileCopy(resultFilePath, Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "保函", Path.GetFileName(resultFilePath)));
                        DataModel<DModel>.Current.保函支付凭证 = Path.Combine("保函", Path.GetFileName(resultFilePath));
                        DataModel<DModel>.Current.保函支付凭证原文件 = resultFilePath;
                    }

                    // The path and size are joined with "##": for example, "D:\docs\g.pdf" of
                    // 204800 bytes becomes "D:\docs\g.pdf##204800", and the caller splits on that
                    // marker.
                    string s = resultFilePath + "##" + fileSize;                                                                //  设置文件路径和大小，主要用于前端通过下载链接查看。
                    return s;
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex, "");
                }
                return null;
            });
        }

        /// <summary>
        /// Unlike the other pickers, this one rejects an oversize file with a shown error and
        /// returns null. Its limit, in megabytes, comes from ServiceManager.Region.导入文件大小限制. On
        /// success it returns the original path of the picked file, not the path of the copy.
        /// </summary>
        public string selectAndUploadPaymentFile()                                                                                  //保函支付凭证
        {
            return GApplication.Invoke(() =>
            {
                try
                {
                    var dlg = new Microsoft.Win32.OpenFileDialog();

                    dlg.Filter = String.Format("文件({0})|{0}",
                                              "*.doc;*.docx;*.pdf;*.jpg;*.png;*.bmp;*.jpeg;");//扩充所传保函支持的文件类型

                    bool? result = dlg.ShowDialog();
                    if (result != true)
                        return null;

                    // NEW RESULT FILEPATH
                    string resultFilePath = dlg.FileName;

                    FileInfo f = new FileInfo(resultFilePath);

                    // With a limit of 10, the cap is 10 × 1024 × 1024 = 10485760 bytes. A file of
                    // exactly that size passes, because only a larger length throws.
                    if (f.Length > ServiceManager.Region.导入文件大小限制 * 1024 * 1024)                                                             //限制导入文件大小，若转换时对服务器文件最大支持设置有要求，请参考文件转换最大尺寸设置
                    {
                        throw new Exception($"文件大小不能超过{ServiceManager.Region.导入文件大小限制}M！");
                    }

                    GFileHelper.DirectoryCreate(Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "保函"));
                    GFileHelper.FileCopy(resultFilePath, Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "保函", Path.GetFileName(resultFilePath)));
                    DataModel<DModel>.Current.保函支付凭证 = Path.Combine("保函", Path.GetFileName(resultFilePath));
                    DataModel<DModel>.Current.保函支付凭证原文件 = resultFilePath;

                    return DataModel<DModel>.Current.保函支付凭证原文件;
                }
                catch (Exception ex)
                {
                    ServiceManager.LogAndShow(ex, "");
                }
                return null;
            });
        }

        /// <summary>
        /// These getters and setters read and write 保证金类型 and 保函类型 on the data model directly,
        /// without validation or exception handling.
        /// </summary>
        public string getGuaranteeSort()
        {
            return DataModel<DModel>.Current.保证金类型;
        }

        public void setGuaranteeSort(string value)
        {
            DataModel<DModel>.Current.保证金类型 = value;
        }

        public string getGuaranteeType()
        {
            return DataModel<DModel>.Current.保函类型;
        }

        public void setGuaranteeType(string value)
        {
            DataModel<DModel>.Current.保函类型 = value;
        }

        /// <summary>
        /// Carries the picked file's original path and its length in bytes; the two JSON picker
        /// methods serialize it.
        /// </summary>
        internal class PaymentFile
        {
            public string filePath { get; set; }

            public long size { get; set; }
        }
    }

    /// <summary>
    /// Shape of each entry serialized by getGuaranteeList. That method sets every property except
    /// unit, and editable is false unless it is set.
    /// </summary>
    public class JsGuaranteeItem
    {
        public string name { get; set; }

        public string type { get; set; }

        public string text { get; set; }

        public string unit { get; set; }

        public string value { get; set; }

        public bool editable { get; set; } = false;
    }
}
