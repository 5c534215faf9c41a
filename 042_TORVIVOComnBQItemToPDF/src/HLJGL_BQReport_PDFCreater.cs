/*
 * Converts the XML at xmlPath into a PDF through BQReportPDFBuilder, using every
 * IReportWriter_HLJGL type in the assembly as a section writer. The temporary folder is then
 * deleted with retries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using TORVIVO.Framework;

namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// 黑龙江 highway works: the HLJSL creator's shape over the IReportWriter_HLJGL writers (HLJSG_*).
    /// </summary>
    public partial class HLJGL_BQReport_PDFCreater
    {
        private GlobalCache globalCache;
        private PDFGenerate pdfgenerate;

        [DllImport("psapi.dll")]
        private static extern int EmptyWorkingSet(int hProcess);

        /// <summary>
        /// Fresh cache and generator per call; exceptions reach the caller.
        /// </summary>
        public bool ConvertBQReport2PDF(string xmlPath, string outPDFPath)
        {
            // New objects on every call, so no cache state from an earlier conversion reaches this
            // one. The method only ever returns true, and any failure surfaces as an exception.
            globalCache = new GlobalCache();
            pdfgenerate = new PDFGenerate();
            this.Convert2PDF(xmlPath, outPDFPath);
            return true;
        }

        /// <summary>
        /// With the default of 5, attempts one to four each fail, log, wait 300 ms and recurse with
        /// 4, 3, 2 and 1. The fifth failure drops times to 0 and returns without logging.
        /// </summary>
        public static void DirectoryDelete(string source, int times = 5)
        {
            try
            {
                if (Directory.Exists(source))
                {
                    Directory.Delete(source, true);
                }
            }
            catch (Exception e)
            {
                times--;
                if (times <= 0)
                    return;
                ServiceManager.LoggerFacade.Error(e);
                System.Threading.Thread.Sleep(300);
                DirectoryDelete(source, times);
            }
        }

        private List<IReportWriter_HLJGL> InitWriters()
        {
            // Each matching type must be concrete and have a parameterless constructor for
            // Activator.CreateInstance. OrderBy is stable, so writers with equal Execute_Order
            // keep GetTypes order.
            return typeof(IReportWriter_HLJGL).Assembly.GetTypes()
                .Where(t => t.GetInterfaces().Contains(typeof(IReportWriter_HLJGL)))
                .Select(t => (IReportWriter_HLJGL)Activator.CreateInstance(t))
                .OrderBy(t => t.Execute_Order).ToList();
        }
    }
}
