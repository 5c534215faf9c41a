/*
 * Two parallel converters, one per report family, turn a BQ report XML file into a PDF. Each
 * public conversion call first puts a new GlobalCache and a new PDFGenerate into the instance
 * fields, then runs Convert2PDF with the input and output paths. InitWriters finds the classes in
 * this assembly that implement the family's writer interface, creates each one by reflection and
 * sorts them by Execute_Order. That sorted list is the order in which the report sections are
 * written. DirectoryDelete is a static helper that retries a recursive directory delete, pausing
 * between attempts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using TORVIVO.Framework;

namespace TORVIVO.ComnBQItemToPDF
{
    public partial class HLJSL_BQReport_PDFCreater
    {
        #region --公共
        /// <summary>
        /// Both fields are replaced on every ConvertBQReport2PDF call, so cached XML, font and
        /// table state never carry over from one conversion to the next on the same instance.
        /// </summary>
        private GlobalCache globalCache;
        private PDFGenerate pdfgenerate;

        /// <summary>
        /// Win32 psapi import that takes a process handle and trims that process's working set.
        /// </summary>
        [DllImport("psapi.dll")]
        private static extern int EmptyWorkingSet(int hProcess);

        /// <summary>
        /// Returns true once Convert2PDF completes. Any exception thrown while building the cache,
        /// the generator or the PDF is rethrown unchanged to the caller, so the result is never
        /// false.
        /// </summary>
        public bool ConvertBQReport2PDF(string xmlPath, string outPDFPath)
        {
            bool b = true;

            try
            {
                globalCache = new GlobalCache();
                pdfgenerate = new PDFGenerate();
                this.Convert2PDF(xmlPath, outPDFPath);
            }
            catch
            {
                throw;
            }

            return b;
        }

        /// <summary>
        /// A missing directory is a no-op. Failures are retried by recursion with a 300 ms pause.
        /// With the default of 5 there are at most five attempts: the first four failures are
        /// logged and the fifth returns silently. With times=1, a failure is neither retried nor
        /// logged.
        /// </summary>
        public static void DirectoryDelete(string source, int times=5)
        {
            try
            {
                if (Directory.Exists(source))
                {
                    Directory.Delete(source,true);
                }
            }
            catch (Exception e)
            {
                times--;
                if (times <= 0)
                    return;//5次机会
                ServiceManager.LoggerFacade.Error(e);
                System.Threading.Thread.Sleep(300);//延时300毫秒
                DirectoryDelete(source, times);
            }
        }
        #endregion


 private List<IReportWriter_HLJSL> InitWriters()
        {
            //反射，加载相关实现了特定接口的类
            List<IReportWriter_HLJSL> lstWriter = new List<IReportWriter_HLJSL>();
            // Only this assembly is scanned: GetTypes of every loaded assembly throws where one
            // holds types that cannot load (WPF assemblies under Mono).
            var types =
                new[] { typeof(IReportWriter_HLJSL).Assembly }
                    .SelectMany(a => a.GetTypes())
                    .Where(t => t.GetInterfaces().Contains(typeof (IReportWriter_HLJSL)))
                    .ToArray();

            // Each matching type is created from the assembly whose simple name matches the
            // executing assembly's file. CreateInstance returns null when that assembly has no
            // type with that full name, and such types are skipped. A type needs a public
            // parameterless constructor to be created this way.
            foreach (var t in types)
            {
                var obj =
                    (IReportWriter_HLJSL)
                        System.Reflection.Assembly.Load(
                            Path.GetFileNameWithoutExtension(
                                System.Reflection.Assembly.GetExecutingAssembly().Location)).CreateInstance(t.FullName);
                if (obj != null)
                    lstWriter.Add(obj);
            }

            // Sorted ascending. OrderBy is stable, so writers with equal Execute_Order keep the
            // order GetTypes returned them in.
            return lstWriter.OrderBy(t => t.Execute_Order).ToList();
        }

 }


    public partial class JS_BQReport_PDFCreater
    {
        #region --公共
        private GlobalCache globalCache;
        private PDFGenerate pdfgenerate;

        [DllImport("psapi.dll")]
        private static extern int EmptyWorkingSet(int hProcess);

        /// <summary>
        /// Same flow as the HLJSL converter above, but the writers come from the IReportWriter_JS
        /// family.
        /// </summary>
        public bool ConvertBQReport2PDF(string xmlPath, string outPDFPath)
        {
            bool b = true;

            try
            {
                globalCache = new GlobalCache();
                pdfgenerate = new PDFGenerate();
                this.Convert2PDF(xmlPath, outPDFPath);
            }
            catch
            {
                throw;
            }

            return b;
        }

        public static void DirectoryDelete(string source, int times=5)
        {
            try
            {
                if (Directory.Exists(source))
                {
                    Directory.Delete(source,true);
                }
            }
            catch (Exception e)
            {
                times--;
                if (times <= 0)
                    return;//5次机会
                ServiceManager.LoggerFacade.Error(e);
                System.Threading.Thread.Sleep(300);//延时300毫秒
                DirectoryDelete(source, times);
            }
        }
        #endregion


 /// <summary>
 /// Same discovery as the HLJSL InitWriters, matching IReportWriter_JS implementations instead.
 /// </summary>
 private List<IReportWriter_JS> InitWriters()
        {
            //反射，加载相关实现了特定接口的类
            List<IReportWriter_JS> lstWriter = new List<IReportWriter_JS>();
            var types =
                new[] { typeof(IReportWriter_JS).Assembly }
                    .SelectMany(a => a.GetTypes())
                    .Where(t => t.GetInterfaces().Contains(typeof (IReportWriter_JS)))
                    .ToArray();

            foreach (var t in types)
            {
                var obj =
                    (IReportWriter_JS)
                        System.Reflection.Assembly.Load(
                            Path.GetFileNameWithoutExtension(
                                System.Reflection.Assembly.GetExecutingAssembly().Location)).CreateInstance(t.FullName);
                if (obj != null)
                    lstWriter.Add(obj);
            }

            // tCbrZjxx_Writer reports 13, so its section is written after every JS writer with a
            // lower value.
            return lstWriter.OrderBy(t => t.Execute_Order).ToList();
        }

 }
}
