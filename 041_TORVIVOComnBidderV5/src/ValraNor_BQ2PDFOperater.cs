/*
 * Heilongjiang converter that picks a PDF creator from the region's 专业标识 and, for the three-in-one
 * evaluation template, from the current evaluation method code.
 */
using TORVIVO.ComnBQItemToPDF;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    public class ValraNor_BQ2PDFOperater : IBQReport2PDFService
    {
        public string Area
        {
            get { return "黑龙江"; }
        }

        public bool ConvertBQReport2PDF(string xmlPath, string outPDFPath)
        {
            if (ServiceManager.Region.专业标识 == "黑龙江.建设工程.黑龙江省（房建、水利、公路）综合评估法（三合一）")
            {
                // JTZHPGF[JT] uses the highway creator and SLZHPGF[SL] uses the water-conservancy
                // creator. Any other code falls back to JALRIREN_BQReport_PDFCreater.
                switch (DataModel<DModel>.Current.评标办法编号)
                {
                    case "JTZHPGF[JT]": //公路工程评标办法
                        HLJGL_BQReport_PDFCreater HLJGLbprr = new HLJGL_BQReport_PDFCreater();
                        return HLJGLbprr.ConvertBQReport2PDF(xmlPath, outPDFPath);
                    case "SLZHPGF[SL]": //水利工程评标办法
                        HLJSL_BQReport_PDFCreater HLJSLbprr = new HLJSL_BQReport_PDFCreater();
                        return HLJSLbprr.ConvertBQReport2PDF(xmlPath, outPDFPath);
                    default:
                        JALRIREN_BQReport_PDFCreater HLJbprr = new JALRIREN_BQReport_PDFCreater();
                        return HLJbprr.ConvertBQReport2PDF(xmlPath, outPDFPath);
                }
            }
            else if(ServiceManager.Region.专业标识 == "黑龙江.建设工程.黑龙江省水利工程标准施工招标文件模板")
            {
                // The water-conservancy template always uses the HLJSL creator, whatever the
                // evaluation method.
                HLJSL_BQReport_PDFCreater HLJSLbprr = new HLJSL_BQReport_PDFCreater();
                return HLJSLbprr.ConvertBQReport2PDF(xmlPath, outPDFPath);
            }
            else if (ServiceManager.Region.专业标识 == "黑龙江.建设工程.黑龙江省公路工程标准施工招标文件模板" || ServiceManager.Region.专业标识=="黑龙江.建设工程.黑龙江省公路工程标准施工（两阶段）招标文件模板")
            {
                // Both highway templates, one-stage and two-stage, share the HLJGL creator.
                HLJGL_BQReport_PDFCreater HLJGLbprr = new HLJGL_BQReport_PDFCreater();
                return HLJGLbprr.ConvertBQReport2PDF(xmlPath, outPDFPath);
            }
            else
            {
                // Any other specialty uses the same general creator as the switch default.
                JALRIREN_BQReport_PDFCreater HLJbprr = new JALRIREN_BQReport_PDFCreater();
                return HLJbprr.ConvertBQReport2PDF(xmlPath, outPDFPath);
            }
        }
    }
}
