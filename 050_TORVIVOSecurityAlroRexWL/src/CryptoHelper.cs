/*
 * Wraps a COM crypto agent for the CA lock, plus in-process SM4 file encryption, in static
 * helpers. A static constructor creates the agent once; lock queries go through GetDeviceInfo,
 * which sets the CSP, selects the sign or encrypt certificate and reads one named field. SM2 and
 * CMS calls run SelectEncryptCer first and signing runs SetSM2CSPList, so a certificate is chosen
 * before the agent acts. Organization code and CA name come from the remote service through
 * GetCAInfo, keyed by the lock's hardware serial. Failures are re-thrown with user-facing
 * messages.
 */
using System;
using TORVIVO.Security.Common;
using TORVIVO.Framework;

namespace TORVIVO.Security.AlroRex.WL
{
    internal class CryptoHelper
    {
        /// <summary>
        /// CA应用组件接口
        /// </summary>
        private static CryptoKitLib.ICryptoAgent CryptoAgentControl = null;
        /// <summary>
        /// 初始化 CA 组件
        /// </summary>
        static CryptoHelper()
        {
            //实例化时从COM服务得到接口指向；
            CryptoAgentControl = null;
            // An exception thrown here escapes the static constructor, so every later use of
            // CryptoHelper in the process throws TypeInitializationException instead of retrying.
            try
            {
                CryptoAgentControl = new CryptoKitLib.CryptoAgent();
                if (CryptoAgentControl == null)
                    throw new Exception("CA组件初始化失败，请检查！");
            }
            catch (Exception eee)
            {
                throw new Exception("CA组件初始化异常！！\r\n错误信息为：" + eee.ToString());
            }
        }
        /// <summary>
        /// 获取CA证书信任的证书颁发者名称
        /// </summary>
        /// <returns></returns>
        public static string GetIssuer()
        {
            string r = "";
            try
            {
                // The sign certificate's SubjectCN is returned as the issuer; any failure,
                // including GetDeviceInfo's own empty-value exception, is replaced by the plug-in
                // hint, so callers cannot tell a missing lock from other errors.
                r = GetDeviceInfo("SubjectCN");
            }
            catch (Exception)
            {
                throw new Exception("读取证书颁发者信息出现异常，请检查锁是否插好！");
            }
            if (string.IsNullOrEmpty(r))
                throw new Exception("读取证书颁发者信息出现异常，请检查锁是否插好！");
            return r;
        }


        /// <summary>
        /// 获取CA 组件中CA设备硬件序列号
        /// </summary>
        /// <returns></returns>
        public static string GetSerial()
        {
            try
            {
                // GetKeyID needs the CSP name, so it is first read from the sign certificate's
                // CSPName field and then passed on.
                string cspName = GetDeviceInfo("CSPName");
                string serial = CryptoAgentControl.GetKeyID(cspName);
                return serial;
            }
            catch (Exception)
            {
                throw new Exception("未能读取CA锁硬件序列号，请检查锁是否插好！");
            }
        }
        /// <summary>
        /// 获取CA 组件中的签名证书序列号
        /// </summary>
        /// <returns></returns>
        public static string GetSignCertSN()
        {
            try
            {
                return GetDeviceInfo("SerialNumber");
            }
            catch (Exception)
            {
                throw new Exception("未能读取签名证书序列号，请检查锁是否插好！");
            }
        }
        /// <summary>
        /// 获取CA 组件中的加密证书序列号
        /// </summary>
        /// <returns></returns>
        public static string GetEncryptCertSN()
        {
            try
            {
                // isSign false routes to the encrypt certificate, so this reads the same
                // SerialNumber field as GetSignCertSN but from the lock's other certificate.
                return GetDeviceInfo("SerialNumber", false);
            }
            catch (Exception)
            {
                throw new Exception("未能读取加密证书序列号，请检查锁是否插好！");
            }
        }
        /// <summary>
        /// 获取CA证书有效期
        /// </summary>
        /// <returns></returns>
        public static string GetCATermOfValidity()
        {
            try
            {
                // CertTimeOut of the encrypt certificate is parsed with the current culture and
                // rewritten as year, month and day with the 年/月/日 markers, dropping any time part;
                // an unparsable value is reported as an unrecognized lock.
                var yxq = DateTime.Parse(GetDeviceInfo("CertTimeOut", false));
                return (yxq).ToString("yyyy年MM月dd日");
            }
            catch (Exception)
            {
                throw new Exception("未识别到加密锁，请检查锁是否插好！");
            }
        }

