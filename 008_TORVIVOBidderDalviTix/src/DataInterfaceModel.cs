using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections.Generic;

namespace TORVIVO.Bidder.DalviTix
{
    /// <summary>
    /// The model TB.xml and TBFileInfo.xml are compiled from (GIssuance.Xml.RunCompile) in the Epoint bid pipeline
    /// of this part and of 012 (ValraNor): opening-bid table, file list, extension table, and the hashes, signature
    /// and envelope the issuance sets. ReadData and the project fields come from 041's G8ComnDataInterfaceModel.
    /// </summary>
    public class DataInterfaceModel : G8ComnDataInterfaceModel
    {
        /// <summary>防伪码 (GetCheckNo of JiaoYanNumber)</summary>
        public string CheckNo_TBXML { get; set; }

        /// <summary>投标书截至的标准时间</summary>
        public string CreateData { get; set; } = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

        /// <summary>联合校验号: MD5 of the CA serial (the machine key without a CA) and CreateData.</summary>
        public string JiaoYanNumber
        {
            get
            {
                string sn = GIssuance.Security.Service?.GetCASerial();
                if (string.IsNullOrEmpty(sn)) sn = MachineKey;
                return MD5Helper.GetMD5FromString(sn + CreateData);
            }
        }

        /// <summary>技术标页数</summary>
        public int TechPageCount { get; set; }

        /// <summary>开标一览表</summary>
        public List<TBInfo> 开标一览表 { get; set; } = new List<TBInfo>();

        /// <summary>投标文件列表</summary>
        public List<TBFile> 投标文件列表 { get; set; } = new List<TBFile>();

        /// <summary>投标扩展信息表</summary>
        public List<TBExInfo> 投标扩展信息表 { get; set; } = new List<TBExInfo>();

        /// <summary>机器hash（一机一锁）</summary>
        public string MachineKey
        {
            get
            {
                var disks = GIssuance.Hardware.DiskID();
                return MAC地址 + "@" + (disks.Count > 0 ? disks[0] : "") + "@" + CPU功能编码 + "@" + 主板硬件编码;
            }
        }

        /// <summary>投标文件的数字签名</summary>
        public string TBFileDigitalSignal { get; set; }

        /// <summary>文件关联标识</summary>
        public string FileGLGuid { get; set; }

        /// <summary>密文 (a placeholder the issuance replaces by the streamed ciphertext)</summary>
        public string Cryptograph { get; set; }

        /// <summary>加密文件的SHA1</summary>
        public string Ehash { get; set; }

        /// <summary>数字信封</summary>
        public string DigitalEnvelope { get; set; }

        /// <summary>对称密钥★★★原文件hash</summary>
        public string OrgHash { get; set; }

        /// <summary>
        /// SHA1 of the UTF-8 text, in the hex form of SecurityHelper.SHA1FileHash: the issuance compares the two
        /// for the encrypted file.
        /// </summary>
        public string GetSha1Hash(string input)
        {
            return SecurityHelper.SHA1HashWithUTF8(input);
        }
    }

    public class TBInfo
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Unit { get; set; }
        public string AttributeBeiZhu { get; set; }
    }

    public class TBExInfo
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string KeyExt { get; set; }
        public string KeyType { get; set; }
    }

    public class TBFile
    {
        public int Xh { get; set; }
        public string FileName { get; set; }
        public string TBFileLx { get; set; }
        public string FileType { get; set; }
        public string Ehash { get; set; }
        public string FileSignature { get; set; }
        public string PbSignatureKey { get; set; }
        public string FileCatalog { get; set; }
        public string TenderName { get; set; }
        public string BinFile { get; set; }
        public string SignatureType { get; set; }
    }
}
