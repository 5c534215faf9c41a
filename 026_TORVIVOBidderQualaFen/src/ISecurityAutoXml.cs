using Newtonsoft.Json;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.QualaFen
{
    /// <summary>
    /// BM0050_认证服务。
    /// 鉴于锁涉及的接口较多，为了集中统一副本新增该服务，根据现场需求规划何类接口归属该服务
    /// </summary>
    public interface ISecurityAutoXml : IRegionService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sort"></param>
        /// <param name="signFilePath"></param>
        bool Init(OpSort sort, string signFilePath = "");

        /// <summary>
        /// 获取已选择的CA厂家类型。
        /// </summary>
        /// <returns></returns>
        string GetSelectCAType();
    }
}
