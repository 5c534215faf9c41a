/*
 * Holds three string properties, each publicly settable and initially null.
 */
namespace TORVIVO.Bidder.GaldeTra
{
    public class IxbeVanDataTypes
    {
        public string 代码 { get; set; }
        public string 名称 { get; set; }
        public string 所属模块 { get; set; }

    }
}
