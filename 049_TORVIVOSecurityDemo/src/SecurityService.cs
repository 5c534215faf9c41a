/*
 * Implements ISecurity with fixed demo values. SignFile Base64-encodes a prefixed MD5 hash of the
 * file, and VerifySignFile recomputes that string and compares it. EncryptFile RC4-encrypts the
 * file with a random key from SecurityHelper and returns that key Base64-encoded. DecryptFile must
 * be given that returned string. The two public key getters are derived from the CA name, which
 * comes from the system ini or a fallback default. MD5 signing and the certificate encrypt and
 * decrypt methods throw NotImplementedException.
 */
using TORVIVO.Framework;
using System;
using System.Text;

namespace TORVIVO.Security.Demo
{
    /// <summary>
    /// 演示签章服务
    /// </summary>
    public class SecurityService : ISecurity, IRegionService
    {

        public IntPtr ParentHandle { get; set; }
        public bool InitService()
        {
            return true;
        }

        public string SignMD5(string md5)
        {

            throw new NotImplementedException("未实现该功能");
        }

        public bool VerifySignMD5(string md5, string sign, string key)
        {

            throw new NotImplementedException("未实现该功能");
        }


        public string SignFile(string file)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Format("GEB8DEMO:{0}",SecurityHelper.MD5FileHash(file))));
        }
        public bool VerifySignFile(string file, string sign, string key)
        {
            // The key argument is not used. The result is true only when sign exactly matches what
            // SignFile would return for the file's current contents.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Format("GEB8DEMO:{0}", SecurityHelper.MD5FileHash(file)))) == sign;
        }

        public string EncryptByCert(string text)
        {

            throw new NotImplementedException("未实现该功能");
        }

        public string EncryptByCertKey(string text, string pkey)
        {

            throw new NotImplementedException("未实现该功能");
        }

        public string DecryptByCert(string text, string certid = null)
        {

            throw new NotImplementedException("未实现该功能");
        }

        public string EncryptFile(string source, string dest)
        {
            string key = SecurityHelper.GetRandom(128);
            SecurityHelper.RC4EncryptFile(source, dest, key);
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(key));
        }

        public void DecryptFile(string source, string dest, string key)
        {
            // Undoes the Base64 step of EncryptFile so RC4 gets the original key text. A key that
            // is not valid Base64 makes FromBase64String throw FormatException.
            string content = Encoding.UTF8.GetString(Convert.FromBase64String(key));
            SecurityHelper.RC4DecryptFile(source, dest, content);
        }

        public string GetIssuer()
        {
            return "BRALETOR";
        }

        public string GetCASerial()
        {
            return "DEMO_SN1234567890";
        }

        public string GetCAName()
        {
            return IniHelper.Get(ServiceManager.SYSTEM_INI, "LastCAName", "蓝湖科技演示专用名称");
        }

        public string GetPublicSignKey()
        {

            // Both public keys share this MD5-of-CA-name body and differ only in prefix, so both
            // change when the ini's CA name changes.
            return string.Format("DEMO_PSK{0}", Convert.ToBase64String(Encoding.UTF8.GetBytes(SecurityHelper.MD5StringHash(GetCAName()))));
        }

        public string GetPublicEncryptKey()
        {

            return string.Format("DEMO_PEK{0}", Convert.ToBase64String(Encoding.UTF8.GetBytes(SecurityHelper.MD5StringHash(GetCAName()))));
        }

        public string GetEncryptCertSN()
        {

            return "DEMO_E_SN1234567890";
        }

        public string GetSignCertSN()
        {

            return "DEMO_S_SN1234567890";
        }
    }
}
