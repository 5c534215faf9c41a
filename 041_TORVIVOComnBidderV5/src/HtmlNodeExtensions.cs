/*
 * Manages the files attached to an HTML节点: one user file with a copy of its source, and an
 * attachment list for each page. Files are copied under the solution WorkDir. The single file's
 * relative paths are kept on the node's Documents entry, and attachments are kept as a list in
 * DModel.Current keyed by page id. Each commit or clear rebuilds Documents.FileMark from the
 * template page's CalcValueMark. Commits also append MD5 hashes of the files, so the mark changes
 * when either the page values or the files change.
 */
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TORVIVO.ComnBidderV5
{
    public static class HtmlNodeExtensions
    {
        /// <summary>
        ///提供节点的 用户填写并转换之后的文件路径
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static string UserFilePath(this HTML节点 node)
        {
            // Creates the 用户文件 folder on every call, so even callers that only read the path leave
            // the folder behind.
            GFileHelper.DirectoryCreate(Path.Combine(SlnService.CurrentSln.WorkDir, "用户文件"));
            // Until a UserFile is stored, the path falls back to 用户文件/{DocumentID}.pdf; for
            // example, DocumentID A1 gives WorkDir/用户文件/A1.pdf.
            if (string.IsNullOrEmpty(node.Documents.UserFile))
                return Path.Combine(SlnService.CurrentSln.WorkDir, Path.Combine("用户文件", "{0}.pdf".FormatWith(node.DocumentID)));
            return Path.Combine(SlnService.CurrentSln.WorkDir, node.Documents.UserFile);
        }

        /// <summary>
        /// Has no fallback name: it resolves the stored UserSourceFile, so CommitAndMountUserFile
        /// must set that first. The 原始 folder is created so a copy into it can succeed.
        /// </summary>
        public static string UserSourceFilePath(this HTML节点 node)
        {
            GFileHelper.DirectoryCreate(Path.Combine(SlnService.CurrentSln.WorkDir, "用户文件", "原始"));
            return Path.Combine(SlnService.CurrentSln.WorkDir, node.Documents.UserSourceFile);
        }
        public static string UserSourceFileOriginalPath(this HTML节点 node)
        {
            // Reads the path the user originally picked, which CommitAndMountUserFile records;
            // returns an empty string when nothing is recorded.
            return DModel.Current.ReadValue("{0}.UserFileOriginalPath".FormatWith(node.DocumentID), "");
        }

        public static HTML节点 CommitAndMountUserFile(this HTML节点 node, string user_file, string user_source)
        {
            // Both relative paths are stored before the copies because UserFilePath and
            // UserSourceFilePath read them. For example, A1 with x.docx stores 用户文件/A1.docx.
            node.Documents.UserFile = Path.Combine("用户文件", "{0}{1}".FormatWith(node.DocumentID, Path.GetExtension(user_file)));
            node.Documents.UserSourceFile = Path.Combine("用户文件", "原始", "{0}{1}".FormatWith(node.DocumentID, Path.GetExtension(user_source)));
            GFileHelper.FileCopy(user_file, node.UserFilePath());
            GFileHelper.FileCopy(user_source, node.UserSourceFilePath());

            DModel.Current.WriteValue("{0}.UserFileOriginalPath".FormatWith(node.DocumentID), user_source);
            // The mark is the page value mark plus "UserFile:" plus the MD5 of the copy in
            // WorkDir, so editing a page value or swapping the file changes it.
            node.Documents.FileMark = HtmlModels.TryGetPageModel(node.TemplateFilePath()).CalcValueMark() + "UserFile:{0}".FormatWith(SecurityHelper.MD5FileHash(node.UserFilePath()));
            return node;
        }

        public static void ClearAndDeleteUserFileUserSourceFile(this HTML节点 node)
        {
            // Deletes only files that exist, removes the recorded original path, and resets
            // FileMark to the bare page mark.
            if (node.HasUserFile)
                GFileHelper.FileDelete(node.UserFilePath());
            if (node.HasUserSourceFile)
                GFileHelper.FileDelete(node.UserSourceFilePath());

            DModel.Current.RemoveValue("{0}.UserFileOriginalPath".FormatWith(node.DocumentID));

            node.Documents.FileMark = HtmlModels.TryGetPageModel(node.TemplateFilePath()).CalcValueMark();
        }

        public static bool HasUserAttachFileList(this HTML节点 node)
        {
            // Pages that are not an HtmlStandardPageModel report no list instead of throwing; the
            // mutating methods below throw for them.
            var page = HtmlModels.TryGetPageModel(node.TemplateFilePath()) as HtmlStandardPageModel;
            if (page == null)
                return false;
            // Returns true only when the key exists and the stored list has at least one entry.
            return DModel.Current.ContainsKey("{0}.UserAttachList".FormatWith(page.PageId))
                && DModel.Current.ReadListValue("{0}.UserAttachList".FormatWith(page.PageId), "[]").Count > 0;
        }

        public static List<Dictionary<string, string>> ReadAttachList(this HTML节点 node)
        {
            if (node.HasUserAttachFileList() == false)
                return new List<Dictionary<string, string>>();
            var page = HtmlModels.TryGetPageModel(node.TemplateFilePath()) as HtmlStandardPageModel;
            var list = DModel.Current.ReadListValue("{0}.UserAttachList".FormatWith(page.PageId), "[]");
            return list;
        }

        public static HTML节点 CommitAndAddToAttachList(this HTML节点 node, string user_file, string attachname, string enterprise_name)
        {
            var page = HtmlModels.TryGetPageModel(node.TemplateFilePath()) as HtmlStandardPageModel;
            if (page == null)
                throw new Exception("当前章节非HtmlStandardPageModel实现，不支持AttachList。");
            var list = DModel.Current.ReadListValue("{0}.UserAttachList".FormatWith(page.PageId), "[]");
            // Each copy gets a fresh GUID name with the original extension. filesrc is stored
            // relative to WorkDir/示范文本 (for example Attachments/{guid}.pdf), and the user's own
            // file name goes in filename.
            var filepath = "Attachments\\{0}{1}".FormatWith(GuidHelper.GetGuid(), Path.GetExtension(user_file));
            var fullpath = Path.Combine(SlnService.CurrentSln.WorkDir, "示范文本", filepath);
            list.Add(new Dictionary<string, string>() { { "filesrc", filepath }, { "name", attachname }, { "Enterprise_Name", enterprise_name }, { "filename", Path.GetFileName(user_file) } });
            // The copy and the list write must come first, because CalcValueMarkWithUserAttachList
            // rereads the list from DModel and hashes every copied file.
            GFileHelper.FileCopy(user_file, fullpath);
            DModel.Current.WriteListValue("{0}.UserAttachList".FormatWith(page.PageId), list);
            node.Documents.FileMark = node.CalcValueMarkWithUserAttachList();
            return node;
        }

        /// <summary>
        /// Records the practitioner's name and ID card instead of an enterprise name. FileMark here
        /// is the page mark plus the MD5 of the incoming user_file only, and it is computed before
        /// the copy.
        /// </summary>
        public static HTML节点 _CommitAndAddToAttachList(this HTML节点 node, string user_file, string attachname, string Practitioners_name, string Practitioners_idCard)
        {
            var page = HtmlModels.TryGetPageModel(node.TemplateFilePath()) as HtmlStandardPageModel;
            if (page == null)
                throw new Exception("当前章节非HtmlStandardPageModel实现，不支持AttachList。");
            var list = DModel.Current.ReadListValue("{0}.UserAttachList".FormatWith(page.PageId), "[]");
            var filepath = "Attachments\\{0}{1}".FormatWith(GuidHelper.GetGuid(), Path.GetExtension(user_file));
            var fullpath = Path.Combine(SlnService.CurrentSln.WorkDir, "示范文本", filepath);
            list.Add(new Dictionary<string, string>() { { "filesrc", filepath }, { "name", attachname }, { "Practitioners_name", Practitioners_name }, { "filename", Path.GetFileName(user_file) }, { "Practitioners_idCard", Practitioners_idCard } });
            node.Documents.FileMark = HtmlModels.TryGetPageModel(node.TemplateFilePath()).CalcValueMark() + "Attach:{0}".FormatWith(SecurityHelper.MD5FileHash(user_file));
            GFileHelper.FileCopy(user_file, fullpath);
            DModel.Current.WriteListValue("{0}.UserAttachList".FormatWith(page.PageId), list);
            return node;
        }

        public static void ClearAttachList(this HTML节点 node)
        {
            var page = HtmlModels.TryGetPageModel(node.TemplateFilePath()) as HtmlStandardPageModel;
            if (page == null)
                throw new Exception("当前章节非HtmlStandardPageModel实现，不支持AttachList。");
            var list = DModel.Current.ReadListValue("{0}.UserAttachList".FormatWith(page.PageId), "[]");
            // Deletes each entry's copied file, skipping entries whose filesrc is empty. It then
            // removes the list key and resets FileMark to the bare page mark.
            foreach (var p in list)
            {
                var filesrc = p["filesrc"];
                if (string.IsNullOrEmpty(filesrc) == false)
                {
                    var fullpath = Path.Combine(SlnService.CurrentSln.WorkDir, "示范文本", filesrc);
                    GFileHelper.FileDelete(fullpath);
                }
            }
            DModel.Current.RemoveValue("{0}.UserAttachList".FormatWith(page.PageId));

            node.Documents.FileMark = HtmlModels.TryGetPageModel(node.TemplateFilePath()).CalcValueMark();
        }

        public static string CalcValueMarkWithUserAttachList(this HTML节点 node)
        {
            var page = HtmlModels.TryGetPageModel(node.TemplateFilePath()) as HtmlStandardPageModel;
            if (page == null)
                throw new Exception("当前章节非HtmlStandardPageModel实现，不支持AttachList。");
            var list = DModel.Current.ReadListValue("{0}.UserAttachList".FormatWith(page.PageId), "[]");
            // An empty list gives just the page mark. Otherwise one "Attach:{md5}" is appended per
            // entry in list order, so two files give pageMark+"Attach:h1Attach:h2".
            if (list.Count <= 0)
                return HtmlModels.TryGetPageModel(node.TemplateFilePath()).CalcValueMark();
            return HtmlModels.TryGetPageModel(node.TemplateFilePath()).CalcValueMark() + string.Join("", list.Select(p => "Attach:{0}".FormatWith(SecurityHelper.MD5FileHash(Path.Combine(SlnService.CurrentSln.WorkDir, "示范文本", p["filesrc"])))));
        }
    }
}
