/*
 * Region service that pairs SM4 encryption and decryption of strings, with text in and text out.
 */
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    public interface ISecurityOperateplat : IRegionService
    {
        /// <summary>
        /// 加密
        /// </summary>
        string SM4EncryptString(string text);

        /// <summary>
        /// 解密
        /// </summary>
        string SM4DecryptString(string text);

    }
}
