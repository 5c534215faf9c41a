/*
 * Declares a region service contract for turning a zip bid file into Base64 encrypted text with a
 * hash, decrypting that text back into a zip, and producing check numbers.
 */
using TORVIVO.Framework;


namespace TORVIVO.Bidder.GalnoVan
{
    public interface ISecurityExtensionForEpoint:IRegionService
    {
#region CallEPointSECAPI.EncryptFile
        /// <summary>
        /// Returns a string, while the Base64 text and hash come back through out parameters.
        /// </summary>
        string EncryptFile(string ZipBidFile, out string EncBase64Str, out string randHash);
#endregion
        

#region DecryptFile
        /// <param name="Base64Str">原始Base64编码字符串</param>
        /// <param name="dest">解密后存储的Zip工程压缩包</param>
        /// <param name="envelope">经过CA加解密的文件</param>
        void DecryptFile(string Base64Str, string dest, string envelope);
#endregion

        string GetCheckNo(string company, string code);
    }
}
