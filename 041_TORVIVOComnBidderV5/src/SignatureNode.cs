/*
 * A navigation entry whose errors come from its composed output file and are counted only while
 * the entry is visible. With no file, or when hidden, it reports zero.
 */
using System;
using System.Xml.Serialization;

namespace TORVIVO.ComnBidderV5
{
    public class SignatureNode : G8NavMenu
    {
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
            if (this.OutFile != null)
            {
                // Hidden entries add no errors to any total built from this count.
                if (this.IsVisible)
                {
                    sum = this.OutFile.SumErrorCount();
                }
            }
            return sum;
        }
    }
}
