/*
 * A custom node whose error count comes from a page model created for it on demand. Helpers mount,
 * locate and clear a single user file under WorkDir/用户文件, with no source file.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using System;
using System.IO;
using System.Xml.Serialization;

namespace TORVIVO.ComnBidderV5
{
    public class 自定义节点 : G7节点
    {
        /// <summary>
        /// Defaults to false, unlike PDF节点's MustImport.
        /// </summary>
        private bool _MustImport = false;
        /// <summary>
        /// Cached page model, built on the first SumErrorCount call and reused afterwards.
        /// </summary>
        BaseFileSegmentPage pagemodel = null;
        [XmlAttribute]
        public bool MustImport
        {
            get => _MustImport;
            set
            {
                if (_MustImport == value)
                    return;
                _MustImport = value;
                this.RaisePropertyChanged("MustImport");
            }
        }
        public bool HasUserFile
        {
            get
            {
                // Checks UserFile first, since UserFilePath falls back to {DocumentID}.pdf.
                return (string.IsNullOrEmpty(Documents.UserFile) == false) && File.Exists(UserNodeExtensions.UserFilePath(this));
            }
        }
        public override int SumErrorCount()
        {
            if (pagemodel == null)
                pagemodel = Activator.CreateInstance(FileSegmentPageHelper.FindFileSegmentPage(this), this) as BaseFileSegmentPage;
            int errors = pagemodel.SumErrorCount();
            ErrorCount = errors;
            return errors;
        }


    }
    public static class UserNodeExtensions
    {
        /// <summary>
        ///提供节点的 用户填写并转换之后的文件路径
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static string UserFilePath(this 自定义节点 node)
        {
            GFileHelper.DirectoryCreate(Path.Combine(SlnService.CurrentSln.WorkDir, "用户文件"));
            if (string.IsNullOrEmpty(node.Documents.UserFile))
                return Path.Combine(SlnService.CurrentSln.WorkDir, Path.Combine("用户文件", "{0}.pdf".FormatWith(node.DocumentID)));
            return Path.Combine(SlnService.CurrentSln.WorkDir, node.Documents.UserFile);
        }

        public static 自定义节点 CommitAndMountUserFile(this 自定义节点 node, string user_file)
        {
            // Sets UserFile before copying because UserFilePath reads it; FileMark is the MD5 of
            // the copy.
            node.Documents.UserFile = Path.Combine("用户文件", "{0}{1}".FormatWith(node.DocumentID, Path.GetExtension(user_file)));
            GFileHelper.FileCopy(user_file, node.UserFilePath());
            node.Documents.FileMark = SecurityHelper.MD5FileHash(node.UserFilePath());
            return node;
        }

        public static void ClearAndDeleteUserFileUserSourceFile(this 自定义节点 node)
        {
            if (node.HasUserFile)
                GFileHelper.FileDelete(node.UserFilePath());
            // Deletes the user file if it is present and replaces FileMark with a fresh GUID.
            node.Documents.FileMark = GuidHelper.GetGuid();
        }
    }
}
