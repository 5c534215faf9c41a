/*
 * Region service contract for encrypting a bid file with a public key, where the Base64 output and
 * a hash come back as out values. It also covers decrypting and validating a file, and reading a
 * check number and an organization code.
 */
namespace TORVIVO.Bidder.VeltaBex
{
    public interface ISecurityExtensionForEpoint : TORVIVO.Framework.IRegionService
    {
        string EncryptFile(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);
        void DecryptAndValidateFile(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);
        string GetCheckNo(string company, string code);
        string GetOrganizationCode();
    }
}
