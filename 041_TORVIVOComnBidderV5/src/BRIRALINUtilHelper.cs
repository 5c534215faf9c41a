/*
 * Reads the FileID attributes of an XML node's PicItem children, either as one comma-separated
 * list or as the first ID alone.
 */
using System;
using System.Xml;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 2020-3-19 扫描件改版编写，工具类
    /// </summary>
    public static class BRIRALINUtilHelper
    {
        /// <summary>
        /// 初始化通过XmlNode节点找到FileId集合
        /// </summary>
        /// <param name="sonItem"></param>
        /// <returns></returns>
        public static string InitFileIDs(XmlNode sonItem)
        {
            string fileIDs = string.Empty;
            var picNodeList = sonItem.SelectNodes("PicItem");
            foreach (XmlElement picNode in picNodeList)
            {
                fileIDs += picNode.GetAttribute("FileID") + ",";
            }
            // Each ID is followed by a comma, so the trim drops the last one: IDs a and b build
            // "a,b," and return "a,b". A node with no PicItem returns an empty string.
            return fileIDs.TrimEnd(",", StringComparison.Ordinal);
        }

        /// <summary>
        /// 初始化通过XmlNode节点找到FileId,这里考虑到万一出现格式错误，可能会出现必须是第一张，那么需要从大块内容对象中的表格里获取
        /// </summary>
        /// <param name="sonItem"></param>
        /// <returns></returns>
        public static string InitFileID(XmlNode sonItem)
        {
            // A childless node returns empty before any query. A missing PicItem, or a match that
            // is not an element, also returns "". GetAttribute gives an empty string when FileID
            // is absent.
            if (sonItem.ChildNodes.Count < 1)
            {
                return "";
            }

            //取第一个图片的FileID
            var picNode = sonItem.SelectSingleNode("PicItem") as XmlElement;
            return picNode?.GetAttribute("FileID") ?? "";
        }
    }
}
