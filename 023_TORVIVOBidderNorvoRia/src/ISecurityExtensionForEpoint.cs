/*
 * Declares a region service contract for encrypting and decrypting bid files, signing data or
 * files, producing check numbers, and starting or closing the service.
 */
namespace TORVIVO.Bidder.NorvoRia
{
    using TORVIVO.Framework;

    public interface ISecurityExtensionForEpoint : IRegionService
    {
        string EncryptFile(string ZipBidFile, out string EncBase64Str, out string randHash);
        void DecryptFile(string Base64Str, string dest, string envelope);
        string EncryptFile(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);
        /// <summary>
        /// Its Base64 and random hash inputs have the same types as the values the keyed
        /// EncryptFile returns through its out parameters.
        /// </summary>
        void DecryptAndValidateFile(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);
        string GetCheckNo(string company, string code);
        string SignData(string orgData);
        string SignFile_OnlyJS(string file);
        /// <summary>
        /// The _OnlyJS members repeat the signatures of the keyed EncryptFile and of
        /// DecryptAndValidateFile exactly.
        /// </summary>
        string EncryptFile_OnlyJS(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);
        void DecryptAndValidateFile_OnlyJS(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);
        void InitService();
        void Close(bool success);
    }
}
