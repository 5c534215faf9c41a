/*
 * Declares G7_章节文件, an empty abstract page-model base deriving from WpfPageModel with no members
 * of its own.
 */
using TORVIVO.Framework;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Windows;
using System.Security.Policy;
using System.Security.Cryptography;
using System.Windows.Threading;
using TORVIVO.ComnBQItemToPDF;
using System.Web.UI.WebControls;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting.Activation;

namespace TORVIVO.ComnBidderV5
{
    public abstract class G7_章节文件 : WpfPageModel { }
}
