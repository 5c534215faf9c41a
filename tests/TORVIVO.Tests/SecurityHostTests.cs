/*
 * Exercises the CA host through GIssuance.Security with the demo driver: a signature that verifies
 * until the file changes, an encrypt and decrypt round trip through the returned envelope, and the
 * host's errors for a driver that is absent or sits outside the program folder. xUnit builds a new
 * instance for each test, so the constructor gives every test its own temporary folder and selects
 * the demo driver, and Dispose removes the folder. Tests that need another driver overwrite the
 * static ServiceManager.Region after that.
 */
using System;
using System.IO;
using System.Linq;
using Hprose.Common;
using TORVIVO.Framework;
using Xunit;

namespace TORVIVO.Tests
{
    /// <summary>The CA host 057 with the demo driver 049, through the framework client (GIssuance.Security).</summary>
    [Collection("ServiceManager.Region")]
    public class SecurityHostTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form keeps each test's folder apart from any other test's or run's.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "torvivo-security-" + Guid.NewGuid().ToString("N"));

        public SecurityHostTests()
        {
            Directory.CreateDirectory(dir);
            UseDriver("TORVIVO.Security.Demo.dll");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static void UseDriver(string dll)
        {
            // Builds the region from JSON in which only 加解密 is set, holding the driver file name
            // the host is to load.
            ServiceManager.Region = JsonHelper.DeserializeObject<GRegion>("{\"加解密\":\"" + dll + "\"}");
        }

        private string NewFile(string name, string text)
        {
            var file = Path.Combine(dir, name);
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void SignedFileVerifiesAndFailsOnceChanged()
        {
            SignVerifyAndChange(NewFile("投标文件.zip", "bid content"));
        }

        /// <summary>The file signed through GIssuance.Security verifies against the signer's key, and no longer once one
        /// byte is added (each CA plug-in test runs this with its driver).</summary>
        internal static void SignVerifyAndChange(string file)
        {
            var sign = GIssuance.Security.Sign(file);
            // Read after signing, so it is the public key of the signer just used.
            var key = GIssuance.Security.签名公钥;
            GIssuance.Security.VerifySign(file, sign, key);

            // Adding one byte leaves the old signature unmatched, and VerifySign reports that by
            // throwing G7Exception.
            File.AppendAllText(file, "!");
            Assert.Throws<G7Exception>(() => GIssuance.Security.VerifySign(file, sign, key));
        }

        [Fact]
        public void EncryptedFileDecryptsWithItsEnvelope()
        {
            var file = NewFile("投标文件.zip", "bid content 投标");
            var encrypted = Path.Combine(dir, "CA.TBWJ");
            // The returned envelope is all that Decrypt gets beyond the encrypted file.
            var envelope = GIssuance.Security.SignAndEncrypt(file, encrypted);
            Assert.False(File.ReadAllBytes(encrypted).SequenceEqual(File.ReadAllBytes(file)));

            var decrypted = Path.Combine(dir, "Decrypt.zip");
            GIssuance.Security.Decrypt(encrypted, decrypted, envelope);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(decrypted));
        }

        [Fact]
        public void MissingDriverIsReportedByTheHost()
        {
            UseDriver("TORVIVO.Security.Missing.dll");
            // The failure arrives as an HproseException carrying the host's message, since it
            // crosses the call into the host.
            var ex = Assert.Throws<HproseException>(() => GIssuance.Security.Service.GetIssuer());
            Assert.Contains("请确保CA加解密驱动已安装", ex.Message);
        }

        [Fact]
        public void DriverOutsideTheProgramFolderIsRefusedByTheHost()
        {
            var outside = Path.Combine(dir, "TORVIVO.Security.Demo.dll");
            // An exact copy of the accepted demo driver, so only the folder it sits in differs.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TORVIVO.Security.Demo.dll"), outside);
            ServiceManager.Region = new GRegion { 加解密 = outside };
            var ex = Assert.Throws<G7Exception>(() => GIssuance.Security.Service.GetIssuer());
            Assert.Contains("模块不在程序目录内", ex.Message);
        }
    }
}
