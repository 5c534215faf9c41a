/*
 * Holds a row's company ID, company name, file ID, picture file IDs and a file address. From that
 * address it derives an 操作 value that says whether the address names an existing file. Each setter
 * stores a new value and calls RaisePropertyChanged only when the value differs. The address
 * setter also announces 操作, because 操作 has no field of its own. 查看 and 未上传 are static, so every
 * instance hands out the same two objects.
 */
using System;
using System.Diagnostics;
using System.IO;

using TORVIVO.Framework;

namespace TORVIVO.SydaRix
{
    /// <summary>
    /// 数据表格prefix格式
    /// </summary>
    public class BRIRALINLinkModel : BRIRALINModel
    {
        /// <summary>
        /// 企业ID
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_QYID = null;     //企业ID

        /// <summary>
        /// 企业名称
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_企业名称 = null;

        /// <summary>
        /// 查看
        /// </summary>
        public static readonly g7string 查看 =new g7string("查看") { Edit = true};

        /// <summary>
        /// Shared by every instance, like 查看, and returned by 操作 when no file is found at 获取地址; its
        /// Edit is false, the opposite of 查看.
        /// </summary>
        public static readonly g7string 未上传 = new g7string("未维护") { Edit = false };

        /// <summary>
        /// 获取地址
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_获取地址 = null;

        /// <summary>
        /// FileID
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_FileID = null;

        /// <summary>
        /// picFileIDs  图片文件群；以"|"分隔
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_PicFileIDs = null;  

        /// <summary>
        /// 企业ID
        /// </summary>
        public string 企业ID
        {
            get { return this.m_QYID; }
            set
            {
                // The static string.Equals compares ordinally and treats two nulls as equal.
                // Setting null over null raises nothing, but going from null to an empty string
                // counts as a change and raises.
                if (!string.Equals(this.m_QYID, value))
                {
                    this.m_QYID = value;
                    RaisePropertyChanged("企业ID");
                }
            }
        }        

        /// <summary>
        /// 企业名称
        /// </summary>
        public string 企业名称
        {
            get { return this.m_企业名称; }
            set
            {
                if (!string.Equals(this.m_企业名称, value))
                {
                    this.m_企业名称 = value;
                    RaisePropertyChanged("企业名称");
                }
            }
        }

        /// <summary>
        /// 获取地址
        /// </summary>
        public string 获取地址
        {
            get { return this.m_获取地址; }
            set
            {
                if (!string.Equals(this.m_获取地址, value))
                {
                    this.m_获取地址 = value;
                    // 操作 is computed from 获取地址, so it is announced here. Both names are raised
                    // after the field is stored, so a listener reading either one sees the new
                    // address.
                    RaisePropertyChanged("操作");
                    RaisePropertyChanged("获取地址");
                }
            }
        }

        /// <summary>
        /// FileID
        /// </summary>
        public string 文件ID
        {
            get { return this.m_FileID; }
            set
            {
                if (!string.Equals(this.m_FileID, value))
                {
                    this.m_FileID = value;
                    RaisePropertyChanged("文件ID");
                }
            }
        }

        /// <summary>
        /// PicFileIDs
        /// </summary>
        public string PicFileIDs
        {
            get { return this.m_PicFileIDs; }
            set
            {
                // The value is compared as one whole string; the '|' separated IDs are not split
                // or reordered here, so 'a|b' and 'b|a' count as different values.
                if (!string.Equals(this.m_PicFileIDs, value))
                {
                    this.m_PicFileIDs = value;
                    RaisePropertyChanged("PicFileIDs");
                }
            }
        }

        public g7string 操作
        {
            get
            {
                // Evaluated on every read, so it touches the file system each time. A null or
                // empty address yields 未上传 without calling File.Exists, and an address naming an
                // existing file yields 查看. A file that appears or disappears later changes the
                // result only when 操作 is read again.
                return (!String.IsNullOrEmpty(获取地址) && File.Exists(获取地址)) ? 查看 : 未上传;
            }
        }
    }
}
