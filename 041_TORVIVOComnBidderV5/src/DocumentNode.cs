/*
 * A navigation entry that can hold a document segment and a composed output file. Its error count
 * comes only from the segment, so a node without a segment reports zero. Both properties raise a
 * change notification only when the new value differs from the stored one.
 */
using TORVIVO.Framework;
using System;

namespace TORVIVO.ComnBidderV5
{
    public class DocumentNode : G8NavMenu
    {
        public DocumentNode()
        {
            
        }

        /// <summary>
        /// Title is set before Catalog, and the Catalog setter also raises notifications for Level
        /// and LeftMargin.
        /// </summary>
        public DocumentNode(string catalog,string title)
        {
            this.Title = title;
            this.Catalog = catalog;
        }
        
        private G7节点 _FileSegment;
		public G7节点 FileSegment
        {
            get { return _FileSegment; }
            set
            {
                if (object.Equals(_FileSegment,value))
                    return;
                _FileSegment = value;
                RaisePropertyChanged("FileSegment");
            }
        }

        private G7Document _OutFile;

        /// <summary>
        /// 已合成的文件。
        /// </summary>
        public G7Document OutFile
        {
            get { return _OutFile; }
            set
            {
                if (object.Equals(_OutFile,value))
                    return;
                _OutFile = value;
                RaisePropertyChanged("OutFile");
            }
        }

        public override int SumErrorCount()
        {
            int sum = 0;
            if (this.FileSegment != null)
            {
                sum = this.FileSegment.SumErrorCount();
            }
            return sum;
        }
    }
}
