namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// Area tells implementations apart; the bool result reports whether conversion succeeded.
    /// </summary>
    public interface IBQReport2PDFService {
        /// <summary>
        /// 招标还是投标
        /// </summary>
        string Area { get; }
        /// <summary>
        /// 转换汇总表PDF
        /// </summary>
        bool ConvertBQReport2PDF(string xmlPath, string outReportPdf);
    }
}
