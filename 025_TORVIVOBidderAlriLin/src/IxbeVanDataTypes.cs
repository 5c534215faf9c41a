/*
 * Declares a plain data holder of three settable string properties, with no logic of its own.
 */
using System.Windows.Controls;
using System.Windows;
using Microsoft.CSharp.RuntimeBinder;
using System.Xml.XPath;
using TORVIVO.CompanyPkg;



namespace TORVIVO.Bidder.AlriLin {
    /// <summary>
    /// Each property stays null until assigned, since nothing here sets or checks it.
    /// </summary>
    public class IxbeVanDataTypes {
        public string 代码 { get; set; }
        public string 名称 { get; set; }
        public string 所属模块 { get; set; }
    }
}
