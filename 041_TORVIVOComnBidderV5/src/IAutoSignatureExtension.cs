using System.Collections.Generic;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// Int results of VerifyUserPin and AddSignatureToFile have no declared meaning here, so check
    /// the implementation before branching on them.
    /// </summary>
    public interface IAutoSignatureExtension : IRegionService
    {
        /// <summary>
        /// 获取印章列表
        /// </summary>
        List<seal> GetAllSealInfo();
        /// <summary>
        /// 校对认证
        /// </summary>
        int VerifyUserPin(string strUserPin);

        /// <summary>
        /// 正常文件增加电子印章
        /// </summary>
        /// <param name="file">需要添加印章的路径</param>
        /// <param name="listSeals">印章列表</param>
        int AddSignatureToFile(string file, List<signpos> listPos, List<seal> listSeals,
                               string password);

        bool IsSignatureChanging();
    }
}
