/*
 * Exposes the CA lock as the framework's security service, mostly by forwarding to CryptoHelper.
 * Signing hashes a file with MD5 and signs that hash with the lock; verification recomputes the
 * hash and checks each stored signature against it. Encrypted storage makes an SM4 key, encrypts
 * the file with it, and wraps the key in an SM2 envelope from the lock's encrypt certificate,
 * which DecryptFile opens through the lock.
 */
using System;
using System.Collections.Generic;
using TORVIVO.Framework;
using TORVIVO.Security.Common;
using TORVIVO.Security.AlroRex.GALMEVAN;
using RestSharp;

namespace TORVIVO.Security.AlroRex.WL
{
    public class SecurityService : G8BaseSecurityService, ISecurityMult, IRegionService
    {
        public IntPtr ParentHandle { get; set; }

        /// <summary>
        /// Nothing is prepared here; CryptoHelper's static constructor creates the agent on first
        /// use, so lock errors appear on the first real call.
        /// </summary>
        public bool InitService()
        {
            return true;
        }

        //Step 5.2   获取CA序列号
        public string GetCASerial()
        {
            return CryptoHelper.GetSerial();
        }

        //Step 5.3   获取CA名称
        public string GetCAName()
        {
            return CryptoHelper.GetCAName();
        }
        
        //Step 5.4  获取CA公钥（签名）
        public string GetPublicSignKey()
        {
            return CryptoHelper.GetPublicSignKey();
        }

        //Step 5.5  获取CA公钥（加密）
        public string GetPublicEncryptKey()
        {
            return CryptoHelper.GetPublicEncryptKey();
        }

        //Step 5.6  获取CA证书颁发者名称
        public string GetIssuer()
        {
            return CryptoHelper.GetIssuer();
        }


        //Step 5.7  获取加密证书序列号
        public string GetEncryptCertSN()
        {
            return CryptoHelper.GetEncryptCertSN();
        }

        //Step 5.8  获取签名证书序列号
        public string GetSignCertSN()
        {
            return CryptoHelper.GetSignCertSN();
        }
        //Step 5.9  获取统一信用代码
        public string GetOrganizationCode()
        {
            return CryptoHelper.GetOrganizationCode();
        }
        //Step 5.10  获取CA证书有效期
        public string GetCATermOfValidity()
        {
            return CryptoHelper.GetCATermOfValidity();
        }

        //Step 5.11  文件签名
        public List<CAItem> SignFile(string file)
        {
            List<CAItem> items = new List<CAItem>();


            // The lock signs the hash string rather than the file, so VerifySignFile must hash the
            // same way.
            string hash = SecurityHelper.MD5FileHash(file);
            string signString = CryptoHelper.SignString(hash);

            // One entry carries the signature with the sign key and certificate serial, each read
            // from the lock again.
            CAItemEX citem = new CAItemEX
            {
                CA类型 = "CA锁",
                数字签名 = signString,
                签名公钥 = CryptoHelper.GetPublicSignKey(),
                签名证书序列号 = CryptoHelper.GetSignCertSN()
            };
            items.Add(citem);

            return items;
        }

        //Step 5.12  记录数据签名校验
        public bool VerifySignFile(string file, List<CAItem> items)
        {
            string hash = SecurityHelper.MD5FileHash(file);

            // Every item must verify against the recomputed hash; an empty list returns true, and
            // a failing item throws instead of returning false.
            foreach (var item in items)
            {
                bool isSuccess = CryptoHelper.VerifySignString(item.数字签名, hash);
                if (!isSuccess)
                    throw new Exception("数字签名校验不通过");
            }

            return true;
        }

        //Step 5.13 文件签名+加密（新增加、修改）
        public List<CAItem> SignAndEncryptFile(string source, string dest, out int DBDFileContentSize)
        {
            //加密后的文件
            #region 加密文件
            //计算hash 
            string hash = SecurityHelper.MD5FileHash(source);
            //SM4加密
            string base64sm4Key = CryptoHelper.EncryptFile(source, dest,out DBDFileContentSize);
            #endregion
            List<CAItem> items = new List<CAItem>();
            // The key string is read as hex and re-encoded as Base64 before enveloping, so hex
            // 0A0B becomes Cgs=; DecryptFile passes the unwrapped string to
            // CryptoHelper.DecryptFile as its base64SM4Key.
            string hexKey = Convert.ToBase64String(SecurityHelper.HexToBytes(base64sm4Key));
            //填充数据
            items.Add(new CAItem
            {
                CA类型 = "CA锁",
                数字签名 = CryptoHelper.SignString(hash),
                签名公钥 = GetPublicSignKey(),
                签名证书序列号 = GetSignCertSN(),
                数字信封 = CryptoHelper.EncryptStringSM2(hexKey), //数字信封，使用CA加密证书以SM2加密的对称密钥
                加密公钥 = GetPublicEncryptKey(), //Base64编码的证书
                加密证书序列号 = GetEncryptCertSN()
            });
            // The signature covers the plaintext hash taken before encryption, and a single item
            // holds both signature and envelope.
            return items;
        }

        //Step 5.14 文件解密（查阅）
        public void DecryptFile(string source, string dest, List<CAItem> items, int DBDFileContentSize)
        {
            // Only the first item's envelope is used, so an empty list throws
            // ArgumentOutOfRangeException; DBDFileContentSize must be the value SignAndEncryptFile
            // returned.
            string key = CryptoHelper.DecryptStringSM2(items[0].数字信封);
            CryptoHelper.DecryptFile(source, key, dest, DBDFileContentSize);
        }
        /// <summary>
        /// //18、中间件关闭（必须实现）--上传成功/查阅成功之后调用
        /// </summary>
        /// <param name="sussess"></param>
        public void Close(bool sussess)
        {
        }

        /// <summary>
        /// Returns true for every OpSort without any setup.
        /// </summary>
        public bool InitService(OpSort sort)
        {
            return true;
        }
    }
}
