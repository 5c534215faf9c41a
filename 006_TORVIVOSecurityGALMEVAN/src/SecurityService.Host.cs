/*
 * Supplies the parameterless constructor. It reads each ServiceIni field from an .ini file beside
 * the assembly, with empty strings as defaults, and passes the filled object to the constructor
 * taking a ServiceIni.
 */
using System.IO;
using System.Reflection;
using TORVIVO.Framework;

namespace TORVIVO.Security.GALMEVAN
{
    public partial class SecurityService
    {
        /// <summary>
        /// Path.ChangeExtension replaces only the last extension, so Foo.dll reads Foo.ini in the
        /// same folder.
        /// </summary>
        private static readonly string Ini = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");

        /// <summary>The plug-in as the host 057 creates it: the service settings from &lt;assembly&gt;.ini (section [system]).</summary>
        public SecurityService() : this(new ServiceIni
        {
            tradingSystemCode = IniHelper.Get(Ini, "tradingSystemCode", ""),
            serviceUrl = IniHelper.Get(Ini, "serviceUrl", ""),
            clientId = IniHelper.Get(Ini, "clientId", ""),
            clientSecret = IniHelper.Get(Ini, "clientSecret", ""),
            signatureSecret = IniHelper.Get(Ini, "signatureSecret", ""),
            callbackRequestUrl = IniHelper.Get(Ini, "callbackRequestUrl", ""),
            version = IniHelper.Get(Ini, "version", ""),
        })
        {
        }
    }
}
