/*
 * Plain data holder with three settable string properties and no validation; each starts null.
 */
namespace TORVIVO.Bidder.RenvoRio
{
    public class IxbeVanDataTypes
    {
        public string 代码 { get; set; }

        public string 名称 { get; set; }

        public string 所属模块 { get; set; }
    }
}