        /// <summary>
        /// 获取统一信用代码证
        /// </summary>
        /// <returns></returns>
        public static string GetOrganizationCode()
        {
            try
            {
                // Needs both the lock and the network: the hardware serial becomes the device
                // number posted to the CA service, and the unifiedSocialCreditCode entry of its
                // reply is returned.
                string devicenum = CryptoHelper.GetSerial();
                return GetCAInfo(devicenum, "unifiedSocialCreditCode");
            }
            catch (Exception)
            {
                throw new Exception("读取CA锁统一信用代码出现异常，请检查锁是否插好！");
            }
        }
        /// <summary>
        /// 加密文件（测试）
        /// </summary>
        /// <param name="bstrSourceFile"></param>
        /// <param name="bstrEncryptedFile"></param>
        /// <returns></returns>
        public static bool EncryptFileCMSEnvelopeEx(string bstrSourceFile, string bstrEncryptedFile)
        {
            try
            {
                // The encrypt certificate is selected before the agent builds the envelope, and
                // the algorithm is passed as the literal name 3DES.
                SelectEncryptCer();
                string alg = "3DES";
                bool ret = CryptoAgentControl.EncryptFileCMSEnvelopeEx(bstrSourceFile, alg, bstrEncryptedFile);
                return ret;
            }
            catch (Exception)
            {
                throw new Exception("未能加密，请确认CA锁密码及有效期！");
            }
        }

        /// <summary>
        /// 解密文件(测试)
        /// </summary>
        /// <param name="bstrSourceFile"></param>
        /// <param name="bstrEncryptedFile"></param>
        /// <returns></returns>
        public static bool DecryptFileCMSEnvelopeEx(string bstrSourceFile, string bstrEncryptedFile)
        {
            try
            {
                SelectEncryptCer();
                // SelectEncryptCer picks the encrypt certificate, then GetDeviceInfo reselects the
                // sign certificate to read its CertType, and that type is what the agent receives.
                string certType = GetDeviceInfo("CertType");
                bool ret = CryptoAgentControl.DecryptFileCMSEnvelopeEx(bstrSourceFile, certType, bstrEncryptedFile);
                return ret;
            }
            catch (Exception)
            {
                throw new Exception("未能加密，请确认CA锁密码及有效期！");
            }
        }


        /// <summary>
        /// 文件加密
        /// </summary>
        public static string EncryptFile(string bstrSourceFile, string bstrEncryptedFile)
        {
            try
            {
                string SM4 = "SM4";
                // The agent generates the SM4 key and it is returned to the caller, who must keep
                // it to decrypt; a false result from the agent is mapped to the same message as an
                // exception.
                string key = CryptoAgentControl.GenSymKey(SM4);

                bool ret = CryptoAgentControl.SymEncryptFile(bstrSourceFile, SM4, key, bstrEncryptedFile);
                if (!ret)
                    throw new Exception("未能加密，请确认CA锁密码及有效期！");
                return key;
            }
            catch (Exception)
            {
                throw new Exception("未能加密，请确认CA锁密码及有效期！");
            }
        }

        /// <summary>
        /// Unlike the overload above, encryption runs in-process: a 16-character value from
        /// SecurityHelper.GetRandom is the SM4 ECB key, and SM4Util reports a size through
        /// DBDFileContentSize that DecryptFile must later receive unchanged.
        /// </summary>
        public static string EncryptFile(string bstrSourceFile, string bstrEncryptedFile, out int DBDFileContentSize)
        {
            try
            {
                string SM4 = TORVIVO.Framework.SecurityHelper.GetRandom(16);
                SM4Util.SM4_ECB_Encrypt(SM4, bstrSourceFile, bstrEncryptedFile, out DBDFileContentSize);
                return SM4;
            }
            catch (Exception)
            {
                throw new Exception("未能加密，请确认CA锁密码及有效期！");
            }
        }

