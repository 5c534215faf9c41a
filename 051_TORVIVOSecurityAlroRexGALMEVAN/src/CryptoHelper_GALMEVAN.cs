/*
 * Drives QR-code based certificate operations (login, sign, encrypt, decrypt) against a remote
 * service and keeps their results in static fields. ApplyQrCode requests a code and records the
 * operation type, and PollingQrStatus must follow it: it picks its status and result endpoints
 * from that recorded type and fills the shared fields once a scan completes. The public entry
 * points show modal QR dialogs and then read those fields: SignFile returns _SignResult,
 * EncryptFile wraps an SM4 key with the cached encryption certificate, and DecryptFile uploads an
 * envelope and SM4-decrypts the file. CleanCaches resets the shared state between operations.
 */
using TORVIVO.Framework;
using TORVIVO.Security.Common;
using TORVIVO.Security.GALMEVAN;
using TORVIVO.Security.AlroRex.GALMEVAN.JsonModel;
using TORVIVO.Security.ZallaNix;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Windows.Forms;
using ZXing.QrCode;
using TORVIVO.Security.DraneLin;

namespace TORVIVO.Security.AlroRex.GALMEVAN
{
    /// <summary>
    /// Holds one HTTP request: target URL, JSON body and client credentials read from an ini file
    /// next to the executing assembly.
    /// </summary>
    public class PostParam
    {
        public string serviceUrl { get; set; }

        public string postDataStr { get; set; } = string.Empty;

        public string clientId { get; }
        public string clientSecret { get; }

        /// <summary>
        /// Every key defaults to an empty string when absent from the ini. clientId and
        /// clientSecret are get-only, so they are fixed at construction.
        /// </summary>
        public PostParam()
        {
            string ini = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");
            serviceUrl = IniHelper.Get(ini, "serviceUrl", "");
            clientId = IniHelper.Get(ini, "clientId", "");
            clientSecret = IniHelper.Get(ini, "clientSecret", "");
        }

        /// <summary>
        /// Resets only the URL and body so the same instance can send a follow-up request; the
        /// credentials are kept.
        /// </summary>
        public void clearData()
        {
            serviceUrl = string.Empty;
            postDataStr = string.Empty;
        }

        /// <summary>
        /// 获取Token
        /// </summary>
        /// <returns></returns>
        public string CalcToken()
        {
            string clientId = this.clientId;
            string clientSecret = this.clientSecret;

            // The token expires 300 seconds after the local current time.
            int timeOut = 300;
            DateTime dt = DateTime.Now.AddSeconds(timeOut);
            // DateTime ticks are 100 ns units counted from year 1; dividing by 10^7 gives seconds,
            // and subtracting 62135596800 turns them into Unix seconds. For example, an instant 90
            // seconds after the Unix epoch yields the string "90".
            string sExpdate = (dt.ToUniversalTime().Ticks / 10000000 - 62135596800).ToString();
            string urlencode = Convert.ToBase64String(Encoding.UTF8.GetBytes(HttpUtility.UrlEncode(sExpdate, Encoding.UTF8)));
            // HMAC-SHA1 is keyed with the UTF-8 client secret over the Base64 text (not over the
            // raw expiry). The digest is Base64-encoded, then '+' becomes '-' and '/' becomes '_';
            // '=' padding is left as is.
            string signDataStr = Convert.ToBase64String(new System.Security.Cryptography.HMACSHA1(Encoding.UTF8.GetBytes(clientSecret)).ComputeHash(Encoding.UTF8.GetBytes(urlencode))).Replace("+", "-").Replace("/", "_");

            // Joins clientId, signature and Base64 expiry with '@'.
            string authInfo = clientId + "@" + signDataStr + "@" + urlencode;

            // The final value is Base64 of "clientId:clientSecret:" followed by the '@'-joined
            // string.
            authInfo = clientId + ":" + clientSecret + ":" + authInfo;
            byte[] bytes = Encoding.UTF8.GetBytes(authInfo);
            authInfo = Convert.ToBase64String(bytes);

            return authInfo;
        }
    }

    /// <summary>
    /// Static state shared by every QR operation: callers and dialogs read the underscore fields
    /// after a scan completes, so only one operation's results are held at a time.
    /// </summary>
    public static class CryptoHelper_GALMEVAN
    {

