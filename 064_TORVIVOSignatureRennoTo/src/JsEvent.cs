/*
 * Object that the viewer page calls from script after it is registered as "jsEvent". onInit
 * configures the viewer through epTools.config, using the values passed at construction together
 * with GEpQzDocShowAPI's static BASE_URL and BASE_PORT, then calls the IQzEvent's init. onSignDown
 * and onDelDown pass the file path on to the IQzEvent. Each method returns an empty string to the
 * script.
 */
using TORVIVO.Framework;

namespace TORVIVO.Signature.RennoTo
{
    public class JsEvent
    {
        private Browser webbrowser;
        private IQzEvent exe;
        private string _dognum;
        private string _unitorgnum;
        private string _licenseKey;
        private string _pdfType;
        private string _caType;
        private string _signMode;
        private string _name;

        /// <summary>
        /// 构造函数
        /// </summary>
        public JsEvent(Browser wb, IQzEvent e, string dognum, string unitorgnum, string licenseKey, string pdfType, string caType, string signMode)
        {
            webbrowser = wb;
            exe = e;
            _dognum = dognum;
            _unitorgnum = unitorgnum;
            _licenseKey = licenseKey;
            _pdfType = pdfType;
            _caType = caType;
            _signMode = signMode;
            // This constructor fixes the display name to a built-in prompt; the overload below
            // takes the name as an argument.
            _name = "请使用 浙江CA互认 扫码签章";
        }
        public JsEvent(Browser wb, IQzEvent e, string dognum, string unitorgnum, string licenseKey, string pdfType, string caType, string signMode, string name)
        {
            webbrowser = wb;
            exe = e;
            _dognum = dognum;
            _unitorgnum = unitorgnum;
            _licenseKey = licenseKey;
            _pdfType = pdfType;
            _caType = caType;
            _signMode = signMode;
            _name = name;
        }

        public string onInit()
        {
            var actionUrl = GEpQzDocShowAPI.BASE_URL + "/common/doAction";
            // Values are placed inside single quotes without escaping, so a quote in any of them
            // ends the literal early.
            string cmd = "epTools.config({name: '" + _name + "',dognum: '" + _dognum + "', unitorgnum: '" + _unitorgnum + "', iwebnetport: '" + GEpQzDocShowAPI.BASE_PORT + "', actionurl: '" + actionUrl + "',signMode:'" + _signMode + "',catype: '" + _caType + "',PDFType:'" + _pdfType + "',LicenseKey:'" + _licenseKey + "'});";
            webbrowser.ExecuteJavaScript(cmd);
            exe.init();
            return "";
        }

        public string onSignDown(string filepath)
        {
            exe.afterSignPDF(filepath);
            return "";
        }

        public string onDelDown(string filepath)
        {
            exe.afterDelSignature(filepath);
            return "";
        }
    }
}
