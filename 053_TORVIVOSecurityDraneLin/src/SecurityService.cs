/*
 * Routes signing, encryption, decryption and certificate queries to one of two backends: a
 * hardware lock service held in caService, or a phone-shield service reached by QR code and held
 * in QRService. The CA类型 field decides which backend is used. Init moves CA类型 out of 未初始化 by
 * showing a selection dialog and, for the phone shield, a QR form for the requested operation.
 * Close puts the state back and drops QRService. Every dialog runs on a hidden form's thread
 * through Invoke, and the phone-shield encrypt methods cache certificate fields on the instance to
 * build a JSON digital envelope.
 */
using TORVIVO.Framework;
using TORVIVO.Security.Common;
using TORVIVO.Security.LorbeDex;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZXing.QrCode;
using ZXing;
using TORVIVO.Security.DorsaTra_HA;

namespace TORVIVO.Security.DraneLin
{
    /*
    * ①CA类型(解密):
    * 手机扫码加密  => 391
    * CA锁加密  => 127
    * */
    public enum CASort : int
    {
        /// <summary>
        /// The state after construction and after every Close; Init shows the selection dialog only
        /// from this state.
        /// </summary>
        未初始化 = -1,
        CA锁 = 0,
        手机盾 = 1,
        /// <summary>
        /// 国信CA and 新点CA both have the value 2, so they compare equal to each other.
        /// </summary>
        国信CA = 2,
        新点CA = 2
    }

    public class SecurityService : G8BaseSecurityService, ISecurity, IRegionService
    {
        /// <summary>
        /// Hidden form used only as a thread target: each dialog is raised inside frm.Invoke, which
        /// blocks the caller until the delegate returns and rethrows any exception thrown inside
        /// it.
        /// </summary>
        Form frm = new Form();//主线程（用于生成二维码）

        /// <summary>
        /// Settings file beside the executing assembly, with the same name and the extension
        /// replaced, so Foo.dll reads Foo.ini from the same folder.
        /// </summary>
        private static string Ini = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");
        /// <summary>
        /// Static and replaced by each constructor, so all instances see the settings loaded last;
        /// SignData reads tradingSystemCode from it.
        /// </summary>
        public static ServiceIni serviceIni { get; set; }

        /// <summary>
        /// Owner window passed to every dialog this class shows.
        /// </summary>
        public IntPtr ParentHandle { get; set; }


        #region
        /// <summary>
        /// 手机盾重新登陆二维码 
        /// </summary>
        static bool QREnabled = IniHelper.Get(Ini, "qrEnabled", true);
        /// <summary>
        /// Set by each constructor; the static ChangeSort and RegistQRService act only on this
        /// instance, so they follow the latest service constructed.
        /// </summary>
        internal static SecurityService current;//当前服务类
        #endregion