        #region var
        /// <summary>
        /// Owner window handle passed to every modal dialog shown here.
        /// </summary>
        public static nint ParentHandle = IntPtr.Zero;
        public static string Ini = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");
        /// <summary>
        /// Base address to which each endpoint path is appended; it falls back to the literal
        /// default when the ini has no serviceUrl.
        /// </summary>
        public static string serviceUrl = IniHelper.Get(Ini, "serviceUrl", @"http://203.0.113.10:8394");

        public static string _tid = string.Empty;//请求唯一ID, 用来查询请求结果和状态等
        public static string _resultMsg = string.Empty;//返回的消息
        public static string _CAName = string.Empty;//CA名
        public static string _EncryptPubKey = string.Empty;//加密证书公钥
        public static string _EncryptSerialNum = string.Empty;//加密证书序列号

        public static string _userType = string.Empty;//CA使用者类型
        public static string _encryptAlgorithmType = string.Empty;//加密算法
        public static string _signAlgorithmType = string.Empty;//签名算法
        public static string _idCardMD5 = string.Empty;//个人CA身份证号MD5
        public static string _caOrgType = string.Empty;//CA机构编码
        public static string _legalCode = string.Empty;//企业社会信用代码
        public static string _AccessToken = string.Empty;//解密授权识别码
        public static string _SignResult = string.Empty;//签名结果
        public static string _SignSerialNum = string.Empty;//签名证书序列号
        public static string _SignPubKey = string.Empty;//签名证书公钥

        /// <summary>
        /// Set by ApplyQrCode and read by PollingQrStatus to choose endpoints; CleanCaches does not
        /// reset it.
        /// </summary>
        public static StatusHelper.QRCodeType _QRCodeType;

        /// <summary>
        /// Becomes true only after PollingQrStatus has fetched and stored a result; ApplyQrCode and
        /// CleanCaches set it back to false.
        /// </summary>
        public static bool _QrStatus = false;

        #endregion

        #region tool

        /// <summary>
        /// Returns whole seconds from local-time Unix epoch to dt.
        /// </summary>
        public static long ConvertDataTimeToLong(DateTime dt)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            TimeSpan toNow = dt.Subtract(dtStart);
            long tickLongTime = toNow.Ticks;
            // Dropping the last four decimal digits divides ticks by 10^4, giving milliseconds,
            // and the next line divides by 1000. Example: 15,000,000 ticks becomes "1500", then
            // 1500 / 1000 = 1.
            tickLongTime = long.Parse(tickLongTime.ToString().Substring(0, tickLongTime.ToString().Length - 4));
            return tickLongTime / 1000;
        }

        #endregion

        #region info

        /// <summary>
        /// 获取CA名
        /// </summary>
        public static string GetCAName()
        {
            // An empty name starts the login dialog; CreatQRCode throws if it is cancelled, so
            // this only returns after a login attempt.
            if (string.IsNullOrEmpty(_CAName))
            {
                CreatQRCode(StatusHelper.QRCodeType.登录);
            }
            return _CAName;
        }

        /// <summary>
        /// 清除全部缓存
        /// </summary>
        public static void CleanCaches()
        {
            // Resets every cached result and the scan flag; _QRCodeType, ParentHandle and
            // serviceUrl are left alone.
            _tid = string.Empty;
            _resultMsg = string.Empty;
            _CAName = string.Empty;
            _EncryptPubKey = string.Empty;
            _EncryptSerialNum = string.Empty;

            _userType = string.Empty;
            _signAlgorithmType = string.Empty;
            _encryptAlgorithmType = string.Empty;
            _idCardMD5 = string.Empty;
            _caOrgType = string.Empty;
            _legalCode = string.Empty;
            _AccessToken = string.Empty;
            _SignResult = string.Empty;
            _SignPubKey = string.Empty;
            _SignSerialNum = string.Empty;
            _QrStatus = false;

        }

