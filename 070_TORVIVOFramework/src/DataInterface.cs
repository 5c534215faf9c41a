using System;
using System.Linq;
using System.Management;
using System.Reflection;

namespace TORVIVO.Framework
{
    /// <summary>A model that feeds the bid-file templates (GIssuance.Xml.RunCompile).</summary>
    public abstract class DataInterfaceBase
    {
    }

    /// <summary>
    /// Base of the region modules' DataInterfaceModel: the machine fingerprint, the tool version and the signature
    /// of the last signed file, which the bid-file XML carries.
    /// </summary>
    public abstract class DataInterfaceModelBase : DataInterfaceBase
    {
        /// <summary>The processor id ("" where it cannot be read).</summary>
        public string CPU功能编码 { get { return Wmi("SELECT ProcessorId FROM Win32_Processor", "ProcessorId"); } }

        /// <summary>The main board's serial number ("" where it cannot be read).</summary>
        public string 主板硬件编码 { get { return Wmi("SELECT SerialNumber FROM Win32_BaseBoard", "SerialNumber"); } }

        /// <summary>The first MAC address of the machine.</summary>
        public string MAC地址 { get { return GIssuance.Hardware.MAC地址; } }

        /// <summary>The version of the running bidder program.</summary>
        public string 工具版本 { get { return (Assembly.GetEntryAssembly() ?? typeof(DataInterfaceModelBase).Assembly).GetName().Version.ToString(); } }

        /// <summary>The signature of the file last signed with GIssuance.Security.Sign.</summary>
        public string 数字签名 { get { return GIssuance.Security.数字签名; } }

        static string Wmi(string query, string property)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher(query))
                    return searcher.Get().Cast<ManagementBaseObject>().Select(o => (o[property] as string)?.Trim()).FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? "";
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
