using CA4001.Common;
using CA4001.Common.Crypto;
using EVOLUTIONBIDDERLib;
using GEBComnPackage;
using GEBComnPackage.BusinessObject.PriBusinessObject;
using GEBComnPackage.SaleBusinessObject;
using GEBComnPackage.SaleBusinessObject.Msg;
using GEBComnPackage.SaleBusinessObject.Msg.MsgExtend;
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using TDRCommon.BLLs.Interface.ManagerClass;
using TDRCommon.DALs.TempDBClass;
using TDRCommon.Helpers;
using TDRCommon.Helpers.DLL;
using TDRCommon.Helpers.DLL.SD;
using TDRCommon.Helpers.EEDLL.DLLImport;
using TDRCommon.Helpers.Image;
using TDRCommon.LogHelper;
using ZipUtils;
using _17302FSR003;

namespace TORVIVO.Bidder.GaldeTra
{
	public partial class IxbeVan_BRIRALINUtilHelper
	{
	}
}
