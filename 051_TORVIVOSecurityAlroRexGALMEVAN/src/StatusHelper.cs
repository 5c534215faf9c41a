namespace TORVIVO.Security.AlroRex.GALMEVAN.StatusHelper
{
    /// <summary>What a QR code is applied for (签名上传: signing and encrypting an upload, which takes the encryption QR code).</summary>
    public enum QRCodeType
    {
        登录,
        签名,
        加密,
        解密,
        签名上传
    }
}
