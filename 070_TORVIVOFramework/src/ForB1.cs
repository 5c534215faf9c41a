namespace TORVIVO.Framework
{
    // Members the bidder region parts 008-014 call that the framework areas do not have (helper b1).

    public abstract partial class PageModelBase
    {
        private int _errorCount;

        /// <summary>The page's validation errors as SumErrorCount last counted them (013/014 PM_章节文件_WebFile set it).</summary>
        public int ErrorCount
        {
            get { return _errorCount; }
            set { if (_errorCount == value) return; _errorCount = value; RaisePropertyChanged("ErrorCount"); }
        }
    }
}
