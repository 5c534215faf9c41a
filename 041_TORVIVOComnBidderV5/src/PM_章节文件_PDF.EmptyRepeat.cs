using System.Windows;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Forms;
using System.Security.Policy;
using System.Security.Cryptography;
using Docs;
using Docs.Core;
using TORVIVO.Framework;
using TORVIVO.Structure.工程结构;
using System.Windows.Resources;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 标书管理-二级菜单PDF
    /// </summary>
    public class PM_章节文件_PDF : BaseFileSegmentPage
    {
    }

}
