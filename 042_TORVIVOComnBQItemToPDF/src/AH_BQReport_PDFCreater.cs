/*
 * Drives conversion of a report to PDF and holds helpers for it. ConvertBQReport2PDF replaces the
 * shared GlobalCache and PDFGenerate with fresh instances, passes both paths to Convert2PDF, and
 * turns any exception into a false result. InitWriters finds every IReportWriter_AH in the
 * interface's assembly and returns them sorted by Execute_Order; the writers shown use 0, 7, 8, 9
 * and 11. DirectoryDelete removes a folder tree and retries after short pauses when deletion
 * throws.
 */
using System;
using TORVIVO.Framework;
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using System.Collections.Generic;
using iTextSharp.text.pdf;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Threading;

namespace TORVIVO.ComnBQItemToPDF
{
    public partial class AH_BQReport_PDFCreater
    {
        private GlobalCache globalCache_0 = new GlobalCache();

        private PDFGenerate pdfgenerate_0 = new PDFGenerate();

        public bool ConvertBQReport2PDF(string xmlPath, string outPDFPath)
        {
            bool flag = true;
            try
            {
                // New instances on each call keep cache contents and generator state from an
                // earlier conversion out of this one.
                this.globalCache_0 = new GlobalCache();
                this.pdfgenerate_0 = new PDFGenerate();
                this.Convert2PDF(xmlPath, outPDFPath);
            }
            catch (Exception)
            {
                // The exception is neither logged nor rethrown here, so callers see only false.
                flag = false;
            }
            return flag;
        }

        public static void DirectoryDelete(string source, Int32 times = 5)
        {
            for (; ; )
            {
                try
                {
                    if (Directory.Exists(source))
                    {
                        // 删除文件夹
                        Directory.Delete(source, true);
                    }
                }
                catch (Exception ex)
                {
                    // With the default of 5, failed attempts one to four log and sleep 300 ms, and
                    // the fifth failure breaks without logging. A missing folder or a successful
                    // delete leaves the loop at once, and deletion errors never reach the caller.
                    times--;
                    if (!(times > 0)) break;
                    ServiceManager.LoggerFacade.Error(ex);
                    Thread.Sleep(300);
                    continue;
                }
                break;
            }
        }

        private List<IReportWriter_AH> InitWriters()
        {
            List<IReportWriter_AH> iReportWriter_AHList = new List<IReportWriter_AH>();
            // Finds every type in this assembly that implements IReportWriter_AH (GetTypes of every
            // loaded assembly throws where one holds types that cannot load).
            Type[] typeArray = Enumerable.ToArray<Type>
                    (Enumerable.Where<Type>
                        (Enumerable.SelectMany
                        (new[] { typeof(IReportWriter_AH).Assembly }, (Assembly a) => a.GetTypes()),
                        (Type t) => Enumerable.Contains<Type>(t.GetInterfaces(), typeof(IReportWriter_AH))));
            foreach (Type type in typeArray)
            {
                // CreateInstance returns null when no type of that name is found, and such results
                // are skipped.
                IReportWriter_AH iReportWriter_AH = (IReportWriter_AH)Assembly.Load(Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location)).CreateInstance(type.FullName);
                if (iReportWriter_AH != null)
                {
                    iReportWriter_AHList.Add(iReportWriter_AH);
                }
            }
            return Enumerable.ToList<IReportWriter_AH>(Enumerable.OrderBy<IReportWriter_AH, int>((IEnumerable<IReportWriter_AH>)iReportWriter_AHList, a => a.Execute_Order));
        }
    }
}
