/*
 * Plain data holder of three settable strings that start empty, not null.
 */
namespace TORVIVO.Bidder.SelnoMex
{
    public class RYInfo
    {
        public string Name { get; set; } = "";
        public string IDCode { get; set; } = "";
        public string Tel { get; set; } = "";
    }
}
