using TORVIVO.Bidder.DrareTra;

namespace TORVIVO.Bidder.ValraRa
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
    }
}
