/*
 * Declares a region service contract that encrypts a zipped bid file, decrypts and validates an
 * encrypted one, and returns a check number for a company and code.
 */
namespace TORVIVO.Bidder.RenroNor
{
    public interface ISecurityExtensionForEpoint : TORVIVO.Framework.IRegionService
    {
        string EncryptFile(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);


        void DecryptAndValidateFile(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);

        string GetCheckNo(string company, string code);
    }
}
