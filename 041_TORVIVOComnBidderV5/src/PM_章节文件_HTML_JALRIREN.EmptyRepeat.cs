using System.Windows;

using System.Windows.Forms;
using System.Security.Policy;
using System.Security.Cryptography;
using TORVIVO.Framework;
using Docs;
using TORVIVO.Structure.工程结构;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 标书管理-二级菜单HTML_JALRIREN
    /// </summary>
    public class PM_章节文件_HTML_JALRIREN : BaseFileSegmentPage
    {
    }
}
