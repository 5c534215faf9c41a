using System.Windows;
using System.Xml.XPath;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.NorvoRia
{
    public partial class IxbeVan_BRIRALINUtilHelper
    {
    }
}
