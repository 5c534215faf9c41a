/*
 * Models an output document and manages its compiled output file. Its state (OutFile, IsCompiled,
 * IsSignature and FileMark) lives in DModel.Current.OutDocuments under DocumentID, and the
 * properties read or write through that entry. CommitAndMountOutFile copies a produced file into
 * 输出文件 and marks it compiled and unsigned. ClearAndDeleteOutFile reverses this, and SumErrorCount
 * turns the state into an error count.
 */
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using System;
using System.IO;
using System.Xml.Serialization;


namespace TORVIVO.ComnBidderV5
{
    public class G7Document : BaseSumErrorModel
    {
        private string _DocumentID;
        private bool _IsNeedSignature;
        private bool _IsUnableSignature;

        [XmlAttribute]
        public string DocumentID
        {
            get { return _DocumentID; }
            set
            {
                if (string.Equals(_DocumentID, value, StringComparison.Ordinal))
                    return;
                // IsCompiled, IsSignature and HasOutFile all derive from the entry keyed by this
                // id, so they are announced together with it.
                _DocumentID = value;
                this.RaisePropertyChanged("Documents");
                this.RaisePropertyChanged("IsCompiled");
                this.RaisePropertyChanged("IsSignature");
                this.RaisePropertyChanged("HasOutFile");
                this.RaisePropertyChanged("DocumentID");
            }
        }
        [XmlAttribute]
        public bool IsNeedSignature
        {
            get { return _IsNeedSignature; }
            set
            {
                if (_IsNeedSignature == value)
                    return;
                _IsNeedSignature = value;
                this.RaisePropertyChanged("IsNeedSignature");
            }
        }
        [XmlAttribute]
        public bool IsUnableSignature
        {
            get { return _IsUnableSignature; }
            set
            {
                if (_IsUnableSignature == value)
                    return;
                _IsUnableSignature = value;
                this.RaisePropertyChanged("IsUnableSignature");
            }
        }
        [XmlIgnore]
        public bool IsCompiled
        {
            get
            {
                return Documents.IsCompiled;
            }
        }
        [XmlIgnore]
        public bool IsSignature
        {
            get
            {
                return Documents.IsSignature;
            }
            set
            {
                // Compares with the stored value first; the new value is written to the shared
                // OutDocument, not kept locally.
                if (IsSignature == value)
                    return;
                Documents.IsSignature = value;
                this.RaisePropertyChanged("IsSignature");
            }
        }

        public bool HasOutFile
        {
            get
            {
                // The empty check comes first; otherwise OutFilePath's {DocumentID}.pdf fallback
                // would let a stray file of that name count. OutFilePath also creates the 输出文件
                // folder.
                return (string.IsNullOrEmpty(Documents.OutFile) == false) && File.Exists(G7DocumentExtensions.OutFilePath(this));
            }
        }

        /// <summary>
        /// 文档
        /// </summary>
        public OutDocument Documents
        {
            get
            {
                // Uses G7Document's own static locker, which is separate from G7节点.locker.
                lock (locker)
                {
                    var dic = DModel.Current.OutDocuments;
                    if (!dic.ContainsKey(DocumentID))
                        dic.Add(DocumentID, new OutDocument());
                    return dic[DocumentID];
                }
            }
        }


        public override int SumErrorCount()
        {
            int errors = 0;
            // Reports at most one error. An uncompiled document counts 1 whatever its signature
            // state, and a compiled one counts 1 only if it needs a signature and lacks it;
            // uncompiled and needing a signature still gives 1, not 2.
            if (IsCompiled == false)
            {
                errors++;
            }
            else if (IsNeedSignature && IsSignature == false)
            {
                errors++;
            }
            ErrorCount = errors;
            return errors;
        }

        public static object locker = new object();
    }

    public static class G7DocumentExtensions
    {
        /// <summary>
        ///提供文档的输出文件路径
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static string OutFilePath(this G7Document doc)
        {
            GFileHelper.DirectoryCreate(Path.Combine(SlnService.CurrentSln.WorkDir, "输出文件"));
            // Falls back to 输出文件/{DocumentID}.pdf until OutFile is set.
            if (string.IsNullOrEmpty(doc.Documents.OutFile))
                return Path.Combine(SlnService.CurrentSln.WorkDir, Path.Combine("输出文件", "{0}.pdf".FormatWith(doc.DocumentID)));
            return Path.Combine(SlnService.CurrentSln.WorkDir, doc.Documents.OutFile);
        }

        public static G7Document CommitAndMountOutFile(this G7Document node, string user_file, string filemark)
        {
            // OutFile is set before the copy because OutFilePath reads it. A newly mounted output
            // is compiled and unsigned, so an earlier signature stops counting. FileMark is taken
            // from the caller.
            node.Documents.OutFile = Path.Combine("输出文件", "{0}{1}".FormatWith(node.DocumentID, Path.GetExtension(user_file)));
            GFileHelper.FileCopy(user_file, OutFilePath(node));
            node.Documents.IsCompiled = true;
            node.Documents.IsSignature = false;
            node.Documents.FileMark = filemark;
            return node;
        }

        public static void ClearAndDeleteOutFile(this G7Document node)
        {
            // Deletes only an existing file, and gives FileMark a fresh GUID so it differs from
            // the removed output's mark.
            if (node.HasOutFile)
                GFileHelper.FileDelete(G7DocumentExtensions.OutFilePath(node));

            node.Documents.IsCompiled = false;
            node.Documents.IsSignature = false;
            node.Documents.FileMark = GuidHelper.GetGuid();
        }
    }
}
