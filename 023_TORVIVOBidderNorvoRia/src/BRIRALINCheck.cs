/*
 * Holds two static checks on a dog number and company for the enterprise library; both bodies are
 * empty, so calls return immediately.
 */
using TORVIVO.Framework;

namespace TORVIVO.Bidder.NorvoRia
{
    public static class BRIRALINCheck
    {
        /// <summary>
        /// 检查是否允许获取企业库
        /// </summary>
        public static void CanGetQyInfo(string dogNum, string company)
        {
        }

        /// <summary>
        /// 检查是否允许使用企业库
        /// </summary>
        public static void CanUseQyInfo(string dogNum, string company,string data)
        {
        }

    }
}