        public SecurityService()
        {
            // Each ini key is read with an empty-string default.
            serviceIni = new ServiceIni
            {
                tradingSystemCode = IniHelper.Get(Ini, "tradingSystemCode", ""),
                serviceUrl = IniHelper.Get(Ini, "serviceUrl", ""),
                clientId = IniHelper.Get(Ini, "clientId", ""),
                clientSecret = IniHelper.Get(Ini, "clientSecret", ""),
                signatureSecret = IniHelper.Get(Ini, "signatureSecret", ""),
                callbackRequestUrl = IniHelper.Get(Ini, "callbackRequestUrl", ""),
                version = IniHelper.Get(Ini, "version", ""),
            };
            current = this;
            // Zero opacity lets Show create the window handle without the form appearing;
            // Control.Invoke needs that handle and throws if it does not exist.
            frm.Opacity = 0d;
            frm.Show();
            frm.Hide();
            // qrEnabled is read once from the ini with default true. When it is false the lock is
            // forced here, and again at the start of Init and SelectCA, because Close resets the
            // state to 未初始化.
            if (!QREnabled)
                ChangeSort(CASort.CA锁);
        }
        /// <summary>
        /// Selects the hardware lock on the form's thread without any dialog; until Close runs,
        /// Init then returns true with no prompt.
        /// </summary>
        public void InitService()
        {
            frm.Invoke(new MethodInvoker(() =>
            {
                ChangeSort(CASort.CA锁);
            }));
        }
        /// <summary>
        /// Returns true only when a backend is ready: the lock once it is selected, or the phone
        /// shield after its QR form returns OK. Any false result, including a cancelled selection,
        /// resets the state through Close(false) in finally. Callers that ignore the result
        /// therefore find CA类型 back at 未初始化.
        /// </summary>
        public bool Init(OpSort sort, string signFilePath = "")
        {
            bool ret = false;
            // Counted on every call, even a cancelled one; GetCAName compares this counter to
            // decide whether a later Init has reused the selection.
            初始化次数++;
            try
            {
                frm.Invoke(new MethodInvoker(() =>
                {
                    if (!QREnabled)
                        ChangeSort(CASort.CA锁);

                    // The selection dialog appears only from the unset state and only for Encrypt,
                    // Sign and Login; a Cancel returns from the delegate with ret still false.
                    // CA类型 is read again after the dialog returns, so whatever the dialog leaves
                    // there decides the branch.
                    if (CA类型 == CASort.未初始化)//在没有做过操作的时候
                    {
                        if (sort == OpSort.Encrypt)
                        {
                            if (GMessageHelper.ShowDialogWithBg(new frmSelect(), ParentHandle) == DialogResult.Cancel)
                                return;
                        }
                        else if (sort == OpSort.Sign)
                        {
                            if (GMessageHelper.ShowDialogWithBg(new frmSelect(), ParentHandle) == DialogResult.Cancel)
                                return;
                        }
                        else if (sort == OpSort.Login)
                        {
                            if (GMessageHelper.ShowDialogWithBg(new frmSelect(), ParentHandle) == DialogResult.Cancel)
                                return;
                        }
                    }
                    // With the lock the result is true at once; a state left unset gives false.
                    ret = CA类型 == CASort.CA锁;
                    // The phone shield needs a QR scan on every call, even when it was already
                    // selected; the form type follows the operation, and Sign and Encrypt pass the
                    // file path to it.
                    if (CA类型 == CASort.手机盾)
                    {
                        // This local shadows the hidden-form field inside the delegate.
                        QRBaseForm frm;
                        switch (sort)
                        {
                            case OpSort.Login: frm = new frmQRCode(); break;
                            case OpSort.Sign: frm = new frmQRCodeSign(signFilePath); break;
                            case OpSort.Encrypt: frm = new frmQRCodeEncrypt(signFilePath); break;
                            // Only the phone-shield path rejects other operation kinds; with the
                            // lock they return true.
                            default: throw new Exception(string.Format("未实现的操作类型[{0}]", sort.Name()));
                        }
                        ret = DialogResult.OK == GMessageHelper.ShowDialogWithBg(frm, ParentHandle);
                        // A form error is rethrown after ret is assigned, and Invoke carries it to
                        // the caller; the finally block still closes only when ret is false.
                        if (frm.LastException != null) throw frm.LastException;
                    }
                }));
                return ret;
            }
            finally
            {
                if (!ret)
                    Close(false);
            }
        }

        public bool IsUninitializedCA()
        {
            return CASort.未初始化 == CA类型;
        }
        /// <summary>
        /// Always shows the selection dialog, even when a backend is already chosen. The lock gives
        /// true, and so does the phone shield when QRService is already registered and the dialog
        /// returned OK. For the phone shield it then calls Init(Login); that call is already on the
        /// form's thread, so its nested Invoke runs inline.
        /// </summary>
        public bool SelectCA()
        {
            bool retInit = false;
            try
            {
                frm.Invoke(new MethodInvoker(() =>
                {
                    if (!QREnabled)
                        ChangeSort(CASort.CA锁);
                    DialogResult ret = GMessageHelper.ShowDialogWithBg(new frmSelect(), ParentHandle);
                    if (ret == DialogResult.Cancel) return;
                    retInit = CA类型 == CASort.CA锁;
                    if (CA类型 == CASort.手机盾)
                    {
                        if (QRService != null && ret == DialogResult.OK)
                        {
                            Init(OpSort.Login);
                            retInit = true;
                        }
                    }
                }));
                return retInit;
            }
            finally
            {
                if (!retInit)
                    Close(false);
            }
        }
        /// <summary>
        /// If no backend was chosen on entry, this runs Init(Login) first and closes again in
        /// finally, so a one-off call leaves the state unset; a call on a backend already chosen
        /// keeps it.
        /// </summary>
        public string GetCertSn()
        {
            bool isUninitialized = CASort.未初始化 == CA类型;
            try
            {
                if (isUninitialized) Init(OpSort.Login);

                if (CA类型 == CASort.CA锁)
                {
                    return caService.GetCASerial();
                }
                else if (CA类型 == CASort.手机盾)
                {
                    return QRService.GetCertSn();
                }
                // Reached when Init was cancelled, because its failure path resets CA类型 to 未初始化.
                throw new Exception("已取消操作，未能读取单位名称！");
            }
            finally
            {
                if (isUninitialized)
                    Close(true);
            }
        }

