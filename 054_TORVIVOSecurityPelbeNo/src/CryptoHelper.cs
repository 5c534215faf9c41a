/*
 * Wraps a USB key COM object, created once in the static constructor, behind static methods that
 * read the key's serial, holder name and expiry, encrypt and decrypt strings, fetch certificates
 * and sign file hashes. Most public methods first call CheckLock, which requires exactly one key
 * to be plugged in. Methods that need the private key go through rememberpassword, which caches
 * the PIN together with the serial of the key it was entered for. Encryption output joins cipher
 * and wrapped key with ";;;", and decryption splits on that marker. Key details are read from the
 * XML text returned by EnumKeyInfo.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using TORVIVO.Framework;

namespace TORVIVO.Security.PelbeNo
{
    /// <summary>
    /// 加解密库
    /// </summary>
    public static class CryptoHelper
    {
        //SignKeyUsage = 0x00000020 SignKeyUsage = 签名证书, EncKeyUsage = 0x00000010 EncKeyUsage = 加密证书
        private static int SignKeyUsage = 0x00000020, EncKeyUsage = 0x00000010;

        /// <summary>
        /// Declared dynamic, so every member call on it is bound at runtime and a wrong method name
        /// or argument list only fails when that call runs.
        /// </summary>
        private static dynamic CA = null; //CA对象

        //每个client对应一类应用，修改即可编译使用，client code值在com组建配置工具里配置，默认package维度：6100_00
        private static string ClientCode = "6100_01";

        /// <summary>
        /// Cached together with password and set only after the PIN dialog returns OK; while empty,
        /// the first rememberpassword call prompts for any key whose serial is non-empty.
        /// </summary>
        static string SerialNumber = "";
        static string password = "";
        
        /// <summary>
        /// 构造
        /// </summary>
        static CryptoHelper()
        {
            try
            {
                System.Guid myclasscls = new System.Guid("547029A8-8985-463E-99EA-6D42795934D9");  //com组建生成版可能发生改变
                System.Type myclassoComType = typeof(ZhuTong.MulTiCAVerify.ZTCA); // the key's COM class (myclasscls); its stand-in here
                // Any failure here or in AssignClient is rethrown below with its message appended;
                // because this is a static constructor, later uses of the class then fail with
                // TypeInitializationException.
                CA = System.Activator.CreateInstance(myclassoComType);

                // The client code must be assigned before the other key calls in this class are
                // made.
                if (!CA.AssignClient(ClientCode))
                {
                    throw new Exception("指派客户端[" + ClientCode + "]失败");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("初始化COM组件(ZhuTong.MulTiCAVerify.ZTCA)出错！" + ex.Message);
            }
            // Runs once, so only the first use of the class pays this one-second wait.
            Thread.Sleep(1000);
        }


        #region 主方法
        /// <summary>
        /// 验证设备
        /// </summary>
        public static void CheckLock()
        {
            // Rejects both zero keys and two or more, so later calls never have to pick between
            // keys.
            int number = CA.GetKeyCount();

            if (number != 1)
            {
                throw new Exception("请插入CA锁，且只能插入一把CA锁！");
            }
        }

        /// <summary>
        /// 记住身份标识码，必须输入密码是因为签名必须要输出PIN码。
        /// </summary>
        public static void rememberpassword(bool MustNeedPassword = false)
        {
            string CurSerialNumber = GetCASerial();
            // Example: cached serial "A", key "B" now inserted, so the dialog opens; if it is
            // cancelled, the exception leaves the old PIN and serial in place.
            if (MustNeedPassword || !String.Equals(CurSerialNumber, SerialNumber))
            {
                passWordFrm passWordForm = new passWordFrm();
                // The dialog is handed the same COM instance the class uses.
                passWordForm.CA = CA;
                passWordForm.StartPosition = FormStartPosition.CenterScreen;
                if (passWordForm.ShowDialog() == DialogResult.OK)
                {
                    password = passWordForm.password;
                    SerialNumber = CurSerialNumber;
                }
                else
                    throw new Exception("需要输入正确的密码才能继续操作！");
            }
        }

        /// <summary>
        /// 获取CA类型
        /// </summary>
        public static string GetIssuer()
        {
            return "陕西互通CA";
        }

        /// <summary>
        /// 获取CA序列号
        /// </summary>
        public static string GetCASerialEx()
        {
            CheckLock();

            // Uses the key's own serial call instead of parsing EnumKeyInfo XML, treating null or
            // empty as a failed read.
            string serial = CA.GetSerialNumber();
            if (string.IsNullOrEmpty(serial))
                throw new Exception("获取CA序列号失败，请插入有效的CA锁！");

            return serial;
        }
        
        /// <summary>
        /// 获取CA序列号
        /// </summary>
        public static string GetCASerial()
        {
            CheckLock();
            string sn = "";
            // Any failure inside, such as malformed XML or a missing node making InnerText throw,
            // is replaced by one generic message and the original exception is dropped.
            try
            {
                string sKeyAttribute = CA.EnumKeyInfo("");

                if (string.IsNullOrEmpty(sKeyAttribute))
                    throw new Exception("没有获取到CA信息！（EnumKeyInfo返回值为空）");
                XmlDocument document = new XmlDocument();
                document.LoadXml(sKeyAttribute);
                // Only the first Key element is read.
                sn = document.SelectSingleNode("KeyList/Key/序列号").InnerText;
            }
            catch
            {
                throw new Exception("没有获取到CA信息！（EnumKeyInfo读取异常）");
            }

            return sn;
        }

        #region 非对称加密
        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string EncryptDatabyCert(string text)
        {
            rememberpassword(false);
            string sCipher = "", sWrappedKey = "";

            // Both outputs come back through ref parameters and must be non-empty for the result
            // to count.
            CA.Encrypt(text, ref sCipher, ref sWrappedKey, "", password);
            if (string.IsNullOrEmpty(sCipher))
                throw new Exception("CA加密字符失败！（Encrypt返回值密文为空）");
            if (string.IsNullOrEmpty(sWrappedKey))
                throw new Exception("CA加密字符失败！（Encrypt返回值密钥为空）");
            // Envelope format is cipher, then ";;;", then wrapped key; DecryptDatabyCert depends
            // on this layout.
            return sCipher + ";;;" + sWrappedKey;
        }

        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="sPlaintext"></param>
        /// <returns></returns>
        public static string DecryptDatabyCert(string sPlaintext)
        {
            // Checked before the PIN prompt so a malformed envelope fails without asking for the
            // PIN.
            if (!sPlaintext.Contains(";;;"))
                throw new Exception("CA解密字符失败！信封中缺少三分号标记，可能不是使用陕西互通驱动生成的标书，程序不支持解密。");
            // Passing true makes every decryption ask for the PIN again, even when one is cached
            // for this key.
            rememberpassword(true);
            string Plaintext = "";
            // Semicolons carry no regex meaning, so this is a plain split; "a;;;b;;;c" gives three
            // parts and is rejected below.
            string[] str = Regex.Split(sPlaintext, ";;;", RegexOptions.IgnoreCase);
            if (str.Length != 2)
                throw new Exception("CA解密字符失败！信封无法解析出密文和密钥，数组长度：" + str.Length.ToSafeString());
            string sCipher = str[0];
            string sWrappedKey = str[1];
            CA.Decrypt("", ref Plaintext, sCipher, sWrappedKey, "", password);
            if (string.IsNullOrEmpty(Plaintext))
                throw new Exception("CA解密字符失败！请确保当前插入的CA锁是加密时使用的CA锁。");
            return Plaintext;
        }
        #endregion

        #region 数字证书管理
        /// <summary>
        /// 获取加密证书
        /// </summary>
        /// <returns></returns>
        public static string GetEncryptCertificateB64Cer()
        {
            CheckLock();
            // false selects the encryption certificate; GetSignCertificateB64Cer passes true for
            // the signing one.
            return CA.GetCert(false);
        }

        /// <summary>
        /// 获取签名证书
        /// </summary>
        /// <returns></returns>
        public static string GetSignCertificateB64Cer()
        {
            CheckLock();
            return CA.GetCert(true);

        }
        #endregion

        #region CA签名
        /// <summary>
        /// 方法名：signFile，签文件
        /// </summary>
        /// <param name="file">文件名全路径</param>
        /// <returns></returns>
        public static string SignFile(string file)
        {
            rememberpassword(false);
            // The MD5 hash of the file contents is what gets signed, not the file itself.
            var strValue = SecurityHelper.MD5FileHash(file);
            string ciphertext = CA.Signature(strValue, "", password);

            return ciphertext;
        }

        /// <summary>
        /// 方法名：VerifySignFile，验证文件签名
        /// </summary>
        /// <param name="file">文件名全路径</param>
        /// <param name="sign">签名</param>
        /// <param name="key">证书</param>
        /// <returns></returns>
        public static bool VerifySign(string file, string sign, string key)
        {
            // Needs no key, lock check or PIN; verification is done entirely by FileSignature.
            return FileSignature.Verify(file, sign, key);
        }
        #endregion

        #region 优化显示的CA证书持有者
        /// <summary>
        /// 优化显示名称
        /// </summary>
        /// <param name="CAName"></param>
        /// <returns></returns>
        private static string ReplaceCAName(string CAName)
        {
            string pattern = "（陕西省公共资源交易子证(\\d+)）";
            // Strips the full-width bracket suffix, then the next pattern strips the ASCII-bracket
            // form; example "X（陕西省公共资源交易子证3）" becomes "X".
            string s = Regex.Replace(CAName, pattern, "");

            pattern = "\\(陕西省公共资源交易子证(\\d+)\\)";
            s = Regex.Replace(s, pattern, "");
            return s;
        }
        /// <summary>
        /// 35.1获取CA持有者名称
        /// </summary>
        public static string GetCAName()
        {
            CheckLock();
            string CAName = "";
            try
            {
                string sKeyAttribute = CA.EnumKeyInfo("");

                if (string.IsNullOrEmpty(sKeyAttribute))
                    throw new Exception("没有获取到CA信息！（EnumKeyInfo返回值为空）");
                XmlDocument document = new XmlDocument();
                document.LoadXml(sKeyAttribute);
                // The holder name is cleaned of the sub-certificate suffix before being returned.
                CAName = ReplaceCAName(document.SelectSingleNode("KeyList/Key/证书持有者").InnerText);
            }
            catch
            {
                throw new Exception("没有获取到CA信息！（EnumKeyInfo读取异常）");
            }

            return CAName;
        }
        #endregion

        #region 获取CA有效期
        /// <summary>
        /// 35.1获取CA有效期
        /// </summary>
        public static string GetCATermOfValidity()
        {
            string TermOfValidity = string.Empty;
            // Outside the try, so a missing or extra key still throws here, while XML read
            // failures below return text instead.
            CheckLock();
            try
            {
                string sKeyAttribute = CA.EnumKeyInfo("");

                if (string.IsNullOrEmpty(sKeyAttribute))
                    throw new Exception("没有获取到CA信息！（EnumKeyInfo返回值为空）");
                XmlDocument document = new XmlDocument();
                document.LoadXml(sKeyAttribute);
                TermOfValidity = document.SelectSingleNode("KeyList/Key/证书到期时间").InnerText;
            }
            catch
            {
                // Unlike the other readers, a failed read yields this message as the return value
                // rather than an exception.
                TermOfValidity = "未检测到CA锁";
            }

            return TermOfValidity;
        }
        #endregion
        #endregion
    }
}
