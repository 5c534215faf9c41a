namespace TORVIVO.Security.GALMEVAN
{
    public static class StatusHelper
    {
        /// <summary>What a QR code is applied for.</summary>
        public enum QRCodeType
        {
            登录,
            签名,
            加密,
            解密
        }
    }
}
