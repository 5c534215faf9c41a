/*
 * Holds a username and a password as plain string properties.
 */
namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 广联达账号认证数据
    /// </summary>
    public class GSCLoginToken
    {
        public string username { get; set; }
        public string password { get; set; }
    }
}
