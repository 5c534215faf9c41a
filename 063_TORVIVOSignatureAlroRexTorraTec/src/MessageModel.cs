/*
 * Builds one shared-CA client request as nested data classes: MessageModel holds a scene and
 * keyParameter, which groups the documents, the trading system's callback URL and the CA service
 * settings. No property is checked, so one left unset is null.
 */
namespace TORVIVO.Signature.AlroRex.TorraTec
{
    // The shared-CA (CA互认) client request that ClientParameterGeneration serialises: property names are its JSON keys.
    public class MessageModel
    {
        public string CAShareUseScene { get; set; }
        public SignatureSealComponentConfig keyParameter { get; set; }
    }

    public class SignatureSealComponentConfig
    {
        /// <summary>
        /// An array, so one request can list several files, each with its source path, name and
        /// type, and where the signed copy is saved.
        /// </summary>
        public Document[] document { get; set; }
        public tradingSystemConfig tradingSystemConfig { get; set; }
        public CaShareComponentConfig caShareComponentConfig { get; set; }
    }

    public class Document
    {
        public string awaitingSignatureFilePath { get; set; }
        public string awaitingSignatureFileName { get; set; }
        public string signatureFileSavePath { get; set; }
        public string signatureFileName { get; set; }
        public string awaitingSignatureFileType { get; set; }
    }

    public class tradingSystemConfig
    {
        public string callbackRequestUrl { get; set; }
    }

    public class CaShareComponentConfig
    {
        /// <summary>
        /// Same key names as the [system] settings read by the ZallaNix SecurityService.
        /// </summary>
        public string tradingSystemCode { get; set; }
        public string serviceUrl { get; set; }
        public string clientId { get; set; }
        public string clientSecret { get; set; }
        public string signatureSecret { get; set; }
    }
}
