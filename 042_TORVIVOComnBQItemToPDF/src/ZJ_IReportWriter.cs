/*
 * Declares seven interfaces with the same shape: an Execute step that draws onto a PDFGenerate
 * using a GlobalCache, and an Execute_Order key for sequencing.
 */
namespace TORVIVO.ComnBQItemToPDF
{
    /// <summary>
    /// These interfaces have the same members but are separate types, so a class that implements
    /// one of them is not found by a lookup for another.
    /// </summary>
    public interface IReportWriter_AH
    {
        void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache);
        int Execute_Order { get; }
    }
    public interface IReportWriter_JALRIREN
    {
        void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache);
        int Execute_Order { get; }
    }
    public interface IReportWriter_HLJGL
    {
        void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache);
        int Execute_Order { get; }
    }
    public interface IReportWriter_HLJSL
    {
        void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache);
        int Execute_Order { get; }
    }
    public interface IReportWriter_JS
    {
        void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache);
        int Execute_Order { get; }
    }
    public interface IReportWriter_SH
    {
        void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache);
        int Execute_Order { get; }
    }
    /// <summary>
    /// InitWriters looks up implementers of this interface and sorts them by Execute_Order in
    /// ascending order.
    /// </summary>
    public interface IReportWriter_ZJ
    {
        void Execute(PDFGenerate pdfGenerate, GlobalCache globalCache);
        int Execute_Order { get; }
    }
}
