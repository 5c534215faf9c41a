/*
 * Holds one record as three settable string properties, with no logic.
 */
using TORVIVO.Framework;

namespace TORVIVO.Bidder.NorvoRia
{
    public class IxbeVanDataTypes
    {
        public string 代码{get;set;}
        public string 名称 { get;set;}
        public string 所属模块 { get;set;}
    }
}
