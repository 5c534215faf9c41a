/*
 * Holds the bidder data interface's lists of management staff, key personnel, similar projects,
 * library attachments and opening-sheet rows, each starting empty. It also exposes read-only
 * properties that are computed on every read from GIssuance.Hardware, the environment and the
 * current StructureModel. HaveData returns the text "True" when a list has items and "false"
 * otherwise.
 */
using TORVIVO.ComnBidderV5;
using TORVIVO.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using static TORVIVO.ComnBidderV5.GModel;

namespace TORVIVO.Bidder.VeltaBex
{
    /// <summary>
    /// 数据接口及扩展方法
    /// </summary>
    class DataInterfaceModel : DataInterfaceModelBase
    {
        #region 变量-管理人员信息
        /// <summary>
        /// 管理机构
        /// </summary>
        public List<MManger> 管理机构 { get; set; } = new List<MManger>();
        #endregion
        #region 变量-拟在本项目的项目负责人及其他主要人员
        /// <summary>
        /// 主要人员列表
        /// </summary>
        public List<MAppiont> 主要人员列表 { get; set; } = new List<MAppiont>();
        #endregion
        #region 变量-类似项目情况
        /// <summary>
        /// 类似项目列表
        /// </summary>
        public List<MProject> 类似项目列表 { get; set; } = new List<MProject>();
        #endregion
        #region 变量-企业库附件
        /// <summary>
        /// 原件复印件类
        /// </summary>
        public List<MFile> 原件复印件 { get; set; } = new List<MFile>();

        /// <summary>
        /// 资格审查资料
        /// </summary>
        public List<MFile> 资格审查资料 { get; set; } = new List<MFile>();

        #endregion

        /// <summary>
        /// Opening-sheet rows of name, key and value entries; starts empty like the other lists.
        /// </summary>
        public List<MTBInfo> 开标一览表 { get; set; } = new List<MTBInfo>();

        public DataInterfaceModel()
        {
        }

        /// <summary>
        /// 本机ip
        /// </summary>
        public string 本机ip
        {
            get
            {
                // Keeps only the first three elements of Hardware.IP()'s result and joins them
                // with no separator; a null result stays null through the ?. chain before
                // ToSafeString.
                return GIssuance.Hardware.IP()?.Take(3)?.Join("")?.ToSafeString();
            }
        }

        /// <summary>
        /// 外网ip
        /// </summary>
        public new string 外网ip
        {
            get
            {
                // Not cached, so each read calls WebIP again; new hides the base member, so code
                // holding a DataInterfaceModelBase reference reads the base version.
                return GIssuance.Hardware.WebIP();
            }
        }

        /// <summary>
        /// 本机mac
        /// </summary>
        public string 本机mac
        {
            get
            {
                // Same shaping as 本机ip: the first three elements of the MAC result, with null kept
                // as null.
                return GIssuance.Hardware.Mac()?.Take(3)?.Join("")?.ToSafeString();
            }
        }

        /// <summary>
        /// 操作系统信息
        /// </summary>
        public string 操作系统信息 { get { return System.Environment.OSVersion.VersionString; } }

        /// <summary>
        /// CPU信息
        /// </summary>
        public new string CPU信息 { get { return CPU功能编码; } }

        /// <summary>
        /// 是否有清单
        /// </summary>
        public bool 是否有清单 { get { return StructureModel<GModel>.Current.编制文件.Contains(p => p.FileSegment is 清单节点); } }
    }

    /// <summary>
    /// 数据接口扩展方法
    /// </summary>
    public static class DataInterfaceExtension
    {
        /// <summary>
        /// 判断列表有无数据
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string HaveData(this IList list) { return list.Count > 0 ? "True" : "false"; }
    }
}
