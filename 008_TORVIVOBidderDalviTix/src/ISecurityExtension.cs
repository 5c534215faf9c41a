/*
 * Declares, going by its signatures, how bid files are protected: two overloads encrypt a file and
 * return the encrypted file and a random hash through out parameters, two methods decrypt, one of
 * them also checking the hash, and one builds a check code.
 */
using TORVIVO.Framework;

namespace TORVIVO.Bidder.DalviTix
{
    /// <summary>
    /// Inherits IRegionService, so any implementation must also provide that interface's members.
    /// </summary>
    public interface ISecurityExtension : IRegionService
    {
        /// <summary>
        /// 使用公钥加密
        /// </summary>
        string EncryptFile(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);

        /// <summary>
        /// 加密
        /// </summary>
        string EncryptFile(string zipfile, out string encfile, out string randHash);

        /// <summary>
        /// 解密并校验
        /// </summary>
        void DecryptAndValidateFile(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);

        /// <summary>
        /// 解密
        /// </summary>
        void DecryptFile(string encfile, string dest, string envelope);

        /// <summary>
        /// 生成防伪码
        /// </summary>
        string GetCheckNo(string company, string code);
    }
}
