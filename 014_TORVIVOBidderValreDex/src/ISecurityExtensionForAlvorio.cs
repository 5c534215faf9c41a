/*
 * Declares a region service contract for encrypting, decrypting and validating bid files, signing
 * data, and reading check numbers and organization codes.
 */
using TORVIVO.Framework;

namespace TORVIVO.Bidder.ValreDex
{
    public interface ISecurityExtensionForAlvorio : IRegionService
    {
        /// <summary>
        /// Returns a string and also hands back the Base64 ciphertext and a random hash through out
        /// parameters.
        /// </summary>
        string EncryptFile(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);
        void DecryptAndValidateFile(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);
        string GetCheckNo(string company, string code);
        string GetOrganizationCode();
        string SignData(string orgData);
    }
}
