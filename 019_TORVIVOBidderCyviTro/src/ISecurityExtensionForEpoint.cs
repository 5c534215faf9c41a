using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Security.Cryptography;
using System.Windows;
using TORVIVO.CompanyPkg;
using Microsoft.Win32;
namespace TORVIVO.Bidder.CyviTro
{
    /// <summary>
    /// Region service contract for encrypting and decrypting bid files.
    /// </summary>
    public interface ISecurityExtensionForEpoint : IRegionService
    {
        /// <summary>
        /// This overload takes no public key; the one below takes zbEncryptPublicKey. Both return a
        /// string and also hand back the Base64 content and randHash through out parameters.
        /// </summary>
        String EncryptFile(String ZipBidFile, out string EncBase64Str, out string randHash);
        /// <summary>
        /// Unlike DecryptAndValidateFile, this takes no RandomHash or public key.
        /// </summary>
        void DecryptFile(String Base64Str, String dest, String envelope);

        /// <summary>
        /// EpointBM用到
        /// </summary>
        /// <param name="ZipBidFile"></param>
        /// <param name="zbEncryptPublicKey"></param>
        /// <param name="EncBase64File"></param>
        /// <param name="randHash"></param>
        /// <returns></returns>
        String EncryptFile(String ZipBidFile, String zbEncryptPublicKey, out string EncBase64File, out string randHash);

        /// <summary>
        /// EpointBM用到
        /// </summary>
        /// <param name="EncBase64"></param>
        /// <param name="dest"></param>
        /// <param name="Envelope"></param>
        /// <param name="RandomHash"></param>
        /// <param name="zbPublicEncryptKey"></param>
        void DecryptAndValidateFile(String EncBase64, String dest, String Envelope, String RandomHash, String zbPublicEncryptKey);
        string GetCheckNo(string company, string code);
    }
}
