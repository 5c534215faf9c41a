/*
 * Region service exposing one query that returns the validity period as a string.
 */
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    public interface ISecurityAutoXmlJALRIREN_GetCATermOfValidity : IRegionService
    {
        /// <summary>
        /// 获取签章的有效期
        /// </summary>
        string GetCATermOfValidity();
    }
}
