/*
 * Holds the data shared by all section writers during one conversion. This is the Chapter they add
 * sections to, the project number and name printed in headings, the source XmlDocument loaded by
 * InitXML, and a second document, doc_temp, that writers query directly. Writers read from this
 * object instead of reopening the large report file.
 */
using System.Xml;
using iTextSharp.text;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// 一个全局缓存类，把从生成的BQReport中需要反复提取的数据
    /// 缓存在全局变量中，减少反复打开大文件的io开销。
    /// 所有需要获得xml数据的地方，都使用本类.
    /// </summary>
    public sealed class GlobalCache
    {
        /// <summary>
        /// 章对象【章、节到最后作为参数传递到各个Writer中，然后在各个writer进行实际的写入工作】
        /// </summary>
        public Chapter chap { get; set; }

        /// <summary>
        /// 单项工程编号
        /// </summary>
        public string DXGCBH { get; set; }

        /// <summary>
        /// 单项工程名称
        /// </summary>
        public string DXGCMC { get; set; }

        /// <summary>
        /// 清单项目名称
        /// </summary>
        public string QD_XMMC { get; set; }

        /// <summary>
        /// 原始XML
        /// </summary>
        public XmlDocument xmlDoc { get; set; }

        /// <summary>
        /// 临时存储regular XMlDocument
        /// </summary>
        public XmlDocument doc_temp { get; private set; }

        public GlobalCache()
        {
            // doc_temp starts empty, so queries on it return null or an empty list until content
            // is loaded into it.
            doc_temp = new XmlDocument();
        }

        /// <summary>
        /// The argument goes to XmlDocument.Load, so it is a file path or URI, not XML text.
        /// ReadNode and ReadNodes read xmlDoc and hit a null reference until this has run.
        /// </summary>
        public void InitXML(string strxml)
        {
            xmlDoc = new XmlDocument();
            xmlDoc.Load(strxml);
        }

        /// <summary>
        /// SelectSingleNode returns the first node matching the XPath, or null when nothing
        /// matches.
        /// </summary>
        public XmlNode ReadNode(string nodePath)
        {
            return xmlDoc.SelectSingleNode(nodePath);
        }

        public XmlNode ReadNode_Temp(string nodePath)
        {
            return doc_temp.SelectSingleNode(nodePath);
        }

        public XmlNodeList ReadNodes(string nodePath)
        {
            return xmlDoc.SelectNodes(nodePath);
        }
    }
}
