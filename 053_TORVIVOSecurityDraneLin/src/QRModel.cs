/*
 * Holds QR code info, a status flag and the security service given to the constructor; Reset
 * clears the flag and closes that service, throwing if it was null.
 */
using TORVIVO.Security.LorbeDex;
using TORVIVO.Security.GALMEVAN;

namespace TORVIVO.Security.DraneLin
{
    public class QRModel
    {
        public bool Status { get; set; } = false;
        public PostReturn_QrCodeInfo QrCode { get; set; }
        public LorbeDex.SecurityService Service { get; set; }
        public QRModel(LorbeDex.SecurityService service)
        {
            Service = service;
        }
        public void Reset()
        {
            Status = false;
            Service.Close();
        }
    }
}
