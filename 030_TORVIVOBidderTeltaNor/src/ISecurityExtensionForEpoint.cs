/*
 * Declares a region service contract for encrypting a bid file with a public key, decrypting and
 * validating it, and getting a check number.
 */
namespace TORVIVO.Bidder.TeltaNor
{
	public interface ISecurityExtensionForEpoint : TORVIVO.Framework.IRegionService
	{
		string EncryptFile(string ZipBidFile, string zbEncryptPublicKey, out string EncBase64File, out string randHash);

		void DecryptAndValidateFile(string EncBase64, string dest, string Envelope, string RandomHash, string zbPublicEncryptKey);

		string GetCheckNo(string company, string code);
	}
}
