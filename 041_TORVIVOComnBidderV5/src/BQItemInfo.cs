/*
 * Plain data holder with four settable string properties and no behaviour.
 */
namespace TORVIVO.ComnBidderV5
{
  public  class BQItemInfo
    {
        public string 序号 { get; set; }
        public string 单项工程编号 { get; set; }
        public string 单项工程名称 { get; set; }
        public string 金额 { get; set; }
    }
}
