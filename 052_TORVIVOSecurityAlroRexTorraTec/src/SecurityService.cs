/*
 * Routes certificate signing, verification, encryption, decryption and certificate lookups to one
 * of two back-end services, chosen by the string held in CA类型. InitService sets that choice
 * through a selection dialog run on a hidden zero-size form, unless the ini setting QREnabled is
 * false, which forces CA锁. Close clears the choice again. Signing and the certificate getters
 * throw while no choice is set, while Decrypt and VerifySignFile route by the type carried in the
 * passed items instead. GetCAName and GetCAInfos open and close a choice themselves when none is
 * set, and a shared init counter stops GetCAName's delayed close from undoing a later InitService.
 */
using TORVIVO.Framework;
using TORVIVO.Security.Common;
using TORVIVO.Security.AlroRex.GALMEVAN;
using TORVIVO.Security.AlroRex.GALMEVAN.StatusHelper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TORVIVO.Security.AlroRex.TorraTec
{
    /// <summary>
    /// The service stores the string that Name() returns for a value, never the number, so CA类型 is
    /// compared against CASort.CA锁.Name() or CASort.手机盾.Name().
    /// </summary>
    public enum CASort
    {

        未初始化 = -1,
        CA锁 = 1,
        手机盾 = 2

    }
    public class SecurityService : G8BaseSecurityService, ISecurityMultEx
    {
        /// <summary>
        /// The settings file sits beside the executing assembly with the same name and the
        /// extension changed to ini.
        /// </summary>
        static string Ini = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");
        /// <summary>
        /// This is read once, when the type initializes, with true passed as the third argument;
        /// later edits to the file need a restart to take effect.
        /// </summary>
        static bool QREnabled = IniHelper.Get(Ini, "QREnabled", true);
        private string CA使用者类型;
        private string CA机构编码;
        private string 个人CA身份证号MD5;
        private string 企业社会信用代码;
        private string 加密算法;
        private string 签名算法;
        /// <summary>
        /// An empty string here means no choice is active; InitService, ChangeSignature and Decrypt
        /// set it, and Close resets it to empty.
        /// </summary>
        private string CA类型 = string.Empty;
        private TORVIVO.Security.AlroRex.WL.SecurityService 介质CA_Service = new TORVIVO.Security.AlroRex.WL.SecurityService();
        private GALMEVAN.SecurityService GALMEVAN_Service = new GALMEVAN.SecurityService();
        /// <summary>
        /// This is the owner handle passed to the selection dialog in InitService.
        /// </summary>
        public IntPtr ParentHandle { get; set; }
        /// <summary>
        /// This field and the six string fields above are filled only by SetCAInfoEx and copied
        /// into the item that Decrypt passes to the GALMEVAN service.
        /// </summary>
        private string 加密证书序列号 = "";
        /// <summary>
        /// Control.Invoke needs a created window handle, which is why the constructor shows this
        /// form before InitService can marshal the dialog onto it.
        /// </summary>
        Form frm = new Form();
        public SecurityService()
        {

            // The static ChangeSignature always acts on the most recently constructed instance,
            // through this assignment.
            current = this;

            // For example, a working area of 1920 by 1040 places the zero-size form at (960, 520).
            int pointX = Screen.PrimaryScreen.WorkingArea.Width / 2;
            int pointY = Screen.PrimaryScreen.WorkingArea.Height / 2;

            frm.FormBorderStyle = FormBorderStyle.None;
            frm.ShowInTaskbar = false;
            frm.TopMost = true;
            frm.Show();
            frm.Size = new System.Drawing.Size(0, 0);
            frm.Location = new System.Drawing.Point(pointX, pointY);
            frm.Opacity = 1;
            if (!QREnabled)
                ChangeSignature(CASort.CA锁);
        }
        /// <summary>
        /// Because this writes to current, calling it before any instance exists throws a
        /// NullReferenceException.
        /// </summary>
        public static void ChangeSignature(CASort casort)
        {
            current.CA类型 = casort.Name();
        }
        private static SecurityService current;
        /// <summary>
        /// Every InitService call increments this counter, so GetCAName's delayed close can tell
        /// whether a newer initialization happened after it started waiting.
        /// </summary>
        private int 初始化次数;
        public bool InitService(OpSort sort)
        {
            bool ret = false;
            // The increment comes first, before any early failure, so even a cancelled
            // initialization counts as newer for a pending delayed close.
            初始化次数++;
            try
            {
                // Runs on the hidden form's thread so the selection dialog has a UI owner.
                frm.Invoke(new MethodInvoker(() =>
                {
                    if (!QREnabled)
                        ChangeSignature(CASort.CA锁);
                    if (string.IsNullOrEmpty(CA类型))
                    {
                        ret = GMessageHelper.ShowDialogWithBg(new frmSelect(), ParentHandle) != DialogResult.Cancel;
                    }
                    // The dialog's return value is overwritten here, so success depends only on
                    // whether CA类型 is non-empty after the dialog.
                    ret = !string.IsNullOrEmpty(CA类型);
                }));
                if (CA类型 == CASort.手机盾.Name() && sort == OpSort.上传)
                {
                    // For 手机盾 with an upload operation, the result is replaced by whether the QR
                    // code could be created.
                    ret = GALMEVAN_Service.CreateQRCode(QRCodeType.签名上传);
                }
                return ret;
            }
            finally
            {
                // ret is still false if anything above throws, so a failure or exception also
                // clears the choice through Close.
                if (!ret)
                    this.Close(false);

                
            }
        }
        public List<CAItem> SignFile(string file)
        {
            if (string.IsNullOrEmpty(CA类型))
                throw new Exception("请先调用InitService");
            var items = new List<CAItem>();
            // If CA类型 matches neither value, the list comes back empty rather than throwing.
            if (CA类型 == CASort.CA锁.Name())
            {
                items = 介质CA_Service.SignFile(file);
            }
            else
            if (CA类型 == CASort.手机盾.Name())
            {
                var sign = GALMEVAN_Service.SignFile(file);
                var item = new CAItemEX
                {
                    CA类型 = CA类型,
                    数字签名 = sign,
                    签名公钥 = GALMEVAN_Service.GetPublicSignKey(),
                    签名证书序列号 = GALMEVAN_Service.GetSignCertSN(),
                    签名算法 = GALMEVAN_Service.GetSignAlgorithmType()
                };
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// This either returns true or throws; it never returns false.
        /// </summary>
        public bool VerifySignFile(string file, List<CAItem> items)
        {
            if (!(items.Count > 0))
                throw new Exception("未传入有效的数字签名");
            foreach (var item in items)
            {

                // Each item is routed by its own CA类型, not by the instance's choice, so it works
                // without InitService; for a CA锁 item, the whole list is handed to the medium
                // service.
                if (item.CA类型 == CASort.CA锁.Name())
                {
                    if (!介质CA_Service.VerifySignFile(file, items))
                        throw new Exception("数字签名校验不通过");
                }
                else  if (item.CA类型 == CASort.手机盾.Name())
                {
                    // The algorithm argument is the 签名算法 field set through SetCAInfoEx, not a
                    // value taken from the item.
                    if (!GALMEVAN_Service.VerifySignFile(file, item.数字签名,签名算法))
                        throw new Exception("数字签名校验不通过");
                }
                else
                {
                    throw new Exception("数字签名校验不通过");
                }
            }
            return true;
        }
        public List<CAItem> SignAndEncrypt(string source, string dest, out int DBDFileContentSize)
        {
            if (string.IsNullOrEmpty(CA类型))
                throw new Exception("请先调用InitService");
            // The size stays 0 when CA类型 matches neither value, and the returned list is then
            // empty.
            int _DBDFileContentSize = 0;
            string md5 = SecurityHelper.MD5FileHash(source);
            List<CAItem> items = new List<CAItem>();
            if (CA类型 == CASort.CA锁.Name())
            {

                items = (介质CA_Service.SignAndEncryptFile(source, dest, out _DBDFileContentSize));
            }
            else
            if (CA类型 == CASort.手机盾.Name())
            {
                var sign = GALMEVAN_Service.SignFile(source);
                // The initializer runs in order, so the signature is made from the source before
                // EncryptFile writes dest and sets the size.
                items.Add(new CAItem
                {
                    CA类型 = CA类型,
                    数字签名 = sign,
                    签名公钥 = GALMEVAN_Service.GetPublicSignKey(),
                    签名证书序列号 = GALMEVAN_Service.GetSignCertSN(),
                    数字信封 = GALMEVAN_Service.EncryptFile(source, dest, out _DBDFileContentSize),
                    加密公钥 = GALMEVAN_Service.GetPublicEncryptKey(),
                    加密证书序列号 = GALMEVAN_Service.GetEncryptCertSN(),
                });
            }
            DBDFileContentSize = _DBDFileContentSize;
            return items;
        }
        public void Decrypt(string source, string dest, List<CAItem> items, int DBDFileContentSize)
        {

            if (!(items.Count > 0))
                throw new Exception("未传入有效的数字信封");
            // Adopting the first item's type here changes the instance's choice, so later getters
            // and Close act on that type.
            CA类型 = items[0].CA类型;
            // Only items[0] is inspected; any type other than CA锁 falls through to the GALMEVAN
            // service.
            if (items[0].CA类型 == CASort.CA锁.Name())
            {
                介质CA_Service.DecryptFile(source, dest, items, DBDFileContentSize);
            }
            else
            {
                var item = new CAItemEX();
                // GetCAInfoEx gives a non-null item only when CA类型 is 手机盾 and the service returns
                // entries; the lines below then overwrite those fields with the values stored by
                // SetCAInfoEx, which are null if it was never called.
                item = GetCAInfoEx() ?? item;
                item.数字信封 = items[0].数字信封;
                item.CA机构编码 = this.CA机构编码;
                item.加密算法 = this.加密算法;
                item.CA使用者类型 = this.CA使用者类型;
                item.个人CA身份证号MD5 = this.个人CA身份证号MD5;
                item.企业社会信用代码 = this.企业社会信用代码;
                item.加密算法 = this.加密算法;
                item.签名算法 = this.签名算法;
                item.加密证书序列号 = this.加密证书序列号;
                GALMEVAN_Service.DecryptFile(source, dest,item,DBDFileContentSize);
            }
        }
        public void Close(bool sussess)
        {
            // Only the 手机盾 service has its own close call; clearing CA类型 makes the next
            // InitService show the selection dialog again.
            if (CA类型 == CASort.手机盾.Name())
                GALMEVAN_Service.Close();
            CA类型 = "";
        }
        public string GetIssuer()
        {
            if (string.IsNullOrEmpty(CA类型))
            {
                throw new Exception("未初始化CA锁类型");
            }
            // Any non-empty value other than CA锁 is answered by the GALMEVAN service; the getters
            // below follow the same rule.
            return (CA类型 == CASort.CA锁.Name()) ? 介质CA_Service.GetIssuer() : this.GALMEVAN_Service.GetIssuer();
        }
        public string GetCASerial()
        {
            if (string.IsNullOrEmpty(CA类型))
            {
                throw new Exception("未初始化CA锁类型");
            }
            return CA类型 == CASort.CA锁.Name() ? 介质CA_Service.GetCASerial() : this.GALMEVAN_Service.GetCASerial();
        }
        public string GetSignCertSN()
        {
            if (string.IsNullOrEmpty(CA类型))
            {
                throw new Exception("未初始化CA锁类型");
            }
            return CA类型 == CASort.CA锁.Name() ? 介质CA_Service.GetSignCertSN() : this.GALMEVAN_Service.GetSignCertSN();
        }
        public string GetPublicSignKey()
        {
            if (string.IsNullOrEmpty(CA类型))
            {
                throw new Exception("未初始化CA锁类型");
            }
            return CA类型 == CASort.CA锁.Name() ? 介质CA_Service.GetPublicSignKey() : this.GALMEVAN_Service.GetPublicSignKey();
        }
        public string GetEncryptCertSN()
        {
            if (string.IsNullOrEmpty(CA类型))
            {
                throw new Exception("未初始化CA锁类型");
            }
            return CA类型 == CASort.CA锁.Name() ? 介质CA_Service.GetEncryptCertSN() : this.GALMEVAN_Service.GetEncryptCertSN();
        }
        public string GetCAName()
        {
            bool _isClose = true;
            if (!string.IsNullOrEmpty(CA类型))
            {
                _isClose = false;
            }
            try
            {
                // When no choice existed, this runs its own initialization; if the dialog is
                // cancelled, CA类型 stays empty and the cancel exception below is thrown.
                if (_isClose)
                    this.InitService(OpSort.招投标);
                if (CA类型 == CASort.CA锁.Name())
                {
                    try
                    {
                        return 介质CA_Service.GetCAName();
                    }
                    catch (Exception ex)
                    {
                        // A failure whose inner exception text contains the
                        // component-initialization marker is replaced with a driver-crash message;
                        // any other exception is rethrown.
                        if (ex.InnerException != null && ex.InnerException.ToString().Contains("CA组件初始化异常"))
                            throw new Exception("CA数字证书应用环境加解密驱动程序崩溃，请尝试重新安装驱动或联系厂家。");
                        throw ex;
                    }
                }

                if (CA类型 == CASort.手机盾.Name())
                {
                    return this.GALMEVAN_Service.GetCAName();
                }
                throw new Exception("已取消操作，未能读取单位名称！");
            }
            finally
            {
                if (_isClose)
                {
                    // Closing is delayed by about two seconds on a pool thread, which spins until
                    // the time is up. The method returns before the close happens; an InitService
                    // called meanwhile keeps the selection for its operation, so it is not closed.
                    int 次数 = 初始化次数;
                    Task.Run(() =>
                    {
                        DateTime start = DateTime.Now;
                        while (true)
                        {
                            if ((DateTime.Now - start).TotalMilliseconds > 2000)
                            {
                                ServiceManager.LogDebug("CAName读取间隔:" + (DateTime.Now - start).TotalMilliseconds.ToSafeString());
                                if (次数 == 初始化次数)
                                    this.Close(true);
                                break;
                            }
                        }
                    });
                    
                }
            }
        }
        public string GetCAInfos()
        {
            // This follows the same pattern as GetCAName, but a choice it opens itself is closed
            // immediately in the finally block rather than after a delay.
            bool _isClose = true;
            if (!string.IsNullOrEmpty(CA类型))
            {
                _isClose = false;
            }
            try
            {
                if (_isClose)
                    this.InitService(OpSort.招投标);
                if (CA类型 == CASort.CA锁.Name())
                {
                    // The result has three fields separated by a vertical bar: name, serial, then
                    // an organization or legal code.
                    return 介质CA_Service.GetCAName() + "|" + 介质CA_Service.GetCASerial() + "|" + 介质CA_Service.GetOrganizationCode();
                }
                else if (CA类型 == CASort.手机盾.Name())
                {
                    return this.GALMEVAN_Service.GetCAName() + "|" + this.GALMEVAN_Service.GetCASerial() + "|" + this.GALMEVAN_Service.GetlegalCode();
                }
                throw new Exception("已取消操作，未能读取单位名称！");
            }
            finally
            {
                if (_isClose)
                    this.Close(true);
            }
        }
        /// <summary>
        /// A missing key sets its field to null, because TryGetValue assigns the default to its out
        /// argument, so each call replaces all seven values.
        /// </summary>
        public void SetCAInfoEx(Dictionary<string, string> paras)
        {
            paras.TryGetValue("CA机构编码", out CA机构编码);
            paras.TryGetValue("CA使用者类型", out CA使用者类型);
            paras.TryGetValue("个人CA身份证号MD5", out 个人CA身份证号MD5);
            paras.TryGetValue("企业社会信用代码", out 企业社会信用代码);
            paras.TryGetValue("加密算法", out 加密算法);
            paras.TryGetValue("签名算法", out 签名算法);
            paras.TryGetValue("加密证书序列号", out 加密证书序列号);
        }
        /// <summary>
        /// All seven fields are overwritten from the item, including with nulls, and a null
        /// argument throws NullReferenceException.
        /// </summary>
        public void SetCAInfoEx(CAItemEX paras)
        {
            CA机构编码 = paras.CA机构编码;
            CA使用者类型 = paras.CA使用者类型;
            个人CA身份证号MD5 = paras.个人CA身份证号MD5;
            企业社会信用代码 = paras.企业社会信用代码;
            加密算法 = paras.加密算法;
            签名算法 = paras.签名算法;
            加密证书序列号 = paras.加密证书序列号;
        }

        /// <summary>
        /// Returns null for CA锁 or when no choice is set, and Decrypt falls back to a fresh item in
        /// that case.
        /// </summary>
        public CAItemEX GetCAInfoEx()
        {
            if (CA类型 == CASort.手机盾.Name())
            {
                Dictionary<string, string> ex = this.GALMEVAN_Service.GetCAInfo();
                return GetCAItemEx(ex);
            }
            return null;
        }
        public static CAItemEX GetCAItemEx(Dictionary<string, string> list)
        {
            // A null or empty dictionary yields null rather than an item with all properties
            // empty.
            if (list == null || list.Count == 0)
            {
                return null;
            }
            CAItemEX item = new CAItemEX();
            string cA机构编码;
            // Keys that are absent leave the matching property null.
            list.TryGetValue("CA机构编码", out cA机构编码);
            string cA使用者类型;
            list.TryGetValue("CA使用者类型", out cA使用者类型);
            string 个人CA身份证号MD;
            list.TryGetValue("个人CA身份证号MD5", out 个人CA身份证号MD);
            string 企业社会信用代码;
            list.TryGetValue("企业社会信用代码", out 企业社会信用代码);
            string 加密算法;
            list.TryGetValue("加密算法", out 加密算法);
            string 签名算法;
            list.TryGetValue("签名算法", out 签名算法);
            string 加密证书序列号;
            list.TryGetValue("加密证书序列号", out 加密证书序列号);
            item.CA使用者类型 = cA使用者类型;
            item.CA机构编码 = cA机构编码;
            item.个人CA身份证号MD5 = 个人CA身份证号MD;
            item.企业社会信用代码 = 企业社会信用代码;
            item.加密算法 = 加密算法;
            item.签名算法 = 签名算法;
            item.加密证书序列号 = 加密证书序列号;
            return item;
        }
        public string GetCATermOfValidity()
        {
            // The validity term is only available from the CA锁 service; any other choice,
            // including none, gives an empty string.
            if (CA类型 == CASort.CA锁.Name())
                return 介质CA_Service.GetCATermOfValidity();
            return "";
        }
    }
}