        #region 电子标书点对点
        /// <summary>
        /// These pass-throughs call the lock service directly with no Init and no check of CA类型, so
        /// they act the same whichever backend is selected.
        /// </summary>
        public string SignFile_OnlyJS(string file)
        {
            return caService.SignFile(file);
        }

        public string EncryptFile_OnlyJS(string zipfile, string zbEncryptPublicKey, out string encfile, out string randHash)
        {
            return caService.EncryptFile(zipfile, zbEncryptPublicKey, out encfile, out randHash);
        }
        public void DecryptAndValidateFile_OnlyJS(string encfile, string dest, string envelope, string RandomHash, string zbPublicEncryptKey)
        {
            caService.DecryptAndValidateFile(encfile, dest, envelope, RandomHash, zbPublicEncryptKey);
        }

        /// <summary>
        /// Pairs with DecryptAndValidateFile_OnlyJS_WithOutZBPK, which uses DecryptFile and needs
        /// no hash or external key.
        /// </summary>
        public string EncryptFile_OnlyJS_WithOutZBPK(string zipfile, out string encfile, out string randHash)
        {
            return caService.EncryptFile(zipfile, out encfile, out randHash);
        }
        public void DecryptAndValidateFile_OnlyJS_WithOutZBPK(string encfile, string dest, string envelope)
        {
            caService.DecryptFile(encfile, dest, envelope);
        }
        #endregion

        #region 签章、加密  >>站内响应
        /// <summary>
        /// Runs Init on every call, so the phone shield needs a scan each time; if Init fails, the
        /// state is reset, neither branch matches and the result is an empty string. Nothing is
        /// closed after a success.
        /// </summary>
        public string SignFile(string file)
        {
            string ret = string.Empty;
            Init(OpSort.Sign, file);
            if (CA类型 == CASort.CA锁)
            {
                ret = caService.SignFile(file);
            }
            else if (CA类型 == CASort.手机盾)
            {
                ret = QRService.SignFile(file);
            }
            return ret;
        }

        /// <summary>
        /// Verification always uses the lock service with the given public key, whichever backend
        /// is selected.
        /// </summary>
        public bool VerifySignFile(string file, string sign, string pkey)
        {
            return caService.VerifySignFile(file, sign, pkey);
        }

        /// <summary>
        /// Unlike SignFile, Init runs only when nothing is selected, so a lock or phone shield
        /// already chosen is reused without a new prompt.
        /// </summary>
        public string SignMD5(string md5)
        {
            string ret = string.Empty;
            if (CA类型 == CASort.未初始化)
                Init(OpSort.Sign, "");
            if (CA类型 == CASort.CA锁)
            {
                ret = caService.SignMD5(md5);
            }
            else if (CA类型 == CASort.手机盾)
            {
                ret = QRService.SignMD5(md5);
            }
            return ret;
        }

        public bool VerifySignMD5(string md5, string sign, string pkey)
        {
            return caService.VerifySignMD5(md5, sign, pkey);
        }

        /// <summary>
        /// The result starts with the backend's enum name and a pipe. With the lock it is, for
        /// example, "CA锁|" followed by the lock's signature of data. With the phone shield the data
        /// is not signed: six pipe-separated fields are returned, ending with the ini trading
        /// system code. Close(true) always follows, so every call prompts anew.
        /// </summary>
        public string SignData(string data)
        {
            try
            {
                // A false Init yields an empty string; Close in finally still runs.
                if (!Init(OpSort.Login)) return string.Empty;
                if (CA类型 == CASort.手机盾)
                {
                    return CA类型.ToString() + "|" + QRService._tid + "|" + QRService._CAName + "|" + QRService._legalCode + "|" + QRService._SignSerialNum + "|" + serviceIni.tradingSystemCode;
                }
                else
                {
                    return CA类型.ToString() + "|" + caService.SignData(data);
                }
            }
            finally
            {
                Close(true);
            }
        }

