using TORVIVO.Framework;

namespace TORVIVO.Bidder.QuasaVio
{
    /// <summary>
    /// The error line the date converters of IxbeVan_BRIRALINUtilHelper write (the class exists nowhere else):
    /// it goes to the program's error log.
    /// </summary>
    public static class LogMessage
    {
        public static void WriteLineError(string message)
        {
            ServiceManager.LogError(message);
        }
    }
}
