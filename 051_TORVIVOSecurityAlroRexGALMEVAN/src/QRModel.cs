using TORVIVO.Security.GALMEVAN;

namespace TORVIVO.Security.AlroRex.GALMEVAN
{
    /// <summary>The QR code a dialog shows and whether it has been scanned (053's QRModel without a service: 051's client is static).</summary>
    public class QRModel
    {
        public bool Status { get; set; } = false;
        public PostReturn_QrCodeInfo QrCode { get; set; }
    }
}
