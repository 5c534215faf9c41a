namespace TORVIVO.Security.AlroRex.GALMEVAN.JsonModel
{
    // The reply models of the /api/zsqz service are 006's (TORVIVO.Security.GALMEVAN, JsonResult.cs); this one only 051 reads.

    public class PostReturn_VerifySignatureInfo
    {
        public int code { get; set; }
        public bool success { get; set; }
        public string msg { get; set; }
        public string errorCode { get; set; }
        public VerifySignatureInfo_data data { get; set; }
    }

    public class VerifySignatureInfo_data
    {
        public bool verifySignatureResult { get; set; }
    }
}
