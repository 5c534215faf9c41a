/*
 * Serves as the callback object the viewer page calls as jsEvent. onInit configures epTools from
 * the stored values plus the BASE_URL and BASE_PORT set by GEpQzDocShowAPI.getInstance, then
 * notifies the IQzEvent. onSignDown passes the signed file path on to afterSignPDF.
 */
using TORVIVO.Framework;

namespace TORVIVO.Signature.ValraNor
{
    public class JsEvent
    {
        Browser webbrowser;
        IQzEvent exe;
        string _dognum;
        string _unitorgnum;
        string _licenseKey;
        string _pdfType;
        string _caType;
        string _signMode;

        public JsEvent(Browser wb, IQzEvent e,
                      string dognum, string unitorgnum, string licenseKey, string pdfType, string caType, string signMode)
        {
            webbrowser = wb;
            exe = e;
            _dognum = dognum;
            _unitorgnum = unitorgnum;

            _licenseKey = licenseKey;
            _pdfType = pdfType;
            _caType = caType;

            _signMode = signMode;
        }
        public string onInit()
        {
            string url = GEpQzDocShowAPI.BASE_URL + "/common/doAction";

            var js = "epTools.config({dognum: '" + _dognum + "', unitorgnum: '" + _unitorgnum + "', " +
                 "iwebnetport: '" + GEpQzDocShowAPI.BASE_PORT + "', actionurl: '" + url + "'," +
                 "signMode:'" + _signMode + "',catype: '" + _caType + "',PDFType:'" + _pdfType + "',LicenseKey:'" + _licenseKey + "'" +
            "});";

            webbrowser.ExecuteJavaScript(js);

            exe.init();
            // Both callbacks return an empty string to the page.
            return "";
        }

        public string onSignDown(string filepath)
        {
            exe.afterSignPDF(filepath);
            return "";
        }
    }
}