        /// <summary>
        /// Lock backend, created with the instance and never replaced, so lock calls work before
        /// any Init.
        /// </summary>
        private DorsaTra_HA.SecurityService caService = new DorsaTra_HA.SecurityService();

        /// <summary>
        /// Lock path: tags the result 127 and encrypts without an external key. Phone path: makes a
        /// random key with GetRandom(16), returns its UTF-8 SHA-1 as randHash, 3DES-encrypts the
        /// file into a Base64 file, encrypts the key with the certificate, and returns the JSON
        /// envelope tagged 391. Afterwards the state is not closed.
        /// </summary>
        public string EncryptFileOnlyTBR(string zipfile, out string encfile, out string randHash, out string caType)
        {
            if (!File.Exists(zipfile)) throw new Exception(string.Format("文件{0}不存在", Path.GetFileName(zipfile)));
            // A cancelled selection or scan surfaces here as an exception, not a false result.
            if (!Init(OpSort.Encrypt, zipfile)) throw new Exception("已取消操作，文件未加密");
            if (CA类型 == CASort.CA锁)
            {//CA锁加密
                caType = "127";
                return caService.EncryptFile(zipfile, out encfile, out randHash);
            }
            else
            {//手机盾加密
                // Every state other than the lock takes this branch; after a successful Init that
                // is the phone shield.
                string randomKey = SecurityHelper.GetRandom(16);
                randHash = SecurityHelper.SHA1HashWithUTF8(randomKey);
                encfile = QRService.DES3EncryptFileToBase64File(zipfile, randomKey);
                string decryptdata = QRService.EncryptByCert(randomKey);
                // These cached values feed InitDigitalEnvelope, and later GetUserType,
                // GetIdCardMD5, GetPublicKeyAlgorithm and GetOrgCode, which return them only while
                // CA类型 stays 手机盾.
                CA使用者类型 = QRService._userType;
                个人CA身份证号MD5 = QRService._idCardMD5;
                加密算法 = QRService._algorithmType;
                CA机构编码 = QRService._caOrgCode;
                单位代码 = QRService._legalCode;
                加密证书序列号 = QRService._EncryptSerialNum;
                caType = "391";
                // The cached ID card MD5 is passed as idCardHash, and the idCardMD5 key is left
                // empty.
                return this.InitDigitalEnvelope(个人CA身份证号MD5, CA使用者类型, CA机构编码, "", decryptdata);
            }
        }
        /// <summary>
        /// Certificate details cached by the last phone-shield encryption; DecryptFileByTBR
        /// overwrites the last four from an envelope.
        /// </summary>
        private string CA使用者类型;
        private string 个人CA身份证号MD5;
        private string 加密算法;
        private string CA机构编码;
        private string 单位代码;
        private string 加密证书序列号;
        /// <summary>
        /// Builds the envelope by string concatenation; encryptionCertSn, publicKeyAlgorithm and
        /// legalCode come from cached fields, so it must run after those are assigned.
        /// </summary>
        private string InitDigitalEnvelope(string idCardHash, string decryptionUserType, string orgCode,string idCardMD5,string encryptStr)
        {
            return "{\"idCardHash\":\"" + idCardHash + "\",\"decryptionUserType\":\"" + decryptionUserType + "\",\"orgCode\":\"" + orgCode + "\",\"idCardMD5\":\"" + idCardMD5 + "\",\"encryptStr\":\"" + encryptStr + "\",\"encryptionCertSn\":\"" + 加密证书序列号 + "\",\"publicKeyAlgorithm\":\"" + 加密算法 + "\",\"legalCode\":\"" + 单位代码 + "\"}";
        }
        /// <summary>
        /// Only the tag 391 takes the phone path; any other non-empty tag, not just 127, is treated
        /// as lock-encrypted.
        /// </summary>
        public void DecryptFileByTBR(string encfile, string dest, string envelope, string caType)
        {
            if (envelope.IsNullOrEmpty()) throw new Exception("未传入有效的数字信封");
            if (caType.IsNullOrEmpty())
            {
                throw new Exception("未能识别标书的加密方式(手机扫码加密/CA锁加密)，标书不完整请检查!");
            }
            if (caType == "391")
            {
                try
                {
                    // The phone shield is set and QRService cleared before the scan, so a service
                    // left from an earlier operation is never used for this decryption.
                    this.CA类型 = CASort.手机盾;
                    frm.Invoke(new MethodInvoker(() =>
                    {
                        QRService = null;
                        // The envelope is read as dynamic JSON using the same keys
                        // InitDigitalEnvelope writes.
                        dynamic enveObj = JsonHelper.DeserializeObject<object>(envelope);
                        string decryptionUserType = enveObj.decryptionUserType;
                        string idCardHash = enveObj.idCardHash;
                        // These four replace the cached fields and are passed to the decryption
                        // below.
                        单位代码 = enveObj.legalCode; 加密证书序列号 = enveObj.encryptionCertSn; 加密算法 = enveObj.publicKeyAlgorithm; CA机构编码 = enveObj.orgCode;

                        QRBaseForm frm = new frmQRCodeDecrypt(decryptionUserType, idCardHash, 单位代码);

                        DialogResult ret = GMessageHelper.ShowDialogWithBg(frm, ParentHandle);
                        if (frm.LastException != null) throw frm.LastException;
                        // A scan that is not OK throws, and the exception leaves through Invoke,
                        // so no decryption is tried.
                        if (ret != DialogResult.OK) throw new Exception("已取消操作，未扫描二维码");
                    }));
                    // If no service is set after a successful scan, the method returns without
                    // decrypting and without an error.
                    if (QRService != null)
                    {
                        QRService.DecryptFileByenveObj(encfile, dest, envelope, 加密证书序列号, 加密算法, CA机构编码);
                    }
                }
                finally
                {
                    // Closes even on success, so every phone decryption needs a new scan; the lock
                    // path below leaves the state set to the lock.
                    this.Close(true);
                }
            }
            else
            {
                this.CA类型 = CASort.CA锁;
                caService.DecryptFile(encfile, dest, envelope);
            }
        }
        /// <summary>
        /// Same as EncryptFileOnlyTBR except that the lock path encrypts with zbEncryptPublicKey,
        /// so its output is opened with DecryptAndValidateFile.
        /// </summary>
        public string EncryptFile(string zipfile, string zbEncryptPublicKey, out string encfile, out string randHash, out string caType)
        {
            if (!File.Exists(zipfile)) throw new Exception(string.Format("文件{0}不存在", Path.GetFileName(zipfile)));
            if (!Init(OpSort.Encrypt, zipfile)) throw new Exception("已取消操作，文件未加密");
            if (CA类型 == CASort.CA锁) //CA锁加密
            {
                caType = "127";
                return caService.EncryptFile(zipfile, zbEncryptPublicKey, out encfile, out randHash);
            }
            else //手机盾加密
            {
                string randomKey = SecurityHelper.GetRandom(16);
                randHash = SecurityHelper.SHA1HashWithUTF8(randomKey);
                encfile = QRService.DES3EncryptFileToBase64File(zipfile, randomKey);
                string decryptdata = QRService.EncryptByCert(randomKey);
                CA使用者类型 = QRService._userType;
                个人CA身份证号MD5 = QRService._idCardMD5;
                加密算法 = QRService._algorithmType;
                CA机构编码 = QRService._caOrgCode;
                单位代码 = QRService._legalCode;
                加密证书序列号 = QRService._EncryptSerialNum;
                caType = "391";
                return this.InitDigitalEnvelope(个人CA身份证号MD5, CA使用者类型, CA机构编码, "", decryptdata);
            }
        }
        /// <summary>
        /// Dispatches on the tag written at encryption: 391 goes to DecryptFileByTBR, which does
        /// not use RandomHash or zbPublicEncryptKey; any other tag goes to the lock's validating
        /// decryption.
        /// </summary>
        public void DecryptAndValidateFile(string encfile, string dest, string envelope, string RandomHash, string zbPublicEncryptKey, string caType)
        {
            if (envelope.IsNullOrEmpty()) throw new Exception("未传入有效的数字信封");

            if (caType.IsNullOrEmpty())
            {
                throw new Exception("未能识别标书的加密方式(手机扫码加密/CA锁加密)，标书不完整请检查!");
            }
            if (caType == "391")
            {
                DecryptFileByTBR(encfile, dest, envelope, caType);
            }
            else
            {
                caService.DecryptAndValidateFile(encfile, dest, envelope, RandomHash, zbPublicEncryptKey);
            }
        }

