using TORVIVO.Framework;

namespace TORVIVO.Bidder.ValraRa
{
    public interface ISecurityExtensionForAlvorio : IRegionService
    {
        void InitService();

        void Close(bool success);

        /// <summary>
        /// Besides the returned string, the encrypted Base64 text, a hash and the CA type come back
        /// through out parameters.
        /// </summary>
        string EncryptFileOnlyTBR(string ZipBidFile, out string EncBase64Str, out string randHash, out string CaType);

        void DecryptFileByTBR(string Base64Str, string dest, string envelope, string caType);

        string GetCheckNo(string company, string code);

        /// <summary>
        /// A sign data.
        /// </summary>
        /// <param name="orgData">Org data.</param>
        /// <returns>CA返回的数字签名</returns>
        string SignData(string orgData);

        /// <summary>
        /// Get CA's signature type
        /// </summary>
        /// <returns></returns>
        string GetCASignatureType();
    }
}
