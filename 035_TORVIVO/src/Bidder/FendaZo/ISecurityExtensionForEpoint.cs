/*
 * Declares a region service contract whose method names pair encrypting a bid file with decrypting
 * and validating it, plus data and file signing and a number lookup from a company and code. Each
 * encrypt method returns a string and also hands back two strings through out parameters.
 */
using TORVIVO.Framework;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace TORVIVO.Bidder.FendaZo
{
    // 这个是服务的接口
    public interface ISecurityExtensionForEpoint : IRegionService
    {
        // 对文件进行加密
        string EncryptFile(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);
        // 文件解密并校验
        void DecryptAndValidateFile(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);

        // 获取编号
        string GetCheckNo(string company, string code);

        // 签名
        string SignData(string orgData);

        /// <summary>
        /// The _OnlyJS members repeat the signatures above. The two WithOutZBPK members drop the
        /// public-key parameter, so that decrypt takes only the encoded file, destination and
        /// envelope.
        /// </summary>
        string SignFile_OnlyJS(string file);
        string EncryptFile_OnlyJS(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);
        void DecryptAndValidateFile_OnlyJS(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);
        string EncryptFile_OnlyJS_WithOutZBPK(string ZipBidFile, out string EncBase64File, out string randHash);
        void DecryptAndValidateFile_OnlyJS_WithOutZBPK(string EncBase64, string dest, string Envelope);



        void InitService();
        void Close(bool success);
    }
}
