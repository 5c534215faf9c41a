/*
 * Jiangsu converter that the adapter selects when the region name contains 江苏. Each call creates a
 * new JS_BQReport_PDFCreater and returns its result.
 */
using TORVIVO.Framework;
using TORVIVO.ComnBQItemToPDF;

namespace TORVIVO.ComnBidderV5
{
    public class JiangSu_BQ2PDFOperater : IBQReport2PDFService
    {
        public string Area
        {
            get { return "江苏"; }
        }


        //解析清单报表xml文件并生成PDF
        public bool ConvertBQReport2PDF(string xmlPath, string outPDFPath)
        {
            JS_BQReport_PDFCreater JS_bprc = new JS_BQReport_PDFCreater();
            return JS_bprc.ConvertBQReport2PDF(xmlPath, outPDFPath);
        }
    }
}