        /// <summary>
        /// The lock path also depends on the other side's tag: with zbrCatype 391 the lock encrypts
        /// without zbEncryptPublicKey, otherwise with it. For example, lock selected with zbrCatype
        /// 391 gives tbrCaType 127 and the key-less overload. The phone path ignores zbrCatype.
        /// </summary>
        public string EncryptFileByZTBRCaType(string zipfile, string zbEncryptPublicKey,string zbrCatype, out string encfile, out string randHash, out string tbrCaType)
        {
            if (!File.Exists(zipfile)) throw new Exception(string.Format("文件{0}不存在", Path.GetFileName(zipfile)));
            if (!Init(OpSort.Encrypt, zipfile)) throw new Exception("已取消操作，文件未加密");
            if (CA类型 == CASort.CA锁) //CA锁加密
            {
                tbrCaType = "127";
                if (zbrCatype== "391")
                {
                    return caService.EncryptFile(zipfile, out encfile, out randHash);
                }
                else
                {
                    return caService.EncryptFile(zipfile, zbEncryptPublicKey, out encfile, out randHash);
                }
            }
            else //手机盾加密
            {
                string randomKey = TORVIVO.Framework.SecurityHelper.GetRandom(16);
                randHash = TORVIVO.Framework.SecurityHelper.SHA1HashWithUTF8(randomKey);
                encfile = QRService.DES3EncryptFileToBase64File(zipfile, randomKey);
                string decryptdata = QRService.EncryptByCert(randomKey);
                CA使用者类型 = QRService._userType;
                个人CA身份证号MD5 = QRService._idCardMD5;
                加密算法 = QRService._algorithmType;
                CA机构编码 = QRService._caOrgCode;
                单位代码 = QRService._legalCode;
                加密证书序列号 = QRService._EncryptSerialNum;
                tbrCaType = "391";
                //方便可以解密这个数字信封
                return this.InitDigitalEnvelope(个人CA身份证号MD5, CA使用者类型, CA机构编码, "", decryptdata);
            }
        }

