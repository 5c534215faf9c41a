namespace TORVIVO.Framework
{
    // Framework members the region bidder parts 031-039 call that no area provides yet.

    public abstract partial class HtmlPageModel
    {
        int _errorCount;

        /// <summary>The page's validation errors as its SumErrorCount last counted them (035's template pages store it).</summary>
        public int ErrorCount
        {
            get { return _errorCount; }
            set { if (_errorCount == value) return; _errorCount = value; RaisePropertyChanged("ErrorCount"); }
        }
    }
}
