/*
 * Drives conversion of a bill-of-quantities XML file to PDF and offers a retrying directory delete
 * and report-writer discovery. ConvertBQReport2PDF gives each call a fresh GlobalCache and
 * PDFGenerate before handing the paths to Convert2PDF. InitWriters instantiates every type
 * implementing IReportWriter_JALRIREN in that interface's assembly and sorts the writers by
 * Execute_Order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static TORVIVO.Framework.ServiceManager;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;

namespace TORVIVO.ComnBQItemToPDF
{
    public partial class JALRIREN_BQReport_PDFCreater
    {
        private GlobalCache globalCache_0;
        private PDFGenerate pdfgenerate_0;

        [DllImport("psapi.dll")]
        static extern int EmptyWorkingSet(int hProcess);
        public bool ConvertBQReport2PDF(string xmlPath, string outPDFPath)
        {
            bool flag = true;
            try
            {
                globalCache_0 = new GlobalCache();
                pdfgenerate_0 = new PDFGenerate();
                Convert2PDF(xmlPath, outPDFPath);
            }
            catch
            { throw; }

            return flag;
        }


        /// <summary>
        /// Makes up to the given number of attempts, 300 ms apart, and a missing directory ends it
        /// at once. With the default 5, failures 1 to 4 are logged, and the fifth returns silently,
        /// leaving the directory in place.
        /// </summary>
        public static void DirectoryDelete(string source, int times = 5)
        {
            do
            {
                try
                {
                    if (Directory.Exists(source))
                    {
                        Directory.Delete(source, true);
                    }
                }
                catch (Exception err)
                {
                    if (-- times <= 0)
                        return;
                    TORVIVO.Framework.ServiceManager.LoggerFacade.Error(err);
                    Thread.Sleep(300);
                    continue;
                }
                break;
            } while (true);
        }
        private List<IReportWriter_JALRIREN> InitWriters()
        {
            List<IReportWriter_JALRIREN> listWriters = new List<IReportWriter_JALRIREN>();

            // Scans only this assembly, where the writers are; GetTypes of every loaded assembly
            // throws where one holds types that cannot load (WPF assemblies under Mono).
            Type[] arrTypes = (from a in new[] { typeof(IReportWriter_JALRIREN).Assembly }
                               from t in a.GetTypes()
                               where t.GetInterfaces().Contains(typeof(IReportWriter_JALRIREN))
                               select t).ToArray();

            foreach (Type t in arrTypes)
            {
               // Instances come from the assembly loaded by the executing file's name, so the
               // writer types must live there and need a public parameterless constructor; null
               // results are skipped.
               IReportWriter_JALRIREN writer =
                    (IReportWriter_JALRIREN)Assembly.Load(
                    Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location)
                    ).CreateInstance(t.FullName);
                if (writer != null)
                    listWriters.Add(writer);
            }

            // The sort is ascending and stable, so writers with equal Execute_Order keep the order
            // GetTypes returned.
            return (from writer in listWriters
                    orderby writer.Execute_Order
                    select writer).ToList();
        }
    }
}
