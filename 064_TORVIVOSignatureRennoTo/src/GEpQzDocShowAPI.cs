/*
 * Connects the host browser control to the web-based PDF viewer. getInstance registers a JsEvent
 * under the name "jsEvent" and derives the static BASE_URL and BASE_PORT from H5_URL, so it has to
 * run before openFile or before the viewer calls onInit, both of which read those statics.
 * openFile turns a local PDF path under ROOT_PATH into a URL below BASE_URL, first copying files
 * from elsewhere into the workspace folder, and then sends epTools calls to the viewer as script.
 * The static fields are shared by every instance.
 */
using TORVIVO.Framework;
using System;
using System.Drawing.Printing;
using System.IO;

namespace TORVIVO.Signature.RennoTo
{
    public class GEpQzDocShowAPI
    {
        public static string BASE_URL;
        public static string BASE_PORT;
        public static string H5_URL = "http://localhost:30000/generic/web/viewer.html";
        public static string PDF_SPACE = "workspace";
        public static string SIGNED_SPACE = "signed";
        public static String ROOT_PATH = AppDomain.CurrentDomain.BaseDirectory;
        private static string LICENSE_KEY = "YOUR_LICENSE_KEY";

        private static string PDF_TYPE = "200";
        private static string CA_TYPE = "260";

        private static string SIGN_MODE = "4";

        private TORVIVO.Framework.Browser webbrowser;

        public void getInstance(TORVIVO.Framework.Browser wb, IQzEvent ob, string ext, string sign_mode)
        {
            SIGN_MODE = sign_mode;
            // Stores sign_mode in the static SIGN_MODE, which later instances also see, and builds
            // a JsEvent with empty dognum and unitorgnum.
            getInstance(wb, ob, ext, new JsEvent(wb, ob, "", "", LICENSE_KEY, PDF_TYPE, CA_TYPE, SIGN_MODE));
        }

        public void getInstance(TORVIVO.Framework.Browser wb, IQzEvent ob, string ext, JsEvent e)
        {
            wb.RegisterJsObjectWithoutCheck("jsEvent", e);
            webbrowser = wb;
            Uri uri = new Uri(H5_URL);
            BASE_URL = uri.Scheme + "://" + uri.Host + ":" + uri.Port;
            BASE_PORT = uri.Port.ToString();
        }

        /// <summary>
        /// 判断当前pdf是否在工作目录下
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool inWorkSpace(string path)
        {
            // Backslashes are rewritten in both paths, and a trailing separator on ROOT_PATH is
            // dropped so the prefix has a single slash.
            path = path.Replace("\\", "/");
            string root = ROOT_PATH.Replace("\\", "/").TrimEnd('/');
            // For example, ROOT_PATH "C:\App\" becomes "C:/App", so "C:\App\workspace\a.pdf"
            // matches. The comparison is case-sensitive.
            return path.StartsWith(root + "/" + PDF_SPACE);
        }


        private static string switchPath(string path, bool islocal)
        {
            //本地转公网路径
            string url;
            if (islocal)
            {
                path = path.Replace("\\", "/");
                // This rewrites the static ROOT_PATH itself to forward slashes, and the change
                // lasts for all later calls.
                ROOT_PATH = ROOT_PATH.Replace("\\", "/");
                if (!path.StartsWith(ROOT_PATH))
                {
                    throw new Exception(string.Format("{0}不在根目录下，无法转换成网络路径", path));
                }
                // Replace swaps every occurrence of ROOT_PATH for BASE_URL; the check above only
                // ensures that one occurrence is at the start.
                url = path.Replace(ROOT_PATH, BASE_URL);
            }
            else
            {
                // The reverse mapping makes no prefix check.
                url = path.Replace(BASE_URL, ROOT_PATH);
            }

            return url;
        }

        public void openFile(String path)
        {
            //路径转网络路径
            bool isworkspace = inWorkSpace(path);
            String url;
            if (isworkspace)
            {
                url = switchPath(path, true);
            }
            else
            {
                if (!Directory.Exists(ROOT_PATH + "/" + PDF_SPACE))
                {
                    Directory.CreateDirectory(ROOT_PATH + "/" + PDF_SPACE);
                }
                //指定文件
                var downPath = ROOT_PATH + "/" + PDF_SPACE + "/" + Path.GetFileName(path);
                // Overwrite is on, so a same-named file from another folder replaces an earlier
                // copy in the workspace.
                File.Copy(path, downPath, true);
                url = switchPath(downPath, true);
            }

            // Backslashes are escaped before quotes so that the URL becomes a valid single-quoted
            // JS literal; in the other order, the backslashes added for quotes would be doubled
            // again.
            String cmd = "epTools.openFile('" + url.Replace("\\", "\\\\").Replace("'", "\\'") + "')";
            webbrowser.evalScript(cmd);
        }

        public void exitFullScreen()
        {
            webbrowser.evalScript("document.webkitExitFullscreen()");
        }

        public string getFilePath()
        {
            return "";
        }

        public void closeFile()
        {
            //关闭文件窗口
            String cmd = "epTools.closeFile()";
            webbrowser.evalScript(cmd);
        }

        public void showToolBarButton(int btns, bool bShow)
        {
            // bool.ToString gives "True" or "False", so it is lowercased into a JS literal.
            String cmd = "epTools.showToolBarButton(" + btns + "," + bShow.ToString().ToLower() + ");";
            webbrowser.evalScript(cmd);
        }


        private String downloadUrl()
        {
            return "";
        }


        private int getPageCounts()
        {
            return 0;
        }

        private int getCurrentPageIndex()
        {
            return 0;
        }

        private void goToPage(int page_index)
        {
        }

        private int getSignCount()
        {
            return 0;
        }

        private void gotoBookMarkByBookMarkName(String strBookMarkName)
        {

        }

        private void isShowSignMenu(bool isshow)
        {

        }

        public void print(String filPath)
        {

        }

        private void keyWordStamp(String keyword)
        {
        }

        private void positionSign(int pageNumber, int x, int y)
        {
        }

        private void setDarkMark(String oldstr, String newstr)
        {
        }

        private void setSignImage(String base64)
        {
        }

        public void evalScript(string cmd)
        {
            try
            {
                // Unlike the other methods that call the browser directly, this one logs script
                // errors and does not rethrow them.
                webbrowser.evalScript(cmd);
            }
            catch (Exception e)
            {
                ServiceManager.LogError(e);
            }
        }

        public void initPdfPrint(int pageCount, String printFileName, String printerName)
        {

        }
        public void printDocument_BeforePrintPage(object sender, PrintPageEventArgs e)
        {
        }

        public void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
        }

        public void delJsEvent()
        {
        }
    }
}
