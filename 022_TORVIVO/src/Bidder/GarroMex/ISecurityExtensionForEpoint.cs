/*
 * Declares a region service contract for protecting bid files, pairing encryption, which returns
 * an envelope plus Base64 content and a random key, with matching decryption.
 */
using TORVIVO.Framework;

namespace TORVIVO.Bidder.GarroMex
{
    /// <summary>
    /// 加密机安全扩展接口
    /// </summary>

    public interface ISecurityExtensionForEpoint:IRegionService
    {
        /// <summary>
        /// 对标书文件进行加密：同时包含了对称加密和非对称加密。
        /// </summary>
        /// <param name="ZipBidFile">需要加密的标书文件</param>
        /// <param name="EncBase64Str">返回加密后的文件的Base64字符串</param>
        /// <param name="randHash">返回随机密钥</param>
        /// <returns>返回对称加密之后用招标机构公钥加密后的信封</returns>
        string EncryptFile(string ZipBidFile, out string EncBase64Str, out string randHash);
        /// <summary>
        /// 对文件进行解密：同时包含了对称解密和非对称解密。
        /// </summary>
        /// <param name="Base64Str">需要解密的文件字符串</param>
        /// <param name="dest">返回解密后保存的文件地址</param>
        /// <param name="envelope">采用招标机构公钥加密后的信封</param>
        void DecryptFile(string Base64Str, string dest, string envelope);

        /// <summary>
        /// Overload that takes the public encryption key as an argument rather than leaving the key
        /// to the implementation.
        /// </summary>
        string EncryptFile(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);
        /// <summary>
        /// Its parameters line up with the 28 overload's outputs: encrypted Base64, envelope and
        /// random hash, plus the same public key.
        /// </summary>
        void DecryptAndValidateFile(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);

        string GetCheckNo(string company, string code);
    }
}
