/*
 * A document segment that can take a user-supplied file and attachments. Counting its errors also
 * rebuilds the content mark in Documents.FileMark, which the tree helpers compare with the
 * composed output to detect changes. The mark joins the page model's value mark with MD5 hashes of
 * the imported user file and of each attachment source found on disk.
 */
using TORVIVO.Framework;
using System;

namespace TORVIVO.ComnBidderV5
{
    public class HTML节点 : G7节点
    {
        public HTML节点()
        {

        }
        #region 属性
        private bool _Import = false;
        [System.Xml.Serialization.XmlAttribute]
        public bool Import
        {
            get { return _Import; }
            set
            {
                if (_Import == value)
                    return;
                _Import = value;
                RaisePropertyChanged("Import");
            }
        }

        private bool _MustImport = false;
        [System.Xml.Serialization.XmlAttribute]
        public bool MustImport
        {
            get { return _MustImport; }
            set
            {
                if (_MustImport == value)
                    return;
                _MustImport = value;
                RaisePropertyChanged("MustImport");
            }
        }

        /// <summary>
        /// Semicolon-separated file patterns; the default admits Word and PDF files.
        /// </summary>
        private string _Extensions = "*.doc;*.docx;*.pdf;";
        [System.Xml.Serialization.XmlAttribute]
        public string Extensions
        {
            get { return _Extensions; }
            set
            {
                if (string.Equals(_Extensions, value, StringComparison.Ordinal))
                    return;
                _Extensions = value;
                RaisePropertyChanged("Extensions");
            }
        }

        private string _PageModelType = "0";
        [System.Xml.Serialization.XmlAttribute]
        public string PageModelType
        {
            get { return _PageModelType; }
            set
            {
                if (string.Equals(_PageModelType, value, StringComparison.Ordinal))
                    return;
                _PageModelType = value;
                RaisePropertyChanged("PageModelType");
            }
        }

        public bool HasUserFile
        {
            // The && skips the disk check when no file name is recorded. A recorded name whose
            // file is gone still counts as no user file.
            get { return !string.IsNullOrEmpty(Documents.UserFile) && System.IO.File.Exists(this.UserFilePath()); }
        }

        public bool HasUserSourceFile
        {
            get { return !string.IsNullOrEmpty(Documents.UserSourceFile) && System.IO.File.Exists(this.UserSourceFilePath()); }
        }

        #endregion

        public override int SumErrorCount()
        {
            var PageModelPath = this.TemplateFilePath();
            var mm = HtmlModels.TryGetPageModel(this.TemplateFilePath());
            // Starts from the page model's own count and adds one when an import is required but
            // no user file exists.
            ErrorCount = mm.SumErrorCount();
            if (MustImport && !HasUserFile) ErrorCount += 1;
            var mark = mm.CalcValueMark();
            
            // The user file's hash enters the mark only while Import is on, so edits to that file
            // change the mark only then.
            if (Import && HasUserFile)
            {
                mark += $"UserFile:{SecurityHelper.MD5FileHash(this.UserFilePath())}";
            }
            //增加附件片段的md5
            foreach (var attach in this.ReadAttachList())
            {
                // An attachment adds nothing to the mark when it has no filesrc, or when its file
                // under the work folder's 示范文本 directory is missing.
                var filesrc = attach.TryGetValue("filesrc", "");
                if (string.IsNullOrEmpty(filesrc))
                    continue;
                var srcFilePath = System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir,"示范文本", filesrc);
                if (!System.IO.File.Exists(srcFilePath))
                {
                    continue;
                }
                mark += $"Attach:{SecurityHelper.MD5FileHash(srcFilePath)}";
            }
            // Overwrites the stored mark each time the count is taken.
            Documents.FileMark = mark;


            return ErrorCount;
        }
    }
}
