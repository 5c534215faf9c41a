namespace TORVIVO.Bidder.ValreDex
{
	/// <summary>
	/// 自动生成的工具方法类。
	/// </summary>
	public partial class IxbeVan_BRIRALINUtilHelper
	{
	}
}
