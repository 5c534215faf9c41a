/*
 * Declares a region service contract for signing data and files, encrypting bid files to Base64
 * and decrypting them to a destination path. The OnlyJS methods come in pairs with and without a
 * zb public key. InitService and Close are declared, but no call order is fixed here.
 */
using TORVIVO.Framework;

namespace TORVIVO.Bidder.RenvoRio
{
    public interface ISecurityExtensionForEpoint : IRegionService
    {
        string EncryptFile(string ZipBidFile, out string EncBase64Str, out string randHash);
        void DecryptFile(string Base64Str, string dest, string envelope);
        string GetCheckNo(string company, string code);
        string SignData(string orgData);
        string SignFile_OnlyJS(string file);
        /// <summary>
        /// Beyond the returned string, the call hands back the encrypted file as Base64 and a
        /// random hash through the out parameters.
        /// </summary>
        string EncryptFile_OnlyJS(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File,
                                  out string randHash);
        void DecryptAndValidateFile_OnlyJS(string EncBase64, string dest, string Envelope, string RandomHash,
                                           string zbPublicEncryptKey);
        string EncryptFile_OnlyJS_WithOutZBPK(string ZipBidFile, out string EncBase64File,
                                          out string randHash);
        void DecryptAndValidateFile_OnlyJS_WithOutZBPK(string EncBase64, string dest, string Envelope);
        void InitService();
        void Close(bool success);
    }
}