        /// <summary>
        /// 保存CA信息
        /// </summary>
        /// <param name="paras"></param>
        public static void SetCAInfo(Dictionary<string, string> paras)
        {
            // Each of the seven keys must be present, or the indexer throws KeyNotFoundException
            // partway through with earlier fields already assigned. The encryption public key is
            // not part of this set.
            _caOrgType = paras["CA机构编码"];
            _userType = paras["CA使用者类型"];
            _idCardMD5 = paras["个人CA身份证号MD5"];
            _legalCode = paras["企业社会信用代码"];
            _encryptAlgorithmType = paras["加密算法"];
            _signAlgorithmType = paras["签名算法"];
            _EncryptSerialNum = paras["加密证书序列号"];
        }


        /// <summary>
        /// 加载CA信息
        /// </summary>
        public static Dictionary<string, string> GetCAInfo()
        {
            // Uses the same seven keys that SetCAInfo reads, so its output can be passed back to
            // SetCAInfo.
            Dictionary<string, string> paras = new Dictionary<string, string>();
            paras.Add("CA机构编码", _caOrgType);
            paras.Add("CA使用者类型", _userType);
            paras.Add("个人CA身份证号MD5", _idCardMD5);
            paras.Add("企业社会信用代码", _legalCode);
            paras.Add("加密算法", _encryptAlgorithmType);
            paras.Add("签名算法", _signAlgorithmType);
            paras.Add("加密证书序列号", _EncryptSerialNum);

            return paras;
        }


        #endregion

        #region private


        /// <summary>
        /// 申请二维码
        /// </summary>
        /// <param name="qrCodeType">操作类型</param>
        /// <param name="signFilePath">签名文件路径</param>
        /// <param name="cAItem">解密使用的CA信息</param>
        public static PostReturn_QrCodeInfo ApplyQrCode(StatusHelper.QRCodeType qrCodeType, string signFilePath = "", CAItemEX cAItem = null)
        {
            //重置“登录成功”状态
            _tid = string.Empty;
            // Clears the previous request id and scan flag so a stale success is not seen by the
            // next poll.
            _QrStatus = false;

            // 保存操作类型
            _QRCodeType = qrCodeType;

            // PostParam still reads its credentials from the ini, but the URL is replaced with the
            // static serviceUrl.
            PostParam obj = new PostParam();
            obj.serviceUrl = serviceUrl;
            // A type not handled here posts an empty body to the bare base URL.
            switch (qrCodeType)
            {
                case StatusHelper.QRCodeType.登录:
                    obj.serviceUrl += "/api/zsqz/getQr";
                    break;

                case StatusHelper.QRCodeType.签名:
                    obj.serviceUrl += "/api/zsqz/generateMessageSignatureQRCode";
                    // The MD5 hash of the file is sent, not its content; VerifySignFile hashes the
                    // file the same way, so the signature covers that hash string.
                    obj.postDataStr = "{\"signatureMessage\":\"" + SecurityHelper.MD5FileHash(signFilePath) + "\"}";//这里改为对文件hash，后续方便验签时对比

                    break;

                case StatusHelper.QRCodeType.加密:
                    obj.serviceUrl += "/api/zsqz/generateMessageEncryptQRCode";
                    break;

                case StatusHelper.QRCodeType.解密:
                    // For 解密, cAItem must be given with a non-empty user type and ID hash; orgCode
                    // is sent even when empty.
                    if (string.IsNullOrEmpty(cAItem.CA使用者类型)) throw new Exception("CA使用者类型为空，解密失败！");
                    if (string.IsNullOrEmpty(cAItem.个人CA身份证号MD5)) throw new Exception("个人CA身份证号哈希值为空，解密失败！");
                    obj.serviceUrl += "/api/zsqz/generateMessageDecryptQRCod";
                    obj.postDataStr = "{\"idCardHash\":\"" + cAItem.个人CA身份证号MD5 + "\",\"decryptionUserType\":\"" + cAItem.CA使用者类型 + "\",\"orgCode\":\"" + cAItem.企业社会信用代码 + "\"}";
                    break;

            }

            // The raw response is deserialized directly; its data.tid is what PollingQrStatus
            // later sends.
            string result = HtmlRequstHelper.PostUrl(obj, true);
            PostReturn_QrCodeInfo getQrcode = JsonConvert.DeserializeObject<PostReturn_QrCodeInfo>(result);

            return getQrcode;
        }

