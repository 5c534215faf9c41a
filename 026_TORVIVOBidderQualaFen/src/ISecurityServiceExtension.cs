using TORVIVO.Framework;

namespace TORVIVO.Bidder.QualaFen
{
    /// <summary>
    /// Every member is a parameterless query that returns a string, so certificate details such as
    /// CA type, user type and serial numbers reach callers as text.
    /// </summary>
    public interface ISecurityServiceExtension : IRegionService
    {

        /// <summary>
        /// 获取CA厂家类型
        /// </summary>
        /// <returns></returns>
        string GetCAType();

        /// <summary>
        /// 获取用户类型
        /// </summary>
        /// <returns></returns>
        string GetUserType();

        /// <summary>
        /// 获取用户sha256编号
        /// </summary>
        /// <returns></returns>
        string GetIdCardMD5();

        /// <summary>
        /// 获取当前公钥算法
        /// </summary>
        /// <returns></returns>
        string GetPublicKeyAlgorithm();

        /// <summary>
        /// 取得资源机构代码
        /// </summary>
        /// <returns></returns>
        string GetOrgCode();

        /// <summary>
        /// 取得被签名人证书全部序列号
        /// </summary>
        /// <returns></returns>
        string GetSignCertSNO();
    }
}
