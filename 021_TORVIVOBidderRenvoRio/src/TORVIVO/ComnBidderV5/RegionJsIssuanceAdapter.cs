/*
 * Builds an output file name from the current DModel's 标段名称 by replacing every invalid file-name
 * character with an underscore.
 */
using TORVIVO.Framework;
using System;
using System.IO;

namespace TORVIVO.ComnBidderV5
{
    public class RegionJsIssuanceAdapter : JsIssuanceAdapter
    {
        public string readOutFileName() 
        {
            string fileName = $"{DataModel<DModel>.Current.标段名称}";
            //过滤 无效文件名字符
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                // For example, "A/B" becomes "A_B".
                fileName = fileName.Replace(c, '_');
            }
            return fileName;
        }
    }
}
