/*
 * Each creator's Convert2PDF hands BQReportPDFBuilder.Build its own GlobalCache and PDFGenerate,
 * the writers from its InitWriters, its summary writers wrapped as delegates, and its folder
 * remover. Build refills that one cache for every 单位工程 and calls each writer against it, so the
 * summary lambdas must capture the same cache and generator objects passed as the first two
 * arguments. A creator that passes null for both summaries gets a PDF of the 单位工程 chapters only.
 * Where a TrimWorkingSet call follows, it runs only after Build has returned without throwing.
 */
using System;
using System.Linq;

namespace TORVIVO.ComnBQItemToPDF
{
    // Convert2PDF of every creator: the region's writers (and its summary writers, where it has
    // them) run through BQReportPDFBuilder.Build.

    public partial class HLJSL_BQReport_PDFCreater
    {
        private void Convert2PDF(string xmlPath, string outPDFPath)
        {
            // With null for both summaries, Build writes no dxhz.pdf and no per-单项工程 summary, so
            // the merge takes main.pdf alone.
            BQReportPDFBuilder.Build(globalCache, pdfgenerate, xmlPath, outPDFPath,
                InitWriters().Select(w => (Action<PDFGenerate, GlobalCache>)w.Execute),
                null,
                null,
                dir => DirectoryDelete(dir));
            // A missing psapi is caught inside TrimWorkingSet, so this line cannot fail the
            // conversion for that reason.
            BQReportPDFBuilder.TrimWorkingSet(EmptyWorkingSet);
        }
    }

    public partial class JS_BQReport_PDFCreater
    {
        private void Convert2PDF(string xmlPath, string outPDFPath)
        {
            // The 建设项目 summary goes to the file path Build hands it and becomes the first part of
            // the merge, ahead of main.pdf.
            BQReportPDFBuilder.Build(globalCache, pdfgenerate, xmlPath, outPDFPath,
                InitWriters().Select(w => (Action<PDFGenerate, GlobalCache>)w.Execute),
                f => tDXHZ_Writer.Execute(pdfgenerate, globalCache, f),
                (list, doc) => tDWHZ_Writer.Execute(pdfgenerate, globalCache, list, doc),
                dir => DirectoryDelete(dir));
            BQReportPDFBuilder.TrimWorkingSet(EmptyWorkingSet);
        }
    }

    public partial class AH_BQReport_PDFCreater
    {
        private void Convert2PDF(string xmlPath, string outPDFPath)
        {
            // The lambdas capture globalCache_0 and pdfgenerate_0, the same objects Build
            // receives, so the summaries read the XML that Build has already loaded into that
            // cache.
            BQReportPDFBuilder.Build(globalCache_0, pdfgenerate_0, xmlPath, outPDFPath,
                InitWriters().Select(w => (Action<PDFGenerate, GlobalCache>)w.Execute),
                f => AH_tDXHZ_Writer.Execute(pdfgenerate_0, globalCache_0, f),
                (list, doc) => AH_tDWHZ_Writer.Execute(pdfgenerate_0, globalCache_0, list, doc),
                dir => DirectoryDelete(dir));
        }
    }

    public partial class JALRIREN_BQReport_PDFCreater
    {
        private void Convert2PDF(string xmlPath, string outPDFPath)
        {
            BQReportPDFBuilder.Build(globalCache_0, pdfgenerate_0, xmlPath, outPDFPath,
                InitWriters().Select(w => (Action<PDFGenerate, GlobalCache>)w.Execute),
                f => JALRIREN_DXHZ_Writer.Execute(pdfgenerate_0, globalCache_0, f),
                (list, doc) => JALRIREN_DWHZ_Writer.Execute(pdfgenerate_0, globalCache_0, list, doc),
                dir => DirectoryDelete(dir));
            BQReportPDFBuilder.TrimWorkingSet(EmptyWorkingSet);
        }
    }

    public partial class ShangHai_BQReport_PDFCreater
    {
        private void Convert2PDF(string xmlPath, string outPDFPath)
        {
            BQReportPDFBuilder.Build(globalCache_0, pdfgenerate_0, xmlPath, outPDFPath,
                InitWriters().Select(w => (Action<PDFGenerate, GlobalCache>)w.Execute),
                f => SH_tDXHZ_Writer.Execute(pdfgenerate_0, globalCache_0, f),
                (list, doc) => SH_tDWHZ_Writer.Execute(pdfgenerate_0, globalCache_0, list, doc),
                dir => DirectoryDelete(dir));
        }
    }

    public partial class ZJ_BQReport_PDFCreater
    {
        private void Convert2PDF(string xmlPath, string outPDFPath)
        {
            BQReportPDFBuilder.Build(globalCache_0, pdfgenerate_0, xmlPath, outPDFPath,
                InitWriters().Select(w => (Action<PDFGenerate, GlobalCache>)w.Execute),
                f => ZheJiang_tDXHZ_Writer.Execute(pdfgenerate_0, globalCache_0, f),
                (list, doc) => ZheJiang_tDWHZ_Writer.Execute(pdfgenerate_0, globalCache_0, list, doc),
                dir => DirectoryDelete(dir));
        }
    }

    public partial class HLJGL_BQReport_PDFCreater
    {
        private void Convert2PDF(string xmlPath, string outPDFPath)
        {
            // InitWriters here returns a list sorted by Execute_Order, and the Select over it is
            // lazy. Each 单位工程 loop in Build re-projects that list, giving fresh delegates over the
            // same writer instances. The lambda around DirectoryDelete lets its default of five
            // attempts apply.
            BQReportPDFBuilder.Build(globalCache, pdfgenerate, xmlPath, outPDFPath,
                InitWriters().Select(w => (Action<PDFGenerate, GlobalCache>)w.Execute),
                null,
                null,
                dir => DirectoryDelete(dir));
            BQReportPDFBuilder.TrimWorkingSet(EmptyWorkingSet);
        }
    }

}
