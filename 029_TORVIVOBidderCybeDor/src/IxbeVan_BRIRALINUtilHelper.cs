using TORVIVO.Framework;

namespace TORVIVO.Bidder.CybeDor
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
    }
}
