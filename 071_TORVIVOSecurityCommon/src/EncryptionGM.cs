/*
 * Builds an SM2 digital envelope in CmsEncrypt. It parses the recipient certificate with
 * ReadCertificate and draws a fresh random key and IV. It SM2-encrypts the key to the
 * certificate's public key and SM4-CBC encrypts the UTF-8 text under that key. The encrypted key,
 * the recipient's issuer and serial, the IV and the ciphertext go into one DER ContentInfo,
 * returned as Base64. ReadCertificate is internal and also parses certificates for FileSignature.
 */
using System;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using PkcsObjectIdentifiers = Org.BouncyCastle.Asn1.Pkcs.PkcsObjectIdentifiers;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace TORVIVO.Security
{
    /// <summary>
    /// SM2 digital envelope (GM/T 0010 style CMS EnvelopedData): the text is SM4-CBC encrypted with a random key, the
    /// key SM2-encrypted to the certificate's public key (C1C2C3), the recipient named by issuer and serial.
    /// The certificate is Base64 DER (with or without PEM lines); the result is Base64 DER.
    /// </summary>
    public static class EncryptionGM
    {
        public const string Sm2Encrypt = "1.2.156.10197.1.301.3";
        public const string Sm4Cbc = "1.2.156.10197.1.104";
        public const string GmData = "1.2.840.113549.1.7.1";

        public static string CmsEncrypt(string inputStr, string pubkeyCert)
        {
            var cert = ReadCertificate(pubkeyCert);
            var random = new SecureRandom();
            // 16 bytes is both the SM4 key size and its block size, so the IV fills exactly one
            // CBC block.
            byte[] key = new byte[16], iv = new byte[16];
            random.NextBytes(key);
            random.NextBytes(iv);

            var sm2 = new SM2Engine();
            sm2.Init(true, new ParametersWithRandom(cert.GetPublicKey(), random));
            byte[] encryptedKey = sm2.ProcessBlock(key, 0, key.Length);

            var cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new SM4Engine()), new Pkcs7Padding());
            cipher.Init(true, new ParametersWithIV(new KeyParameter(key), iv));
            // Null text is encrypted as empty text. PKCS#7 always pads, so 20 UTF-8 bytes give 32
            // bytes of ciphertext, and empty text gives one 16-byte block.
            byte[] encryptedData = cipher.DoFinal(Encoding.UTF8.GetBytes(inputStr ?? ""));

            var rid = new RecipientIdentifier(new IssuerAndSerialNumber(cert.IssuerDN, new DerInteger(cert.SerialNumber)));
            var ri = new RecipientInfo(new KeyTransRecipientInfo(rid, new AlgorithmIdentifier(new DerObjectIdentifier(Sm2Encrypt)), new DerOctetString(encryptedKey)));
            // The IV is carried as the OCTET STRING parameter of the SM4-CBC algorithm identifier,
            // so the recipient can read it back from there.
            var eci = new EncryptedContentInfo(new DerObjectIdentifier(GmData), new AlgorithmIdentifier(new DerObjectIdentifier(Sm4Cbc), new DerOctetString(iv)), new DerOctetString(encryptedData));
            var ed = new EnvelopedData(null, new DerSet(ri), eci, (Asn1Set)null);
            var ci = new ContentInfo(PkcsObjectIdentifiers.EnvelopedData, ed);
            return Convert.ToBase64String(ci.GetEncoded(Asn1Encodable.Der));
        }

        internal static X509Certificate ReadCertificate(string cert)
        {
            // Strips the PEM lines and line breaks so only Base64 is left; malformed Base64 makes
            // Convert.FromBase64String throw.
            string b64 = (cert ?? "").Replace("-----BEGIN CERTIFICATE-----", "").Replace("-----END CERTIFICATE-----", "").Replace("\r", "").Replace("\n", "").Trim();
            return new X509CertificateParser().ReadCertificate(Convert.FromBase64String(b64));
        }
    }
}
