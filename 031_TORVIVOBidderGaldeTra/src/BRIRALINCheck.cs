using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.GaldeTra
{
    /// <summary>
    /// 企业库检验类
    /// </summary>
    public static class BRIRALINCheck
    {
        /// <summary>
        /// 企业库检查：能否获取到企业库信息
        /// </summary>
        public static void CanGetQyInfo(string dogNum, string company)
        {
        }

        /// <summary>
        /// 企业库检查：能否使用企业库信息
        /// </summary>
        public static void CanUseQyInfo(string dogNum, string company, string data)
        {
        }

    }
}
