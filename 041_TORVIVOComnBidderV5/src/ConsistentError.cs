/*
 * Holds two plain row records for error lists. Both share the same six string fields and differ
 * only in their last pair: ConsistentError pairs 招标内容 with 投标内容, and CalculateError pairs 系统计算
 * with 投标内容.
 */
namespace TORVIVO.ComnBidderV5
{
  public  class ConsistentError
    {
        public string 序号 { get; set; }
        public string 单项工程 { get; set; }
        public string 单位工程 { get; set; }
        public string 错误定位 { get; set; }
        public string 编码 { get; set; }
        public string 错误描述 { get; set; }
        public string 招标内容 { get; set; }
        public string 投标内容 { get; set; }
    }

    public class CalculateError
    {
        public string 序号 { get; set; }
        public string 单项工程 { get; set; }
        public string 单位工程 { get; set; }
        public string 错误定位 { get; set; }
        public string 编码 { get; set; }
        public string 错误描述 { get; set; }
        public string 系统计算 { get; set; }
        public string 投标内容 { get; set; }

    }
}
