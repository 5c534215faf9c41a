/*
 * Builds a JSON signing request for one PDF. It combines the caller's source and destination file
 * locations with connection and callback settings read from an ini file next to the running
 * assembly. These parts are nested into a message model, and the serialized text is returned.
 */
using TORVIVO.Framework;
using System;
using System.IO;
using System.Reflection;

namespace TORVIVO.Signature.AlroRex.TorraTec
{
    public static class ClientParameterGeneration
    {
        /// <summary>
        /// Derived once, from the executing assembly's path with its extension swapped, so
        /// "C:\app\Sig.dll" becomes "C:\app\Sig.ini".
        /// </summary>
        private static string Ini = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");
        public static String mockCAShareSignatureClientParameter(String filePath, String fileName, String savePath, String saveFileName)
        {
            // Only the paths and names come from the caller; the file type is fixed to "pdf".
            Document document = new Document
            {
                awaitingSignatureFilePath = filePath,
                awaitingSignatureFileName = fileName,
                signatureFileSavePath = savePath,
                signatureFileName = saveFileName,
                awaitingSignatureFileType = "pdf"
            };
            tradingSystemConfig tradingSystemConfig = new tradingSystemConfig
            {
                callbackRequestUrl = IniHelper.Get(Ini, "callbackRequestUrl", "")
            };
            // Each setting is read by key, with an empty string passed as the default.
            CaShareComponentConfig caShareComponentConfig = new CaShareComponentConfig
            {
                tradingSystemCode = IniHelper.Get(Ini, "tradingSystemCode", ""),
                serviceUrl = IniHelper.Get(Ini, "serviceUrl", ""),
                clientId = IniHelper.Get(Ini, "clientId", ""),
                clientSecret = IniHelper.Get(Ini, "clientSecret", ""),
                signatureSecret = IniHelper.Get(Ini, "signatureSecret", "")
            };
            SignatureSealComponentConfig keyParameter = new SignatureSealComponentConfig
            {
                document = new Document[] { document },
                tradingSystemConfig = tradingSystemConfig,
                caShareComponentConfig = caShareComponentConfig
            };
            MessageModel messageModel = new MessageModel
            {
                CAShareUseScene = "00",
                keyParameter = keyParameter
            };
            // The serialized message is the method's result.
            String json = JsonHelper.SerializeObject(messageModel);
            Console.WriteLine();
            return json;
        }
    }
}
