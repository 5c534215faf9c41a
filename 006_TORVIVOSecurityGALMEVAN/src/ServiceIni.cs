namespace TORVIVO.Security.GALMEVAN
{
    /// <summary>The service settings of the 中招协 mobile-CA client (the members of 056's ServiceIni; a class here, as PostParam holds it by reference).</summary>
    public class ServiceIni
    {
        //交易系统代码
        public string tradingSystemCode;
        //服务地址
        public string serviceUrl;
        //客户端ID
        public string clientId;
        //客户端Secret
        public string clientSecret;
        //签名私钥
        public string signatureSecret;
        //回调请求URL
        public string callbackRequestUrl;
        //服务端版本
        public string version;
    }
}
