// Stand-in for what a CA USB key (or a mobile CA account) holds: a signing and an encryption certificate with their
// private keys. A key is made up at its first use (a made-up CA issues both certificates) and kept in the file
// CAKeys/<name>.key beside the program, so every later use (and every process) finds the same certificates.
// It really signs, verifies, builds and opens digital envelopes with them (BouncyCastle).
// A key with a PIN keeps its private keys encrypted under that PIN (PEM, AES-256-CBC): only its PIN opens them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Extension;
using Org.BouncyCastle.X509.Store;

namespace TORVIVO.Stubs.CAKey
{
    public class CAKey
    {
        private static readonly SecureRandom Random = new SecureRandom();
        private static readonly object Sync = new object();

        private AsymmetricKeyParameter signKey, encryptKey;

        public string Name { get; private set; }
        public X509Certificate SignCert { get; private set; }
        public X509Certificate EncryptCert { get; private set; }

        /// <summary>The key store folder: CAKeys beside the program.</summary>
        public static string Folder { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CAKeys"); } }

        /// <summary>The key <paramref name="name"/>; made up with the holder <paramref name="holder"/> when it does not exist yet.
        /// <paramref name="sm2Encrypt"/>: the encryption key is SM2 (else RSA). <paramref name="pin"/>: the key's PIN, which
        /// opens its private keys (another PIN throws <see cref="UnauthorizedAccessException"/>); a key made up (or kept
        /// from before) without one takes it. Without a PIN a key with one gives its certificates only.</summary>
        public static CAKey Open(string name, string holder, bool sm2Encrypt = false, string pin = null)
        {
            lock (Sync)
            {
                string file = Path.Combine(Folder, name + ".key");
                var key = new CAKey { Name = name };
                if (File.Exists(file))
                {
                    string text = File.ReadAllText(file);
                    var objects = new List<object>();
                    using (var reader = new StringReader(text))
                    {
                        var pem = new PemReader(reader, pin == null ? null : new Pin(pin));
                        while (true)
                        {
                            object o;
                            try { o = pem.ReadObject(); }
                            catch (PasswordException) when (pin == null) { objects.Add(null); continue; }
                            catch (Exception ex) when (pin != null) { throw new UnauthorizedAccessException("PIN码错误", ex); }
                            if (o == null) break;
                            objects.Add(o);
                        }
                    }
                    key.SignCert = (X509Certificate)objects[0];
                    key.signKey = (objects[1] as AsymmetricCipherKeyPair)?.Private;
                    key.EncryptCert = (X509Certificate)objects[2];
                    key.encryptKey = objects[3] is AsymmetricCipherKeyPair pair ? pair.Private : (AsymmetricKeyParameter)objects[3];
                    if (pin != null && !text.Contains("4,ENCRYPTED")) key.Save(file, pin);
                    return key;
                }
                var ca = NewRsa();
                var sign = NewRsa();
                var encrypt = sm2Encrypt ? NewSm2() : NewRsa();
                string dn = $"CN={holder},O={holder},C=CN";
                key.SignCert = Issue(ca, sign.Public, dn, "CN=TORVIVO Stand-in CA,C=CN", true);
                key.signKey = sign.Private;
                key.EncryptCert = Issue(ca, encrypt.Public, dn, "CN=TORVIVO Stand-in CA,C=CN", false);
                key.encryptKey = encrypt.Private;
                Directory.CreateDirectory(Folder);
                key.Save(file, pin);
                return key;
            }
        }

        /// <summary>Writes the certificates and private keys, the keys encrypted under <paramref name="pin"/> when given.</summary>
        private void Save(string file, string pin)
        {
            using (var writer = new StringWriter())
            {
                var pem = new PemWriter(writer);
                foreach (var o in new object[] { SignCert, signKey, EncryptCert, encryptKey })
                {
                    if (pin == null || o is X509Certificate) pem.WriteObject(o);
                    else pem.WriteObject(o, "AES-256-CBC", pin.ToCharArray(), Random);
                }
                File.WriteAllText(file, writer.ToString());
            }
        }

        private class Pin : IPasswordFinder
        {
            private readonly string pin;
            public Pin(string pin) { this.pin = pin; }
            public char[] GetPassword() { return pin.ToCharArray(); }
        }

        private static AsymmetricCipherKeyPair NewRsa()
        {
            var g = new RsaKeyPairGenerator();
            g.Init(new KeyGenerationParameters(Random, 2048));
            return g.GenerateKeyPair();
        }

        private static AsymmetricCipherKeyPair NewSm2()
        {
            var g = new ECKeyPairGenerator();
            g.Init(new ECKeyGenerationParameters(GMObjectIdentifiers.sm2p256v1, Random));
            return g.GenerateKeyPair();
        }

        private static X509Certificate Issue(AsymmetricCipherKeyPair ca, AsymmetricKeyParameter subjectKey, string subject, string issuer, bool sign)
        {
            var g = new X509V3CertificateGenerator();
            g.SetSerialNumber(new BigInteger(64, Random).Add(BigInteger.One));
            g.SetIssuerDN(new X509Name(issuer));
            g.SetSubjectDN(new X509Name(subject));
            g.SetNotBefore(DateTime.UtcNow.Date.AddDays(-1));
            g.SetNotAfter(DateTime.UtcNow.Date.AddYears(3));
            g.SetPublicKey(subjectKey);
            g.AddExtension(X509Extensions.SubjectKeyIdentifier, false, new SubjectKeyIdentifierStructure(subjectKey));
            g.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(sign ? KeyUsage.DigitalSignature | KeyUsage.NonRepudiation : KeyUsage.KeyEncipherment | KeyUsage.DataEncipherment));
            return g.Generate(new Asn1SignatureFactory("SHA256WITHRSA", ca.Private, Random));
        }

