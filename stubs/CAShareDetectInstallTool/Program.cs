// Stand-in for the shared-CA (CA互认) signing client: the program registered for the URL protocol CAShareDetectInstallTool://
// (HKCR\CAShareDetectInstallTool\shell\open\command) that 062's shared-CA choice (frmSelect, with the request 063 builds)
// and 065's phone signing (PDFViewers.CheckGALMEVAN) start. The real client signs through the CA mutual-recognition
// service with the holder's own key; here that key is the seal key of stubs/PdfSeal (SealKey\key.json beside the program),
// and the holder confirms with the key's PIN.
//  * CAShareDetectInstallTool.exe /register: registers this program for the protocol, as the client's installer does.
//  * CAShareDetectInstallTool.exe "CAShareDetectInstallTool://sign?param=<URL-escaped JSON request>": for each document of
//    the request, stamps the key's first seal on the first page of the copy awaiting signature and writes the result as
//    <signatureFileSavePath>\<signatureFileName>.<awaitingSignatureFileType>. A request without its service settings
//    (caShareComponentConfig: tradingSystemCode, serviceUrl, clientId, clientSecret, signatureSecret) is refused: nothing
//    is signed, exit code 1.
//  * CAShareDetectInstallTool.exe "CAShareDetectInstallTool://websocket?flag=0": the client's start-up check; nothing runs
//    in the background here.
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using PdfSeal;

namespace CAShareDetectInstallTool
{
    internal static class Program
    {
        private const string Protocol = "CAShareDetectInstallTool";
        private const string SignPrefix = Protocol + "://sign?param=";

        private static int Main(string[] args)
        {
            try
            {
                var arg = args.Length > 0 ? args[0].Trim('"') : "";
                if (arg == "/register") Register();
                else if (arg.StartsWith(SignPrefix, StringComparison.OrdinalIgnoreCase)) Sign(JObject.Parse(Uri.UnescapeDataString(arg.Substring(SignPrefix.Length))));
                else if (!arg.StartsWith(Protocol + "://", StringComparison.OrdinalIgnoreCase)) throw new Exception("用法：CAShareDetectInstallTool.exe /register | \"" + Protocol + "://...\"");
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }

        private static void Register()
        {
            using (var key = Registry.ClassesRoot.CreateSubKey(Protocol))
            {
                key.SetValue("", "URL:" + Protocol);
                key.SetValue("URL Protocol", "");
                using (var command = key.CreateSubKey(@"shell\open\command"))
                    command.SetValue("", "\"" + typeof(Program).Assembly.Location + "\" \"%1\"");
            }
        }

        private static void Sign(JObject request)
        {
            var parameter = request["keyParameter"];
            var config = parameter?["caShareComponentConfig"];
            var missing = new[] { "tradingSystemCode", "serviceUrl", "clientId", "clientSecret", "signatureSecret" }.Where(p => string.IsNullOrEmpty((string)config?[p])).ToList();
            if (missing.Count > 0) throw new Exception("签章请求缺少互认服务配置：" + string.Join("、", missing));
            var key = SealKey.Current;
            if (key == null || key.seals.Count == 0) throw new Exception("未检测到签章设备");

            foreach (var document in parameter["document"])
            {
                var source = (string)document["awaitingSignatureFilePath"];
                var seal = new SealDocument();
                if (!seal.Open(source)) throw new Exception("待签文件不存在：" + source);
                var result = seal.Stamp(1, 72, 72, 0, key.pin);
                seal.Close();
                if (result != 0) throw new Exception("签章失败：" + result);
                var dest = Path.Combine((string)document["signatureFileSavePath"], (string)document["signatureFileName"] + "." + (string)document["awaitingSignatureFileType"]);
                File.Copy(source, dest, true);
            }
        }
    }
}
