/*
 * Carries a DanWeiGuid string and loads _Typedatas from Initdatas when constructed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TORVIVO.Bidder;

namespace TORVIVO.Bidder.AlroRex
{
    public partial class BRIRALINUtilHelper
    {
        public string DanWeiGuid { get; set; }
        public BRIRALINUtilHelper()
        {
            // Runs in the constructor, so every new instance starts with its type data loaded.
            _Typedatas = Initdatas();
        }
    }
}