        /// <summary>
        /// Needs the same zbrCaType used at encryption, since on the lock path it selects
        /// DecryptFile or DecryptAndValidateFile; tbrCaType 391 takes the phone path whatever
        /// zbrCaType is.
        /// </summary>
        public void DecryptAndValidateFileByZTBRCaType(string encfile, string dest, string envelope, string RandomHash, string zbPublicEncryptKey, string zbrCaType,string tbrCaType)
        {
            if (envelope.IsNullOrEmpty()) throw new Exception("未传入有效的数字信封");

            if (tbrCaType.IsNullOrEmpty())
            {
                throw new Exception("未能识别标书的加密方式(手机扫码加密/CA锁加密)，标书不完整请检查!");
            }
            if (tbrCaType == "391")
            {
                DecryptFileByTBR(encfile, dest, envelope, tbrCaType);
            }
            else
            {
                //这样才会使用公钥解密   原来的都是使用私钥解密
                if (zbrCaType == "391")
                {
                    caService.DecryptFile(encfile, dest, envelope);
                }
                else
                    caService.DecryptAndValidateFile(encfile, dest, envelope, RandomHash, zbPublicEncryptKey);
            }
        }
        /// <summary>
        /// Passes through to the lock service with no Init, no file check and no tag.
        /// </summary>
        public string EncryptFileOnlyBYZBPKey(string zipfile, string zbEncryptPublicKey, out string encfile, out string randHash)
        {
            return caService.EncryptFileOnlyBYZBPKey(zipfile, zbEncryptPublicKey,out encfile, out randHash);
        }
        #endregion

