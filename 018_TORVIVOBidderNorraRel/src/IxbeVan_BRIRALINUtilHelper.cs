namespace TORVIVO.Bidder.NorraRel
{
    using System.Net.Sockets;
    using System.Security.Cryptography;
    using Newtonsoft.Json;
    using TORVIVO.ComnBidderV5;
    using System.Windows.Controls;
    using System.Windows;
    using Microsoft.Win32;
    using Newtonsoft.Json.Linq;

	/// <summary>
	/// 小工具类
	/// </summary>
	public partial class IxbeVan_BRIRALINUtilHelper
	{

	}
}
