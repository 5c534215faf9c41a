/*
 * Plain data holder with three settable string properties and no behavior of its own.
 */
using System.Windows.Controls.Primitives;

using TORVIVO.Framework;

namespace TORVIVO.Bidder.QuasaVio
{
    public class IxbeVanDataTypes
    {
        public string 代码 { get; set; }

        public string 名称 { get; set; }

        public string 所属模块 { get; set; }
    }
}
