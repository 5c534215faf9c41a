namespace TORVIVO.Bidder.GBA.Properties
{
    /// <summary>The program's resources: web is the zip of the local web UI (src/web, zipped at build time).</summary>
    internal static class Resources
    {
        internal static byte[] web
        {
            get
            {
                using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("TORVIVO.Bidder.GBA.Properties.Resources.web"))
                using (var buffer = new System.IO.MemoryStream())
                {
                    stream.CopyTo(buffer);
                    return buffer.ToArray();
                }
            }
        }
    }
}
