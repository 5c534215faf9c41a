// Stand-in for the mobile-CA QR-signing web services that the CA plug-ins call (no phone, no real service):
//  * the 中招协 "CA互认共享" service (006, 053's LorbeDex, 056's ZallaNix): POST multipart/form-data with the field
//    businessData, the operation named by the headers ServiceCode/FeatureCode;
//  * its JSON proxy under /api/zsqz/<operation> (051);
//  * the CA company-information service /mh/platform/caGetInfo {"devicenum"} (050).
// One made-up mobile CA user (the CAKey stand-in "MobileCA": signing certificate RSA, encryption certificate SM2,
// so publicKeyAlgorithm "00") stands behind every QR code. A QR code stays "01" (not scanned) until the phone scans
// it: Scan(tid) (tests wait for the code with WaitForQrCode). Envelopes uploaded for decryption are opened with the
// user's encryption key when the decrypt QR code was asked for this user (idCardHash), else answered "-1".
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TORVIVO.Stubs.CAKey;

namespace QRSignService
{
    public class QRSignServer : IDisposable
    {
        public const string OrgName = "示例投标有限公司";
        public const string OrgCode = "91610000MA6TEST001";
        public const string PersonName = "张三";
        public const string CaOrgCode = "TESTCA";

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, QrCode> codes = new Dictionary<string, QrCode>();
        private readonly Dictionary<string, JObject> companies = new Dictionary<string, JObject>();
        private readonly object sync = new object();

        private class QrCode
        {
            public string Tid, Kind, Message, IdCardHash, AccessToken;
            public bool Scanned;
            public JArray Decrypted;
        }

