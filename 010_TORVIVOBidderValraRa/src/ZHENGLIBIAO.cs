/*
 * Declares an empty partial helper class and a plain holder for three string values.
 */
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.ValraRa
{
	public partial class IxbeVan_BRIRALINUtilHelper
	{
	}

	/// <summary>
	/// None of the properties has an initializer, so each stays null until set.
	/// </summary>
	public class IxbeVanDataTypes
	{
		public string 代码 { get; set; }

		public string 名称 { get; set; }

		public string 所属模块 { get; set; }
	}
}
