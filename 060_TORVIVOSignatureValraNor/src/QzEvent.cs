using TORVIVO.Framework;

namespace TORVIVO.Signature.ValraNor
{
    /// <summary>What the epTools page reports back through jsEvent.</summary>
    public interface IQzEvent
    {
        void init();
        void afterSignPDF(string filepath);
    }

    /// <summary>
    /// The signing window's side of the epTools page: hides the page's delete container once it is ready, and saves the
    /// working copy back to its source after each signature (continuous signing marks itself in AutoMark/IsAuto).
    /// </summary>
    public class QzEvent : IQzEvent
    {
        private readonly GEpQzDocShowAPI _qzApi;
        private readonly Browser _wb;

        /// <summary>The continuous-signing state the page reports ("auto end" when it has finished); cleared by 完成签章.</summary>
        public string AutoMark { get; set; }
        public bool IsAuto { get; set; }
        public SignBrowser SignBrowserFrm { get; set; }

        public QzEvent(GEpQzDocShowAPI qzApi, Browser wb)
        {
            this._qzApi = qzApi;
            this._wb = wb;
        }

        public void init()
        {
            _qzApi.setDeleteContainerHide(1);
        }

        public void afterSignPDF(string filepath)
        {
            // Batch signing (AddSignatureToFile) saves its own copy through jsAfterSignChanged.
            if (SignBrowserFrm == null || SignBrowserFrm.IsAddSignatureToFile) return;
            IsAuto = SignBrowserFrm.IsAutoSign;
            SignBrowserFrm.SaveFileEx(filepath);
        }
    }
}
