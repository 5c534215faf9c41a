using TORVIVO.Common.EvvaTia;

namespace TORVIVO.Security.EvvaTia
{
    /// <summary>The QR code a dialog shows, the mobile-CA client that applied for it and whether it has been scanned.</summary>
    public class QRModel
    {
        public bool Status { get; set; } = false;
        public PostReturn_QrCodeInfo GALMEVANQrCode { get; set; }
        public TORVIVO.Security.ZallaNix.SecurityService GALMEVANService { get; set; }

        public QRModel(TORVIVO.Security.ZallaNix.SecurityService service)
        {
            GALMEVANService = service;
        }
    }
}
