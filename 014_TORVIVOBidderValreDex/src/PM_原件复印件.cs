/*
 * Page model for a list of QYK各类证书 records that filters them by 证书名称 and opens their attachment
 * files. SearchCommand rebuilds ResultDatas from AllDatas, both inherited from the base class.
 * ViewCommand downloads the chosen record's files into an Attachments folder under
 * ServiceManager.TempDatas, inside a progress-bar task. It picks one of two web service helpers by
 * the record's 备注 value and then opens each downloaded file with Process.Start. Each target path
 * goes through CheckInFolder before anything is deleted or downloaded there.
 */
using TORVIVO.Bidder.VeltaBex;
using TORVIVO.CompanyPkg;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;

namespace TORVIVO.Bidder.ValreDex
{
    /// <summary>
    /// 填报页面_附件
    /// </summary>
    public class PM_原件复印件 : WpfBRIRALINCheckedAndLinkPageModel<QYK各类证书>
    {
        /// <summary>
        /// 构造
        /// </summary>
        public PM_原件复印件(G7BRIRALINCollection<QYK各类证书> list):base(list)
        {
        }

        /// <summary>
        /// Each get builds a new RelayCommand; its argument is the search text, trimmed, and its
        /// can-execute check always returns true.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return new RelayCommand(sender =>
                {
                    try
                    {
                        string str = (sender as string)?.Trim();
                        // ResultDatas is cleared first so that repeated searches do not pile up
                        // results; a null or empty search text refills it with every item.
                        ResultDatas.Clear();
                        foreach (var item in AllDatas)
                        {
                            // Matching is an ordinal, case-sensitive substring test on 证书名称; an
                            // item whose 证书名称 is null gets false from GetValueOrDefault and is
                            // left out unless the search text is empty.
                            if (
                                string.IsNullOrEmpty(str)
                                || (item.证书名称?.Contains(str)).GetValueOrDefault()
                            )
                            {
                                ResultDatas.Add(item);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow(ex);
                    }
                }, () =>
                {
                    return true;
                });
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
                        QYK各类证书 model = (sender as QYK各类证书);
                        // Records whose 备注 is 省库 download by 获取地址 and may have several
                        // attachments; all other records download a single file by 唯一标识 through
                        // the other helper.
                        if (model.备注 == "省库")
                        {
                            G7ProgressBarTasker.Start(pbar =>
                            {
                                pbar.SetPercent(5, "正在下载");
                                GFileHelper.DirectoryCreate(Path.Combine(ServiceManager.TempDatas, "Attachments"));
                                string filePath = Path.Combine(ServiceManager.TempDatas, "Attachments", model.证书名称);
                                // When 证书名称 has no extension, the first attachment's 文件类型 is
                                // added; for example, 营业执照 with type pdf becomes 营业执照.pdf. With no
                                // attachments, the name stays without an extension.
                                if (string.IsNullOrEmpty(Path.GetExtension(filePath)))
                                {
                                    if (model.附件.Count > 0)
                                    {
                                        filePath += "." + model.附件[0].文件类型;
                                    }
                                }
                                // The file name comes from record data, so the resolved path must
                                // stay inside Attachments before any file is deleted or written
                                // there.
                                CheckInFolder(Path.Combine(ServiceManager.TempDatas, "Attachments"), filePath);
                                // Removes any earlier copy at this path before the download.
                                GFileHelper.FileDelete(filePath);

                                IxbeVan_BRIRALINWebServiceHelper helper = new IxbeVan_BRIRALINWebServiceHelper();
                                helper.DownloadAttachment(model.获取地址, filePath);

                                Process.Start(filePath);

                                if (model.附件.Count > 1)
                                {
                                    // The loop starts at 1 because the first attachment only
                                    // supplied the extension above; each later attachment gets its
                                    // own file and is opened as well.
                                    for (int i = 1; i < model.附件.Count; i++)
                                    {
                                        // A new GUID is appended to 材料名称 so that attachments with
                                        // the same 材料名称 get separate file names, which is why
                                        // these paths are not deleted first.
                                        string Uid = Guid.NewGuid().ToString();
                                        string filePath1 = Path.Combine(ServiceManager.TempDatas, "Attachments", model.附件[i].材料名称 + Uid + "." + model.附件[i].文件类型);
                                        CheckInFolder(Path.Combine(ServiceManager.TempDatas, "Attachments"), filePath1);

                                        helper.DownloadAttachment(model.附件[i].获取地址, filePath1);

                                        Process.Start(filePath1);
                                    }
                                }
                            }, "Download", true);
                        }
                        else
                        {
                            G7ProgressBarTasker.Start(pbar =>
                            {
                                pbar.SetPercent(5, "正在下载");
                                GFileHelper.DirectoryCreate(Path.Combine(ServiceManager.TempDatas, "Attachments"));
                                // In this branch the name is used as it is, with no extension
                                // added.
                                string filePath = Path.Combine(ServiceManager.TempDatas, "Attachments", model.证书名称);

                                CheckInFolder(Path.Combine(ServiceManager.TempDatas, "Attachments"), filePath);
                                GFileHelper.FileDelete(filePath);
                                TorleTo_BRIRALINWebServiceHelper helper = new TorleTo_BRIRALINWebServiceHelper();
                                helper.DownloadAttachment(model.唯一标识, filePath, 1);//"唯一标识"

                                Process.Start(filePath);

                            }, "Download", true);
                        }


                    }
                    catch (Exception ex)
                    {
                        ServiceManager.LogAndShow(ex);
                    }
                }, () =>
                {
                    return true;
                });
            }
        }
        

        /// <summary>
        /// Throws when path resolves outside folder. Example: folder C:\Temp\Attachments gives the
        /// root C:\Temp\Attachments\; a name of ..\x.txt resolves to C:\Temp\x.txt, which lacks
        /// that prefix and is rejected. The comparison ignores case.
        /// </summary>
        private static void CheckInFolder(string folder, string path)
        {
            // The separator is trimmed and then added back so the root ends in exactly one
            // separator; without it, a sibling folder such as C:\Temp\Attachments2 would pass the
            // prefix test.
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new Exception("附件文件名无效：" + path);
        }

        /// <summary>
        /// Always returns 0, whatever the list holds.
        /// </summary>
        public override int SumErrorCount()
        {
            return 0;
        }

    }
}
