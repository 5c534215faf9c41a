/*
 * Handles viewer callbacks. init hides the delete container through GEpQzDocShowAPI.evalScript and
 * sets IsInit. Both a finished signature and a deleted signature raise SignatureChanged with the
 * file path, so subscribers cannot tell the two apart.
 */
namespace TORVIVO.Signature.RennoTo
{
    public class QzEvent : IQzEvent
    {
        private GEpQzDocShowAPI _qzApi;

        public event SignatureChangedEventHandler SignatureChanged;

        public bool IsInit { get; private set; } = false;

        public QzEvent(GEpQzDocShowAPI qzApi)
        {
            this._qzApi = qzApi;
        }

        public void init()
        {
            _qzApi.evalScript("epTools.setDeleteContainerHide('1');");
            this.IsInit = true;
        }

        public void afterSignPDF(string filepath)
        {
            // When nothing is subscribed, the callback does nothing.
            if (this.SignatureChanged != null) this.SignatureChanged(filepath);
        }
        public void afterDelSignature(string filepath)
        {
            if (this.SignatureChanged != null) this.SignatureChanged(filepath);
        }
    }
}