        /// <summary>
        /// 文件解密
        /// </summary>
        public static bool DecryptFile(string source_ENCFile, string base64SM4Key, string destOutPutFile, int DBDFileContentSize)
        {
            // ret only becomes true once SM4_ECB_Decrypt returns, and a failure throws rather than
            // returning, so callers never receive false.
            bool ret = false;
            try
            {
                SM4Util.SM4_ECB_Decrypt(base64SM4Key, source_ENCFile, destOutPutFile, DBDFileContentSize);
                ret = true;
            }
            catch (Exception)
            {
                throw new Exception("未能解密，请确认CA锁密码及有效期！");
            }
            return ret;
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <returns></returns>
        public static string EncryptStringSM2(string sourceData)
        {
            try
            {
                // Encryption uses the certificate chosen by SelectEncryptCer; a non-string result
                // from the agent comes back as null because of the as cast.
                SelectEncryptCer();

                string ret = CryptoAgentControl.EncryptSM2Msg(sourceData) as string;
                return ret;
            }
            catch (Exception eee)
            {
                throw new Exception("加密异常", eee);
            }
        }

        public static string DecryptStringSM2(string sourceData)
        {
            try
            {
                // Relies on the same encrypt-certificate selection as EncryptStringSM2; the cause
                // is kept as InnerException.
                SelectEncryptCer();
                string ret = CryptoAgentControl.DecryptSM2Msg(sourceData) as string;

                return ret;
            }
            catch (Exception eee)
            {
                throw new Exception("解密异常",eee);
            }
        }

        /// <summary>
        /// Both selections receive empty manufacturer, serial and container strings, and their
        /// results are ignored, so a failed selection only shows up in the agent call that follows.
        /// </summary>
        private static void SelectEncryptCer()
        {
            string bstrManufactory = string.Empty, bstrCertSerialNumber = string.Empty, bstrContainer = string.Empty;

            bool b = false;
            // The same CSP name appears in GetDeviceInfo and SetSM2CSPList; all three must change
            // together.
            string cspName = "JKLX FOR LNMRSC CSP V1.1.0";
            b = CryptoAgentControl.SetSM2CSPList(cspName);

            b = CryptoAgentControl.SelectCertificate(bstrManufactory, bstrCertSerialNumber, bstrContainer);
            string encrypt = CryptoAgentControl.SelectEncryptCertificate(bstrManufactory, bstrCertSerialNumber, bstrContainer);
        }
        /// <summary>
        /// 签名
        /// </summary>
        /// <returns></returns>
        public static string SignString(string sdata)
        {
            try
            {
                // SetSM2CSPList selects the sign certificate before signing; the message is signed
                // as PKCS#7 with the hash name SHA-1 and false as the third argument, and an empty
                // result throws and is wrapped with the cause inside.
                SetSM2CSPList();
                string HASH = "SHA-1";
                string toBeSigned = string.Empty;
                string hexSingnBuffer = CryptoAgentControl.SignMsgPKCS7(sdata, HASH, false);
                if (String.IsNullOrEmpty(hexSingnBuffer))
                    throw new Exception("签名异常，请确认CA锁有效并输入了正确密码！");
                return hexSingnBuffer;
            }
            catch (Exception eee)
            {
                throw new Exception("签名异常", eee);
            }
        }

        /// <summary>
        /// 验证签名
        /// </summary>
        /// <returns></returns>
        public static bool VerifySignString(string sdata, string source)
        {
            try
            {
                // sdata is the signature and source the signed data, matching how SecurityService
                // passes the stored signature and the recomputed hash; the cert type is read from
                // the sign certificate of the lock currently inserted.
                string certType = GetDeviceInfo("CertType");
                bool isSuccess = CryptoAgentControl.VerifyMsgSignaturePKCS7Detached(sdata, certType, source);

                return isSuccess;
            }
            catch (Exception eee)
            {
                throw new Exception("数据验证签名失败", eee);
            }
        }

        /// <summary>
        /// 获取CA机构名称
        /// </summary>
        public static string GetCAName()
        {
            try
            {
                // Like GetOrganizationCode, this needs the lock for the serial and the CA service
                // for the yhdwmc entry.
                string devicenum = CryptoHelper.GetSerial();
                return GetCAInfo(devicenum, "yhdwmc");
            }
            catch (Exception)
            {
                throw new Exception("读取CA锁名称出现异常，请检查锁是否插好！");
            }
        }
        /// <summary>
        /// 获取CA公钥
        /// </summary>
        public static string GetPublicSignKey()
        {
            // CertContent of the sign certificate; GetDeviceInfo throws if the lock returns
            // nothing.
            return GetDeviceInfo("CertContent");
        }

        public static string GetPublicEncryptKey()
        {
            // Same field from the encrypt certificate, through the isSign false path.
            return GetDeviceInfo("CertContent", false);
        }

        public static string GetDriverVersion(string sdata)
        {
            try
            {
                // sdata is passed to the agent as is; an empty result throws and is wrapped under
                // the signing message.
                string ret = CryptoAgentControl.GetDriverVersion(sdata);
                if (String.IsNullOrEmpty(ret))
                    throw new Exception("异常，请确认CA锁有效并输入了正确密码！");
                return ret;
            }
            catch (Exception eee)
            {
                throw new Exception("签名异常", eee);
            }
        }

        /// <summary>
        /// Sets the CSP, then for isSign true selects the sign certificate and reads
        /// GetSignCertInfo, otherwise selects the encrypt certificate and reads GetEncryptCertInfo.
        /// InfoTypeID names a field; this class uses SerialNumber, CertContent, CertType, CSPName,
        /// SubjectCN and CertTimeOut. Selection results are ignored, an empty reading is the only
        /// check, and any failure is wrapped as 请确认CA锁异常 with the cause inside.
        /// </summary>
        public static string GetDeviceInfo(string InfoTypeID, bool isSign = true)
        {
            try
            {
                bool boolRet = false;
                string bstrManufactory = string.Empty;//厂商名称
                string bstrCertSerialNumber = string.Empty;//3、证书序列号
                string bstrContainer = string.Empty;//容器标识

                string cspName = "JKLX FOR LNMRSC CSP V1.1.0";
                boolRet = CryptoAgentControl.SetSM2CSPList(cspName);

                string sbuffer = "";
                if (isSign)//获取签名证书信息
                {
                    boolRet = CryptoAgentControl.SelectCertificate(bstrManufactory, bstrCertSerialNumber, bstrContainer);
                    sbuffer = CryptoAgentControl.GetSignCertInfo(InfoTypeID);
                }
                else//获取加密证书信息
                {
                    string signCert = CryptoAgentControl.SelectEncryptCertificate(bstrManufactory, bstrCertSerialNumber, bstrContainer);
                    sbuffer = CryptoAgentControl.GetEncryptCertInfo(InfoTypeID);
                }
                if (String.IsNullOrEmpty(sbuffer))
                    throw new Exception("异常，请确认CA锁有效并输入了正确密码！");
                return sbuffer;
            }
            catch (Exception eee)
            {
                throw new Exception("请确认CA锁异常", eee);
            }
        }


        /// <summary>
        /// Same CSP setup as GetDeviceInfo, but it only selects the sign certificate and reads
        /// nothing; SignString calls it before signing.
        /// </summary>
        public static void SetSM2CSPList()
        {
            string bstrManufactory = string.Empty, bstrCertSerialNumber = string.Empty, bstrContainer = string.Empty;

            string cspName = "JKLX FOR LNMRSC CSP V1.1.0";
            bool bstrSetCSP = false;
            bstrSetCSP = CryptoAgentControl.SetSM2CSPList(cspName);//可以指定设备组价，如：远程证书2.0

            bstrSetCSP = CryptoAgentControl.SelectCertificate(bstrManufactory, bstrCertSerialNumber, bstrContainer);
        }

        /// <summary>
        /// Each call posts to the CA service again with nothing cached, so GetOrganizationCode and
        /// GetCAName each make their own request.
        /// </summary>
        public static string GetCAInfo(string devicenum, string para)
        {
            var di = CAInfoHttpsHelper.GetCAInfoFromCAService(devicenum);
            var value = di.TryGetValue(para, "").ToSafeString("");
            return value;
        }
    }
}
