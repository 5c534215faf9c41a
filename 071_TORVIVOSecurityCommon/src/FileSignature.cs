using System;
using System.Text;
using Org.BouncyCastle.Security;
using TORVIVO.Framework;

namespace TORVIVO.Security
{
    /// <summary>
    /// Checks a file's signature against the signer's certificate: a CA key or a mobile CA's QR signing service signs
    /// the file's MD5 (lower-case hex text) with the RSA key of its signing certificate (SHA-256); the signature is
    /// Base64, the certificate Base64 DER (with or without PEM lines).
    /// </summary>
    public static class FileSignature
    {
        public static bool Verify(string file, string sign, string cert)
        {
            byte[] md5 = Encoding.UTF8.GetBytes(SecurityHelper.MD5FileHash(file));
            try
            {
                var signer = SignerUtilities.GetSigner("SHA256WITHRSA");
                signer.Init(false, EncryptionGM.ReadCertificate(cert).GetPublicKey());
                signer.BlockUpdate(md5, 0, md5.Length);
                return signer.VerifySignature(Convert.FromBase64String(sign ?? ""));
            }
            catch (Exception)
            {
                return false; // no certificate, or a signature of another form
            }
        }
    }
}
