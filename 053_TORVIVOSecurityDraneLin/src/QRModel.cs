using TORVIVO.Security.LorbeDex;

namespace TORVIVO.Security.DraneLin
{
    public class QRModel
    {
        public bool Status { get; set; } = false;
        public PostReturn_QrCodeInfo QrCode { get; set; }
        public SecurityService Service { get; set; }
        public QRModel(SecurityService service)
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
