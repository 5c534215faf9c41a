/*
 * Holds one rule as read from an Item element's Name, Source, Rules and IsEnabled attributes, all
 * kept as strings.
 */
namespace TORVIVO.ComnBidderV5 {
  /// <summary>
  /// 数据规则
  /// </summary>
  public class DataRule {
    public string Name { get; set; }
    public string Source { get; set; }
    public string Rules { get; set; }
    public string IsEnabled { get; set; }
  }
}
