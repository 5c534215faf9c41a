using System.Security.Cryptography;
using Microsoft.CSharp;
using System.Windows.Controls;
using System.Windows;





namespace TORVIVO.Bidder.AlriLin {
    /// <summary>
    /// QYK模块使用的公共类
    /// </summary>
    public partial class IxbeVan_BRIRALINUtilHelper
    {

    }
}
