/*
 * A bill node built on PDF节点 that requires both the user file and its source file. It has helpers
 * to find its tree node and to mount or clear just the user file.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using System.IO;

namespace TORVIVO.ComnBidderV5
{
    public class 清单节点 : PDF节点
    {  
        /// <summary>The tree node (编制清单 or 编制文件) whose section this is; its content id keys the section's log entries.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public DocumentNode FNode => System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Concat(StructureModel<GModel>.Current.编制清单, StructureModel<GModel>.Current.编制文件), p => p.FileSegment == this);
        public override int SumErrorCount()
        {
            // Up to two errors: with MustImport set and neither file present, the count is 2.
            int errors = 0;
            if (MustImport && !HasUserFile)
                errors++;
            if (MustImport && !HasUserSourceFile)
                errors++;
            ErrorCount = errors;
            return errors;
        }
    }
    public static class BQNodeExtensions
    {
        /// <summary>The id a tree node's log entries are kept under: its catalog.</summary>
        public static string ToContentID(this DocumentNode node) => node?.Catalog ?? "";
        public static 清单节点 CommitAndMountUserFile(this 清单节点 node, string user_file)
        {
            // Mounts only the user file, leaving UserSourceFile untouched; FileMark is the MD5 of
            // the copied file.
            node.Documents.UserFile = Path.Combine("用户文件", "{0}{1}".FormatWith(node.DocumentID, Path.GetExtension(user_file)));

            GFileHelper.FileCopy(user_file, node.UserFilePath());

            node.Documents.FileMark = SecurityHelper.MD5FileHash(node.UserFilePath());
            return node;
        }
        public static void ClearAndDeleteUserFile(this 清单节点 node)
        {
            // Deletes only the user file, then gives FileMark a fresh GUID.
            if (node.HasUserFile)
                GFileHelper.FileDelete(node.UserFilePath());
            node.Documents.FileMark = GuidHelper.GetGuid();
        }
    }
}
