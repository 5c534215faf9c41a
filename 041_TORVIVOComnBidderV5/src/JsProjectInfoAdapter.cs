/*
 * Serves the project information page. It returns tender details as a text-to-value map, opens the
 * tender file in a separate viewer, imports a Q&A file and exports tender material to a folder.
 * Each user action is logged through ServiceManager.LogAction with its FnSort code and the
 * relevant paths. The export gathers the files listed in the data model's 招标文件集 and the template
 * of each PDF node in the 编制文件 structure. It sorts them into 招标文件, 招标清单 and 投标文件格式 subfolders of
 * the chosen directory.
 */
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace TORVIVO.ComnBidderV5
{
    public class JsProjectInfoAdapter
    {
        public String getProjectInfos()
        {
            try
            {
                var dict = new Dictionary<String, String>();
                foreach (var p in StructureModel<GModel>.Current.招标信息)
                {
                    // Entries are keyed by display text rather than by name, and AddOrUpdate lets
                    // a later item with the same text replace an earlier one.
                    dict.AddOrUpdate(p.Text, DataModel<DModel>.Current[p.Name]);
                }
                return dict.SerializeObject();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
                return null;
            }
        }

        public void openZBFileViewer()
        {
            try
            {
                ServiceManager.LogAction((int)FnSort.J81002, FnSort.J81002.Name(),
                new Dictionary<string, string>()
                {
                    { "N0001",ServiceManager.SlnService.CurrentSln.Project.GUID},
                    { "bidFile",DataModel<DModel>.Current.招标文件位置 }
                });

                //查看招标文件
                var p = new Process();
                // The viewer executable is taken from the ExesRoot folder.
                p.StartInfo.FileName = Path.Combine(ServiceManager.ExesRoot, "TORVIVO.Viewer.exe");
                // The stored tender file location is relative to the solution work directory; the
                // quotes keep a path with spaces as one argument.
                p.StartInfo.Arguments = $"\"{Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, DataModel<DModel>.Current.招标文件位置)}\"";
                p.Start();
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        public void selectAndImportDYFile()
        {
            GApplication.Invoke(() =>
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                // The filter allows only the Q&A extension configured for the current region.
                openFileDialog.Filter = $"文件(*{ServiceManager.Region.扩展名.答疑文件})|*{ServiceManager.Region.扩展名.答疑文件}";
                if (openFileDialog.ShowDialog() != true)
                    return;
                var filepath = openFileDialog.FileName;
                // The import runs under a progress bar that reports 5% first, then imports through
                // the solution module cast to GTBSolutionBase.
                G7ProgressBarTasker.Start((pbar) =>
                {
                    pbar.SetPercent(5, "导入答疑文件");
                    (ServiceManager.RModule as GTBSolutionBase).ImportAndUpdateDY(filepath);
                    // Refreshing the workbench and saving the solution are handed to GTasker; the
                    // progress task then opens the first flow pad and reports success.
                    GTasker.Run(() =>
                    {
                        ServiceManager.UpdateWorkBench();
                        ServiceManager.SlnService.SaveSln();
                    }, false);
                    ServiceManager.WorkBenchService.OpenPage(ServiceManager.WorkBenchService.FlowPads[0]);
                    GMessageHelper.Success("答疑导入成功，部分章节内容有调整，请仔细查看并继续编制！");
                    // This is logged only after the import call has returned, so an import that
                    // throws is not recorded.
                    ServiceManager.LogAction((int)FnSort.J81001, FnSort.J81001.Name(),
                    new Dictionary<string, string>()
                    {
                        { "N0001",ServiceManager.SlnService.CurrentSln.Project.GUID},
                        { "DYFile",filepath }
                    });
                }, "Import", true, 0);
            });
        }

        public void selectAndExportZBFiles()
        {
            try
            {
                // A save dialog is used to name a folder: the chosen file name becomes the export
                // directory.
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.ValidateNames = true;//表示对话框在无效的名称被指定的情况下显示一个警告。 
                sfd.Filter = "GEB导出目录|*.*";
                sfd.Title = "选择保存位置";
                // The default name is the section name made file-safe with spaces, followed in
                // brackets by the current year-month-day and hour and minute. The time uses a
                // full-width colon, which file names allow where ':' is not.
                sfd.FileName = String.Format("{0}[{1}]", DataModel<DModel>.Current.标段名称.ToSafeFileName(' '),
                    DateTime.Now.ToString("yyyy-M-d H：m"));//文件夹名称
                if (sfd.ShowDialog() != true)
                    return;

                var dirpath = sfd.FileName;
                // An existing folder needs confirmation, then it is deleted and recreated so the
                // export starts from an empty directory.
                if (Directory.Exists(dirpath) && !GMessageHelper.Question("该路径已存在相同名称文件夹，确定覆盖吗？"))
                {
                    return;
                }

                GFileHelper.DirectoryDelete(dirpath);
                GFileHelper.DirectoryCreate(dirpath);
                ServiceManager.LogAction((int)FnSort.J81003, FnSort.J81003.Name(),
                    new Dictionary<string, string>()
                    {
                        { "目标文件夹",dirpath }
                    });
                // The chosen folder is stored on the data model as the export location.
                DataModel<DModel>.Current.导出文件位置 = dirpath;

                var slndir = SlnService.CurrentSln.WorkDir;

                //招标正文、附件
                foreach (var file in DataModel<DModel>.Current.招标文件集)
                {
                    // Tender body, Q&A body and attachments go to 招标文件, and list body and
                    // attachments go to 招标清单; other file types are skipped. Each file keeps its
                    // own name.
                    switch (file.类型)
                    {
                        case EFileSort.招标正文:
                        case EFileSort.答疑正文:
                        case EFileSort.招标附件:
                            GFileHelper.FileCopy(Path.Combine(slndir, file.路径), Path.Combine(dirpath, "招标文件", Path.GetFileName(file.路径)));
                            break;
                        case EFileSort.清单正文:
                        case EFileSort.清单附件:
                            GFileHelper.FileCopy(Path.Combine(slndir, file.路径), Path.Combine(dirpath, "招标清单", Path.GetFileName(file.路径)));
                            break;
                    }
                }

                //投标文件格式
                foreach (var node in StructureModel<GModel>.Current.编制文件)
                {
                    // Only nodes whose segment is a PDF节点 have a format template to export.
                    if (node.FileSegment == null || !(node.FileSegment is PDF节点)) continue;
                    var n = node.FileSegment as PDF节点;
                    // Nodes without their own template get template.docx from ExesRoot, and the
                    // copy is named by DocumentID plus the source extension. For example, a node
                    // with DocumentID D1 and no template becomes D1.docx.
                    var path = n.HasTemplateFile() ? n.TemplateFilePath() : Path.Combine(ServiceManager.ExesRoot, "template.docx");
                    var filename = $"{n.DocumentID}{Path.GetExtension(path)}";
                    // Technical-bid nodes go one level deeper, into a folder named by their parent
                    // node's computed document id.
                    if (n is 技术标节点)
                    {
                        var folder = StructureModel<GModel>.Current.编制文件.FindParent(node);
                        GFileHelper.FileCopy(path, Path.Combine(dirpath, "投标文件格式", folder.CalcDocumentID(), filename));
                    }
                    else GFileHelper.FileCopy(path, Path.Combine(dirpath, "投标文件格式", filename));
                }

                GMessageHelper.Success("导出成功！");
                // After success, the export folder is opened through the shell.
                Process.Start(dirpath);
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
    }
}
