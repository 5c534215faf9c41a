/*
 * Builds PDF output for the visible nodes of two document trees, 编制文件 and 编制清单. A node is skipped
 * if it has no OutFile or is not visible. If any node in its tree reports errors, its existing
 * output is deleted instead. Otherwise, unless redo is set, it is rebuilt only when its segment
 * has changed. For each node rebuilt, CreateOutLines turns the node and its descendants into an
 * Outline tree on the calling thread, rendering HTML segments to PDF as it goes. DoMergeToOneFile
 * then either mounts a lone file directly or merges several PDFs, using options read from the
 * static flags. Each merge runs in a Task created with StartNow, and RunConvert waits on all of
 * them before returning.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TORVIVO.ComnBidderV5 {
  public class ConvertFilesHelper {

    /// <summary>
    /// These static switches are shared by every node and are read inside DoMergeToOneFile when
    /// each task runs, not when RunConvert starts.
    /// </summary>
    public static bool IsContaisCover { set; get; } = false;

    public static bool IsContainsPageNo { set; get; } = false;

    public static bool IsContainsCatalog { set; get; } = false;

    //选用合并后的PDF添加书签
    public static bool IsMergePdfBookmarks { set; get; } = true;

    /// <summary>
    /// Consulted only in CreateOutLines, right after an HTML segment has been rendered, to pass the
    /// rendered PDF to ChangeLinkCode.
    /// </summary>
    public static bool IsReplaceLinkCode { set; get; } = false;

    /// <summary>
    /// Fixed text that is wrapped with InsertNewLines(94) and passed to the merger; it is used only
    /// when several files are merged.
    /// </summary>
    private static string Watermark {
      get {
        return "示例工程集团示例咨询公司　　";
      }
    }

    /// <summary>
    /// With redo false, nodes whose IsDocumentSegmentChanged is false keep their current output;
    /// with redo true, every visible, error-free node with an OutFile is rebuilt. pbar may be null.
    /// </summary>
    public static void RunConvert(G7ProgressBar pbar, bool redo = false) {
      // Runs before any output file is cleared or rebuilt.
      GSignature.CloseAllDocument();

      var tasks = new List<Task>();
      pbar?.SetPercent(15, "正在转换文件");

      Dictionary<string, Outline> dic = new Dictionary<string, Outline>();
      foreach (var one in StructureModel<GModel>.Current.编制文件.ToArray()) {
        if (one.OutFile == null || !one.IsVisible) continue;
        // The error count is summed over the node's whole tree, so one child with an error clears
        // the parent's output and no new file is made for it.
        if (StructureModel<GModel>.Current.编制文件.FindNodeTree(one).Sum(p => p.SumErrorCount()) > 0) {
          one.OutFile?.ClearAndDeleteOutFile();
          continue;
        }

        if (!redo) {
          if (!one.IsDocumentSegmentChanged(StructureModel<GModel>.Current.编制文件)) continue;
        }

        // The root gets a null parent, so it is not attached to any items list and is passed to
        // the task on its own.
        var root = CreateOutLines(one, null);
        // The map is keyed by Catalog and is cleared for each node. Each child looks up its parent's
        // outline by Catalog, so a parent must be added before its children, or the indexer throws
        // KeyNotFoundException.
        dic.Clear();
        if (!dic.ContainsKey(one.Catalog)) dic.Add(one.Catalog, root);
        foreach (var child in StructureModel<GModel>.Current.编制文件.FindAllChilds(one)) {
          var parent = StructureModel<GModel>.Current.编制文件.FindParent(child);
          // If two descendants share a Catalog, only the first gets an outline; the second is
          // neither rendered nor merged.
          if (!dic.ContainsKey(child.Catalog)) dic.Add(child.Catalog, CreateOutLines(child, dic[parent.Catalog]));
        }

        // The outline tree, including all HTML-to-PDF rendering, is finished before this task is
        // created; only the merge and the CalcNodeTreeFileMark call run inside it.
        tasks.Add(new Task(() => {
          var n = one;
          var outlines = new List<Outline>();
          outlines.Add(root);
          DoMergeToOneFile(n, outlines, StructureModel<GModel>.Current.编制文件.CalcNodeTreeFileMark(one));
        }).StartNow());
      }

      pbar?.SetPercent(30, "正在转换文件");

      // Same steps as the 编制文件 loop, applied to the 编制清单 tree with the same dictionary.
      foreach (var one in StructureModel<GModel>.Current.编制清单.ToArray()) {
        if (one.OutFile == null || !one.IsVisible) continue;
        if (StructureModel<GModel>.Current.编制清单.FindNodeTree(one).Sum(p => p.SumErrorCount()) > 0) {
          one.OutFile?.ClearAndDeleteOutFile();
          continue;
        }

        if (!redo) {
          if (!one.IsDocumentSegmentChanged(StructureModel<GModel>.Current.编制清单)) continue;
        }
        var root = CreateOutLines(one, null);
        dic.Clear();
        if (!dic.ContainsKey(one.Catalog)) dic.Add(one.Catalog, root);
        foreach (var child in StructureModel<GModel>.Current.编制清单.FindAllChilds(one)) {
          var parent = StructureModel<GModel>.Current.编制清单.FindParent(child);
          if (!dic.ContainsKey(child.Catalog)) dic.Add(child.Catalog, CreateOutLines(child, dic[parent.Catalog]));
        }

        tasks.Add(new Task(() => {
          var n = one;
          var outlines = new List<Outline>();
          outlines.Add(root);
          DoMergeToOneFile(n, outlines, StructureModel<GModel>.Current.编制清单.CalcNodeTreeFileMark(one));
        }).StartNow());
      }

      pbar?.SetPercent(65, "正在转换文件");

      // An exception thrown in any task surfaces here as an AggregateException once all tasks have
      // ended.
      Task.WaitAll(tasks.ToArray());
    }

    /// <summary>
    /// mark is handed unchanged to CommitAndMountOutFile on both paths.
    /// </summary>
    private static void DoMergeToOneFile(DocumentNode node, List<Outline> outlines, string mark) {
      // When the outlines report no files, the method returns before clearing, so the node's old
      // output stays mounted.
      if (outlines.Sum(p => p.FilesCount()) <= 0) return;
      // Old output is removed before either path, so a return below leaves the node with no output
      // at all.
      node.OutFile.ClearAndDeleteOutFile();

      if (outlines.Sum(p => p.FilesCount()) > 1) {
        // Merging is only attempted when every file name is a PDF; otherwise the user is warned
        // with the joined names and nothing is mounted.
        var otherFiles = outlines.SelectMany(p => p.Files()).Where(p => !p.IsPDFName());
        if (otherFiles.Count() > 0) {
          GMessageHelper.ShowWarningInfo($"{otherFiles.Join("，")}，不支持PDF文件合并");
          return;
        }
        string temp = System.IO.Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
        // The merged result is named after the OutFile's DocumentID in TempDatas; temp is a
        // fixed-name working file under ExesRoot.
        string docfile = System.IO.Path.Combine(ServiceManager.TempDatas, $"{node.OutFile.DocumentID}.pdf");
        var merger = new PDFMerger();
        merger.MergePdfFilesInsertFileName(temp, docfile, outlines, IsContaisCover, IsContainsPageNo, IsContainsCatalog, IsMergePdfBookmarks, Watermark.InsertNewLines(94));

        node.OutFile.CommitAndMountOutFile(docfile, mark);
      }
      else {
        // With exactly one file, it is mounted as is. Cover, page numbers, catalog, bookmarks and
        // watermark are therefore applied only when two or more files are merged.
        node.OutFile.CommitAndMountOutFile(outlines.SelectMany(p => p.Files()).First(), mark);
      }
    }

    /// <summary>
    /// Sets target by segment type: an existing user file, a rendered or merged PDF, or an empty
    /// string. It then links the new outline into parent.items, creating the list when null.
    /// </summary>
    private static Outline CreateOutLines(DocumentNode node, Outline parent) {
      var pnode = new Outline {
        title = node.Title,
        Parent = parent,
      };
      var fileSegment = node.FileSegment;
      if (fileSegment is PDF节点) {
        var file = fileSegment as PDF节点;
        pnode.target = file.HasUserFile ? file.UserFilePath() : "";
      }
      // A cover segment reuses the existing {template}.pdf without rendering. The else-if keeps it
      // out of the HTML rendering branch below.
      if (fileSegment is 清单封面节点) {
        var file = fileSegment as HTML节点;
        pnode.target = $@"{file.TemplateFilePath()}.pdf";
      }
      else if (fileSegment is HTML节点) {
        var file = fileSegment as HTML节点;
        var temp = file.TemplateFilePath();
        var mode = HtmlModels.TryGetPageModel(temp);

        // Example: template path X is rendered to X.pdf, which becomes the target unless an import
        // or attachments replace it below.
        pnode.target = $@"{temp}.pdf";
        HtmlHelper.SaveHtmlToPDF(temp, mode, pnode.target);
        if (IsReplaceLinkCode) PDFHelperOfIText7.ChangeLinkCode(pnode.target);
        // An imported user file is merged after the rendered page, with bookmarks only. The result
        // is copied to X.attach.pdf, which becomes the new target.
        if (file.Import && file.HasUserFile) {
          var debug = System.IO.Path.Combine(ServiceManager.TempDatas, $"{GuidHelper.GetGuid()}.pdf");
          var mergeTemp = System.IO.Path.Combine(ServiceManager.ExesRoot, "temp.pdf");
          List<Outline> debugs = new List<Outline> {
              new Outline { title = node.Title, target = pnode.target },
              new Outline { title = node.Title + "附件", target = file.UserFilePath() }
          };
          new PDFMerger().MergePdfFilesInsertFileName(mergeTemp, debug, debugs, false, false, false, true, null);
          pnode.target = $@"{temp}.attach.pdf";
          GFileHelper.FileCopy(debug, pnode.target, 5);
        }
        // Attachments are appended to the current target, which may already be X.attach.pdf. Each
        // filesrc is resolved under the solution's 示范文本 folder, and empty or non-existent paths
        // are skipped. The rest are converted to PDF and merged without bookmarks into
        // X.attachs.pdf. If none remain, the count stays at 1 and the target is left unchanged.
        if (file.HasUserAttachFileList()) {
          var attaches = new List<string>();
          attaches.Add(pnode.target);
          var list = file.ReadAttachList();
          foreach (var attach in list) {
            var att = TypeExtension.TryGetValue(attach, "filesrc", "");
            if (string.IsNullOrEmpty(att)) continue;
            string old = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, "示范文本", att);
            if (!System.IO.File.Exists(old)) continue;
            var attfile = System.IO.Path.Combine(ServiceManager.TempDatas, $"{GuidHelper.GetGuid()}.pdf");
            GFileHelper.ConvertFileToPDF(old, attfile);
            attaches.Add(attfile);
          }
          if (attaches.Count > 1) {
            var attfiles = System.IO.Path.Combine(ServiceManager.TempDatas, $"{GuidHelper.GetGuid()}.pdf");
            PDFHelperOfIText7.MergePdfFilesWithOutBookmark(attaches, attfiles);
            pnode.target = $@"{temp}.attachs.pdf";
            GFileHelper.FileCopy(attfiles, pnode.target, 5);
          }
        }
      }
      // List and custom segments, like PDF segments, use the user's file or an empty target when
      // there is none.
      if (fileSegment is 清单节点) {
        var file = fileSegment as 清单节点;
        pnode.target = file.HasUserFile ? file.UserFilePath() : "";
      }
      if (fileSegment is 自定义节点) {
        var file = fileSegment as 自定义节点;
        pnode.target = file.HasUserFile ? file.UserFilePath() : "";
      }
      // Only child outlines are linked here; the root is returned to RunConvert unattached.
      if (parent != null) {
        if (parent.items == null) parent.items = new List<Outline>();
        parent.items.Add(pnode);
      }
      return pnode;
    }

  }
}