        /// <summary>
        /// 查询二维码状态
        /// </summary>
        /// <param name="qr"></param>
        /// <returns></returns>
        public static bool QueryQrStatus(PostReturn_QrCodeInfo qr)
        {
            // Performs a single poll per call, so callers repeat it until it returns true.
            PollingQrStatus(qr);
            return _QrStatus;
        }

        /// <summary>
        /// 轮询二维码状态
        /// </summary>
        /// <param name="qr"></param>
        public static void PollingQrStatus(PostReturn_QrCodeInfo qr)
        {

            try
            {
                PostParam obj = new PostParam();
                obj.serviceUrl = serviceUrl;
                // The status endpoint comes from the type saved by the latest ApplyQrCode, not
                // from qr.
                switch (_QRCodeType)
                {
                    case StatusHelper.QRCodeType.登录:
                        obj.serviceUrl += "/api/zsqz/queryQRCodeScannedStatus";
                        break;

                    case StatusHelper.QRCodeType.签名:
                        obj.serviceUrl += "/api/zsqz/sign/queryQRCodeScannedStatus";
                        break;

                    case StatusHelper.QRCodeType.加密:
                        obj.serviceUrl += "/api/zsqz/encrypt/queryQRCodeScannedStatus";
                        break;

                    case StatusHelper.QRCodeType.解密:
                        obj.serviceUrl += "/api/zsqz/decrypt/queryQRCodeScannedStatus";
                        break;

                }
                // The tid is concatenated into the JSON as is.
                obj.postDataStr = "{\"tid\":\"" + qr.data.tid + "\"}";

                // True means the code has been scanned and confirmed. The result endpoint is then
                // called with the same tid; on false nothing is changed.
                bool qrstatus = HtmlRequstHelper.HtmlRequestForPollingQrStatusDynamic(obj);
                if (qrstatus)//轮询成功
                {
                    obj.clearData();
                    obj.serviceUrl = serviceUrl;
                    switch (_QRCodeType)
                    {
                        case StatusHelper.QRCodeType.登录:
                            obj.serviceUrl += "/api/zsqz/getOrgAuthInfo";
                            obj.postDataStr = "{\"tid\":\"" + qr.data.tid + "\"}";
                            PostReturn_LoginInfo loginInfo = HtmlRequstHelper.HtmlRequestForLoginInfoDynamic(obj);
                            _tid = qr.data.tid;
                            // "01" takes the personal name; any other value takes the organisation
                            // name.
                            if (loginInfo.data.loginUserType == "01")
                            {
                                _CAName = loginInfo.data.personalName;//个人姓名
                            }
                            else
                            {
                                _CAName = loginInfo.data.orgName;//公司名称
                            }
                            _SignSerialNum = loginInfo.data.signatureCertSn;
                            _legalCode = loginInfo.data.orgCode;
                            // The message comes from the QR application response, not from the
                            // login-info response.
                            _resultMsg = qr.msg; //自定义返回信息，不使用轮询的返回值 "登陆成功"
                            break;
                        case StatusHelper.QRCodeType.签名:
                            obj.serviceUrl += "/api/zsqz/getMessageSignatureValue";
                            obj.postDataStr = "{\"tid\":\"" + qr.data.tid + "\"}";
                            PostReturn_SignatureValue signatureInfo = HtmlRequstHelper.HtmlRequestForSignatureValueDynamic(obj);
                            _tid = qr.data.tid;
                            _SignResult = signatureInfo.data.messageSignatureValue;
                            _SignSerialNum = signatureInfo.data.signatureCertSn;
                            _SignPubKey = signatureInfo.data.signatureCert;
                            _signAlgorithmType = signatureInfo.data.publicKeyAlgorithm;
                            _resultMsg = qr.msg;
                            break;
                        case StatusHelper.QRCodeType.加密:
                            obj.serviceUrl += "/api/zsqz/getEncryptedOrgInfoAndCertificatePublicKey";
                            obj.postDataStr = "{\"tid\":\"" + qr.data.tid + "\"}";
                            PostReturn_EncryptInfo encryptInfo = HtmlRequstHelper.HtmlRequestForEncryptInfoDynamic(obj);
                            _tid = qr.data.tid;
                            if (encryptInfo.data.encryptionUserType == "01")
                            {
                                _CAName = encryptInfo.data.personalName;//个人姓名
                            }
                            else
                            {
                                _CAName = encryptInfo.data.orgName;//公司名称
                            }
                            _EncryptPubKey = encryptInfo.data.encryptionCert;
                            // Each required encryption field throws when empty. Because the fields
                            // are assigned in order, values set before the failing one stay cached
                            // while _QrStatus stays false.
                            if (string.IsNullOrEmpty(_EncryptPubKey)) throw new Exception("加密证书公钥为空，加密失败！");
                            _EncryptSerialNum = encryptInfo.data.encryptionCertSn;
                            if (string.IsNullOrEmpty(_EncryptSerialNum)) throw new Exception("加密证书序列号为空，加密失败！");
                            _idCardMD5 = encryptInfo.data.idCardHash;
                            if (string.IsNullOrEmpty(_idCardMD5)) throw new Exception("证件号哈希值为空，加密失败！");
                            _caOrgType = encryptInfo.data.caOrgCode;
                            if (string.IsNullOrEmpty(_caOrgType)) throw new Exception("CA机构编码为空，加密失败！");
                            _userType = encryptInfo.data.encryptionUserType;
                            if (string.IsNullOrEmpty(_userType)) throw new Exception("用户类型为空，加密失败！");
                            _legalCode = encryptInfo.data.orgCode;
                            // An empty or null organisation code is stored as "" instead of
                            // failing.
                            if (string.IsNullOrEmpty(_legalCode)) _legalCode = "";
                            _encryptAlgorithmType = encryptInfo.data.publicKeyAlgorithm;
                            if (string.IsNullOrEmpty(_encryptAlgorithmType)) throw new Exception("公钥算法为空，加密失败！");
                            _resultMsg = qr.msg;
                            break;

                        case StatusHelper.QRCodeType.解密:
                            obj.serviceUrl += "/api/zsqz/getDeryptedOrgInfo";
                            obj.postDataStr = "{\"tid\":\"" + qr.data.tid + "\"}";
                            PostReturn_SignInfo SignInfo = HtmlRequstHelper.HtmlRequestForSignInfoDynamic(obj);
                            _tid = qr.data.tid;
                            _AccessToken = SignInfo.data.accessToken;
                            if (string.IsNullOrEmpty(_AccessToken)) throw new Exception("授权令牌为空，解密失败！");
                            _userType = SignInfo.data.decryptionUserType;
                            _idCardMD5 = SignInfo.data.idCardHash;
                            _legalCode = SignInfo.data.orgCode;
                            _resultMsg = qr.msg;
                            break;


                    }
                    // Reached only after the branch for the current type finished without
                    // throwing.
                    _QrStatus = true;
                }
            }
            catch (NetworkException ex)
            {
                // Both handlers log and rethrow, so failures reach the caller after being logged.
                ServiceManager.LogError(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                ServiceManager.LogError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// 创建二维码
        /// </summary>
        /// <param name="qrCodeType">操作类型</param>
        /// <returns>sucess/faile</returns>
        public static bool CreatQRCode(StatusHelper.QRCodeType qrCodeType)
        {
            // Stays false unless the dialog returns OK. The finally block then clears caches and
            // throws, so callers see either true or an exception.
            bool retValue = false;
            try
            {
                QRBaseForm form;
                // Only login and encryption dialogs are created here; both clear caches first, and
                // any other type throws.
                switch (qrCodeType)
                {
                    case StatusHelper.QRCodeType.登录:
                        CleanCaches();
                        form = new frmQRCode();
                        break;

                    case StatusHelper.QRCodeType.加密:
                        CleanCaches();
                        form = new frmQRCodeEncrypt("");
                        break;
                    default:
                        throw new Exception(string.Format("未实现的操作类型{0}", qrCodeType.Name()));
                }
                //使用 Owner 或 ShowDialogWithBg 显示窗口,是为了避免弹出窗口到任务栏
                retValue = DialogResult.OK == GMessageHelper.ShowDialogWithBg(form, ParentHandle);
                // An error captured by the dialog is rethrown even when the dialog returned OK.
                if (form.LastException != null) throw form.LastException;
                return retValue;
            }
            finally
            {
                //重置请求
                if (!retValue)
                {
                    // When this throw runs, it replaces any exception already raised in the try
                    // block, including the default-case one.
                    CleanCaches();
                    throw new Exception("已取消操作，未扫码二维码！");
                }
            }
        }

        /// <summary>
        /// 签名，已经算数字签名了。
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static string SignFile(string file)
        {
            //使用 Owner 或 ShowDialogWithBg 显示窗口,是为了避免弹出窗口到任务栏
            QRBaseForm form = new frmQRCodeSign(file);
            bool retValue = false;
            // Nothing here clears caches first; after OK, the result comes from whatever
            // _SignResult holds.
            retValue = DialogResult.OK == GMessageHelper.ShowDialogWithBg(form, ParentHandle);
            if (form.LastException != null) throw form.LastException;

            if (!retValue)
            {
                throw new Exception("已取消操作，未扫码二维码！");
            }

            return _SignResult;
        }

        public static bool VerifySignFile(string file, string sign, string pkey)
        {
            // The nullable value stays null unless a 200 response arrives, and the final
            // comparison turns null into false.
            bool? retValue = null;
            PostParam obj = new PostParam();
            obj.serviceUrl = serviceUrl + "/api/zsqz/verifySignatureValue";

            // The third argument is sent as publicKeyAlgorithm, together with the file's MD5 hash
            // and the signature.
            obj.postDataStr = "{\"signatureMessage\":\"" + SecurityHelper.MD5FileHash(file) + "\",\"messageSignatureValue\":\"" + sign + "\",\"publicKeyAlgorithm\":\"" + pkey + "\"}";

            string result = HtmlRequstHelper.PostUrl(obj, true);

            PostReturn_VerifySignatureInfo sss = JsonConvert.DeserializeObject<PostReturn_VerifySignatureInfo>(result);
            // Returns true only if the response parses, its code is 200 and verifySignatureResult
            // is true.
            if (sss != null && sss.code == 200)
            {
                retValue = sss.data.verifySignatureResult;
            }
            return retValue == true;
        }


        /// <summary>
        /// 加密，已经算数字加密了。
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        /// <param name="DBDFileContentSize"></param>
        /// <returns></returns>
        public static string EncryptFile(string source, string dest, out int DBDFileContentSize)
        {
            // The GetRandom string is treated as hex by HexToBytes below, and the same string is
            // passed to SM4 as the key.
            string key = SecurityHelper.GetRandom(16);
            SM4Util.SM4_ECB_Encrypt(key, source, dest, out DBDFileContentSize);
            // The wrapped key is the Base64 of the key bytes, not the hex text; DecryptFile passes
            // the server's decrypted key straight to SM4_ECB_Decrypt.
            key = Convert.ToBase64String(SecurityHelper.HexToBytes(key));
            // Depends on _encryptAlgorithmType and _EncryptPubKey having been filled by an earlier
            // completed encryption scan.
            return EncryptByCert(key);
        }

        /// <summary>
        /// 算数字信封
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static string EncryptByCert(string text)
        {
            string retValue = string.Empty;
            try
            {
                // "00" uses the EncryptionGM path and "01" the EncryptionRSA path; any other value
                // leaves the result as an empty string without an error.
                if (_encryptAlgorithmType == "00")
                {
                    retValue = EncryptionGM.CmsEncrypt(text, _EncryptPubKey);
                }
                else if (_encryptAlgorithmType == "01")
                {
                    retValue = EncryptionRSA.CmsEncrypt(text, _EncryptPubKey);
                }
                if (ServiceManager.IsDebug)
                {
                    ServiceManager.LogDebug("数字信封已生成");
                }
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as a plain Exception prefixed with the failure text,
                // keeping only the inner message.
                throw new Exception("加密失败！" + ex.Message);
            }

            return retValue;
        }

        /// <summary>
        /// 解密操作，算数字信封，解信封，SM4解文件。
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        /// <param name="item"></param>
        /// <param name="DBDFileContentSize"></param>
        public static void DecryptFile(string source, string dest, CAItemEX item, int DBDFileContentSize)
        {
            // Clears caches before the dialog, so _tid and _AccessToken below can only come from
            // this decryption scan.
            CleanCaches();
            bool retValue = false;
            QRBaseForm form = new frmQRCodeDecrypt(item);
            retValue = DialogResult.OK == GMessageHelper.ShowDialogWithBg(form, ParentHandle);
            // After a successful dialog, _tid and _AccessToken identify the authorised request for
            // the two calls that follow.
            if (form.LastException != null) throw form.LastException;

            if (!retValue)
            {
                throw new Exception("已取消操作，未扫码二维码");
            }

            string targetSymMasterKey = string.Empty;
            PostOn_DecryptInfo jsonqq = new PostOn_DecryptInfo();
            jsonqq.tid = _tid;
            jsonqq.accessToken = _AccessToken;
            jsonqq.encryptedKeyDataEnvelopeList = new List<EncryptedKeyData>();
            EncryptedKeyData ness = new EncryptedKeyData();
            // Each upload carries one envelope with a fresh lowercase GUID as its id.
            ness.encryptedKeyDataEnvelopeId = Guid.NewGuid().ToString().ToLower();

            // The item fields are checked only after the user has already scanned, and each empty
            // one aborts with its own message.
            if (string.IsNullOrEmpty(item.CA机构编码)) throw new Exception("机构编码为空，解密失败！");
            ness.caOrgCode = item.CA机构编码;
            if (string.IsNullOrEmpty(item.加密证书序列号)) throw new Exception("加密证书序列号为空，解密失败！");
            ness.encryptionCertSn = item.加密证书序列号;
            if (string.IsNullOrEmpty(item.数字信封)) throw new Exception("数字信封为空，解密失败！");
            ness.encryptionKey = item.数字信封;

            if (string.IsNullOrEmpty(item.加密算法)) throw new Exception("加密算法为空，解密失败！");
            ness.publicKeyAlgorithm = item.加密算法;
            jsonqq.encryptedKeyDataEnvelopeList.Add(ness);
            // The body is serialized by Json.NET, unlike the hand-built JSON strings elsewhere
            // here.
            string posttemp = JsonConvert.SerializeObject(jsonqq);

            PostParam objss2 = new PostParam();
            objss2.serviceUrl = serviceUrl;
            objss2.serviceUrl += "/api/zsqz/uploadEncryptedKeyDataEnvelope";
            objss2.postDataStr = posttemp;
            ServiceManager.LogDebug(string.Format("中招协扫码解密UrlEncode前数据：{0}", objss2.serviceUrl));
            PostReturn_EncryptionStrTo T00 = HtmlRequstHelper.HtmlRequestForEncryptionStrToDynamic(objss2);

            // Only a non-null 200 reply leads to fetching decrypted data; anything else throws.
            if (T00 != null && T00.code == 200)
            {
                objss2.clearData();
                objss2.serviceUrl = serviceUrl;
                objss2.serviceUrl += "/api/zsqz/getDecryptdData";
                objss2.postDataStr = "{\"tid\":\"" + _tid + "\"}";

                PostReturn_GetDecryptInfo GetDecryptInfos = HtmlRequstHelper.HtmlRequestForGetDecryptInfoDynamic(objss2);
                if (GetDecryptInfos != null && GetDecryptInfos.code == 200)
                {
                    // Each returned entry is checked in order, and a "-1" entry aborts the loop
                    // with an exception.
                    foreach (GetDecryptInfo_data data in GetDecryptInfos.data)
                    {
                        if (data.decryptStatus == "-1") throw new Exception("解密失败，请确保解密使用的账号和加密的一致");
                        // A "0" entry decrypts source into dest with its key, so several "0"
                        // entries decrypt the same file again; other statuses are skipped without
                        // error.
                        if (data.decryptStatus == "0")
                        {
                            targetSymMasterKey = data.decryptedKey;
                            SM4Util.SM4_ECB_Decrypt(targetSymMasterKey, source, dest, DBDFileContentSize);
                        }
                    }
                }
                else throw new Exception("获取解密数据失败，解密失败！");
            }
            else throw new Exception("上传数字信封失败，解密失败！");
        }

        #endregion
    }
}
