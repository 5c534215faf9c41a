/*
 * Wraps a remote QR-code service for login, signing, encryption and decryption. Each operation
 * starts with ApplyQrCode, which clears the cached results, records the QR type and asks the
 * server for a code. Callers then call QueryQrStatus with the returned code. Once the server
 * reports the code scanned, PollingQrStatus fetches the result for that type into the public
 * properties, which the getters, EncryptByCert, SignFile and the list-based DecryptFile read
 * later. Every PostParam request gets a fresh lowercase GUID nonce, a timestamp five minutes
 * ahead, an authorization built from the client id and secret, service and feature codes, business
 * data and, last, a lowercased signature. A new ApplyQrCode discards most of the results from the
 * previous scan.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Org.BouncyCastle.Math;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using TORVIVO.Framework;
using TORVIVO.Security.ZallaNix;
namespace TORVIVO.Security.GALMEVAN
{
    public partial class SecurityService : ISecurity, IRegionService
    {
        public IntPtr ParentHandle { get; set; }

        public ServiceIni serviceIni { get; set; }

        /// <summary>
        /// Transaction id of the scanned QR code, stored by PollingQrStatus; the list-based
        /// DecryptFile sends it to the server to fetch the decrypted key.
        /// </summary>
        public string _tid { get; set; }
        public string _resultMsg { get; set; }

        public string _CAName { get; set; } 
        public string _EncryptPubKey { get; set; }
        public string _EncryptSerialNum { get; set; }

        public string _userType { get; set; }

        /// <summary>
        /// "00" or "01" as returned by the encryption scan; EncryptByCert uses it to choose the CMS
        /// routine.
        /// </summary>
        public string _algorithmType { get; set; }

        public string _idCardMD5 { get; set; }

        public string _caOrgCode { get; set; }

        public string _legalCode { get; set; }

        public string _AccessToken { get; set; }

        public string _SignResult { get; set; }

        public string _SignSerialNum { get; set; }

        public string _SignPubKey { get; set; }

        public string _CertSn { get; set; }

        /// <summary>
        /// Set by ApplyQrCode and read by both switches in PollingQrStatus, so a poll always
        /// follows the most recent ApplyQrCode call.
        /// </summary>
        public StatusHelper.QRCodeType _QRCodeType { get; set; }

        public string _SubjectNumber { get; set; }
        
        public string _ApplyCertType { get; set; }

        public string _CATermOfValidity { get; set; }

        /// <summary>
        /// True only after PollingQrStatus has confirmed the scan and stored that type's data;
        /// CleanCaches resets it to false.
        /// </summary>
        public bool _QrStatus { get; set; } = false;

        public SecurityService(ServiceIni serviceIni)
        {
            this.serviceIni = serviceIni;
        }

        /// <summary>
        /// 修改配置及密码等
        /// </summary>
        public bool InitService()
        {
            return true;
        }

        /// <summary>
        /// Returns whole seconds between dt and 1970-01-01 taken in local time. Ticks are
        /// 100-nanosecond units, so cutting the last four decimal digits gives milliseconds and
        /// dividing by 1000 gives seconds. For example, 1.5 s is 15,000,000 ticks, which becomes
        /// 1500 and then 1. The tick count needs at least four digits or Substring throws.
        /// </summary>
        public long ConvertDataTimeToLong(DateTime dt)
        {
            System.DateTime timeStampBegin = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            TimeSpan toNow = dt.Subtract(timeStampBegin);
            long ticks = toNow.Ticks;

            ticks = long.Parse(ticks.ToString().Substring(0, ticks.ToString().Length - 4));

            return ticks / 1000;
        }

        /// <summary>
        /// （加密，签名，登录，解密申请二维码）
        /// </summary>
        public PostReturn_QrCodeInfo ApplyQrCode(StatusHelper.QRCodeType qrCodeType, string signFilePath = "")
        {
            CleanCaches();

            string tid = string.Empty;
            string v = string.Empty;
            _QRCodeType = qrCodeType;

            PostParam postParam = new PostParam();
            postParam.serviceIni = serviceIni;
            postParam.nonce = System.Guid.NewGuid().ToString().ToLower();
            // The timestamp is taken five minutes after the current time, not at the current time;
            // every request in this class does the same.
            postParam.timestamp = ConvertDataTimeToLong(DateTime.Now.AddMinutes(5)).ToString();
            postParam.authorization = postParam.getAuthorization(this.serviceIni.clientId, this.serviceIni.clientSecret);

            // Only login, signing and encryption are handled here; decryption codes come from the
            // four-argument overload.
            switch (this._QRCodeType)
            {
                case StatusHelper.QRCodeType.登录:
                    {
                        postParam.serviceCode = "sharedLoginRegistration";
                        postParam.featureCode = "generateLoginQRCode";
                        postParam.businessData = "";
                        break;
                    }
                case StatusHelper.QRCodeType.签名:
                    {
                        postParam.serviceCode = "messageSignature";
                        postParam.featureCode = "generateMessageSignatureQRCode";

                        // If signFilePath names an existing file, its MD5 is sent. Otherwise the
                        // string itself is sent as the message, for example a digest the caller
                        // has already computed.
                        string md5 = "";
                        if (System.IO.File.Exists(signFilePath))
                        {
                            md5 = SecurityHelper.MD5FileHash(signFilePath);
                        }
                        else
                        {
                            md5 = signFilePath;
                        }
                        postParam.businessData = postParam.getBusinessData("signatureMessage", md5);
                        break;
                    }
                case StatusHelper.QRCodeType.加密:
                    {
                        postParam.serviceCode = "messageEncrypt";
                        postParam.featureCode = "generateMessageEncryptQRCode";
                        postParam.businessData = postParam.getBusinessData("", "");
                        break;
                    }
            }

            // The signature is assigned after the service, feature and business data are set.
            postParam.signature = postParam.getSignature().ToLower();
            string resultStr = HtmlRequstHelper.PostUrl(postParam, true);
            // The raw response is deserialized without checking its status; callers must inspect
            // the returned object before polling with it.
            PostReturn_QrCodeInfo resultData = JsonConvert.DeserializeObject<PostReturn_QrCodeInfo>(resultStr);

            return resultData;
        }

        /// <summary>
        /// （加密，签名，登录，解密申请二维码）
        /// </summary>
        public PostReturn_QrCodeInfo ApplyQrCode(StatusHelper.QRCodeType qrCodeType, string _userType, string _idCardMD5, string _orgCode)
        {
            // The parameters share names with the properties and hide them. The cached user type
            // and ID-card hash cleared here stay empty, and the values are sent only in the
            // request.
            CleanCaches();

            _QRCodeType = qrCodeType;

            PostParam postParam = new PostParam();
            postParam.serviceIni = serviceIni;
            postParam.nonce = System.Guid.NewGuid().ToString().ToLower();
            postParam.timestamp = ConvertDataTimeToLong(DateTime.Now.AddMinutes(5)).ToString();
            postParam.authorization = postParam.getAuthorization(this.serviceIni.clientId, this.serviceIni.clientSecret);


            postParam.serviceCode = "messageDecrypt";
            postParam.featureCode = "generateMessageDecryptQRCode";
            // Builds the business data JSON by hand from the ID-card hash, the decryption user
            // type and the org code, in that order.
            string businessDataStr = "{\"idCardHash\":\"" + _idCardMD5 + "\",\"decryptionUserType\":\"" + _userType + "\",\"orgCode\":\"" + _orgCode + "\"}";
            postParam.businessData = businessDataStr;
            postParam.signature = postParam.getSignature().ToLower();
            string resultStr = HtmlRequstHelper.PostUrl(postParam, true);
            PostReturn_QrCodeInfo resultData = JsonConvert.DeserializeObject<PostReturn_QrCodeInfo>(resultStr);
            return resultData;
        }

        /// <summary>
        /// Makes one status query per call, so callers repeat it until it returns true. It returns
        /// false until the server reports the code scanned, and any request or validation error is
        /// thrown rather than returned.
        /// </summary>
        public bool QueryQrStatus(PostReturn_QrCodeInfo qr)
        {
            PollingQrStatus(qr);
            return _QrStatus;
        }


        /// <summary>
        /// 关闭连接,归还资源
        /// </summary>
        public void Close()
        {
            CleanCaches();
        }

        /// <summary>
        /// 服务明文摘要
        /// </summary>  
        public string SignMD5(string md5)
        {
            throw new Exception("未实现该功能");
        }

        /// <summary>
        /// 秘钥验签名
        /// </summary>  
        public bool VerifySignMD5(string md5, string sign, string pkey)
        {
            throw new Exception("未实现该功能");
        }

        /// <summary>
        /// 签名文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public string SignFile(string file)
        {
            // Returns the signature cached by the most recent signing or encryption poll, or an
            // empty string after CleanCaches; file is not read here.
            return _SignResult;
        }

        /// <summary>
        /// 文件验签
        /// </summary>
        /// <param name="file"> 验签文件路径</param>
        /// <param name="sign">签名</param>
        /// <param name="pkey">验签使用的证书公钥</param>
        /// <returns></returns>
        public bool VerifySignFile(string file, string sign, string pkey)
        {
            return FileSignature.Verify(file, sign, pkey);
        }

        /// <summary>
        /// Finds the helper batch file through the registry command for zzAppEncryptUtility. It
        /// reads the command's default value, removes the "%1" placeholder and the quotes, and
        /// trims to get the program path. For example, "\"C:\\App\\x.exe\" \"%1\"" becomes
        /// C:\App\x.exe, and the batch file is expected at C:\App\File\runReg_admin_CryptoKit.bat.
        /// Each failed step returns an empty string.
        /// </summary>
        private static String getbatpath()
        {
            // 通过注册表获取   
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"zzAppEncryptUtility\shell\open\command");
            if (key == null)
            {
                return "";
            }
            else
            {
                string path = key.GetValue("").ToSafeString().Replace("%1", "").Replace("\"", "").Trim();
                if (string.IsNullOrEmpty(path))
                {
                    return "";
                }
                else if (!System.IO.File.Exists(path))
                {
                    return "";
                }
                else
                {
                    string batpath = new System.IO.FileInfo(path).Directory + @"\File\runReg_admin_CryptoKit.bat";
                    if (string.IsNullOrEmpty(batpath))
                    {
                        return "";
                    }
                    else if (!System.IO.File.Exists(batpath))
                    {
                        return "";
                    }
                    else
                        return batpath;
                }

            }
        }

        /// <summary>
        /// 注册加密dll
        /// </summary>
        public void regEncryptdll()
        {
            // Does nothing when getbatpath finds no batch file.
            string batpath = getbatpath();
            if (!string.IsNullOrEmpty(batpath) && System.IO.File.Exists(batpath))
            {
                using (Process process = new Process())
                {
                    process.StartInfo.FileName = batpath;
                    process.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(batpath);
                    // The runas verb only asks for elevation when UseShellExecute is true. If the
                    // user declines the prompt, Process.Start throws a Win32Exception.
                    process.StartInfo.Verb = "runas";
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.UseShellExecute = true;
                    process.Start();
                    //无限期等待进程退出
                    while (!process.HasExited)
                    {
                        process.WaitForExit(1000);//等待关联进程退出
                    }

                    process.Close();
                }
            }
        }

        /// <summary>
        /// 文本用证书加密
        /// </summary>
        public string EncryptByCert(string text)
        {
            string result = string.Empty;
            try
            {
                // The key and algorithm come from an encryption scan. Any algorithm value other
                // than "00" or "01" leaves the result an empty string instead of throwing.
                if (_algorithmType == "00")
                {
                    result = EncryptionGM.CmsEncrypt(text, _EncryptPubKey);
                }
                else if (_algorithmType == "01")
                {
                    result = EncryptionRSA.CmsEncrypt(text, _EncryptPubKey);
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }

            return result;
        }

        /// <summary>
        /// 文本用证书解密
        /// </summary>
        public string DecryptByCert(string text, string certid)
        {
            throw new Exception("未实现该功能");
        }

        /// <summary>
        /// 文件加密
        /// </summary>
        public string EncryptFile(string source, string dest)
        {
            // The caller must keep the returned random key, because the file cannot be decrypted
            // without it. The three-argument DecryptFile takes it back as its envelope argument.
            string key = SecurityHelper.GetRandom(16);
            EncryptionSM4.SM4Enc(source, dest, key);
            return key;
        }

        /// <summary>
        /// 文件解密
        /// </summary>
        public void DecryptFile(string source, string dest, List<CAItem> listObj, string CA机构编码, string 个人CA身份证号MD5, string 加密算法)
        {
            string envelope = string.Empty;

            #region 中招协获取envelope
            string key = string.Empty;

            PostOn_DecryptInfo postParam = new  PostOn_DecryptInfo();
            postParam.tid = this._tid;
            postParam.accessToken = this._AccessToken;
            postParam.encryptedKeyDataEnvelopeList = new List<EncryptedKeyData>();
            // Each envelope gets its own GUID id. An empty certificate serial or envelope throws
            // before anything is sent.
            foreach(var decryptKey in listObj)
            {
                EncryptedKeyData pram = new EncryptedKeyData();
                pram.encryptedKeyDataEnvelopeId = System.Guid.NewGuid().ToString().ToLower();
                pram.encryptionCertSn = decryptKey.加密证书序列号;
                if (string.IsNullOrEmpty(decryptKey.加密证书序列号))
                    throw new Exception("加密证书序列号为空，解密失败！");
                pram.encryptionKey = decryptKey.数字信封;
                if (string.IsNullOrEmpty(decryptKey.数字信封))
                    throw new Exception("数字信封为空，解密失败！");
                pram.caOrgCode = CA机构编码;
                pram.publicKeyAlgorithm = 加密算法;
                postParam.encryptedKeyDataEnvelopeList.Add(pram);
            }
            //序列化
            string postDataStr = JsonConvert.SerializeObject(postParam);
            ServiceManager.LogDebug(string.Format("中招协扫码解密UrlEncode前数据：{0}", serviceIni.serviceUrl));

            PostParam postParam2 = new PostParam();
            postParam2.serviceIni = serviceIni;
            postParam2.nonce = System.Guid.NewGuid().ToString().ToLower();
            postParam2.timestamp = ConvertDataTimeToLong(DateTime.Now.AddMinutes(5)).ToString();
            postParam2.authorization = postParam2.getAuthorization(this.serviceIni.clientId, this.serviceIni.clientSecret);

            postParam2.serviceCode = "messageDecrypt";
            postParam2.featureCode = "uploadEncryptedKeyDataEnvelope";
            postParam2.businessData = postDataStr;
            postParam2.signature = postParam2.getSignature().ToLower();
            PostReturn_EncryptionStrTo encData = HtmlRequstHelper.HtmlRequestForEncryptionStrToDynamic(postParam2);

            // The second request is sent only if the upload returned code 200; otherwise the
            // method throws.
            if (encData != null && encData.code == 200)
            {
                // clearData is followed by setting every field again, including serviceIni, with a
                // new nonce and timestamp for the second request.
                postParam2.clearData();
                postParam2.serviceIni = serviceIni;
                postParam2.nonce = System.Guid.NewGuid().ToString().ToLower();
                postParam2.timestamp = ConvertDataTimeToLong(DateTime.Now.AddMinutes(5)).ToString();
                postParam2.authorization = postParam2.getAuthorization(this.serviceIni.clientId, this.serviceIni.clientSecret);

                postParam2.serviceCode = "messageDecrypt";
                postParam2.featureCode = "getDecryptedData";
                postParam2.businessData = postParam2.getBusinessData("tid", _tid);
                postParam2.signature = postParam2.getSignature().ToLower();
                PostReturn_GetDecryptInfo resultInfoData = HtmlRequstHelper.HtmlRequestForGetDecryptInfoDynamic(postParam2);

                if (resultInfoData != null && resultInfoData.code == 200)
                {
                    // Results are checked in order: a "-1" status before any "0" throws, even if a
                    // later entry would succeed. If no entry has status "0", the method returns
                    // without writing dest.
                    foreach (GetDecryptInfo_data decrypKeyInfo in resultInfoData.data)
                    {
                        if (decrypKeyInfo.decryptStatus == "-1")
                            throw new Exception("解密失败，请确保解密使用的账号和加密的一致");
                        else if (decrypKeyInfo.decryptStatus == "0")
                        {
                            //解密成功：0, 解密失败：-1,
                            key = decrypKeyInfo.decryptedKey;
                            EncryptionSM4.SM4Dec(source, dest, key);
                            break;
                        }
                    }
                }
                else
                    throw new Exception("获取解密数据失败，解密失败！");
            }
            else
                throw new Exception("上传数字信封失败，解密失败！");
            #endregion
        }

        /// <summary>
        /// 文件解密通过envelope
        /// </summary>
        public void DecryptFile(string source, string dest, string envelope)
        {
            // The envelope string is used directly as the EncryptionSM4 key, matching the key
            // returned by EncryptFile.
            EncryptionSM4.SM4Dec(source, dest, envelope);
        }

        /// <summary>
        /// Makes two requests. The first asks whether the code with qr.data.tid was scanned. If it
        /// was, a second request fetches that type's result into the cached properties and sets
        /// _QrStatus. qr must be the object returned by the matching ApplyQrCode call, since
        /// _QRCodeType comes from that call.
        /// </summary>
        public void PollingQrStatus(PostReturn_QrCodeInfo qr)
        {
            try
            {
                #region 扫码完成查询扫码状态
                 
                PostParam postParam = new PostParam();
                postParam.serviceIni = serviceIni;
                postParam.nonce = System.Guid.NewGuid().ToString().ToLower();
                postParam.timestamp = ConvertDataTimeToLong(DateTime.Now.AddMinutes(5)).ToString();
                postParam.authorization = postParam.getAuthorization(this.serviceIni.clientId, this.serviceIni.clientSecret);
                switch (_QRCodeType)
                {
                    case StatusHelper.QRCodeType.登录:
                        {
                            postParam.serviceCode = "sharedLoginRegistration";
                            break;
                        } 
                    case StatusHelper.QRCodeType.签名:
                        {
                            postParam.serviceCode = "messageSignature";
                            break;
                        }
                    case StatusHelper.QRCodeType.加密:
                        {
                            postParam.serviceCode = "messageEncrypt";
                            break;
                        }
                    case StatusHelper.QRCodeType.解密:
                        {
                            postParam.serviceCode = "messageDecrypt";
                            break;
                        }
                }

                postParam.featureCode = "queryQRCodeScannedStatus";
                postParam.businessData = postParam.getBusinessData("tid", qr.data.tid);
                postParam.signature = postParam.getSignature().ToLower();

                // When this returns false, nothing else changes and _QrStatus keeps its previous
                // value.
                bool isRequestStatus = HtmlRequstHelper.HtmlRequestForPollingQrStatusDynamic(postParam);

                if (isRequestStatus)
                {
                    //开始根据类型获取相应数据
                    postParam.clearData();
                    postParam.nonce = System.Guid.NewGuid().ToString().ToLower();
                    postParam.timestamp = ConvertDataTimeToLong(DateTime.Now.AddMinutes(5)).ToString();
                    postParam.authorization = postParam.getAuthorization(serviceIni.clientId, serviceIni.clientSecret);
                    
                    switch (_QRCodeType)
                    {
                        case StatusHelper.QRCodeType.登录:
                            {
                                postParam.serviceCode = "sharedLoginRegistration";
                                postParam.featureCode = "getUserAuthInfo";
                                postParam.businessData = postParam.getBusinessData("tid", qr.data.tid);
                                postParam.signature = postParam.getSignature().ToLower();
                                PostReturn_LoginInfo loginInfoData = HtmlRequstHelper.HtmlRequestForLoginInfoDynamic(postParam);

                                _tid = qr.data.tid;
                                // User type "01" takes the personal name and apply-cert type "2";
                                // any other value takes the org name and "1". The encryption case
                                // below uses the same mapping.
                                if (loginInfoData.data.loginUserType == "01")
                                {
                                    _CAName = loginInfoData.data.personalName;
                                    _ApplyCertType = "2";
                                }
                                else
                                {
                                    _CAName = loginInfoData.data.orgName;
                                    _ApplyCertType = "1";
                                }
                                _legalCode = loginInfoData.data.orgCode;
                                // The login certificate serial is stored both as _CertSn and as
                                // the signing serial, so GetCertSn and GetSignCertSN return it.
                                _CertSn = loginInfoData.data.signatureCertSn;
                                _SignSerialNum = loginInfoData.data.signatureCertSn;
                                _SignPubKey = loginInfoData.data.signatureCert;
                                
                                _resultMsg = qr.msg;
                                break;
                            }
                        case StatusHelper.QRCodeType.签名:
                            {
                                postParam.serviceCode = "messageSignature";
                                postParam.featureCode = "getMessageSignatureValue";
                                postParam.businessData = postParam.getBusinessData("tid", qr.data.tid);
                                postParam.signature = postParam.getSignature().ToLower();
                                PostReturn_SignatureValue encInfoData = HtmlRequstHelper.HtmlRequestForSignatureValueDynamic(postParam);
                                _tid = qr.data.tid;
                                _SignResult = encInfoData.data.messageSignatureValue;
                                _SignSerialNum = encInfoData.data.signatureCertSn;
                                _SignPubKey = encInfoData.data.signatureCert;
                                
                                _resultMsg = qr.msg;
                                break;
                            }
                        case StatusHelper.QRCodeType.加密:
                            {
                                postParam.serviceCode = "messageEncrypt";
                                postParam.featureCode = "getUserEncryptionCert";
                                postParam.businessData = postParam.getBusinessData("tid", qr.data.tid);
                                postParam.signature = postParam.getSignature().ToLower();
                                PostReturn_EncryptInfo encInfoData = HtmlRequstHelper.HtmlRequestForEncryptInfoDynamic(postParam);

                                _tid = qr.data.tid;
                                if (encInfoData.data.encryptionUserType == "01")
                                {
                                    _CAName = encInfoData.data.personalName;
                                    _ApplyCertType = "2";
                                }
                                else
                                {
                                    _CAName = encInfoData.data.orgName;
                                    _ApplyCertType = "1";
                                }

                                // Each value EncryptByCert and the decryption flow depend on is
                                // checked as it is stored. The first empty one throws, leaving the
                                // fields stored before it set and _QrStatus false.
                                _EncryptPubKey = encInfoData.data.encryptionCert;
                                if (string.IsNullOrEmpty(_EncryptPubKey))
                                    throw new Exception("加密证书公钥为空，加密失败！");

                                _EncryptSerialNum = encInfoData.data.encryptionCertSn;
                                if (string.IsNullOrEmpty(_EncryptSerialNum))
                                    throw new Exception("加密证书序列号为空，加密失败！");

                                _idCardMD5 = encInfoData.data.idCardHash;
                                if (string.IsNullOrEmpty(_idCardMD5))
                                    throw new Exception("证件号哈希值为空，加密失败！");
                                
                                _caOrgCode = encInfoData.data.caOrgCode;
                                if (string.IsNullOrEmpty(_caOrgCode))
                                    throw new Exception("CA机构编码为空，加密失败！");
                                
                                _userType = encInfoData.data.encryptionUserType;
                                if (string.IsNullOrEmpty(_userType))
                                    throw new Exception("用户类型为空，加密失败！");
                                 
                                _legalCode = encInfoData.data.orgCode;
                                // The org code is optional, so a null value is normalized to an
                                // empty string instead of throwing.
                                if (string.IsNullOrEmpty(_legalCode))
                                    _legalCode = "";
                                
                                _algorithmType = encInfoData.data.publicKeyAlgorithm;
                                if (string.IsNullOrEmpty(_algorithmType))
                                    throw new Exception("公钥算法为空，加密失败！");
                                
                                _SignSerialNum = encInfoData.data.signatureCertSn;
                                _SignPubKey = encInfoData.data.signatureCert;
                                _SignResult = encInfoData.data.dataSignatureValue;

                                _resultMsg = qr.msg;
                                break;
                            }
                        case StatusHelper.QRCodeType.解密:
                            {
                                postParam.serviceCode = "messageDecrypt";
                                postParam.featureCode = "getDecryptUserInfo";
                                postParam.businessData = postParam.getBusinessData("tid", qr.data.tid);
                                postParam.signature = postParam.getSignature().ToLower();
                                PostReturn_SignInfo signData = HtmlRequstHelper.HtmlRequestForSignInfoDynamic(postParam);

                                _tid = qr.data.tid;
                                // The access token is required by the list-based DecryptFile,
                                // which sends it with the uploaded envelopes.
                                _AccessToken = signData.data.accessToken;
                                if (string.IsNullOrEmpty(_AccessToken))
                                    throw new Exception("授权令牌为空，解密失败！");
                                
                                _resultMsg = qr.msg;
                                break;
                            }
                    }
                    // Set after the type switch runs, so only scans whose data was fetched and
                    // passed validation report true.
                    _QrStatus = true;
                }
                #endregion
            }
            catch (NetworkException nex)
            {
                TORVIVO.Framework.ServiceManager.LogError(nex);
                throw nex;
            }
            catch (Exception ex)
            {
                TORVIVO.Framework.ServiceManager.LogError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Resets the results of the previous scan to empty strings and _QrStatus to false.
        /// _QRCodeType, _CertSn, _ApplyCertType, _SubjectNumber and _CATermOfValidity are not
        /// reset, so they keep earlier values until a later poll overwrites them.
        /// </summary>
        private void CleanCaches()
        {
            _tid = "";
            _resultMsg = "";
            _CAName = "";
            _EncryptPubKey = "";
            _EncryptSerialNum = "";
            _userType = "";
            _algorithmType = "";
            _idCardMD5 = "";
            _caOrgCode = "";
            _legalCode = "";
            _AccessToken = "";
            _SignResult = "";
            _SignPubKey = "";
            _SignSerialNum = "";
            _QrStatus = false;
        }

        public string GetPublicSignKey()
        {
            return this._SignPubKey;
        }

        public string GetPublicEncryptKey()
        {
            return this._EncryptPubKey;
        }

        public string GetEncryptCertSN()
        {
            return this._EncryptSerialNum;
        }

        /// <summary>
        /// 获取签名证书序列号
        /// </summary>
        public string GetSignCertSN()
        {
            return this._SignSerialNum;
        }

        /// <summary>
        /// CA名
        /// </summary>  
        public string GetCAName()
        {
            return this._CAName;
        }

        /// <summary>
        /// CA类型
        /// </summary>  
        public string GetCAType()
        {
            // Returns the CA org code, the same value as GetIssuer.
            return this._caOrgCode;
        }

        /// <summary>
        /// 证书颁发者
        /// </summary>  
        public string GetIssuer()
        {
            return this._caOrgCode;
        }

        /// <summary>
        /// 服务器端证书序列号
        /// </summary>  
        public string GetCASerial()
        {
            // Returns the encryption certificate serial, the same value as GetEncryptCertSN.
            return this._EncryptSerialNum;
        }

        /// <summary>
        /// 客户端证书序列号
        /// </summary>  
        public string GetCertSn()
        {
            // Returns the signing certificate serial, the same value as GetSignCertSN.
            return this._SignSerialNum;
        }

        /// <summary>
        /// 组织机构代码
        /// </summary>
        public string GetOrganizationCode()
        {
            return this._legalCode;
        }

        /// <summary>
        /// 算法公司
        /// </summary>
        public string GetAlgorithmCompany()
        {
            return "中招协移动CA";
        }

        public string GetUserType()
        {
            return this._userType;
        }

        public string GetidCardMD5()
        {
            return this._idCardMD5;
        }

        public string GetalgorithmType()
        {
            return this._algorithmType;
        }

        /// <summary>
        /// 获取当前CA机构类型(用于加密信封，机构1，个人2)
        /// </summary>  
        public string GetSelectCAType()
        {
            // Always returns "1", whatever the scanned user type was.
            return "1";
        }
    }
}
