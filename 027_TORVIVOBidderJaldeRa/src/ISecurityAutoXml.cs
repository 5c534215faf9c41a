using TORVIVO.Framework;

namespace TORVIVO.Bidder.JaldeRa
{
    /// <summary>
    /// 锁服务
    /// </summary>
    public interface ISecurityAutoXml : IRegionService
    {
        /// <summary>
        /// 初始化锁
        /// </summary>
        bool Init(OpSort sort, string signFilePath = "");

        /// <summary>
        /// 获取当前签章的CA类型
        /// </summary>
        string GetSelectCAType();
    }
}
