/*
 * Declares the region service for encrypting a zipped bid file, decrypting and validating one
 * against its envelope and random hash, and getting a check number.
 */
using TORVIVO.Framework;

namespace TORVIVO.Bidder.NorraRen
{
    public interface ISecurityExtensionForEpoint : IRegionService
    {
        //加密文件，即VOther节点值
        string EncryptFile(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);

        //解密文件，即RndAKeyInfo节点中的值
        void DecryptAndValidateFile(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);
        //扩展，获取CheckNo
        string GetCheckNo(string company, string code);
    }
}
