// Stand-in for the mobile-CA QR-signing web services that the CA plug-ins call (no phone, no real service):
//  * the 中招协 "CA互认共享" service (006, 053's LorbeDex, 056's ZallaNix): POST multipart/form-data with the field
//    businessData, the operation named by the headers ServiceCode/FeatureCode;
//  * its JSON proxy under /api/zsqz/<operation> (051);
//  * the CA company-information service /mh/platform/caGetInfo {"devicenum"} (050).
// One made-up mobile CA user (the CAKey stand-in "MobileCA": signing certificate RSA, encryption certificate SM2,
// so publicKeyAlgorithm "00") stands behind every QR code. A QR code stays "01" (not scanned) until the phone scans
// it: Scan(tid) (tests wait for the code with WaitForQrCode, for as long as the service runs). Envelopes uploaded for
// decryption are opened with the user's encryption key when the decrypt QR code was asked for this user (idCardHash),
// else answered "-1". Each request is read and answered with blocking calls on its connection's own thread (plain
// HTTP/1.1 over a TcpListener, one request a connection): Mono's HttpListener waits on the thread pool, which a busy
// test process starves.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TORVIVO.Stubs.CAKey;

namespace QRSignService
{
    /// <summary>
    /// Serves each request by reading the head byte by byte up to the blank line, sending 100
    /// Continue when an Expect header came, then reading exactly Content-Length body bytes. The
    /// operation comes from the FeatureCode header, with the JSON read from the businessData form
    /// field; without that header it is the path's last segment, and any path holding /sign/,
    /// /encrypt/ or /decrypt/ counts as a status query. Run answers from the codes dictionary
    /// shared under sync: Issue adds a code, and the later steps for a tid need that code scanned
    /// first. An envelope upload also needs the accessToken handed out by getDecryptUserInfo, and
    /// any exception is answered as JSON with code 500.
    /// </summary>
    public class QRSignServer : IDisposable
    {
        public const string OrgName = "示例投标有限公司";
        public const string OrgCode = "91610000MA6TEST001";
        public const string PersonName = "张三";
        public const string CaOrgCode = "TESTCA";

        private readonly TcpListener listener;
        private volatile bool stopped;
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
            listener = new TcpListener(IPAddress.Loopback, port);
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

        /// <summary>The tid of the next QR code not yet scanned, waiting for one to be issued as long as the service runs.</summary>
        public string WaitForQrCode()
        {
            return NextQrCode(null, false) ?? throw new ObjectDisposedException(nameof(QRSignServer));
        }

        // Waits for the next QR code not yet scanned, scanning it if asked, until the service stops or the round ends.
        private string NextQrCode(int? mine, bool scan)
        {
            while (!stopped)
            {
                lock (sync)
                {
                    if (mine.HasValue && mine != round) return null;
                    var code = codes.Values.FirstOrDefault(c => !c.Scanned);
                    if (code != null) { code.Scanned |= scan; return code.Tid; }
                }
                Thread.Sleep(50);
            }
            return null;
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
            new Thread(() => NextQrCode(mine, true)) { IsBackground = true }.Start();
        }

        /// <summary>Drops the scans still waiting for a QR code.</summary>
        public void StopScanning()
        {
            lock (sync) round++;
        }

        public void Dispose()
        {
            stopped = true;
            listener.Stop();
        }

        private void Listen()
        {
            while (!stopped)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => { try { Answer(client); } catch (Exception) { } }) { IsBackground = true }.Start(); // a connection broken off gets no answer
            }
        }

        private void Answer(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var head = new StringBuilder();
                for (int b; !head.ToString().EndsWith("\r\n\r\n", StringComparison.Ordinal) && (b = stream.ReadByte()) >= 0;) head.Append((char)b);
                string[] lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None);
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var line in lines.Skip(1).Where(l => l.Contains(':')))
                    headers[line.Substring(0, line.IndexOf(':')).Trim()] = line.Substring(line.IndexOf(':') + 1).Trim();
                if (headers.ContainsKey("Expect")) Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                var body = new byte[headers.ContainsKey("Content-Length") ? int.Parse(headers["Content-Length"]) : 0];
                for (int read = 0, n; read < body.Length; read += n)
                    if ((n = stream.Read(body, read, body.Length - read)) == 0) return;
                byte[] bytes = Encoding.UTF8.GetBytes(Answer(new Uri(new Uri(Url), lines[0].Split(' ')[1]).AbsolutePath, headers, Encoding.UTF8.GetString(body)).ToString(Formatting.None));
                Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n"));
                Write(stream, bytes);
            }
        }

        private static void Write(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        private JObject Answer(string path, Dictionary<string, string> headers, string body)
        {
            JObject reply;
            try
            {
                path = path.TrimEnd('/');
                string feature;
                headers.TryGetValue("FeatureCode", out feature);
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
            return reply;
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
