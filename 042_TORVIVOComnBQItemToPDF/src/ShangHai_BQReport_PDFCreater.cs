/*
 * Drives conversion of a bill-of-quantities report to PDF. ConvertBQReport2PDF creates a fresh
 * GlobalCache and PDFGenerate and calls Convert2PDF. DirectoryDelete removes a directory tree with
 * a few retries, and InitWriters collects every IReportWriter_SH implementation by reflection,
 * sorted by Execute_Order.
 */
using System;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;

using iTextSharp.text;
using static TORVIVO.Framework.ServiceManager;
using System.Data;
using iTextSharp.text.pdf;

namespace TORVIVO.ComnBQItemToPDF
{
    public partial class ShangHai_BQReport_PDFCreater
    {
        /// <summary>
        /// Both fields are replaced on every ConvertBQReport2PDF call, so each conversion starts
        /// with its own cache and generator.
        /// </summary>
        private GlobalCache globalCache_0;
        private PDFGenerate pdfgenerate_0;
        /// <summary>
        /// The method returns true whenever it returns at all; any failure from Convert2PDF reaches
        /// the caller as the original exception.
        /// </summary>
        public bool ConvertBQReport2PDF(string xmlPath,string outPDFPath)
        {
            bool result = true;
            try
            {
                globalCache_0 = new GlobalCache();
                pdfgenerate_0 = new PDFGenerate();
                Convert2PDF(xmlPath, outPDFPath);
            }
            catch
            {

                throw;
            }
            return result;
        }
        /// <summary>
        /// 目录删除
        /// </summary>
        /// <param name="source"></param>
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
                catch (Exception ex)
                {
                    times--;
                    if (times <= 0)
                        return;
                    LoggerFacade.Error(ex);
                    System.Threading.Thread.Sleep(300);
                }
            }
        }
        private List<IReportWriter_SH> InitWriters()
        {
            List<IReportWriter_SH> results = new List<IReportWriter_SH>();
            // Scans this assembly for writers, and creates each instance by full name from
            // the executing assembly. Types not found there give null and are skipped.
            var writerTypes = new[] { typeof(IReportWriter_SH).Assembly }
                                             .SelectMany(a => a.GetTypes())
                                             .Where(t => t.GetInterfaces().Contains(typeof(IReportWriter_SH)))
                                             .ToArray();
            foreach (var type in writerTypes)
            {
                // CreateInstance needs a public parameterless constructor on each writer type.
                var writer = (IReportWriter_SH)Assembly.Load(Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location)).
                CreateInstance(type.FullName);
                if (writer != null) results.Add(writer);
            }
            // Lower Execute_Order values come first; OrderBy is stable, so writers with equal
            // values keep the order GetTypes returned.
            return results.OrderBy(t => t.Execute_Order).ToList();
        }
    }
}
