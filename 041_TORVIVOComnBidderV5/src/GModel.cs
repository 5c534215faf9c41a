/*
 * Defines the project model and its helper types for XML serialization. GModel keeps platform
 * settings with preset defaults, lists of G8Item fields and collections of document nodes. Each
 * G8Item carries extra key/value data in a GTagList. GXmlNodeList lets 标书生成 round-trip raw XML
 * nodes through XmlSerializer. 文件项.FilePath resolves a stored relative path against the current
 * solution's work directory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TORVIVO.Framework;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// Every property with an initializer starts filled, so a fresh instance has empty lists and
    /// collections rather than null ones. 标书生成, 文件水印 and both DocumentNode properties start null.
    /// </summary>
    public class GModel : StructureModel<GModel>
    {
        public string 文件水印 { get; set; }
        public int 产品编码 { get; set; }
        //【二阶段】平台
        public string 平台编码 { get; set; } = "GEB0002";
        public string 平台地区 { get; set; } = "江苏南通";
        public string 中金地址 { get; set; } = "http://203.0.113.10:2092/EpointWebService_BrasaDex/";

        //【三阶段】
        public string 新点CA类型 { get; set; } = "127";
        public string 市编号 { get; set; } = "320200";
        public string 省编号 { get; set; } = "320000";

        //【三阶段-获取标段项目信息】
        public string 运营平台 { get; set; } = "https://ops.example/bsApi/gbsp";
        public string 缴费地址 { get; set; } = "https://ops.example/platUiview/#/confirmOrder";

        //【金融平台】
        public string 金融平台 { get; set; } = "nttbgj";
        public string 金融地区编码 { get; set; } = "320600";
        public string 金融平台地址 { get; set; } = "https://finance.example/jr/api.do";
        public string 金融平台AK { get; set; } = "YOUR_FINANCE_AK";
        public string 金融平台SK { get; set; } = "YOUR_FINANCE_SK";

        public GXmlNodeList 标书生成 { get; set; }
        public string 资格评审方式 { get; set; } = "资格后审";
        public string 开标信息来源 { get; set; } = "招标文件";
        public int 开标信息阶段值 { get; set; } = 1;

        public List<G8Item> 招标信息 { get; set; } = new List<G8Item>();
        public List<G8Item> 招标扩展信息 { get; set; } = new List<G8Item>();
        public List<G8Item> 开标信息 { get; set; } = new List<G8Item>();
        public List<G8Item> 报价信息 { get; set; } = new List<G8Item>();
        public List<G8Item> 其他费用 { get; set; } = new List<G8Item>();

        public bool 技术标多阶段评审 { get; set; } = false;
      
        public List<G8Item> 保函信息 { get; set; } = new List<G8Item>();
        public bool 追加电子保函 { get; set; } = false;
        public DocumentNode 保证金HTMLNode { get; set; }
        public DocumentNode 保证金PDFNode { get; set; }

        public string 章节类型识别方式 { get; set; } = "招标模板"; //文档法 招标模板
        public string 技术标类型 { get; set; } = "招标条款"; //清单题库 招标条款

        public ObservableCollection<DocumentNode> 编制文件 { get; set; } = new ObservableCollection<DocumentNode>();
        public ObservableCollection<DocumentNode> 编制清单 { get; set; } = new ObservableCollection<DocumentNode>();
        public ObservableCollection<SignatureNode> 签章文件 { get; set; } = new ObservableCollection<SignatureNode>();
        public 清单节点 清单节点Node { get; set; } = new 清单节点();

        public ObservableCollection<G8OtherFile> 导入附件列表 { get; set; } = new ObservableCollection<G8OtherFile>();

    }

    /// <summary>
    /// Lets XmlSerializer store arbitrary XML under one element. GetSchema returns null, the usual
    /// value for IXmlSerializable implementations.
    /// </summary>
    public class GXmlNodeList : List<XmlNode>, IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return (null);
        }
        public void ReadXml(XmlReader reader)
        {
            // ReadOuterXml consumes the whole wrapper element and moves the reader past it, so the
            // serializer goes on with the next sibling. The added nodes stay owned by this
            // temporary XmlDocument.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(reader.ReadOuterXml());
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                Add(node);
            }
        }
        public void WriteXml(XmlWriter writer)
        {
            foreach (XmlNode node in this)
            {
                // Nodes are written without a wrapper of their own, because the serializer has
                // already opened this property's element. An empty list therefore writes an empty
                // element.
                node.WriteTo(writer);
            }
        }
    }

    public class GTagList<T> : TORVIVO.Framework.GList<T> where T : Tag
    {
        /// <summary>
        /// Returns the first tag whose Key matches, or null when none does, so with duplicate keys
        /// the earlier entry wins.
        /// </summary>
        public override T getItem(string key) { return this.FirstOrDefault(p => p.Key == key); }
        /// <summary>
        /// If the indexer yields null, the null-conditional access returns null instead of
        /// throwing.
        /// </summary>
        public string TagValue(string key) { return (this[key] as Tag)?.Value; }
        /// <summary>
        /// Returns def only when no tag is found; a found tag whose Value is null still gives null.
        /// </summary>
        public string TagValue(string key, string def) { var tag = this[key]; return tag == null ? def : tag.Value; }
        /// <summary>
        /// Removes every tag with this key, not only the first one that getItem would return.
        /// </summary>
        public void RemoveTag(string key) { RemoveAll(p => p.Key == key); }
    }

    public class G8OtherFile
    {
        [XmlAttribute]
        public string Name { get; set; } //项目名称
        [XmlAttribute]
        public string Size { get; set; } //大小
        [XmlAttribute]
        public string ImportTime { get; set; } //导入时间
        [XmlAttribute]
        public string Path { get; set; }
    }

    public class G8Item
    {
        [XmlAttribute]
        public string Code { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Type { get; set; } //数据类型
        [XmlAttribute]
        public string Text { get; set; } //智能识别内容
        [XmlAttribute]
        public int Stage { get; set; } = 1; //阶段，1为开标前，2为开标时，3为开标后
        [XmlAttribute]
        public string From { get; set; } = "";//字段来源
        [XmlAttribute]
        public string Unit { get; set; }
        [XmlAttribute]
        public bool IsVisable { get; set; } = true;
        [XmlAttribute]
        public bool IsReadonly { get; set; } = false;
        /// <summary>
        /// Serialized as a child element, unlike the attribute-mapped properties above.
        /// </summary>
        public GTagList<Tag> Tags { get; set; } = new GTagList<Tag>();

        /// <summary>
        /// XmlSerializer needs the parameterless constructor; the other one seeds Text with the
        /// name.
        /// </summary>
        public G8Item() { }
        public G8Item(string name) { Name = name; Text = name; }
    }

    public class 文件项
    {
        public string Group_GUID { get; set; }
        public string Order_TimeStamp { get; set; }
        public string 一级菜单标题 { get; set; }
        public EFileSort 类型 { get; set; }
        public string 标题 { get; set; }
        public string 路径 { get; set; }
        /// <summary>
        /// If 路径 is already rooted, Path.Combine returns it unchanged. Otherwise it is resolved
        /// against whichever solution is current at call time, so the result changes when another
        /// solution is opened.
        /// </summary>
        public string FilePath() => System.IO.Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, 路径);
        public ObservableCollection<文件项> 文件项子项集合 { get; set; } = new ObservableCollection<文件项>();

    }

    public class Document
    {
        public string UserFile { get; set; }
        public string UserSourceFile { get; set; }

        /// <summary>
        /// A new Document starts with FileMark "1" and UpdateTicks 1, while a new OutDocument has
        /// null and 0, so the two never start out matching.
        /// </summary>
        public string FileMark { get; set; } = "1";
        public long UpdateTicks { get; set; } = 1;
    }

    public class OutDocument
    {
        public string FileMark { get; set; }
        public long UpdateTicks { get; set; }
        public bool IsCompiled { get; set; }
        public bool IsSignature { get; set; }

        public string OutFile { get; set; }
    }
}
