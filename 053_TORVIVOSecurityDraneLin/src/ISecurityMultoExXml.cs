using TORVIVO.Framework;

namespace TORVIVO.Security.DraneLin
{
    /// <summary>
    /// Adds an Init that takes the operation sort and an optional file path.
    /// </summary>
    public interface ISecurityMultoExXml: ISecurityMult, IRegionService
    {

        /// <summary>
        /// 服务初始化
        /// <para>默认“签名”</para>
        /// <para>8.4.6新增</para>
        /// </summary>
        /// <param name="sort"></param>
        /// <returns></returns>
        bool Init(OpSort sort, string signFilePath = "");
    }
}
