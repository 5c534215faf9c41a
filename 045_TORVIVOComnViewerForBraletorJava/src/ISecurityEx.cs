using TORVIVO.Framework;
using System.Collections.Generic;

namespace TORVIVO.ComnViewerForBraletorJava
{
    /// <summary>
    /// Security扩展接口
    /// 
    /// 基本功能：
    /// 1、解密文件
    /// </summary>
    public interface ISecurityEx:ISecurity, IRegionService
    {
        /// <summary>
        /// 解密算路画面的文件
        /// </summary>
        void DecryptFileList(List<string> source, List<string> dest, string envelope);
    }
}
