// Stand-in for the e-seal USB key that the PDF seal controls read: its seals, its user PIN and its signing certificate.
// The key is the file SealKey\key.json beside this DLL (or the folder above): {"pin":"...","seals":[{"name":"...","image":"<base64 PNG>"}]}.
// No file means no key is plugged in. The certificate is made up (self-signed) the first time a process signs.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace PdfSeal
{
    public class SealKey
    {
        public class Seal
        {
            public string name { get; set; }
            /// <summary>Base64 of the seal picture (PNG).</summary>
            public string image { get; set; }
        }

        public string pin { get; set; }
        public List<Seal> seals { get; set; } = new List<Seal>();

        /// <summary>SealKey\key.json beside this DLL, or in the folder above (a tool in a subfolder of the program).</summary>
        public static string File
        {
            get
            {
                var dir = Path.GetDirectoryName(typeof(SealKey).Assembly.Location);
                var file = Path.Combine(dir, "SealKey", "key.json");
                var above = Path.Combine(Path.GetDirectoryName(dir), "SealKey", "key.json");
                return System.IO.File.Exists(file) || !System.IO.File.Exists(above) ? file : above;
            }
        }

        /// <summary>The key plugged in, or null.</summary>
        public static SealKey Current
        {
            get { return System.IO.File.Exists(File) ? JsonConvert.DeserializeObject<SealKey>(System.IO.File.ReadAllText(File)) : null; }
        }

        /// <summary>-1 no key, 0 right, 1 wrong (the controls' convention).</summary>
        public static int VerifyPin(string pin)
        {
            var key = Current;
            if (key == null) return -1;
            return key.pin == pin ? 0 : 1;
        }

        private static AsymmetricCipherKeyPair pair;
        private static X509Certificate certificate;

        internal static ICipherParameters PrivateKey { get { MakeCertificate(); return pair.Private; } }
        internal static X509Certificate[] Chain { get { MakeCertificate(); return new[] { certificate }; } }

        private static void MakeCertificate()
        {
            if (certificate != null) return;
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            pair = generator.GenerateKeyPair();
            var name = new X509Name("CN=Seal Key Stand-in");
            var cert = new X509V3CertificateGenerator();
            cert.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
            cert.SetIssuerDN(name);
            cert.SetSubjectDN(name);
            cert.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            cert.SetNotAfter(DateTime.UtcNow.AddYears(1));
            cert.SetPublicKey(pair.Public);
            certificate = cert.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private));
        }
    }
}
