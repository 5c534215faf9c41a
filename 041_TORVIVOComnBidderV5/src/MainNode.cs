/*
 * Defines the abstract base for document-tree nodes, plus helpers that resolve their template
 * files. A node's per-document state is not held on the node: it is fetched from
 * DModel.Current.Documents by DocumentID, and an empty Document is created on first access. The
 * XmlInclude list lets XmlSerializer read and write the concrete node types through this base
 * type.
 */
using TORVIVO.Framework;
using static TORVIVO.Framework.ServiceManager;
using System;
using System.IO;
using System.Xml.Serialization;


namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// G7节点
    /// </summary>
    [XmlInclude(typeof(PDF节点))]
    [XmlInclude(typeof(URL节点))]
    [XmlInclude(typeof(清单封面节点))]
    [XmlInclude(typeof(HTML节点))]
    [XmlInclude(typeof(技术标节点))]
    [XmlInclude(typeof(其他材料节点))]
    [XmlInclude(typeof(清单节点))]
    [XmlInclude(typeof(自定义节点))]
    public abstract class G7节点 : BaseSumErrorModel
    {
        private string _DocumentID;
        private string _Template;
        private string _ZbTemplateMark;
        private string _BindForm;

        /// <summary>
        /// Shared by every G7节点 instance; it serializes the check-and-add on the shared Documents
        /// dictionary.
        /// </summary>
        public static object locker = new object();
        [XmlAttribute]
        public string DocumentID
        {
            get => _DocumentID;
            set
            {
                // An unchanged value raises no notification. Documents is announced as well,
                // because it is looked up by this id.
                if (string.Equals(_DocumentID, value, StringComparison.Ordinal))
                    return;
                _DocumentID = value;
                this.RaisePropertyChanged("Documents");
                this.RaisePropertyChanged("DocumentID");
            }
        }
        /// <summary>
        /// 节点模板文件路径
        /// </summary>
        [XmlAttribute]
        public string Template
        {
            get => _Template;
            set
            {
                if (string.Equals(_Template, value, StringComparison.Ordinal))
                    return;
                _Template = value;
                this.RaisePropertyChanged("Template");
            }
        }
        /// <summary>
        /// 用于量化模板的版本及不合规问题
        /// 目前在签章合规性检测中使用到
        /// </summary>
        [XmlAttribute]
        public string ZbTemplateMark
        {
            get => _ZbTemplateMark;
            set
            {
                if (string.Equals(_ZbTemplateMark, value, StringComparison.Ordinal))
                    return;
                _ZbTemplateMark = value;
                this.RaisePropertyChanged("ZbTemplateMark");
            }
        }
        /// <summary>
        /// 绑定的界面
        /// </summary>
        [XmlAttribute]
        public string BindForm
        {
            get => _BindForm;
            set
            {
                if (string.Equals(_BindForm, value, StringComparison.Ordinal))
                    return;
                _BindForm = value;
                this.RaisePropertyChanged("BindForm");
            }
        }
        public Document Documents
        {
            get
            {
                lock (locker)
                {
                    var dic = DModel.Current.Documents;
                    // Adds an empty Document the first time an id is read, so nodes with the same
                    // DocumentID share one entry.
                    if (!dic.ContainsKey(DocumentID))
                        dic.Add(DocumentID, new Document());
                    return dic[DocumentID];
                }
            }
        }
    }

    public static class NodeExtensions
    {
        public static bool HasTemplateFile(this G7节点 node)
        {
            // The empty-Template test comes first because && short-circuits, and TemplateFilePath
            // throws when Template is empty.
            return (string.IsNullOrEmpty(node.Template) == false) && File.Exists(node.TemplateFilePath());
        }
        /// <summary>
        /// 如果没有模板则抛出异常
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static string TemplateFilePath(this G7节点 node)
        {
            if (string.IsNullOrEmpty(node.Template))
                throw new Exception("节点没有模板文件");
            // Template is stored relative to the solution WorkDir.
            return Path.Combine(SlnService.CurrentSln.WorkDir, node.Template);
        }
    }
}
