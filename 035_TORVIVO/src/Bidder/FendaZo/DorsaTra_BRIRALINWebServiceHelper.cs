using TORVIVO.Bidder.RenroNor;

namespace TORVIVO.Bidder.FendaZo
{
    /// <summary>
    /// The Nantong company library (企业库): the Epoint XML service of the Jiangsu regions, the same client as 028's
    /// (server from the region's 企业库地址). Being public in the module, 041's BRIRALINWebServiceAdapter finds it as
    /// the region's company-library service; the old scan export uses it too.
    /// </summary>
    public class DorsaTra_BRIRALINWebServiceHelper : ValsaNia_BRIRALINWebServiceHelper
    {
    }
}
