/*
 * Picks one IBQReport2PDFService implementation at runtime and forwards PDF conversion calls to
 * it. InitBQReportService scans the loaded assemblies, creates each implementing type in turn, and
 * keeps the first whose Area text occurs in the current region's name. ConvertBQReport2PDF relies
 * on InitBQReportService having found a match, because it calls through currentBQReportService
 * directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    public static class BQReportServiceAdapter
    {
        /// <summary>
        /// 当前适配器
        /// </summary>
        public static IBQReport2PDFService currentBQReportService { get; private set; }

        /// <summary>
        /// 初始化适配器
        /// </summary>
        public static void InitBQReportService()
        {
            // An assembly that fails to load fully still contributes the types that did load, so
            // one broken assembly does not stop the scan.
            var types = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null).ToArray(); } })
                .Where(t => t.GetInterfaces().Contains(typeof(IBQReport2PDFService)))
                .ToArray();

            foreach (var item in types)
            {
                // The type is created by full name from the assembly that declares it.
                var bqreportservice = (IBQReport2PDFService)item.Assembly
                    .CreateInstance(item.FullName);

                // This is a substring test. For example, Area "江苏" matches any region name
                // containing it. When several types match, assembly and type enumeration order
                // decides which one wins.
                if (ServiceManager.RModule.Region.地区.名称.Contains(bqreportservice.Area))
                {
                    currentBQReportService = bqreportservice;
                    break;
                }
            }
        }


        /// <summary>
        /// 清单报价向pdf的报表转换
        /// </summary>
        /// <param name="xmlPath"></param>
        /// <param name="outPDFPath"></param>
        /// <returns></returns>
        public static bool ConvertBQReport2PDF(string xmlPath, string outPDFPath)
        {
            return currentBQReportService.ConvertBQReport2PDF(xmlPath, outPDFPath);
        }
    }
}
