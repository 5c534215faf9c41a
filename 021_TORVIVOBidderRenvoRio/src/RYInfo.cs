/*
 * Holds three string properties, each starting empty instead of null.
 */
namespace TORVIVO.Bidder.RenvoRio
{
    public class RYInfo
    {
        public string Name { get; set; } = "";
        public string IDCode { get; set; } = "";
        public string Tel { get; set; } = "";
    }
}
