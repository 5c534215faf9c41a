/*
 * Defines a node whose content is a user-imported file plus its original source file, with
 * settings for import, editing, mandatory import and allowed extensions. Both files are copied
 * under WorkDir/用户文件 and renamed to the DocumentID. Their relative paths and a FileMark (the MD5
 * of the user file) are kept on the node's Documents entry. SumErrorCount reports one error when
 * an import is required but no user file exists.
 */
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using System;
using System.IO;
using System.Xml.Serialization;

namespace TORVIVO.ComnBidderV5
{
    public class PDF节点 : G7节点
    {
        /// <summary>
        /// Import, Edit and MustImport default to true, so a new node requires an import unless
        /// configured otherwise.
        /// </summary>
        private bool _Import = true;
        private bool _Edit = true;
        private bool _MustImport = true;
        /// <summary>
        /// A semicolon-separated pattern list; the default covers Word, PDF and common image
        /// formats.
        /// </summary>
        private string _Extensions = "*.doc;*.docx;*.pdf;*.jpg;*.png;*.bmp;*.jpeg;";

        /// <summary>
        /// 提供导入
        /// </summary>
        [XmlAttribute]
        public bool Import
        {
            get => _Import;
            set
            {
                if(_Import==value) return;
                _Import = value;
                RaisePropertyChanged("Import");
            }
        }
        /// <summary>
        /// 提供编辑
        /// </summary>
        [XmlAttribute]
        public bool Edit
        {
            get => _Edit;
            set
            {
                if (_Edit == value) return;
                _Edit = value;
                RaisePropertyChanged("Edit");
            }
        }

        /// <summary>
        /// 必须导入文件
        /// </summary>
        [XmlAttribute]
        public bool MustImport
        {
            get => _MustImport;
            set
            {
                if (_MustImport == value) return;
                _MustImport = value;
                RaisePropertyChanged("MustImport");
            }
        }
        /// <summary>
        /// 允许导入扩展列表使用;分割
        /// </summary>
        [XmlAttribute]
        public string Extensions
        {
            get => _Extensions;
            set
            {
                if (string.Equals(_Extensions, value, StringComparison.Ordinal)) return;
                _Extensions = value;
                RaisePropertyChanged("Extensions");
            }
        }
        public bool HasUserFile
        {
            get
            {
                // The empty check matters: UserFilePath falls back to {DocumentID}.pdf, so without
                // it a leftover file with that name would count as imported.
                return (string.IsNullOrEmpty(Documents.UserFile) == false) && File.Exists(this.UserFilePath());
            }
        }
        public bool HasUserSourceFile
        {
            get
            {
                // Short-circuits before UserSourceFilePath, which has no fallback name.
                return (string.IsNullOrEmpty(Documents.UserSourceFile) == false) && File.Exists(this.UserSourceFilePath());
            }
        }



        public override int SumErrorCount()
        {
            int errors = 0;
            // Gives 0 or 1; a node with MustImport false never reports an error here.
            if (MustImport && !HasUserFile)
                errors++;
            ErrorCount = errors;
            return errors;
        }
    }
    public static class PdfNodeExtensions
    {
        /// <summary>
        ///提供节点的 用户填写并转换之后的文件路径
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static string UserFilePath(this PDF节点 node)
        {
            GFileHelper.DirectoryCreate(Path.Combine(SlnService.CurrentSln.WorkDir, "用户文件"));
            // Falls back to 用户文件/{DocumentID}.pdf until a path is stored.
            if (string.IsNullOrEmpty(node.Documents.UserFile))
                return Path.Combine(SlnService.CurrentSln.WorkDir, Path.Combine("用户文件", "{0}.pdf".FormatWith(node.DocumentID)));
            return Path.Combine(SlnService.CurrentSln.WorkDir, node.Documents.UserFile);
        }

        public static string UserSourceFilePath(this PDF节点 node)
        {
            GFileHelper.DirectoryCreate(Path.Combine(SlnService.CurrentSln.WorkDir, "用户文件", "原始"));
            return Path.Combine(SlnService.CurrentSln.WorkDir, node.Documents.UserSourceFile);
        }

        public static PDF节点 CommitAndMountUserFile(this PDF节点 node, string user_file, string user_source)
        {
            // Paths are stored before copying because the path helpers read them.
            node.Documents.UserFile = Path.Combine("用户文件", "{0}{1}".FormatWith(node.DocumentID, Path.GetExtension(user_file)));
            node.Documents.UserSourceFile = Path.Combine("用户文件", "原始", "{0}{1}".FormatWith(node.DocumentID, Path.GetExtension(user_source)));
            GFileHelper.FileCopy(user_file, node.UserFilePath());
            GFileHelper.FileCopy(user_source, node.UserSourceFilePath());

            // Unlike the HTML node, the mark is only the MD5 of the copied user file; the source
            // file is not hashed.
            node.Documents.FileMark = SecurityHelper.MD5FileHash(node.UserFilePath());
            return node;
        }

        public static void ClearAndDeleteUserFileUserSourceFile(this PDF节点 node)
        {
            if (node.HasUserFile)
                GFileHelper.FileDelete(node.UserFilePath());
            if (node.HasUserSourceFile)
                GFileHelper.FileDelete(node.UserSourceFilePath());

            // A fresh GUID makes the mark differ from the deleted file's hash; the stored paths
            // are left unchanged.
            node.Documents.FileMark = GuidHelper.GetGuid();
        }
    }
}
