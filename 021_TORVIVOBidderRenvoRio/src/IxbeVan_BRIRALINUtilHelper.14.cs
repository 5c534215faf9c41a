namespace TORVIVO.Bidder.RenvoRio
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
    }
}
