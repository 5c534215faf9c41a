/*
 * Shanghai converter whose ConvertBQReport2PDF returns false without producing a file. The adapter
 * picks it only when the region name contains its Area text.
 */
using TORVIVO.ComnBQItemToPDF;

namespace TORVIVO.ComnBidderV5
{
    public class ShangHai_BQ2PDFOperater : IBQReport2PDFService
    {
        public string Area
        {
            get { return "未实现_上海"; }
        }

        public bool ConvertBQReport2PDF(string xmlPath, string outPDFPath)
        {
            return false;
        }
    }
}
