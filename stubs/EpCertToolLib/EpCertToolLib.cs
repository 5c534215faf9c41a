// Stand-in for the interop types of the EpCertToolLib certificate COM component (CLSID CC2C2666-0F13-4B0D-A24C-CD1BD96163EB),
// which is not registered on this machine: creating it from its CLSID fails, as on a machine without the component.
namespace EpCertToolLib
{
    /// <summary>The component's certificate list (no member is called).</summary>
    public interface ICertificateCollectionX
    {
    }

    public interface CertificateCollectionX : ICertificateCollectionX
    {
    }
}
