using System.Collections.Generic;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.QualaFen
{
    /// <summary>
    /// The model the Stage bid templates (一信封.xml, 二信封.xml, Project.xml, Structure.xml, CAInfo.xml) are compiled
    /// from by RegionIssuanceAtom: the file lists of both envelopes, the bill files, the opening tables, the price
    /// details, the scanned file list with MD5, and the envelope/signature of the zip last signed. The project fields
    /// (项目编号, 标段编号, 投标单位名称 ...) and ReadData come from 041's G8ComnDataInterfaceModel.
    /// </summary>
    public class DataInterfaceModel : G8ComnDataInterfaceModel
    {
        /// <summary>一信封投标文件列表</summary>
        public List<TBFile> 投标文件列表 { get; set; } = new List<TBFile>();

        /// <summary>二信封投标文件列表</summary>
        public List<TBFile> 二信封投标文件列表 { get; set; } = new List<TBFile>();

        /// <summary>投标清单列表</summary>
        public List<TBFile> 投标清单列表 { get; set; } = new List<TBFile>();

        /// <summary>开标一览表（一信封）</summary>
        public List<TBInfo> 开标一览表 { get; set; } = new List<TBInfo>();

        /// <summary>二信封开标一览表</summary>
        public List<TBInfo> 二信封开标一览表 { get; set; } = new List<TBInfo>();

        /// <summary>报价明细</summary>
        public List<TBInfo> 报价明细 { get; set; } = new List<TBInfo>();

        /// <summary>文件组成列表 (Structure.xml)</summary>
        public List<MFile> 文件组成列表 { get; set; } = new List<MFile>();

        /// <summary>数字信封 of the envelope last encrypted (CAInfo.xml)</summary>
        public string 数字信封2 { get; set; }

        /// <summary>数字签名 of the zip last signed (CAInfo.xml)</summary>
        public string 数字签名2 { get; set; }

        /// <summary>加密方式: "2" 手机盾, "1" CA锁</summary>
        public string 加密方式 { get; set; }

        /// <summary>单位代码: the organisation code of the certificate in use (the region's security plug-in).</summary>
        public string 单位代码 { get { return GIssuance.SecurityService<ISecurityServiceExtension>().GetOrgCode(); } }

        /// <summary>加密证书序列号: the encryption certificate of the CA in use (CAInfo.xml's 信封项, which the atom checks is there).</summary>
        public string 加密证书序列号 { get { return GIssuance.Security.Service.GetEncryptCertSN(); } }
    }

    /// <summary>A file of an envelope or of the bill list.</summary>
    public class TBFile
    {
        public int 序号 { get; set; }
        public string 名称 { get; set; }
        public string 是否暗标 { get; set; }
        public string 类型 { get; set; }
        public string 评审阶段 { get; set; }
        public string 路径 { get; set; }
    }

    /// <summary>A row of an opening table or of the price details.</summary>
    public class TBInfo
    {
        public string Xh { get; set; }
        public string ID { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string Unit { get; set; }
    }

    /// <summary>A file of Structure.xml: relative path and MD5 (标识 "7" marks 投标文件.xml).</summary>
    public class MFile
    {
        public string 标识 { get; set; }
        public string 名称 { get; set; }
        public string 文件路径 { get; set; }
        public string MD5 { get; set; }
    }
}
