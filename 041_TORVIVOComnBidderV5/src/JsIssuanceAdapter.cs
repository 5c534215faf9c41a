/*
 * Supports the front end's bid-file output step. It suggests a default file name and folder, lets
 * the user choose a folder, reports the last build, and checks a folder and name before passing
 * them to IssuanceHelper. The suggested folder is the directory holding the current solution file,
 * offered only while a path-length budget allows it. The three build methods share the same
 * character and length checks and differ only in which IssuanceHelper method they call. Their
 * errors are logged and shown instead of being returned.
 */
using TORVIVO.Framework;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms.Integration;

namespace TORVIVO.ComnBidderV5
{
    public class JsIssuanceAdapter
    {
        /// <summary>
        /// The interpolated string turns a null 标段编号 into an empty string, so the suggested name is
        /// never null.
        /// </summary>
        public string readOutFileName()
        {
            return $"{DataModel<DModel>.Current.标段编号}";
        }

        /// <summary>
        /// Returns "" when the folder leaves too little room for the name. With folder length d and
        /// name length n, it needs d + n ≤ 200 and d + 2n ≤ 220. For d = 150 and n = 30, both hold
        /// (180 and 210) and the folder is returned; with n = 40 the second check gives 230, so ""
        /// is returned.
        /// </summary>
        public string readOutFilePath()
        {
            if (Path.GetDirectoryName(ServiceManager.SlnService.CurrentSln.FullName).Length + readOutFileName().Length > 200
               || Path.GetDirectoryName(ServiceManager.SlnService.CurrentSln.FullName).Length + readOutFileName().Length * 2 > 220)
            {
                return "";
            }
            return Path.GetDirectoryName(ServiceManager.SlnService.CurrentSln.FullName);
        }

        public string selectOutFilePath(string path)
        {
            return GApplication.Invoke(() =>
            {
                var dlg = new CommonOpenFileDialog();
                dlg.IsFolderPicker = true;
                dlg.Title = "请选择保存位置";
                // A suggested start folder is used only when it exists and contains no invalid
                // path characters. Otherwise the dialog opens at its default location.
                if (!String.IsNullOrEmpty(path))
                {
                    bool isIIV = false;
                    foreach (var item in Path.GetInvalidPathChars())
                    {
                        if (path.Contains(item))
                            isIIV = true;
                    }
                    if (!isIIV && Directory.Exists(path))
                        dlg.InitialDirectory = path;
                }

                CommonFileDialogResult result = dlg.ShowDialog();
                if (result != CommonFileDialogResult.Ok)
                    return null;

                // The save action is logged only after the user confirms a folder; cancelling
                // returns null without logging.
                ServiceManager.DaldarenLogFrameworkAction(FnSort.校审_保存投标文件, null);
                return dlg.FileName;
            });
        }

        /// <summary>
        /// Returns null when no bid file has been built yet. Otherwise it returns JSON holding the
        /// build time formatted as "yyyy年M月d日HH:mm", plus the folder and the file name without its
        /// extension. For example, "D:\out\A01.ext" gives path "D:\out" and name "A01".
        /// </summary>
        public string readLastBuildInfo()
        {
            try
            {
                if (String.IsNullOrEmpty(DataModel<DModel>.Current.最后一次标书位置))
                    return null;

                var newList = new Dictionary<string, string>()
                {
                    { "date",  DataModel<DModel>.Current.最后一次生成时间.ToString("yyyy年M月d日HH:mm") },
                    { "path",  Path.GetDirectoryName(DataModel<DModel>.Current.最后一次标书位置) },
                    { "name",  Path.GetFileNameWithoutExtension(DataModel<DModel>.Current.最后一次标书位置) },
                };
                return JsonHelper.SerializeObject(newList);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
            return null;
        }
        /// <summary>
        /// Before calling IssuanceHelper.BuildFile, rejects a name containing invalid file-name
        /// characters and a folder containing invalid path characters. It also rejects the pair
        /// when the folder length plus twice the name length exceeds 230. With a 100-character
        /// folder, a 65-character name gives 230 and passes, while a 66-character name gives 232
        /// and is refused.
        /// </summary>
        public void buildFile(string path, string name)
        {
            try
            {
                foreach (var item in Path.GetInvalidFileNameChars())
                {
                    if (name.Contains(item))
                        throw new Exception($"投标文件名称包含不允许的字符 {item}");
                }

                foreach (var item in Path.GetInvalidPathChars())
                {
                    if (path.Contains(item))
                        throw new Exception($"保存位置包含不允许的字符 {item}");
                }
                // 路径长度支持到230，大于这个长度，后台无法打开PDF文件
                if (path.Length + name.Length * 2 > 230)
                {
                    throw new Exception("投标文件路径超长，请尝试缩短文件名或选择路径较短的位置。");
                }

                IssuanceHelper.BuildFile(path, name);

            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }
        /// <summary>
        /// Runs the same checks as buildFile, then calls IssuanceHelper.BuildFile_Without_PDFFile.
        /// </summary>
        public void buildFile_Without_PDFFile(string path, string name)
        {
            try
            {
                foreach (var item in Path.GetInvalidFileNameChars())
                {
                    if (name.Contains(item))
                        throw new Exception($"投标文件名称包含不允许的字符 {item}");
                }

                foreach (var item in Path.GetInvalidPathChars())
                {
                    if (path.Contains(item))
                        throw new Exception($"保存位置包含不允许的字符 {item}");
                }
                // 路径长度支持到230，大于这个长度，后台无法打开PDF文件
                if (path.Length + name.Length * 2 > 230)
                {
                    throw new Exception("投标文件路径超长，请尝试缩短文件名或选择路径较短的位置。");
                }

                IssuanceHelper.BuildFile_Without_PDFFile(path, name);

            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }
        /// <summary>
        /// Runs the same checks as buildFile, then calls IssuanceHelper.Export_PDFFiles.
        /// </summary>
        public void export_PDFFiles(string path, string name)
        {
            try
            {
                foreach (var item in Path.GetInvalidFileNameChars())
                {
                    if (name.Contains(item))
                        throw new Exception($"投标文件名称包含不允许的字符 {item}");
                }

                foreach (var item in Path.GetInvalidPathChars())
                {
                    if (path.Contains(item))
                        throw new Exception($"保存位置包含不允许的字符 {item}");
                }
                // 路径长度支持到230，大于这个长度，后台无法打开PDF文件
                if (path.Length + name.Length * 2 > 230)
                {
                    throw new Exception("投标文件路径超长，请尝试缩短文件名或选择路径较短的位置。");
                }

                IssuanceHelper.Export_PDFFiles(path, name);

            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }
        /// <summary>
        /// Only shows a fixed message through GMessageHelper.Success.
        /// </summary>
        public void viewFile()
        {
            try
            {
                GMessageHelper.Success("功能尚在设计中，请稍后关注！");
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }

        /// <summary>
        /// Only shows the same fixed message as viewFile.
        /// </summary>
        public void decryptFile()
        {
            try
            {
                GMessageHelper.Success("功能尚在设计中，请稍后关注！");
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "");
            }
        }
    }
}
