using System.Collections.Generic;
using TORVIVO.Bidder.PelbeNo;
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.TalneVan
{
    /// <summary>
    /// The model the Stage bid templates (Structure.xml, Project.xml, CAInfo.xml, 投标文件.xml) are compiled from by
    /// RegionIssuanceAtom: the file lists of both envelopes, the bill files, the attachments, the opening tables, the
    /// price details, the file list with MD5, the consortium, and the envelope/signature of the zip last signed. The
    /// project fields (项目编号, 标段编号, 投标单位名称 ...) come from 041's G8ComnDataInterfaceModel.
    /// </summary>
    public class DataInterfaceModel : G8ComnDataInterfaceModel
    {
        /// <summary>一信封投标文件列表</summary>
        public List<TBFile> 投标文件列表 { get; set; } = new List<TBFile>();

        /// <summary>二信封投标文件列表</summary>
        public List<TBFile> 二信封投标文件列表 { get; set; } = new List<TBFile>();

        /// <summary>投标清单列表</summary>
        public List<TBFile> 投标清单列表 { get; set; } = new List<TBFile>();

        /// <summary>附件列表</summary>
        public List<TBFile> 附件列表 { get; set; } = new List<TBFile>();

        /// <summary>开标一览表（一信封）</summary>
        public List<TBInfo> 开标一览表 { get; set; } = new List<TBInfo>();

        /// <summary>二信封开标一览表</summary>
        public List<TBInfo> 二信封开标一览表 { get; set; } = new List<TBInfo>();

        /// <summary>报价明细</summary>
        public List<TBInfo> 报价明细 { get; set; } = new List<TBInfo>();

        /// <summary>文件组成列表 (Structure.xml)</summary>
        public List<MFile> 文件组成列表 { get; set; } = new List<MFile>();

        /// <summary>联合体成员</summary>
        public List<联合体> 联合体list { get; set; } = new List<联合体>();

        /// <summary>数字信封 of the envelope last encrypted</summary>
        public string 数字信封2 { get; set; }

        /// <summary>数字签名 of the zip last signed</summary>
        public string 数字签名2 { get; set; }

        /// <summary>CA类型 of the encryption: "1" CA锁, "2" 手机盾</summary>
        public string CA类型 { get; set; }

        /// <summary>中招协数字信封: Base64 JSON of the encryption result</summary>
        public string 中招协数字信封 { get; set; }

        /// <summary>加密证书序列号: the encryption certificate of the CA in use (CAInfo.xml's 信封项, which the atom checks is there).</summary>
        public string 加密证书序列号 { get { return GIssuance.Security.Service.GetEncryptCertSN(); } }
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
}
