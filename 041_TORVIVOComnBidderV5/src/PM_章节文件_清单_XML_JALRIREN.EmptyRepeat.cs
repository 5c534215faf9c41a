using System.Windows;

using TORVIVO.Framework;
using Docs;
using TORVIVO.Structure.工程结构;
using TORVIVO.ComnBQItemToPDF;
using Microsoft.Win32;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 标书管理-二级菜单清单
    /// </summary>
    public class PM_章节文件_清单_XML_JALRIREN : BaseFileSegmentPage
    {
    }
}
