/*
 * Shows a local PDF viewer page in an embedded browser and drives signing through qzApi and page
 * scripts. OpenFile copies the source into a GUID-named workspace copy and opens that copy;
 * SaveFile, SaveFileEx and CloseFile copy it back to the source path. ExecuteScript sends script
 * and polls jsobj.JsResult, which the page fills by calling g7Adapter.jsSetResult; scriptLocker
 * keeps one such exchange at a time. Load must finish first, because it starts the local service
 * and creates wb, qzApi and jsobj, which every later call uses.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using TORVIVO.Framework;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace TORVIVO.Signature.ValraNor
{
    public partial class SignBrowser : Form
    {
        #region localvar
        /// <summary>
        /// Built in initBrowser from qzApi and wb; its IsAuto and AutoMark flags hold CloseFile in
        /// its wait loop, and the Sign End button clears them.
        /// </summary>
        private QzEvent iQzEvent;
        public Browser wb;
        public GEpQzDocShowAPI qzApi = null;
        /// <summary>
        /// Static and read only when the form loads, so a change must be made before Load to take
        /// effect.
        /// </summary>
        public static string H5_URL = "http://localhost:30000/generic/web/viewer.html";
        /// <summary>
        /// Set to a new GUID each time the active file is written back through SaveFileEx or
        /// restored by Re-sign, so a change of value shows that the file content changed.
        /// </summary>
        public string SignatureTicks { get; set; } = "初始节点";
        /// <summary>
        /// 是否连续签章
        /// </summary>
        /// <returns></returns>
        public bool IsAutoSign
        {
            // Reads the checkbox directly; the designer creates it hidden and WinForms starts a
            // CheckBox unchecked, so this is false unless other code checks the box.
            get { return chk_Auto.Checked; }
        }
        /// <summary>
        /// True only while AddSignatureToFile runs; its finally block resets it on every exit,
        /// including the early return.
        /// </summary>
        public bool IsAddSignatureToFile { get; set; } = false;
        //当前进程所在目录
        private string BrowserPath()
        {
            // The assembly Location is a file path, so Parent is the folder that contains it;
            // Path.Combine with one argument returns that path unchanged.
            DirectoryInfo folder = new DirectoryInfo(Assembly.GetExecutingAssembly().Location);
            return Path.Combine(folder.Parent.FullName);
        }
        /// <summary>
        /// Public lock object; in this file only btn_ReSign_Click takes it, around the close,
        /// restore and reopen sequence.
        /// </summary>
        public object FileLocker = new object();
        /// <summary>
        /// Registered in the page as g7Adapter; ExecuteScript and AddSignatureToFile read its
        /// JsResult and DicSignChangedCount to learn what the page reported.
        /// </summary>
        private JALRIRENJsObjectAdapter jsobj;
        /// <summary>
        /// 当前打开文件的路径
        /// </summary>
        public string _CurrentFile = string.Empty;
        /// <summary>
        /// 当前打开的临时文件路径
        /// </summary>
        public string _TempFile = string.Empty;
        /// <summary>
        /// Kept so that Re-sign can reopen the file with the same sign and bookmark flags it was
        /// first opened with.
        /// </summary>
        public Boolean _sign = false;
        public Boolean _bookmark = false;

        /// <summary>
        /// Maps a workspace copy's file name (GUID plus extension) to the source path it was copied
        /// from. OpenFile adds entries, SaveFileEx reads them, and no shown code removes them.
        /// </summary>
        Dictionary<string, string> caches = new Dictionary<string, string>();
        #endregion
        public SignBrowser()
        {
            this.InitializeComponent();
            // Setup runs in Load rather than here because it calls MoveWindow on this.Handle and
            // adds the browser control to the form.
            this.Load += SignBrowser_Load;
        }

        /// <summary>
        /// 初始化签章
        /// </summary>
        private void SignBrowser_Load(object sender, EventArgs e)
        {
            try
            {
                // Must run before InitPDFViewer, because initBrowser reads WebWorkPath from the
                // started service.
                EpointiWebNet2Service.Current.Start();

                this.InitPDFViewer();

                // Moves the window to the screen origin and keeps its current size, without a
                // repaint.
                WinAPIHelper.MoveWindow(this.Handle, 0, 0, this.Width, this.Height, false);
            }
            catch (Exception ex)
            {
                // If setup fails, wb may still be null; OpenFile then fails inside its try block
                // and returns false.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        private void InitPDFViewer()
        {
            initBrowser(H5_URL);
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="url"></param>
        public void initBrowser(string url)
        {
            wb = new Browser();
            // ROOT_PATH is static and is set before the API object is built.
            GEpQzDocShowAPI.ROOT_PATH = EpointiWebNet2Service.Current.WebWorkPath;
            qzApi = new GEpQzDocShowAPI();
            iQzEvent = new QzEvent(qzApi, wb);
            jsobj = new JALRIRENJsObjectAdapter(iQzEvent);
            // Registered before LoadUrl, so the object is in place when the page starts running.
            wb.RegisterJsObject("g7Adapter", jsobj );
            iQzEvent.SignBrowserFrm = this;
            qzApi.getInstance(wb, iQzEvent, "");
            wb.LoadUrl(url);
            wb.Dock = DockStyle.Fill;
            // Added after the designer controls, so it sits at the back of the z-order and the
            // buttons and white panel stay in front of the filled browser.
            this.Controls.Add(wb);
        }

        /// <summary>
        /// 关闭并保存电子文件
        /// </summary>
        public void CloseFile()
        {
            // Nothing is open, or the copy is gone: no close and no save.
            if (string.IsNullOrEmpty(_TempFile) || !File.Exists(_TempFile))
                return;
            // Blocks the calling thread, polling every 30 ms with no timeout, until auto signing
            // ends: the checkbox is cleared, IsAuto is false, AutoMark is empty, or AutoMark reads
            // "auto end".
            while (this.IsAutoSign && this.iQzEvent.IsAuto && !string.IsNullOrEmpty(this.iQzEvent.AutoMark) && this.iQzEvent.AutoMark != "auto end")
            {
                ServiceManager.LogDebug(  "正在等待AutoSign");
                Thread.Sleep(30);
            }
            // Closes the viewer's document before copying the workspace copy back. Clearing
            // _TempFile afterwards makes a second CloseFile or SaveFile return at once; the
            // workspace copy itself is left on disk.
            qzApi.closeFile();
            this.SaveFile();
            _TempFile = "";
        }
        /// <summary>
        /// 保存文件
        /// </summary>
        public void SaveFile()
        {
            if (string.IsNullOrEmpty(_TempFile) || !File.Exists(_TempFile))
                return;
            GFileHelper.FileCopy(this._TempFile, this._CurrentFile);
        }
        /// <summary>
        /// 保存文件
        /// </summary>
        public void SaveFileEx(string fileurl = null)
        {
            if (string.IsNullOrEmpty(_TempFile) || !File.Exists(_TempFile))
                return;

            // No URL means the active copy: write it back to the source path.
            if (string.IsNullOrEmpty(fileurl)) {
                GFileHelper.FileCopy(this._TempFile, this._CurrentFile);
            }
            else if (fileurl.ToLower().Contains(Path.GetFileName(_TempFile).ToLower()))
            {
                //当前活动文件
                GFileHelper.FileCopy(this._TempFile, this._CurrentFile);
                SignatureTicks = GuidHelper.GetGuid();
            }
            else {
                // A URL that does not name the active copy has its query removed first, for
                // example "…/x.pdf?t=1" becomes "…/x.pdf". The result is looked up in caches,
                // whose keys are bare workspace file names, so only a result in that form finds
                // its source path.
                int queryIndex = fileurl.IndexOf('?');
                string filename = (queryIndex >= 0 ? fileurl.Remove(queryIndex) : fileurl).TrimStart("http://localhost:30000/workspace/");

                if (caches.ContainsKey(filename))
                {
                    string temp = Path.Combine(EpointiWebNet2Service.Current.WebWorkPath, "workspace", filename);
                    GFileHelper.FileCopy(temp, caches[filename]);
                }
            }
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="filePath">文件路径或URL</param>
        /// <param name="sign">是否签章</param>
        /// <param name="bookmark">是否留痕</param>
        public bool OpenFile(string filePath, bool sign, bool bookmark)
        {
            // Returns true only when filePath exists and the whole open sequence finishes without
            // an exception.
            var result = false;
            try
            {
                // Writes the previous document back to its own source before _TempFile is
                // replaced.
                this.CloseFile();
                // A fresh GUID name per open keeps the original extension, so "C:\a\doc.pdf" opens
                // as workspace\<guid>.pdf. This is set before the existence check, so for a
                // missing file _TempFile names a copy that does not exist and later Close and Save
                // calls return early.
                _TempFile = Path.Combine( EpointiWebNet2Service.Current.WebWorkPath,"workspace", GuidHelper.GetGuid() + Path.GetExtension(filePath));
                if (File.Exists(filePath))
                {
                    this._CurrentFile = filePath;
                    this._sign = sign;
                    this._bookmark = bookmark;
                    btn_ReSign.Enabled = File.Exists(this._CurrentFile + ".unsign");

                    GFileHelper.FileCopy(filePath, _TempFile);
                    caches.AddOrUpdate(Path.GetFileName(_TempFile), filePath);

                    // Waits with no timeout until the page frame has loaded, since qzApi.openFile
                    // needs the viewer page.
                    while (!wb.IsFrameLoad)
                    {
                        ServiceManager.LogDebug("正在等待IsFrameLoad");
                        Thread.Sleep(30);
                    }
                    qzApi.openFile(_TempFile);
                    if (sign)
                    {
                        // With signing, toolbar buttons 33, 330 and 331 are shown; without it,
                        // only 33 is hidden and 330 and 331 keep whatever state they had.
                        qzApi.showToolBarButton(33, true);
                        qzApi.showToolBarButton(330, true);
                        qzApi.showToolBarButton(331, true);
                    }
                    else
                    {
                        qzApi.showToolBarButton(33, false);
                    }
                    btn_ReSign.Visible = sign; btn_SignEnd.Visible = sign;

                    result = true;
                }
            }
            catch
            {
                // Any failure, including one from CloseFile or the copy, gives false, and fields
                // set earlier in the try block keep their new values.
                result = false;
            }
            return result;
        }
        /// <summary>
        /// 完成签章
        /// </summary>
        public void btn_SignEnd_Click(object sender, EventArgs e)
        {
            try
            {
                wb.ShowDebug();
                System.Windows.Forms.SendKeys.Send("{ESC}");
                // Clearing both flags ends CloseFile's wait loop on its next 30 ms poll.
                this.iQzEvent.IsAuto = false;
                this.iQzEvent.AutoMark = "";
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }
        /// <summary>
        /// Lets MouseUp and EnabledChanged choose between the hover and normal images, whose key
        /// names come from the designer's image list.
        /// </summary>
        private bool IsMouseEnterSignEnd = false;
        private void btn_SignEnd_MouseEnter(object sender, EventArgs e)
        {
            this.IsMouseEnterSignEnd = true;
            this.btn_SignEnd.BackgroundImage = this.imgs_EndSign.Images["hover.png"];
        }

        private void btn_SignEnd_MouseLeave(object sender, EventArgs e)
        {
            this.IsMouseEnterSignEnd = false;
            this.btn_SignEnd.BackgroundImage = this.imgs_EndSign.Images["normal.png"];
        }
        private void btn_SignEnd_MouseDown(object sender, MouseEventArgs e)
        {
            this.btn_SignEnd.BackgroundImage = this.imgs_EndSign.Images["click.png"];
        }

        private void btn_SignEnd_MouseUp(object sender, MouseEventArgs e)
        {
            this.btn_SignEnd.BackgroundImage = this.IsMouseEnterSignEnd ? this.imgs_EndSign.Images["hover.png"] : this.imgs_EndSign.Images["normal.png"];
        }

        private void btn_SignEnd_EnabledChanged(object sender, EventArgs e)
        {
            if (this.btn_SignEnd.Enabled)
                this.btn_SignEnd.BackgroundImage = this.IsMouseEnterSignEnd ? this.imgs_EndSign.Images["hover.png"] : this.imgs_EndSign.Images["normal.png"];
            else
                this.btn_SignEnd.BackgroundImage = this.imgs_EndSign.Images["disabled.png"];
        }
        /// <summary>
        /// 重新签章
        /// </summary>
        private void btn_ReSign_Click(object sender, EventArgs e)
        {
            try
            {
                // The ".unsign" file holds the unsigned version. CloseFile first writes the
                // workspace copy back to the source, then that copy is overwritten by the .unsign
                // file and reopened with the remembered flags.
                string oldfile = this._CurrentFile + ".unsign";
                if (!File.Exists(oldfile))
                    throw new Exception("当前节点文件不支持，请重新导入签章");
                lock (this.FileLocker)
                {
                    CloseFile();
                    GFileHelper.FileCopy(oldfile, this._CurrentFile);
                    OpenFile( this._CurrentFile, this._sign, this._bookmark);
                    SignatureTicks = GuidHelper.GetGuid();
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex);
            }
        }

        private bool IsMouseEnterReSign = false;
        private void btn_ReSign_MouseEnter(object sender, EventArgs e)
        {
            this.IsMouseEnterReSign = true;
            this.btn_ReSign.BackgroundImage = this.imgs_ReSign.Images["hover.png"];
        }

        private void btn_ReSign_MouseLeave(object sender, EventArgs e)
        {
            this.IsMouseEnterReSign = false;
            this.btn_ReSign.BackgroundImage = this.imgs_ReSign.Images["normal.png"];
        }

        private void btn_ReSign_MouseDown(object sender, MouseEventArgs e)
        {
            this.btn_ReSign.BackgroundImage = this.imgs_ReSign.Images["click.png"];
        }

        private void btn_ReSign_MouseUp(object sender, MouseEventArgs e)
        {
            this.btn_ReSign.BackgroundImage = this.IsMouseEnterReSign ? this.imgs_ReSign.Images["hover.png"] : this.imgs_ReSign.Images["normal.png"];
        }

        private void btn_ReSign_EnabledChanged(object sender, EventArgs e)
        {
            if (this.btn_ReSign.Enabled)
                this.btn_ReSign.BackgroundImage = this.IsMouseEnterReSign ? this.imgs_ReSign.Images["hover.png"] : this.imgs_ReSign.Images["normal.png"];
            else
                this.btn_ReSign.BackgroundImage = this.imgs_ReSign.Images["disabled.png"];
        }

        private readonly object scriptLocker = new object();
        /// <summary>
        /// Clears JsResult, runs cmd, then polls every 30 ms until the page sets a non-empty result
        /// or timeout seconds pass; on a timeout the result is null or empty. cmd must call
        /// g7Adapter.jsSetResult itself, or the call takes the full timeout.
        /// </summary>
        string ExecuteScript(string cmd, int timeout = 10)
        {
            lock (scriptLocker)
            {
                jsobj.JsResult = null;
                wb.ExecuteJavaScript(cmd);
                DateTime dt = DateTime.Now.AddSeconds(timeout);
                while (DateTime.Now < dt && string.IsNullOrEmpty(jsobj.JsResult))
                {
                    Thread.Sleep(30);
                }
                return jsobj.JsResult;
            }
        }

        public List<seal> GetAllSealInfo()
        {
            var result = new List<seal> { };
            // The page returns a JSON array of seals; a 15 second wait is allowed.
            var str = ExecuteScript("epTools._H5CaImpl.init(); epTools._H5CaImpl.getSealImg(function(seals){ g7Adapter.jsSetResult(JSON.stringify(seals)); })", 15);
            // No reply or an empty reply gives an empty list rather than an error.
            if (string.IsNullOrEmpty(str)) return result;
            var sealList = JsonHelper.DeserializeObject<List<Dictionary<string, string>>>(str);
            for (int i = 0, I = sealList.Count; i < I; i++)
            {
                // Each entry must have the sealname, sealtype, signcert and sealimg keys; a
                // missing key throws, and nothing here catches it.
                var SealName = sealList[i]["sealname"];
                var SealType = sealList[i]["sealtype"];
                var SignCert = Encoding.UTF8.GetString(Convert.FromBase64String(sealList[i]["signcert"]));
                // Sort is 3 by default. A name containing 法定代表人 or 法人 and ending in 章, such as
                // "公司法人章", gives 2. Otherwise the decoded certificate text decides: containing 机构
                // gives 1. AddSignatureToFile matches this Sort against signpos.type.
                int type = 3;
                if (SealName.Contains("法定代表人") && SealName.EndsWith("章")) type = 2;
                else if (SealName.Contains("法人") && SealName.EndsWith("章")) type = 2;
                else if (SignCert.Contains("机构")) type = 1;
                else if (SignCert.Contains("个人")) type = 3;
                // The image is decoded only to read its size; Image keeps the original base64, and
                // Index keeps the list position, which AddSignatureToFile passes to the page as
                // Index + 1.
                using (MemoryStream mStream = new MemoryStream(Convert.FromBase64String(sealList[i]["sealimg"])))
                {
                    using (var image = System.Drawing.Image.FromStream(mStream))
                    {
                        result.Add(new seal
                        {
                            Index = i,
                            Sort = type,
                            Name = SealName,
                            Width = (short)image.Width,
                            Height = image.Height,
                            Image = sealList[i]["sealimg"],
                        });
                    }
                }
            }
            return result;
            //SealName,sealtype,width,height,signcert,sealimg
        }

        /// <summary>
        /// 验证用户口证
        /// </summary>
        /// <returns>1成功。-1失败。</returns>
        public int VerifyUserPin(string strUserPin)
        {
            // Backslashes are doubled before quotes are escaped, so the added escape backslashes
            // are not doubled again; for example a'b becomes a\'b inside the single-quoted script
            // literal.
            var safePin = (strUserPin ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            var r = ExecuteScript(string.Format("g7Adapter.jsSetResult(epTools._H5CaImpl.CheckPin('{0}'))", safePin));
            // Any reply other than "1", including a timeout, gives -1; success returns 0 once the
            // follow-up scripts are queued.
            if (r != "1") return -1;
            GTasker.Run(() =>
            {
                // Session cookies (no expiry): the page can read them back while it runs, and the
                // PIN is not kept after the browser closes.
                // Each script ends with jsSetResult, so ExecuteScript returns as soon as it has
                // run.
                ExecuteScript(string.Format("epTools.privatePin='{0}'; document.cookie='pin={1}'; document.cookie='recordPinElection=1'; g7Adapter.jsSetResult('Pin.OK');", safePin, safePin));
                ExecuteScript("epTools.getPosandKeyImg(); $('#positionSignContainer').remove();g7Adapter.jsSetResult('Img.OK');");
            }, true);
            return 0;
        }
        /// <summary>
        /// 启用/禁用签署密码
        /// </summary>
        public void EnableSignaturePassword(bool bEnable)
        {
            //复选框“EnableSignaturePassword”无作用
        }
        /// <summary>
        /// 批量签署
        /// </summary>
        public int AddSignatureToFile(string file, List<signpos> listPos, List<seal> listSeals, string password)
        {
            try
            {
                // Writes any open document back to its source before the batch file is opened.
                if (!string.IsNullOrEmpty(_TempFile)) CloseFile();
                this.IsAddSignatureToFile = true;
                wb.ExecuteJavaScript("epTools.closeFile();");
                int index = 0;

                // This id names the workspace copy and is the marker the open callback reports
                // back.
                string id = GuidHelper.GetGuidN();
                DateTime dt;
                // The batch's open reply is awaited under the script lock, so a background
                // ExecuteScript cannot clear or overwrite it.
                lock (scriptLocker)
                {
                    // The after-open hook reports the id through jsSetResult; the wait below
                    // compares JsResult with this id.
                    var js = string.Format("epTools.afterOpenFile(function(){{ g7Adapter.jsSetResult('{0}'); window.jsEvent && jsEvent.afterOpenFile && jsEvent.afterOpenFile(epTools.getFilePath());}})", id);
                    wb.ExecuteJavaScript(js);

                    string newfile = Path.Combine(EpointiWebNet2Service.Current.WebWorkPath, "workspace", id + Path.GetExtension(file));
                    // The source and workspace paths are passed to the page as base64 UTF-8, so
                    // quotes or backslashes in them cannot break the script.
                    wb.ExecuteJavaScript(string.Format("epTools.afterSignPDF(function (r) {{if(!r){{r = epTools.getFilePath();}}  g7Adapter.jsAfterSignChanged('{0}','{1}','{2}');  window.jsEvent && jsEvent.onSignDown && jsEvent.onSignDown(r);}})", id, Convert.ToBase64String(Encoding.UTF8.GetBytes(newfile)), Convert.ToBase64String(Encoding.UTF8.GetBytes(file))));
                    GFileHelper.FileCopy(file, newfile);
                    qzApi.openFile(newfile);

                    #region
                    // Waits up to 20 seconds for the open report; if it does not come, 0 is
                    // returned and no position is signed.
                    dt = DateTime.Now.AddSeconds(20);
                    while (DateTime.Now < dt && jsobj.JsResult != id)
                    {
                        Thread.Sleep(30);
                    }
                    if (jsobj.JsResult != id) return index; ;
                    #endregion
                }
                foreach (var pos in listPos)
                {
                    // Uses the first seal whose Sort equals the position's type; a position with
                    // no matching seal is skipped and not counted.
                    var seal = listSeals.FirstOrDefault(p => p.Sort == pos.type);
                    if (seal == null) continue;
                    //注：要考虑当前页缩放scale
                    short x = (short)((pos.x - seal.Width * 0.5) * 1.25);
                    // For pos.x = 300 and Width = 100, x = (300 − 50) × 1.25 = 312.5, which
                    // truncates to 312; for pos.y = 200 and Height = 80, y = (200 + 40) × 1.25 =
                    // 300, and the script uses page height divided by scale minus 300. The results
                    // must fit in a short.
                    short y = (short)((pos.y + seal.Height * 0.5) * 1.25);
                    //算上缩放的 PDFViewerApplication.pdfViewer._pages[0].scale
                    wb.ExecuteJavaScript(string.Format("epTools.positionSignInternal({0},{1},PDFViewerApplication.pdfViewer._pages[{2}].height / PDFViewerApplication.pdfViewer._pages[{3}].scale - {4},{5});", pos.page, x, pos.page - 1, pos.page - 1, y, seal.Index + 1));

                    // index counts positions sent. Each wait lasts up to 20 seconds for the page's
                    // count for this id to reach index; a timeout is not reported, and the next
                    // position is still sent.
                    index++;
                    #region
                    dt = DateTime.Now.AddSeconds(20);
                    while (DateTime.Now < dt && jsobj.DicSignChangedCount.TryGetValue(id, 0) != index)
                    {
                        Thread.Sleep(30);
                    }
                    #endregion
                }
                // Returns the count the page recorded for this id, or 0 if none, which can be less
                // than the number of positions sent.
                return jsobj.DicSignChangedCount.TryGetValue(id, 0);

            }
            finally
            {
                this.IsAddSignatureToFile = false;
            }

        }
    }
}
