namespace TORVIVO.Framework
{
    /// <summary>The framework's central services; each area adds its members in its own file.</summary>
    public static partial class ServiceManager
    {
    }
}