        /// <summary>
        /// Unlike GetCertSn, Init runs even when a backend is already chosen, so the phone shield
        /// asks for a scan on each call; the close is deferred instead of done in finally.
        /// </summary>
        public string GetCAName()
        {
            bool isUninitialized = CASort.未初始化 == CA类型;
            try
            {
                Init(OpSort.Login);

                if (CA类型 == CASort.CA锁)
                {
                    return caService.GetCAName();
                }
                else if (CA类型 == CASort.手机盾)
                {
                    if (QRService != null)
                    {
                        return QRService.GetCAName();
                    }
                }

                throw new Exception("已取消操作，未能读取单位名称！");
            }
            finally
            {
                // Snapshot of the Init counter; any Init before the delay ends changes the
                // counter, and the selection is then kept for that operation.
                int 次数 = 初始化次数;
                Task.Run(() =>
                {
                    DateTime st = DateTime.Now;
                    while (true)
                    {
                        // FromMinutes(0.04) is 2.4 seconds; the loop polls the clock without
                        // sleeping until then.
                        if (DateTime.Now - st > TimeSpan.FromMinutes(0.04))//时间超过2秒钟
                        {
                            // This Close runs on a pool thread, not on the form's thread.
                            if (isUninitialized && 次数 == 初始化次数)//其间开始的操作(Init)沿用所选CA，不再关闭
                                Close(true);
                            break;
                        }
                    }
                });
            }
        }
        #region  拓展



        /// <summary>
        /// Acts on the latest constructed service, so it throws if none has been constructed yet.
        /// </summary>
        public static void ChangeSort(CASort casort)
        {
            current.CA类型 = casort;
        }

        /// <summary>
        /// Installs the phone backend on the latest service, where Init, SelectCA and
        /// DecryptFileByTBR look for it.
        /// </summary>
        public static void RegistQRService(LorbeDex.SecurityService service)
        {
            current.QRService = service;
        }


        /// <summary>
        /// Every state other than the lock, including 未初始化, goes to QRService, which is null after
        /// Close.
        /// </summary>
        public string GetIssuer()
        {
            return CA类型 == CASort.CA锁 ? caService.GetIssuer() : QRService.GetIssuer();
        }

        /// <summary>
        /// Changed directly only by ChangeSort, Close and DecryptFileByTBR.
        /// </summary>
        private CASort CA类型 = CASort.未初始化;
        private int 初始化次数;

        /// <summary>
        /// Set only through RegistQRService, and cleared by Close and by DecryptFileByTBR before
        /// its scan.
        /// </summary>
        private LorbeDex.SecurityService QRService { get; set; }

        /// <summary>
        /// Closes the phone backend if one is set and returns to the unset state, so the next Init
        /// prompts again.
        /// </summary>
        public void Close(bool success)
        {
            if (this.QRService != null)
            {
                this.QRService.Close();
            }
            this.CA类型 = CASort.未初始化;
            this.QRService = null;
        }
        #endregion
        #region 建筑电子交易平台新增接口

        /// <summary>
        /// 获取加密证书序列号
        /// </summary>
        /// <returns></returns>
        public string GetEncryptCert()
        {
            // Empty string for the lock or the unset state.
            if (CA类型 == CASort.手机盾)
            {
                return QRService._EncryptSerialNum;
            }
            return "";
        }

