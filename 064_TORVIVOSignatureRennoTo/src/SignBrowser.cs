/*
 * Hosts a browser-based PDF signing viewer and keeps the original file in step with a working
 * copy. Load starts the local web service and builds the browser and viewer API. OpenFile copies
 * the source into a GUID-named file under the service's workspace folder, records temp-name to
 * source-path in caches, waits for the viewer to initialise and then opens the copy.
 * SignatureChanged events from the viewer run SaveFileEx, which copies the edited working file
 * back over its source. Re-sign overwrites the source with its ".unsign" sidecar and reopens it,
 * and SignatureTicks gets a fresh GUID on each open or save of the current file.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TORVIVO.Signature.RennoTo
{
    public partial class SignBrowser : Form
    {
        /// <summary>
        /// Passed to the viewer in getInstance, and compared with "4" in OpenFile to decide whether
        /// toolbar button 26 is shown.
        /// </summary>
        private string SIGN_MODE = null;
        QzEvent iQzEvent;
        public Browser wb;
        public GEpQzDocShowAPI qzApi;
        public string SignatureTicks { get; set; }
        /// <summary>
        /// _sign and _bookmark are kept so that re-sign can reopen the file with the same flags it
        /// was first opened with.
        /// </summary>
        private bool _sign = false;
        private bool _bookmark = false;
        private string _current = string.Empty;
        /// <summary>
        /// Working copy shown in the viewer; while it is empty or points at a missing file,
        /// CloseFile, SaveFile and SaveFileEx all return without doing anything.
        /// </summary>
        private string _tempfile = string.Empty;
        /// <summary>
        /// Maps a working file name such as "&lt;guid&gt;.pdf" to the source path it was copied
        /// from; in this class entries are only added or updated.
        /// </summary>
        private Dictionary<string, string> caches = new Dictionary<string, string>();
        /// <summary>
        /// Hover flags let MouseUp and EnabledChanged choose between the hover and normal images.
        /// </summary>
        bool IsMouseEnterSignEnd = false;
        bool IsMouseEnterReSign = false;

        public SignBrowser(string mode)
        {
            SIGN_MODE = mode;

            InitializeComponent();

            this.Load += SignBrowser_Load;
        }

        private void SignBrowser_Load(object sender, EventArgs e)
        {
            try
            {
                // The service must be started first, because InitPDFViewer and every workspace
                // path read its WebWorkPath.
                EpointiWebNet2Service.Current.Start();
                this.InitPDFViewer();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void InitPDFViewer()
        {
            this.wb = new TORVIVO.Framework.Browser();

            // Static root path is set before the API object is constructed.
            GEpQzDocShowAPI.ROOT_PATH = EpointiWebNet2Service.Current.WebWorkPath;

            qzApi = new GEpQzDocShowAPI();

            iQzEvent = new QzEvent(qzApi);
            // Subscribed before getInstance so that signature changes raised by the viewer reach
            // SaveFileEx.
            iQzEvent.SignatureChanged += IQzEvent_SignatureChanged;

            this.qzApi.getInstance(this.wb, iQzEvent, "", SIGN_MODE);
            this.wb.LoadUrl(GEpQzDocShowAPI.H5_URL);

            this.wb.Dock = DockStyle.Fill;
            // The browser fills the form; the designer's buttons were added to Controls before it.
            this.Controls.Add(this.wb);
        }

        private void IQzEvent_SignatureChanged(string filepath)
        {
            try
            {
                this.SaveFileEx(filepath);
            }
            catch (Exception ex)
            {
                // The call comes from a viewer callback, so errors are only logged, not shown.
                ServiceManager.LogError(ex);
            }
        }

        #region IGEPDFDocument 实现
        /// <summary>
        /// The viewer is closed, the working copy is copied back over the source, and _tempfile is
        /// then cleared; the working file itself is left on disk.
        /// </summary>
        public void CloseFile()
        {
            if (string.IsNullOrEmpty(_tempfile) || !File.Exists(_tempfile))
            {
                return;
            }
            qzApi.closeFile();

            this.SaveFile();

            _tempfile = "";
        }

        public void SaveFile()
        {
            if (string.IsNullOrEmpty(_tempfile) || !File.Exists(_tempfile)) return;

            GFileHelper.FileCopy(_tempfile, _current);
        }

        /// <summary>
        /// With no URL the current working copy is saved; with a URL the code works out which
        /// opened file it refers to.
        /// </summary>
        public void SaveFileEx(string fileurl = null)
        {
            if (string.IsNullOrEmpty(_tempfile) || !File.Exists(_tempfile)) return;

            if (string.IsNullOrEmpty(fileurl))
            {
                GFileHelper.FileCopy(_tempfile, _current);
            }
            else
            {
                // A case-insensitive match on the working file's name means the URL is the
                // document currently open.
                if (fileurl.ToLower().Contains(Path.GetFileName(_tempfile).ToLower()))//没有存在多文件保存的问题点
                {
                    GFileHelper.FileCopy(_tempfile, _current);

                    //刷新时间戳
                    this.SignatureTicks = GuidHelper.GetGuid();
                }
                else
                {
                    //多文件处理
                    var key = (fileurl.IndexOf('?') >= 0 ? fileurl.Remove(fileurl.IndexOf('?')) : fileurl).TrimStart("http://localhost:30000/workspace/");
                    // Another file: for "prefix/abc.pdf?t=1" the query is cut at '?', the
                    // workspace prefix is removed to leave "abc.pdf", and if caches knows that
                    // name the workspace copy is written back to its source.
                    if (caches.ContainsKey(key))
                    {
                        GFileHelper.FileCopy(Path.Combine(EpointiWebNet2Service.Current.WebWorkPath, "workspace", key), caches[key]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the source is missing or any step throws. _tempfile is assigned
        /// before the existence check, so after a missing source it names a file that does not
        /// exist.
        /// </summary>
        public bool OpenFile(string filePath, bool sign, bool bookmark)
        {
            bool isSuccess = false;
            try
            {
                //先关闭再打开
                this.CloseFile();
                _tempfile = Path.Combine(EpointiWebNet2Service.Current.WebWorkPath, "workspace", GuidHelper.GetGuid() + Path.GetExtension(filePath));

                if (!File.Exists(filePath)) return isSuccess;

                //以下逻辑是对本地文件的处理
                _sign = sign;
                _current = filePath;
                _bookmark = bookmark;
                // Re-sign is enabled only when a sidecar exists, for example "a.pdf.unsign" next
                // to "a.pdf".
                this.btn_ReSign.Enabled = File.Exists(_current + ".unsign");

                //拷贝文件到临时文件夹下
                GFileHelper.FileCopy(filePath, _tempfile);
                caches.AddOrUpdate(Path.GetFileName(_tempfile), filePath);

                // Polls every 30 ms, blocking the calling thread, until the viewer reports IsInit.
                while (!iQzEvent.IsInit)
                {
                    System.Threading.Thread.Sleep(30);
                }

                qzApi.openFile(_tempfile);

                SignatureTicks = GuidHelper.GetGuid();

                // When signing, buttons 33, 330 and 331 are shown; otherwise only 33 is hidden and
                // the others keep their current state.
                if (sign)
                {
                    qzApi.showToolBarButton(33, true);//签名
                    qzApi.showToolBarButton(330, true);//验签
                    qzApi.showToolBarButton(331, true);//查看印章列表
                }
                else
                {
                    qzApi.showToolBarButton(33, false);//签名
                }
                qzApi.showToolBarButton(26, SIGN_MODE == "4");//印章签署

                // 为什么要这么搞呢 因为这三个按钮的具体路径是在 Ep_Sign\v1.x\scripts\setting\toolbarrule.js
                // 但是这个页面还在 JQuery1.7 的版本  里边并不支持 startsWith 这个函数
                // 所以只能启用临时style来解决样式问题了  后续若是更新到高版本的JQuery. 请将以下处理以及这个js文件一并处理.
                qzApi.evalScript(@"const style = document.createElement('style'); style.innerHTML = innerHTML = '.pwdContainer .pwdContainer-con--item { margin-top: 5px;}   .signContainer .signContainer-con--item {margin-top: 5px;}'; document.head.appendChild(style);");


                // Both custom buttons are visible only in signing mode.
                btn_ReSign.Visible = sign;
                btn_SignEnd.Visible = sign;

                isSuccess = true;
            }
            catch
            {
                isSuccess = false;
            }
            return isSuccess;
        }
        #endregion

        public void btn_SignEnd_Click(object sender, EventArgs e)
        {
            try
            {
                // Sends an Esc keystroke to the active window instead of acting directly; the form
                // has KeyPreview enabled.
                SendKeys.Send("{ESC}");
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        private void btn_SignEnd_MouseEnter(object sender, EventArgs e)
        {
            IsMouseEnterSignEnd = true;
            this.btn_SignEnd.BackgroundImage = this.imgs_EndSign.Images["hover.png"];
        }

        private void btn_SignEnd_MouseLeave(object sender, EventArgs e)
        {
            IsMouseEnterSignEnd = false;
            this.btn_SignEnd.BackgroundImage = this.imgs_EndSign.Images["normal.png"];
        }

        private void btn_SignEnd_MouseDown(object sender, MouseEventArgs e)
        {
            this.btn_SignEnd.BackgroundImage = this.imgs_EndSign.Images["click.png"];

            //调试
            if (ServiceManager.IsDebug && e.Button == MouseButtons.Middle)
                wb.ShowDevTools();
        }

        private void btn_SignEnd_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button restores the hover image if the pointer is still over it,
            // otherwise the normal image.
            this.btn_SignEnd.BackgroundImage = IsMouseEnterSignEnd ? this.imgs_EndSign.Images["hover.png"] : this.imgs_EndSign.Images["normal.png"];
        }

        private void btn_SignEnd_EnabledChanged(object sender, EventArgs e)
        {
            if (this.btn_SignEnd.Enabled)
                this.btn_SignEnd.BackgroundImage = IsMouseEnterSignEnd ? this.imgs_EndSign.Images["hover.png"] : this.imgs_EndSign.Images["normal.png"];
            else
                this.btn_SignEnd.BackgroundImage = this.imgs_EndSign.Images["disabled.png"];
        }

        private void btn_ReSign_Click(object sender, EventArgs e)
        {
            try
            {
                // The sidecar holds the unsigned version of the current source file.
                var fileUnSign = _current + ".unsign";
                if (!File.Exists(fileUnSign))
                    throw new Exception("当前节点文件不支持，请重新导入签章");
                else
                {
                    // Closing first writes the working copy back, so the unsigned copy that
                    // follows overwrites it and is not itself overwritten.
                    this.CloseFile();

                    //拷贝文件到临时文件夹下
                    GFileHelper.FileCopy(fileUnSign, _current);

                    // Reopening makes a fresh working copy from the restored file, using the
                    // original sign and bookmark flags.
                    this.OpenFile(_current, _sign, _bookmark);

                    this.SignatureTicks = GuidHelper.GetGuid();
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        private void btn_ReSign_MouseEnter(object sender, EventArgs e)
        {
            IsMouseEnterReSign = true;
            this.btn_ReSign.BackgroundImage = this.imgs_ReSign.Images["hover.png"];
        }

        private void btn_ReSign_MouseLeave(object sender, EventArgs e)
        {
            IsMouseEnterReSign = false;
            this.btn_ReSign.BackgroundImage = this.imgs_ReSign.Images["normal.png"];
        }

        private void btn_ReSign_MouseDown(object sender, MouseEventArgs e)
        {
            this.btn_ReSign.BackgroundImage = this.imgs_ReSign.Images["click.png"];
        }

        private void btn_ReSign_MouseUp(object sender, MouseEventArgs e)
        {
            this.btn_ReSign.BackgroundImage = IsMouseEnterReSign ? this.imgs_ReSign.Images["hover.png"] : this.imgs_ReSign.Images["normal.png"];
        }

        private void btn_ReSign_EnabledChanged(object sender, EventArgs e)
        {
            if (this.btn_ReSign.Enabled)
                this.btn_ReSign.BackgroundImage = IsMouseEnterReSign ? this.imgs_ReSign.Images["hover.png"] : this.imgs_ReSign.Images["normal.png"];
            else
                this.btn_ReSign.BackgroundImage = this.imgs_ReSign.Images["disabled.png"];
        }

        /// <summary>
        /// 判断是不是有EpCertToolLib组件环境
        /// </summary>
        /// <returns></returns>
        public bool IsHaveEpCertToolLib()
        {
            try
            {
                // Creates the COM object by its class id; any failure, such as an unregistered
                // class or a failed cast, makes the method return false.
                EpCertToolLib.ICertificateCollectionX oCertColl = (EpCertToolLib.CertificateCollectionX)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("CC2C2666-0F13-4B0D-A24C-CD1BD96163EB")));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
