/*
 * Shows a borderless, maximized form that hosts a browser control for a signing page and exposes a
 * QZJsObject to the page script under the name "g7". OpenFile sets the object's signing flag,
 * source path and unsigned-copy path under its lock, then loads the page with the path encoded
 * into the query string. When the script raises DoReload, the same URL is rebuilt from the current
 * source file. SignatureChanged replaces SignatureTicks with a new value. The browser and jsobj
 * are only created in Load, so OpenFile, CloseFile and IsSignatureChanging need the form to be
 * loaded first.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

using TORVIVO.Framework;

namespace TORVIVO.Signature.AlroRex {
    public class SignBrowser : Form {

        public static string H5_URL = "http://geb8sign/index.html";

        public Browser wb;
        private QZJsObject jsobj;
        private ImageList imgs_EndSign;
        private ImageList imgs_ReSign;
        private IContainer components = null;

        public string SignatureTicks {
            get;
            set;
        }

        /// <summary>
        /// Reads through jsobj, so this throws if Load has not created it yet.
        /// </summary>
        public bool IsSignatureChanging {
            get {
                return jsobj.IsSignatureChanging;
            }
        }

        public SignBrowser() {
            InitializeComponent();
            this.Load += SignBrowser_Load;
        }

        private void SignBrowser_Load(object sender, EventArgs e) {
            try {
                wb = new Browser();
                wb.Dock = DockStyle.Fill;
                jsobj = new QZJsObject(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                wb.RegisterJsObject("g7", jsobj);
                this.Controls.Add(wb);
                wb.LoadUrl(H5_URL);
                jsobj.DoReload += PDF_DoReload;
                jsobj.SignatureChanged += PDF_SignatureChanged;
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        private void PDF_DoReload() {
            try {
                // This matches the URL built in OpenFile, so a reload reopens whatever
                // CurrentSourceFile holds now. The path bytes use the system default encoding.
                string targeturl = string.Format("{0}?filePath=http://geb8sign/file/{1}&identification=zhengshi", SignBrowser.H5_URL, SecurityHelper.BytesToHex(Encoding.Default.GetBytes(jsobj.CurrentSourceFile), ""));
                wb.LoadUrl(targeturl);
            }
            catch (Exception ex) {
                ServiceManager.LogError(ex);
            }
        }

        private void PDF_SignatureChanged(string newfile) {
            try {
                SignatureTicks = GuidHelper.GetGuid();
            }
            catch (Exception ex) {
                ServiceManager.LogError(ex);
            }
        }

        public void OpenFile(string filepath, bool sign, bool bookmark) {

            // A missing file is skipped silently, and the current page and state stay as they
            // were.
            if (!File.Exists(filepath)) return;
            jsobj.startservice();

            // The property changes and the page load happen as one step for any other code that
            // takes jsobj.locker.
            lock (jsobj.locker) {
                jsobj.IsEnableSignature = sign;
                jsobj.CurrentSourceFile = filepath;
                // The unsigned copy path is the source path with a suffix added, for example
                // C:\a.pdf becomes C:\a.pdf.unsign.
                jsobj.UnsignedSourceFile = filepath + ".unsign";
                string url = string.Format("{0}?filePath=http://geb8sign/file/{1}&identification=zhengshi", SignBrowser.H5_URL, SecurityHelper.BytesToHex(Encoding.Default.GetBytes(filepath), ""));
                wb.LoadUrl(url);
                SignatureTicks = GuidHelper.GetGuid();
            }
        }

        public void CloseFile() {
            // Only the page changes here, so jsobj still holds the last file's paths.
            wb.LoadUrl("http://geb8sign/empty.html");
        }

        public void SaveFile() {
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SignBrowser));
            imgs_EndSign = new ImageList(components);
            imgs_ReSign = new ImageList(components);
            this.SuspendLayout();

            imgs_EndSign.ImageStream = (ImageListStreamer)resources.GetObject("imgs_EndSign.ImageStream");
            imgs_EndSign.TransparentColor = Color.Transparent;
            imgs_EndSign.Images.SetKeyName(0, "normal.png");
            imgs_EndSign.Images.SetKeyName(1, "hover.png");
            imgs_EndSign.Images.SetKeyName(2, "click.png");
            imgs_EndSign.Images.SetKeyName(3, "disabled.png");

            imgs_ReSign.ImageStream = (ImageListStreamer)resources.GetObject("imgs_ReSign.ImageStream");
            imgs_ReSign.TransparentColor = Color.Transparent;
            imgs_ReSign.Images.SetKeyName(0, "normal.png");
            imgs_ReSign.Images.SetKeyName(1, "hover.png");
            imgs_ReSign.Images.SetKeyName(2, "click.png");
            imgs_ReSign.Images.SetKeyName(3, "disabled.png");

            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(1100, 700);
            this.FormBorderStyle = FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "SignBrowser";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Form";
            this.WindowState = FormWindowState.Maximized;
            this.ResumeLayout(false);
        }
    }
}