        public static string Base64(X509Certificate cert) { return Convert.ToBase64String(cert.GetEncoded()); }
        public static string Serial(X509Certificate cert) { return cert.SerialNumber.ToString(16).ToUpperInvariant(); }
        public static string Holder(X509Certificate cert) { return cert.SubjectDN.GetValueList(X509Name.CN).Cast<object>().FirstOrDefault()?.ToString(); }

        public static X509Certificate ReadCert(string base64)
        {
            string b64 = (base64 ?? "").Replace("-----BEGIN CERTIFICATE-----", "").Replace("-----END CERTIFICATE-----", "").Replace("\r", "").Replace("\n", "").Trim();
            return new X509CertificateParser().ReadCertificate(Convert.FromBase64String(b64));
        }

        /// <summary>Hardware serial of the key: derived from the signing certificate.</summary>
        public string KeyId { get { return "KEY" + Serial(SignCert).PadLeft(16, '0').Substring(0, 16); } }

        /// <summary>PKCS#7 detached signature (SHA-1 with RSA) of the data, Base64.</summary>
        public string SignPkcs7(byte[] data)
        {
            var g = new CmsSignedDataGenerator();
            g.AddSigner(signKey, SignCert, CmsSignedGenerator.DigestSha1);
            g.AddCertificates(X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(new[] { SignCert })));
            return Convert.ToBase64String(g.Generate(new CmsProcessableByteArray(data), false).GetEncoded());
        }

        /// <summary>Checks a PKCS#7 detached signature of the data against the certificate it carries.</summary>
        public static bool VerifyPkcs7(string signature, byte[] data)
        {
            try
            {
                var signed = new CmsSignedData(new CmsProcessableByteArray(data), Convert.FromBase64String(signature));
                var certs = signed.GetCertificates("Collection");
                foreach (SignerInformation signer in signed.GetSignerInfos().GetSigners())
                {
                    foreach (X509Certificate cert in certs.GetMatches(signer.SignerID))
                        if (!signer.Verify(cert)) return false;
                }
                return signed.GetSignerInfos().Count > 0;
            }
            catch (Exception) { return false; }
        }

        /// <summary>Plain signature (SHA-256 with RSA) of the data, Base64.</summary>
        public string Sign(byte[] data)
        {
            var signer = SignerUtilities.GetSigner("SHA256WITHRSA");
            signer.Init(true, signKey);
            signer.BlockUpdate(data, 0, data.Length);
            return Convert.ToBase64String(signer.GenerateSignature());
        }

        public static bool Verify(string certBase64, byte[] data, string signature)
        {
            try
            {
                var signer = SignerUtilities.GetSigner("SHA256WITHRSA");
                signer.Init(false, ReadCert(certBase64).GetPublicKey());
                signer.BlockUpdate(data, 0, data.Length);
                return signer.VerifySignature(Convert.FromBase64String(signature));
            }
            catch (Exception) { return false; }
        }

        /// <summary>CMS digital envelope (3DES content, RSA key transport) of the data to each of the RSA certificates, Base64.</summary>
        public static string Envelope(byte[] data, params X509Certificate[] recipients)
        {
            var g = new CmsEnvelopedDataGenerator();
            foreach (var cert in recipients) g.AddKeyTransRecipient(cert);
            return Convert.ToBase64String(g.Generate(new CmsProcessableByteArray(data), CmsEnvelopedGenerator.DesEde3Cbc).GetEncoded());
        }

        /// <summary>Opens an envelope made to this key's encryption certificate: CMS with RSA key transport, or the SM2
        /// envelope of EncryptionGM. Null when none of its recipients is this key.</summary>
        public byte[] OpenEnvelope(string envelope)
        {
            byte[] der = Convert.FromBase64String(envelope);
            var content = ContentInfo.GetInstance(Asn1Object.FromByteArray(der));
            var enveloped = EnvelopedData.GetInstance(content.Content);
            foreach (Asn1Encodable info in enveloped.RecipientInfos)
            {
                var ktri = RecipientInfo.GetInstance(info).Info as KeyTransRecipientInfo;
                if (ktri == null) continue;
                try
                {
                    byte[] cek;
                    if (ktri.KeyEncryptionAlgorithm.Algorithm.Id == "1.2.156.10197.1.301.3")
                    {
                        var sm2 = new SM2Engine();
                        sm2.Init(false, encryptKey);
                        byte[] wrapped = ktri.EncryptedKey.GetOctets();
                        cek = sm2.ProcessBlock(wrapped, 0, wrapped.Length);
                        var eci = enveloped.EncryptedContentInfo;
                        byte[] iv = Asn1OctetString.GetInstance(eci.ContentEncryptionAlgorithm.Parameters).GetOctets();
                        var cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new SM4Engine()), new Pkcs7Padding());
                        cipher.Init(false, new ParametersWithIV(new KeyParameter(cek), iv));
                        return cipher.DoFinal(eci.EncryptedContent.GetOctets());
                    }
                    var data = new CmsEnvelopedData(der);
                    foreach (RecipientInformation r in data.GetRecipientInfos().GetRecipients())
                    {
                        try { return r.GetContent(encryptKey); } catch (CmsException) { }
                    }
                    return null;
                }
                catch (InvalidCipherTextException) { }
            }
            return null;
        }
    }
}