        public QRSignServer(int port)
        {
            Url = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        private static CAKey User { get { return CAKey.Open("MobileCA", OrgName, true); } }

        /// <summary>The hash of the user's ID card number, as the service hands it out.</summary>
        public static string IdCardHash { get { return "6f1ed002ab5595859014ebf0951522d9"; } }

        /// <summary>Stores the CA company information answered for a key's device number.</summary>
        public void SetCompany(string devicenum, object info)
        {
            lock (sync) companies[devicenum] = JObject.FromObject(info);
        }

        /// <summary>The tid of the next QR code not yet scanned, waiting for one to be issued.</summary>
        public string WaitForQrCode(int timeoutMs = 30000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                lock (sync)
                {
                    var code = codes.Values.FirstOrDefault(c => !c.Scanned);
                    if (code != null) return code.Tid;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("没有申请二维码");
        }

        /// <summary>The phone scans the QR code and confirms.</summary>
        public void Scan(string tid)
        {
            lock (sync) codes[tid].Scanned = true;
        }

        private int round;

        /// <summary>Scans the next QR code issued, in the background (until <see cref="StopScanning"/>).</summary>
        public void ScanNext()
        {
            int mine = round;
            new Thread(() =>
            {
                try
                {
                    string tid = WaitForQrCode();
                    lock (sync) if (mine == round) codes[tid].Scanned = true;
                }
                catch (TimeoutException) { }
            }) { IsBackground = true }.Start();
        }

        /// <summary>Drops the scans still waiting for a QR code.</summary>
        public void StopScanning()
        {
            lock (sync) round++;
        }

        public void Dispose()
        {
            try { listener.Stop(); } catch (ObjectDisposedException) { }
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            JObject reply;
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                string path = context.Request.Url.AbsolutePath.TrimEnd('/');
                string feature = context.Request.Headers["FeatureCode"];
                JObject input;
                string op;
                if (!string.IsNullOrEmpty(feature))
                {
                    op = feature;
                    string data = FormField(body, "businessData");
                    input = string.IsNullOrEmpty(data) ? new JObject() : JObject.Parse(data);
                }
                else
                {
                    op = path.Substring(path.LastIndexOf('/') + 1);
                    if (path.Contains("/sign/") || path.Contains("/encrypt/") || path.Contains("/decrypt/")) op = "queryQRCodeScannedStatus";
                    input = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
                }
                reply = Run(op, input);
            }
            catch (Exception ex)
            {
                reply = new JObject { ["code"] = 500, ["success"] = false, ["msg"] = ex.Message };
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static string FormField(string body, string name)
        {
            string mark = "name=\"" + name + "\"";
            int i = body.IndexOf(mark, StringComparison.Ordinal);
            if (i < 0) return null;
            int start = body.IndexOf("\r\n\r\n", i, StringComparison.Ordinal) + 4;
            int end = body.IndexOf("\r\n--", start, StringComparison.Ordinal);
            return body.Substring(start, end - start);
        }

        private static JObject Ok(JToken data) { return new JObject { ["code"] = 200, ["success"] = true, ["msg"] = "成功", ["data"] = data }; }
        private static JObject Fail(int code, string msg) { return new JObject { ["code"] = code, ["success"] = false, ["msg"] = msg }; }

        private JObject Run(string op, JObject input)
        {
            switch (op)
            {
                case "generateLoginQRCode":
                case "getQr": return Issue("login", null, null);
                case "generateMessageSignatureQRCode": return Issue("sign", (string)input["signatureMessage"], null);
                case "generateMessageEncryptQRCode": return Issue("encrypt", null, null);
                case "generateMessageDecryptQRCode":
                case "generateMessageDecryptQRCod": return Issue("decrypt", null, (string)input["idCardHash"]);
                case "queryQRCodeScannedStatus":
                    {
                        var code = Code(input);
                        return Ok(new JObject { ["tid"] = code.Tid, ["qrCodeType"] = code.Kind, ["scannedStatus"] = code.Scanned ? "03" : "01" });
                    }
                case "getUserAuthInfo":
                case "getOrgAuthInfo":
                    {
                        var code = Scanned(input);
                        var user = User;
                        return Ok(new JObject
                        {
                            ["tid"] = code.Tid, ["orgCode"] = OrgCode, ["orgName"] = OrgName, ["loginUserType"] = "02", ["personalName"] = PersonName,
                            ["idCardHash"] = IdCardHash, ["caOrgCode"] = CaOrgCode, ["signatureCertSn"] = CAKey.Serial(user.SignCert),
                            ["signatureCert"] = CAKey.Base64(user.SignCert), ["publicKeyAlgorithm"] = "00"
                        });
                    }
                case "getMessageSignatureValue":
                    {
                        var code = Scanned(input);
                        var user = User;
                        return Ok(new JObject
                        {
                            ["tid"] = code.Tid, ["messageSignatureValue"] = user.Sign(Encoding.UTF8.GetBytes(code.Message ?? "")),
                            ["signatureCertSn"] = CAKey.Serial(user.SignCert), ["signatureCert"] = CAKey.Base64(user.SignCert), ["publicKeyAlgorithm"] = "00"
                        });
                    }
                case "verifySignatureValue":
                    {
                        bool valid = CAKey.Verify(CAKey.Base64(User.SignCert), Encoding.UTF8.GetBytes((string)input["signatureMessage"] ?? ""), (string)input["messageSignatureValue"]);
                        return Ok(new JObject { ["verifySignatureResult"] = valid });
                    }
                case "getUserEncryptionCert":
                case "getEncryptedOrgInfoAndCertificatePublicKey":
                    {
                        var code = Scanned(input);
                        var user = User;
                        return Ok(new JObject
                        {
                            ["tid"] = code.Tid, ["personalName"] = PersonName, ["idCardHash"] = IdCardHash, ["orgCode"] = OrgCode, ["orgName"] = OrgName,
                            ["encryptionUserType"] = "02", ["publicKeyAlgorithm"] = "00", ["caOrgCode"] = CaOrgCode,
                            ["encryptionCertSn"] = CAKey.Serial(user.EncryptCert), ["encryptionCert"] = CAKey.Base64(user.EncryptCert),
                            ["signatureCertSn"] = CAKey.Serial(user.SignCert), ["signatureCert"] = CAKey.Base64(user.SignCert),
                            ["signatureData"] = code.Tid, ["dataSignatureValue"] = user.Sign(Encoding.UTF8.GetBytes(code.Tid))
                        });
                    }
                case "getDecryptUserInfo":
                case "getDeryptedOrgInfo":
                    {
                        var code = Scanned(input);
                        lock (sync) code.AccessToken = code.AccessToken ?? Guid.NewGuid().ToString("N");
                        return Ok(new JObject { ["tid"] = code.Tid, ["accessToken"] = code.AccessToken, ["decryptionUserType"] = "02", ["idCardHash"] = IdCardHash, ["orgCode"] = OrgCode });
                    }
                case "uploadEncryptedKeyDataEnvelope":
                    {
                        var code = Scanned(input);
                        if (code.AccessToken == null || (string)input["accessToken"] != code.AccessToken) return Fail(401, "授权令牌无效");
                        var results = new JArray();
                        foreach (JObject envelope in (JArray)input["encryptedKeyDataEnvelopeList"] ?? new JArray())
                        {
                            byte[] key = code.IdCardHash == IdCardHash ? Open((string)envelope["encryptionKey"]) : null;
                            results.Add(new JObject
                            {
                                ["tid"] = code.Tid, ["encryptedKeyDataEnvelopeId"] = envelope["encryptedKeyDataEnvelopeId"],
                                ["decryptStatus"] = key == null ? "-1" : "0", ["decryptStatusInfo"] = key == null ? "解密失败" : "解密成功",
                                ["decryptedKey"] = key == null ? null : Encoding.UTF8.GetString(key)
                            });
                        }
                        lock (sync) code.Decrypted = results;
                        return Ok(new JObject());
                    }
                case "getDecryptedData":
                case "getDecryptdData":
                    {
                        var code = Code(input);
                        return code.Decrypted == null ? Fail(404, "没有上传数字信封") : Ok(code.Decrypted);
                    }
                case "caGetInfo":
                    {
                        JObject info;
                        lock (sync) companies.TryGetValue((string)input["devicenum"] ?? "", out info);
                        return info == null ? Fail(404, "未找到该CA锁的登记信息") : Ok(info);
                    }
                default: return Fail(404, "未知的接口" + op);
            }
        }

        private static byte[] Open(string envelope)
        {
            try { return User.OpenEnvelope(envelope); }
            catch (Exception) { return null; }
        }

        private JObject Issue(string kind, string message, string idCardHash)
        {
            var code = new QrCode { Tid = Guid.NewGuid().ToString("N"), Kind = kind, Message = message, IdCardHash = idCardHash };
            lock (sync) codes[code.Tid] = code;
            string url = Url + "app/" + code.Tid;
            return Ok(new JObject { ["tid"] = code.Tid, ["qrCodeImageBase64"] = QrImage(url), ["qrCodeShowText"] = "请使用手机APP扫码", ["qrCodeJumpUrl"] = url, ["hyperLinkText"] = "" });
        }

        private QrCode Code(JObject input)
        {
            QrCode code;
            lock (sync)
                if (!codes.TryGetValue((string)input["tid"] ?? "", out code)) throw new Exception("二维码不存在");
            return code;
        }

        private QrCode Scanned(JObject input)
        {
            var code = Code(input);
            if (!code.Scanned) throw new Exception("二维码未扫描");
            return code;
        }

        private static string QrImage(string text)
        {
            var writer = new ZXing.BarcodeWriter { Format = ZXing.BarcodeFormat.QR_CODE, Options = new ZXing.Common.EncodingOptions { Width = 200, Height = 200, Margin = 1 } };
            using (Bitmap bitmap = writer.Write(text))
            using (var ms = new MemoryStream())
            {
                bitmap.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }
}
