/*
 * Deletes folders with retries and turns a bill-of-quantities XML file into a PDF.
 * ConvertBQReport2PDF puts a new GlobalCache and PDFGenerate into the instance fields, then passes
 * both paths to Convert2PDF. InitWriters uses reflection to find the IReportWriter_ZJ
 * implementations and returns them sorted by Execute_Order. DirectoryDelete is a standalone static
 * helper for recursive deletes.
 */
using TORVIVO.Framework;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace TORVIVO.ComnBQItemToPDF
{
    public partial class ZJ_BQReport_PDFCreater
    {
        /// <summary>
        /// Replaced on every ConvertBQReport2PDF call, so cached data from an earlier conversion
        /// does not carry into the next one.
        /// </summary>
        private GlobalCache globalCache_0;
        private PDFGenerate pdfgenerate_0;
        public bool ConvertBQReport2PDF(string xmlPath, string outPDFPath)
        {
            // Never set to false, so the method returns true or throws; the catch passes any
            // exception on unchanged.
            bool result = true;
            try
            {
                // Both fields are set before Convert2PDF is called, so each conversion starts with
                // new state.
                this.globalCache_0 = new GlobalCache();
                this.pdfgenerate_0 = new PDFGenerate();
                Convert2PDF(xmlPath, outPDFPath);
            }
            catch
            {
                throw;
            }
            return result;
        }

        private List<IReportWriter_ZJ> InitWriters()
        {
            List<IReportWriter_ZJ> list = new List<IReportWriter_ZJ>();
            // Implementers of IReportWriter_ZJ are found in this assembly, and instances
            // are created by name from the executing assembly only. CreateInstance returns null
            // for types not found there, and those are skipped.
            Type[] array = new[] { typeof(IReportWriter_ZJ).Assembly }.SelectMany((Assembly a) => a.GetTypes()).Where((Type t) => t.GetInterfaces().Contains(typeof(IReportWriter_ZJ))).ToArray();
            Type[] array2 = array;
            foreach (Type type in array2)
            {
                IReportWriter_ZJ item = (IReportWriter_ZJ)Assembly.Load(Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location)).CreateInstance(type.FullName);
                if (item != null)
                {
                    list.Add(item);
                }
            }
            // Sorts in ascending order; OrderBy is stable, so writers with equal Execute_Order
            // keep the order GetTypes returned them in.
            return list.OrderBy((IReportWriter_ZJ t) => t.Execute_Order).ToList();
        }

        /// <summary>
        /// Makes up to times attempts, 300 ms apart. With times = 5, failures one to four are
        /// logged and retried, and the fifth failure ends the loop with no log and no exception. A
        /// times of 1 or less gives a single attempt. A directory that does not exist counts as
        /// success.
        /// </summary>
        public static void DirectoryDelete(string source, int times = 5)
        {
            while (true)
            {
                try
                {
                    if (Directory.Exists(source))
                    {
                        Directory.Delete(source, true);
                    }
                    return;
                }
                catch (Exception value)
                {
                    int num = times - 1;
                    times = num;
                    if (num > 0)
                    {
                        ServiceManager.LoggerFacade.Error(value);
                        Thread.Sleep(300);
                        continue;
                    }
                    break;
                }
            }
        }
    }
}
