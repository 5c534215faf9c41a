/*
 * Declares a region service that encrypts a zipped bid file with a public key, reverses and
 * validates that encryption, and yields a check number.
 */
namespace TORVIVO.Bidder.ZenvaLor
{
    public interface ISecurityExtensionForEpoint : TORVIVO.Framework.IRegionService
    {

        string EncryptFile(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);
        void DecryptAndValidateFile(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);
        string GetCheckNo(string company, string code);
    }
}
