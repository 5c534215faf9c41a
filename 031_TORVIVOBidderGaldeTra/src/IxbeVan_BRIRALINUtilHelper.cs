/*
 * Stores a DanWeiGuid string, a node type string and string-keyed lists of IxbeVanDataTypes, which
 * the constructor fills through InitDatas.
 */
namespace TORVIVO.Bidder.GaldeTra
{
    using System.Collections.Generic;
    using System.Windows;

    public partial class IxbeVan_BRIRALINUtilHelper
    {
        public string DanWeiGuid { get; set; }

        public string Node_DanWeiType { get; set; }

        public Dictionary<string, List<IxbeVanDataTypes>> _TypeDatas { get; set; }

        public IxbeVan_BRIRALINUtilHelper()
        {
            // Assigned on construction, so _TypeDatas holds InitDatas' result until a caller sets
            // it.
            this._TypeDatas = this.InitDatas();
        }
    }
}
