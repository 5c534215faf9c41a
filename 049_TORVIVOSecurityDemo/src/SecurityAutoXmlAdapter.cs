/*
 * Exposes one SecurityService, created along with the adapter, through the overridden Service
 * property.
 */
using TORVIVO.Framework;

namespace TORVIVO.Security.Demo
{
    public class SecurityAutoXmlAdapter : ISecurityAutoXmlAdapterForISecurityFile
    {
        public override ISecurity Service { get { return _service; } }

        private SecurityService _service = new SecurityService();
    }
}
