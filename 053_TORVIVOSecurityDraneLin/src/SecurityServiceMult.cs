/*
 * Answers the multi-CA calls by forwarding them to the one SecurityService held in its static
 * current field. It wraps the single results in one-item CAItem lists. Sign must succeed before
 * SignAndEncrypt encrypts, and Decrypt reads only the first item's envelope and CA kind.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;

namespace TORVIVO.Security.DraneLin
{
    /// <summary>
    /// 多CA接口（ISecurityMultoExXml）：生成标书时的签名、签名加密、解密（GIssuance.SecurityMult 按名字调用 Sign、SignAndEncrypt、Decrypt）。
    /// 本驱动同一时间只有一个CA（SecurityService 选中的CA锁或手机盾），所以结果列表只有一项，工作都由 SecurityService 完成。
    /// 宿主按方法名发布、后发布的类占用同名方法：SignFile、VerifySignFile 由 SecurityService 应答（单个签名），这里显式实现。
    /// </summary>
    public class SecurityServiceMult : ISecurityMultoExXml
    {
        /// <summary>
        /// 宿主为 ISecurity 创建的 SecurityService：选择框和扫码窗口通过静态的 ChangeSort / RegistQRService 改的是它记在
        /// 静态字段 current 里的实例，所以这里用同一个实例（再 new 一个会把 current 换掉）。
        /// </summary>
        private static SecurityService Service
        {
            // This is read on each call, so every member forwards to whichever instance was
            // created last.
            get { return SecurityService.current; }
        }

        public IntPtr ParentHandle { get { return Service.ParentHandle; } set { Service.ParentHandle = value; } }

        /// <summary>
        /// 服务初始化：SecurityService 的 Init（未选CA时弹出选择框，手机盾扫码）。
        /// </summary>
        public bool Init(OpSort sort, string signFilePath = "")
        {
            return Service.Init(sort, signFilePath);
        }

        /// <summary>
        /// The call carries an empty signFilePath.
        /// </summary>
        public bool InitService(OpSort sort)
        {
            return Init(sort);
        }

        /// <summary>
        /// SecurityService 的 InitService()（选CA锁）：宿主按名字发布本类的 InitService 后，不带参数的调用仍到这里。
        /// </summary>
        public void InitService()
        {
            Service.InitService();
        }

        /// <summary>
        /// This is an explicit implementation, so callers through the interface reach Sign.
        /// </summary>
        List<CAItem> ISecurityMult.SignFile(string file)
        {
            return Sign(file);
        }

        public List<CAItem> Sign(string file)
        {
            var sign = Service.SignFile(file);
            // If the CA kind is still unset after signing, the user cancelled, and this throws
            // rather than return an empty signature.
            if (Service.IsUninitializedCA())
                throw new Exception("已取消操作，文件未签名");
            return new List<CAItem>
            {
                new CAItem
                {
                    // 手机盾才有已选择的CA厂家类型，CA锁为空
                    CA类型 = string.IsNullOrEmpty(Service.GetSelectCAType()) ? CASort.CA锁.ToString() : CASort.手机盾.ToString(),
                    数字签名 = sign,
                    签名公钥 = Service.GetPublicSignKey(),
                    签名证书序列号 = Service.GetSignCertSN()
                }
            };
        }

        /// <summary>
        /// 每一项都要校验通过，否则抛出异常。
        /// </summary>
        bool ISecurityMult.VerifySignFile(string file, List<CAItem> items)
        {
            // An empty list throws; each item is checked against its own signing public key, and
            // the first failure throws.
            if (!(items.Count > 0))
                throw new Exception("未传入有效的数字签名");
            foreach (var item in items)
            {
                if (!Service.VerifySignFile(file, item.数字签名, item.签名公钥))
                    throw new Exception("数字签名校验不通过");
            }
            return true;
        }

        /// <summary>
        /// 签名后加密：密文（Base64）写到 dest，数字信封只给投标人自己的CA（CA锁加密证书/手机盾）。
        /// size 为原文长度；本驱动的密文自带长度，解密时不用它。
        /// </summary>
        public List<CAItem> SignAndEncrypt(string source, string dest, out int size)
        {
            // Signing first also initializes the CA, so the encryption that follows uses the same
            // CA kind.
            var items = Sign(source);
            string encfile, randHash, caType;
            items[0].数字信封 = Service.EncryptFileOnlyTBR(source, out encfile, out randHash, out caType);
            // The CA kind returned by the encryption replaces the one Sign guessed: "391" gives
            // 手机盾, and any other value gives CA锁.
            items[0].CA类型 = caType == "391" ? CASort.手机盾.ToString() : CASort.CA锁.ToString();
            items[0].加密公钥 = Service.GetPublicEncryptKey();
            items[0].加密证书序列号 = Service.GetEncryptCertSN();
            // File.Move throws if dest exists, so an old dest is removed first.
            if (File.Exists(dest)) File.Delete(dest);
            File.Move(encfile, dest);
            size = (int)new FileInfo(source).Length;
            return items;
        }

        /// <summary>
        /// 用第一项的数字信封解密；CA类型不是“CA锁”的都按手机盾（扫码）解密。
        /// </summary>
        public void Decrypt(string source, string dest, List<CAItem> items, int size)
        {
            if (!(items.Count > 0))
                throw new Exception("未传入有效的数字信封");
            // The CA kind text maps back to a code: exactly "CA锁" gives "127", and anything else,
            // including null, gives "391".
            Service.DecryptFileByTBR(source, dest, items[0].数字信封, items[0].CA类型 == CASort.CA锁.ToString() ? "127" : "391");
        }

        public void Close(bool success)
        {
            // The success flag is passed on to SecurityService.Close.
            Service.Close(success);
        }

        public string GetIssuer() { return Service.GetIssuer(); }

        public string GetCASerial() { return Service.GetCASerial(); }

        public string GetCAName() { return Service.GetCAName(); }

        public string GetPublicSignKey() { return Service.GetPublicSignKey(); }

        public string GetEncryptCertSN() { return Service.GetEncryptCertSN(); }

        public string GetSignCertSN() { return Service.GetSignCertSN(); }

        /// <summary>
        /// The validity text comes from the shared SecurityService instance.
        /// </summary>
        public string GetCATermOfValidity() { return Service.GetCATermOfValidity(); }
    }
}
