using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace TORVIVO.Bidder.GaldeTra
{
	public partial class IxbeVan_BRIRALINUtilHelper
	{
	}
}
