
/*
 * Declares a cache contract that returns guarantee bank parameters as one string.
 */
namespace TORVIVO.ComnBidderV5
{
	public interface IGebCache
	{
		string GetGalnoVanGuaranteeBanks();//获取电子交易平台银行参数
	}
}