        /// <summary>
        /// 获取单位名称
        /// <para>  CA锁 => 获取 单位名称</para>
        /// <para> 手机盾 => 获取 单位名称 => 经济合同=>法人机构代码</para>
        /// </summary>
        /// <returns></returns>
        public string GetCASerial()
        {
            // In this group only 手机盾 is tested; every other state, including 未初始化, goes to the
            // lock service.
            return CA类型 == CASort.手机盾 ? QRService.GetCASerial() : caService.GetCASerial();
        }
        /// <summary>
        /// 获取签名证书SN号
        /// 手机盾 返回组织机构证 -》经济合同
        /// </summary>
        /// <returns></returns>
        public string GetSignCertSN()
        {
            // For the phone shield this returns the cached legal code, not a serial;
            // GetSignCertSNO returns the phone service's own serial.
            return CA类型 == CASort.手机盾 ? QRService._legalCode : caService.GetSignCertSN();
        }
        /// <summary>
        /// 获取签名证书SN O 号
        /// 手机盾 返回签名证书O报文
        /// </summary>
        /// <returns></returns>
        public string GetSignCertSNO()
        {
            return CA类型 == CASort.手机盾 ? QRService.GetSignCertSN() : caService.GetSignCertSN();
        }
        /// <summary>
        /// 获取CA类型 
        /// <para>   个人=>46004</para>
        /// <para> 个体工商户=>46005</para>
        /// <para> 其他组织=>46006</para>
        /// </summary>
        /// <returns></returns>
        public string GetCAType()
        {
            return CA类型 == CASort.手机盾 ? QRService.GetCAType() : caService.GetCAType();
        }
        /// <summary>
        /// 获取签名公钥
        /// </summary>
        /// <returns></returns>
        public string GetPublicSignKey()
        {
            return CA类型 == CASort.手机盾 ? QRService.GetPublicSignKey() : caService.GetPublicSignKey();
        }
        /// <summary>
        /// 获取加密公钥
        /// </summary>
        public string GetPublicEncryptKey()
        {
            return CA类型 == CASort.手机盾 ? QRService.GetPublicEncryptKey() : caService.GetPublicEncryptKey();
        }
        public string GetEncryptCertSN()
        {
            return CA类型 == CASort.手机盾 ? QRService.GetEncryptCertSN() : caService.GetEncryptCertSN();
        }
        /// <summary>
        /// 获取证书有效期
        /// </summary>
        /// <returns></returns>
        public string GetCATermOfValidity()
        {
            // No validity term is read for the phone shield; it yields an empty string.
            return CA类型 == CASort.手机盾 ? "" : caService.GetCATermOfValidity();
        }
        /// <summary>
        /// 仅手机扫码加密下使用
        /// </summary>
        /// <returns></returns>
        public string GetUserType()
        {
            // Returns the value cached by the last phone encryption; DecryptFileByTBR does not set
            // it and then closes, so after a decryption this is empty.
            return CA类型 == CASort.手机盾 ? CA使用者类型 : "";
        }
        /// <summary>
        /// 仅手机扫码加密下使用
        /// </summary>
        /// <returns></returns>
        public string GetIdCardMD5()
        {
            return CA类型 == CASort.手机盾 ? 个人CA身份证号MD5 : "";
        }
        /// <summary>
        /// 仅手机扫描加密下使用
        /// </summary>
        /// <returns></returns>
        public string GetPublicKeyAlgorithm()
        {
            return CA类型 == CASort.手机盾 ? 加密算法 : "";
        }
        /// <summary>
        /// 获取机构代码
        /// <para>手机盾 => 获取 单位代码 => 经济合同=>法人机构代码 </para> 
        /// <para>   CA锁 => 获取 机构代码   </para> 
        /// </summary>
        public string GetOrgCode()
        {
            // The phone value is the cached legal code, from the last phone encryption or the last
            // decrypted envelope, readable only while the state is still 手机盾.
            return CA类型 == CASort.手机盾 ? 单位代码 : caService.GetOrganizationCode();
        }
        /// <summary>
        /// 获取CA号
        /// <para>手机盾=> CA证书</para>
        /// <para>CA锁=>签名证书SN号</para>
        /// </summary>
        /// <returns></returns>
        public string GetCANo()
        {
            // Gives the same result as GetSignCertSN in both states.
            return CA类型 == CASort.手机盾 ? QRService._legalCode : caService.GetSignCertSN();
        }
        #endregion
        #region  交易管理器
        /// <summary>
        /// 电子交易平台支持
        /// 国信CA
        /// 新点CA
        /// </summary>
        /// <returns></returns>
        public string GetSelectCAType()
        {
            // Empty unless the phone shield is selected.
            return CA类型 == CASort.手机盾 ? QRService.GetSelectCAType() : "";
        }

        public void DecryptFile(string encfile, string dest, string envelope)
        {
            throw new NotImplementedException("未实现该功能");
        }

        public string EncryptByCert(string text)
        {
            throw new NotImplementedException("未实现该功能");
        }

        public string DecryptByCert(string text, string certid = null)
        {
            throw new NotImplementedException("未实现该功能");
        }

        public string EncryptFile(string source, string dest)
        {
            throw new NotImplementedException("未实现该功能");
        }
        #endregion
        #region 保函
        /// <summary>
        /// 加密数字证书Base64字符串
        /// <para> 交保函专用</para>
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string EncryptByCertKey(string text, string pkey)
        {
            throw new NotImplementedException("未实现该功能");
        }
        #endregion
    }
}
