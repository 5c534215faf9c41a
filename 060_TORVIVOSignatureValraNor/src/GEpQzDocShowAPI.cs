/*
 * Drives the epTools viewer page inside a Browser by building JavaScript calls and mapping local
 * file paths to URLs on the local service. getInstance must run first. It stores the browser,
 * registers the JsEvent callback object as jsEvent, and fills the static BASE_URL and BASE_PORT
 * that JsEvent.onInit and the path mapping read. openFile copies a file from outside the workspace
 * into it, turns the path into a URL under BASE_URL, and asks the page to open it.
 */
using TORVIVO.Framework;
using System;
using System.IO;

namespace TORVIVO.Signature.ValraNor
{
    public class GEpQzDocShowAPI
    {
        public static string BASE_URL;

        public static string BASE_PORT;

        public static string PDF_SPACE = "workspace";

        public static string SIGNED_SPACE = "signed";

        /// <summary>
        /// Read from the process's current directory once, when the type is first used, and stored
        /// with forward slashes.
        /// </summary>
        public static string ROOT_PATH = Directory.GetCurrentDirectory().Replace("\\", "/");

        private static string LICENSE_KEY = "YOUR_LICENSE_KEY";

        private static string PDF_TYPE = "200";

        private static string CA_TYPE = "267";

        private static string SIGN_MODE = "4";

        /// <summary>
        /// Set only by getInstance; every method that evaluates script uses it.
        /// </summary>
        private Browser webbrowser;

        public void getInstance(Browser wb, IQzEvent ob, string ext)
        {
            // Uses empty dognum and unitorgnum together with this class's fixed license, PDF type,
            // CA type and sign mode values.
            getInstance(wb, ob, ext, new JsEvent(wb, ob, "", "", LICENSE_KEY, PDF_TYPE, CA_TYPE, SIGN_MODE));
        }

        public void getInstance(Browser wb, IQzEvent ob, string ext, JsEvent e)
        {
            webbrowser = wb;

            wb.RegisterJsObject("jsEvent", e);

            var uri = new Uri("http://localhost:30000/generic/web/viewer.html");

            BASE_URL = uri.Scheme + "://" + uri.Host + ":" + uri.Port;

            BASE_PORT = uri.Port.ToString();
        }

        /// <summary>
        /// 判断给定路径是否处于工作空间
        /// </summary>
        private static bool inWorkSpace(string path)
        {
            // Both sides are normalized to backslashes before the prefix test; with ROOT_PATH
            // C:/app, Path.Combine yields C:/app\workspace, which becomes C:\app\workspace.
            return path.Replace("/", "\\").StartsWith((Path.Combine(ROOT_PATH, PDF_SPACE)).Replace("/", "\\")) ? true : false;
        }

        private static string switchPath(string path, bool islocal)
        {
            string url;
            if (islocal)
            {
                path = path.Replace("\\", "/");

                ROOT_PATH = ROOT_PATH.Replace("\\", "/");

                if (!path.StartsWith(ROOT_PATH))
                {
                    throw new Exception(string.Format("{0}不在根目录下，无法转换成网络路径", path));
                }

                url = path.Replace(ROOT_PATH, BASE_URL);
            }
            else
            {
                url = path.Replace(BASE_URL, ROOT_PATH);
            }

            return url;

        }

        public void openFile(string path)
        {
            string URL;
            if (inWorkSpace(path))
            {
                URL = switchPath(path, true);
            }
            else
            {



                if (!Directory.Exists((ROOT_PATH + "/" + PDF_SPACE)))
                {
                    Directory.CreateDirectory((ROOT_PATH + "/" + PDF_SPACE));
                }

                string SavePath = ROOT_PATH + "/" + PDF_SPACE + "/" + Path.GetFileName(path);

                // Overwrites any file of the same name already in the workspace.
                File.Copy(path, SavePath, true);

                URL = switchPath(SavePath, true);
            }

            // Escapes the URL for a single-quoted JavaScript literal; backslashes are doubled
            // before quotes are escaped, so the backslash added before a quote is not doubled
            // again.
            string s = "epTools.openFile('" + URL.Replace("\\", "\\\\").Replace("'", "\\'") + "')";


            webbrowser.evalScript(s);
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
            string s = "epTools.closeFile()";
            webbrowser.evalScript(s);
        }

        public void showToolBarButton(int nIndex, bool bShow)
        {
            // bool.ToString gives True or False, so it is lowercased into a JavaScript literal;
            // (3, false) produces epTools.showToolBarButton(3, false);.
            string s = string.Format("epTools.showToolBarButton({0}, " + bShow.ToString().ToLower() + ");", nIndex);
            webbrowser.evalScript(s);
        }

        public void setDeleteContainerHide(int param)
        {
            string s = string.Format("epTools.setDeleteContainerHide({0});", param);
            webbrowser.evalScript(s);
        }

        private string downloadUrl()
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

        private void gotoBookMarkByBookMarkName(string strBookMarkName)
        {
        }

        private void isShowSignMenu(bool isshow)
        {
        }

        private void print()
        {
        }

        private void keyWordStamp(string keyword)
        {
        }

        private void positionSign(int pageNumber, int x, int y)
        {
        }

        private void setDarkMark(string oldstr, string newstr)
        {
        }

        private void setSignImage(string base64)
        {
        }
    }
}
