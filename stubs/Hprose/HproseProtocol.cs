// Stand-in for Hprose's wire format. This stand-in speaks one plain protocol of its own:
// an HTTP POST to the service URL with the JSON body {"name": method, "args": [..]};
// the reply is {"result": value, "args": [..after the call, for ref/out..]} or {"error": message, "errorType": type}.
using Newtonsoft.Json;

namespace Hprose.Common
{
    internal static class HproseProtocol
    {
        public const string Name = "name";
        public const string Args = "args";
        public const string Result = "result";
        public const string Error = "error";
        public const string ErrorType = "errorType";
        public static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
    }

    /// <summary>Stand-in for Hprose's HproseException: the error a service call answered with.</summary>
    [System.Serializable]
    public class HproseException : System.Exception
    {
        public HproseException(string message, string remoteType = null) : base(message) { RemoteType = remoteType; }
        // The proxy's remoting layer copies exceptions by serialization.
        protected HproseException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { RemoteType = info.GetString("RemoteType"); }
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) { base.GetObjectData(info, context); info.AddValue("RemoteType", RemoteType); }
        /// <summary>The type name of the exception thrown in the service.</summary>
        public string RemoteType { get; private set; }
    }
}
