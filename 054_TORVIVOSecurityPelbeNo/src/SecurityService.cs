/*
 * Wraps CryptoHelper's certificate operations and pairs them with AESHelper file encryption as a
 * digital envelope. A random value from SecurityHelper.GetRandom(32) is the AES key for one file
 * or a whole list of files, and that key is encrypted by certificate and returned as the envelope.
 * Decryption runs the other way: DecryptByCert turns the envelope back into the key, and AESHelper
 * decrypts each file with it. Certificate queries, signing and verification are passed straight to
 * CryptoHelper.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;

namespace TORVIVO.Security.PelbeNo
{
    /// <summary>
    /// 安全服务
    /// </summary>
    public class SecurityService : ISecurity, IRegionService
    {
        #region ISecurityService 成员

        /// <summary>
        /// 父窗体句柄
        /// </summary>
        public IntPtr ParentHandle { get; set; }
        /// <summary>
        /// Holds the envelope from the latest SignAndEncryptList call, and only that method assigns
        /// it in this class.
        /// </summary>
        protected string _ciphertext;
        /// <summary>
        /// 初始化服务
        /// </summary>
        public bool InitService()
        {
            // No setup is done here, so it always reports success.
            return true;
        }

        /// <summary>
        /// 对文件签名       
        /// </summary>
        /// <param name="file">待签名文件路径</param>
        public string SignFile(string file)
        {
            return CryptoHelper.SignFile(file);
        }

        /// <summary>
        /// 验证文件签名         
        /// </summary>
        /// <param name="file">待验证文件路径</param>
        /// <param name="sign">签名</param>
        /// <param name="key">签名公钥</param>
        public bool VerifySignFile(string file, string sign, string key)
        {
            return CryptoHelper.VerifySign(file, sign, key);
        }

        /// <summary>
        /// 使用数字证书加密数据
        /// </summary>
        /// <param name="text">待加密数据</param>
        public string EncryptByCert(string text)
        {
            return CryptoHelper.EncryptDatabyCert(text);
        }


        /// <summary>
        /// 使用数字证书解密数据
        /// </summary>
        /// <param name="text">待解密数据</param>
        public string DecryptByCert(string text,string certid=null)
        {
            return CryptoHelper.DecryptDatabyCert(text);
        }

        /// <summary>
        /// 加密文件 
        /// </summary>
        /// <param name="source">待加密文件路径</param>
        /// <param name="dest">加密文件路径</param>
        public string EncryptFile(string source,string dest)
        {
            // The random key is a local value and is not stored, so the envelope returned below is
            // what DecryptFile needs to get it back.
            string tmp = SecurityHelper.GetRandom(32);
            AESHelper.AESEncryptFile(source, dest, tmp);

            return EncryptByCert(tmp);
        }

        /// <summary>
        /// 解密文件
        /// </summary>
        /// <param name="source">加密文件路径</param>
        /// <param name="dest">解密文件路径</param>
        /// <param name="envelope">数字信封</param>
        public void DecryptFile(string source, string dest, string envelope)
        {
            // The decrypted envelope is used directly as the AES key, so it must come from
            // EncryptFile or EncryptFileList.
            string issuedCert = DecryptByCert(envelope, null);
            AESHelper.AESDecryptFile(source, dest, issuedCert);     
        }
        public string EncryptFileList(List<string> source, List<string> dest)
        {
            // One key is shared by every file in the list, so a single envelope unlocks all of
            // them through DecryptFileList.
            string tmp = SecurityHelper.GetRandom(32);
            // Mismatched counts throw before any file is written. With empty lists the loop is
            // skipped, but an envelope is still returned.
            if (source.Count != dest.Count)
            {
                throw new Exception("加密源文件和目标文件列表数量不相等 ");
            }
            // Files are paired by index. For example, with three sources and three destinations,
            // source[1] is written to dest[1], and all three use the same key.
            for (int i = 0; i < source.Count; i++)
            {
                AESHelper.AESEncryptFile(source[i], dest[i], tmp);

            }
            return EncryptByCert(tmp);
        }
        public string SignAndEncryptList(List<string> source, List<string> dest)
        {
            // Only the first source file is signed. An empty source list fails on this index
            // before anything is encrypted.
            string file = source[0];
            SignFile(file);
            _ciphertext = EncryptFileList(source, dest);
            return _ciphertext;
        }
        /// <summary>
        /// 解密文件
        /// </summary>
        /// <param name="source">加密文件集合</param>
        /// <param name="dest">解密文件集合</param>
        /// <param name="envelope">数字信封</param>
        public void DecryptFileList(List<string> source, List<string> dest, string envelope)
        {
            // The envelope is decrypted before the counts are compared, so a bad envelope fails
            // first, even when the lists also differ in length.
            string issuedCert = DecryptByCert(envelope, null);
            // The lists must line up by index, just as they did in EncryptFileList.
            if (source.Count != dest.Count)
            {
                throw new Exception("解密源文件和目标文件列表数量不相等 ");
            }
            for (int i = 0; i < source.Count; i++)
            {
                AESHelper.AESDecryptFile(source[i], dest[i], issuedCert);

            }

        }
        /// <summary>
        /// 获得证书序列号
        /// </summary>
        public string GetCASerial()
        {
            return CryptoHelper.GetCASerial();
        }

        /// <summary>
        /// 获得证书名称
        /// </summary>
        public string GetCAName()
        {
            return CryptoHelper.GetCAName();
        }

        /// <summary>
        /// 获得证书公钥
        /// </summary>
        public string GetPublicSignKey()
        {
            // Returns the signing certificate in Base64 form, which is the key that VerifySignFile
            // takes.
            return CryptoHelper.GetSignCertificateB64Cer();
        }

        /// <summary>
        /// 获得加密证书公钥
        /// </summary>
        public string GetPublicEncryptKey()
        {
            // Returns the encryption certificate rather than the signing one.
            return CryptoHelper.GetEncryptCertificateB64Cer();
        }

        /// <summary>
        /// 获取颁发者
        /// </summary>
        public string GetIssuer()
        {
            return CryptoHelper.GetIssuer();
        }

        /// <summary>
        /// 获得Ca有效期
        /// </summary>
        public string GetCATermOfValidity()
        {
            return CryptoHelper.GetCATermOfValidity();
        }

        public string GetEncryptCertSN()
        {
            throw new Exception("未实现该功能");
        }

        public string GetSignCertSN()
        {
            // Gives the same value as GetCASerial.
            return CryptoHelper.GetCASerial();
        }
        /// <summary>
        /// 加密串
        /// </summary>
        public string EncryptByCertKey(string text, string pkey)
        {
            throw new Exception("未实现该功能");
        }
        /// <summary>
        /// MD5签名
        /// </summary>
        public string SignMD5(string md5)
        {
            throw new Exception("未实现该功能");
        }
        /// <summary>
        /// 验证MD5
        /// </summary>
        public bool VerifySignMD5(string md5, string sign, string key)
        {
            throw new Exception("未实现该功能");
        }
        #endregion
    }
}
