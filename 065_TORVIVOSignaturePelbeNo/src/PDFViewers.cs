/*
 * Shows a PDF in an ActiveX viewer through a working copy and writes changes back to the source
 * file. OpenFile first closes any open file, copies the source into a new GUID-named file under
 * temppdf, opens that copy, and sets the top panel and toolbar buttons by sign mode and the ini
 * QREnabled flag. After each signing or signature deletion, Savesign copies the working copy over
 * the source, and SignatureTicks gets a fresh GUID so callers can see a change. The re-sign button
 * restores a ".unsign" backup, and the scan button runs an external program on a separate copy,
 * then writes its result back and reopens the file.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using TORVIVO.Framework;
using Microsoft.Win32;

namespace TORVIVO.Signature.PelbeNo
{
    public partial class PDFViewers : Form
    {
        /// <summary>
        /// Source file passed to OpenFile; Savesign and CloseFile overwrite it with the working
        /// copy.
        /// </summary>
        private string PdfFilePath = "";
        /// <summary>
        /// Copy that the viewer actually has open; empty when none. Savesign and CloseFile copy it
        /// back only when it is non-empty and the file exists.
        /// </summary>
        public string TempPdfFilePath = "";
        /// <summary>
        /// Sign mode from the last OpenFile, reused when the file is reopened after re-signing or
        /// scanning.
        /// </summary>
        bool PdfSign = true;
        /// <summary>
        /// Public so other code can take the same lock; in this class only buttonReSign_Click takes
        /// it.
        /// </summary>
        public object FileLocker = new object();
        private int i = 1;


        /// <summary>
        /// 计算是否有存在被修改的部分
        /// </summary>
        public string SignatureTicks { get; set; }

        public PDFViewers()
        {
            InitializeComponent();
            // On load the window moves to the screen origin and keeps its size; a failure is shown
            // in a message box, not thrown.
            this.Load += (s, o) =>
            {
                try
                {
                    WinAPIHelper.MoveWindow(this.Handle, 0, 0, this.Width, this.Height, false);
                }
                catch (Exception ew)
                {
                    MessageBox.Show(ew.Message);
                }
            };
            // Deleting and adding a signature go to the same handler, so both changes are written
            // back to the source.
            this.axPDFView1.AfterDelSignature += new System.EventHandler(this.PDFViewerOcx_AfterSignPDF);
            this.axPDFView1.AfterSignPDF += new System.EventHandler(this.PDFViewerOcx_AfterSignPDF);
        }

        /// <summary>
        /// 获取签章信息列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetSignatureInfoList()
        {
            // The result is parsed only when it is non-empty, so an unsigned file gives an empty
            // list, not null.
            string signsString = this.axPDFView1.GetRealSignatures(string.Empty);
            List<string> signaturelist = new List<string>();
            if (!string.IsNullOrEmpty(signsString))
            {
                signaturelist = SignatureInfoService.GetSignatureInfoList(signsString);
            }

            return signaturelist;
        }

        /// <summary>
        /// Loops forever on the calling thread, fingerprinting the viewer's file every 50 ms and
        /// storing the fingerprint in SignatureTicks when it changes.
        /// </summary>
        private void DoCalcSignature()
        {
            while (true)
            {

                try
                {
                    if (string.IsNullOrEmpty(this.axPDFView1.GetFilePath()))
                    {
                        // continue still runs the finally block, so the 50 ms sleep also applies
                        // while no file is open.
                        continue;
                    }
                    System.IO.FileInfo fi = new FileInfo(this.axPDFView1.GetFilePath());

                    MessageBox.Show(string.Format("{0}、{1}、{2}", fi.CreationTime, fi.LastWriteTime, fi.LastAccessTime));
                    // For example, a 1024-byte file gives "path_1024_c_w_a", where c, w and a are
                    // the creation, write and access time ticks; a change in any of them changes
                    // the string.
                    string ticks = string.Format("{0}_{1}_{2}_{3}_{4}", this.axPDFView1.GetFilePath(), fi.Length, fi.CreationTime.Ticks, fi.LastWriteTime.Ticks, fi.LastAccessTime.Ticks);
                    if (this.SignatureTicks != ticks)
                    {
                        this.SignatureTicks = ticks;
                    }
                }
                catch (Exception ex)
                {
                    ServiceManager.LogError(ex);
                }
                finally
                {
                    System.Threading.Thread.Sleep(50);
                }
            }
        }

        public void PDFViewerOcx_AfterSignPDF(object sender, System.EventArgs e)
        {
            try
            {
                this.Savesign();
                // A new GUID always differs from the old value, so listeners see a change without
                // the file being fingerprinted again.
                this.SignatureTicks = Guid.NewGuid().ToString();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
            }
        }


        /// <summary>
        /// 关闭文件
        /// </summary>
        public bool CloseFile()
        {
            this.axPDFView1.CloseFile();
            // "!IsNullOrEmpty(x) != false" is the same as "x is not empty".
            if (!string.IsNullOrEmpty(TempPdfFilePath) != false && File.Exists(TempPdfFilePath))
            {
                // File.Copy without overwrite throws when the target exists, so the source is
                // deleted first.
                if (File.Exists(PdfFilePath)) File.Delete(PdfFilePath);
                File.Copy(TempPdfFilePath, PdfFilePath);
                File.Delete(TempPdfFilePath);
                // Clearing the path makes a second CloseFile call only close the viewer.
                TempPdfFilePath = "";
            }
            return true;
        }


        /// <summary>
        /// 保存签章，如果有签章，则需要保存签章到主文件
        /// </summary>
        public bool Savesign()
        {
            // Unlike CloseFile, it keeps the working copy and its path, so it can run again after
            // each signing.
            if (!string.IsNullOrEmpty(TempPdfFilePath) != false && File.Exists(TempPdfFilePath))
            {
                if (File.Exists(PdfFilePath)) File.Delete(PdfFilePath);
                File.Copy(TempPdfFilePath, PdfFilePath);
            }
            return true;
        }

        /// <summary>
        /// Deletes any earlier working copy and returns a new path
        /// StartupPath\temppdf\\&lt;guid&gt;.pdf, creating the directory when needed.
        /// </summary>
        private string GetTempPDF()
        {
            if (!string.IsNullOrEmpty(TempPdfFilePath) && File.Exists(TempPdfFilePath))
            {
                File.Delete(TempPdfFilePath);
                TempPdfFilePath = "";
            }

            string tempFilePath = System.Windows.Forms.Application.StartupPath;
            tempFilePath += "\\temppdf\\";
            if (!Directory.Exists(tempFilePath)) Directory.CreateDirectory(tempFilePath);
            string ccName = GuidHelper.GetGuidN();
            tempFilePath = tempFilePath + "\\" + ccName + ".pdf";
            if (File.Exists(tempFilePath)) File.Delete(tempFilePath);
            return tempFilePath;
        }


        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="sign">是否签章模式，为 true 表示显示签章工具栏按钮；为 false 表示隐藏签章工具栏按钮。</param>
        /// <returns></returns>
        public bool OpenFile(string filePath, bool sign)
        {
            try
            {

                // Must run before PdfFilePath changes, so the previous working copy is written
                // back to its own source.
                this.CloseFile();
                PdfFilePath = filePath;
                PdfSign = sign;
                TempPdfFilePath = GetTempPDF();

                if (PdfSign == true)
                {
                    this.paneltop.Visible = true;
                    this.buttonReSign.Visible = false;
                    string configFile = Path.ChangeExtension(System.Reflection.Assembly.GetExecutingAssembly().Location, "ini");
                    // The flag defaults to true; when it is false, the whole top panel is hidden
                    // even in sign mode.
                    var qrEnabled = IniHelper.Get(configFile, "QREnabled", true);
                    if (qrEnabled == false)
                    {
                        this.paneltop.Visible = false;
                        this.buttonXXZSign.Visible = false;
                    }
                }
                else
                {
                    this.paneltop.Visible = false;
                }

                // A missing source throws here and OpenFile returns false, but the path fields
                // have already switched to the new file.
                System.IO.File.Copy(this.PdfFilePath, this.TempPdfFilePath);
                axPDFView1.OpenFile(TempPdfFilePath, "");

                // These ids are always disabled; 10, 11, 18 and 19 are enabled only in sign mode.
                var toobarButtonIds = new List<int>() { 12, 14, 15, 16, 13 };
                HideViewToolBar(toobarButtonIds, false);

                if (sign)
                {
                    var signToobarButtonIds = new List<int>() { 10, 11, 18, 19 };
                    HideViewToolBar(signToobarButtonIds, true);
                }
                else
                {
                    var signToobarButtonIds = new List<int>() { 10, 11, 18, 19 };
                    HideViewToolBar(signToobarButtonIds, false);
                }

                return true;
            }
            catch (Exception ex)
            {
                ServiceManager.LoggerFacade.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// isShow controls EnableToolBarButton, not ShowToolBarButton, which always gets 0 for each
        /// id.
        /// </summary>
        private void HideViewToolBar(List<int> toobarButtonIds, bool isShow = false)
        {
            toobarButtonIds.ForEach(toobarButton =>
            {
                axPDFView1.ShowToolBarButton(toobarButton, 0);
                axPDFView1.EnableToolBarButton(toobarButton, isShow);
            });
        }


        /// <summary>
        /// 获取PDF 文件上印章的数量
        /// </summary>
        /// <returns></returns>
        public int GetSealCount()
        {
            int toolsSignCount = this.axPDFView1.GetCurrentSignatureCount();
            return toolsSignCount;
        }

        private void buttonReSign_Click(object sender, EventArgs e)
        {
            var filePath = this.PdfFilePath + ".unsign";
            // The exception leaves the click handler because nothing here catches it.
            if (!File.Exists(filePath)) throw new Exception("当前节点文件不支持清除签章，请在编辑标书页面重新导入文件！");
            lock (FileLocker)
            {
                // CloseFile writes the working copy back, and then the backup overwrites the
                // source; FileCopy gets 5 as its last argument.
                this.CloseFile();
                GFileHelper.FileCopy(this.PdfFilePath + ".unsign", PdfFilePath, 5);
                this.OpenFile(PdfFilePath, PdfSign);
                this.SignatureTicks = GuidHelper.GetGuid();
            }
        }

        private void buttonXXZSign_Click(object sender, EventArgs e)
        {
            // Runs before the try, so a failure here is not logged by the catch and the finally
            // never runs.
            var tup = setGALMEVANParam();
            try
            {
                // Starts the program registered for the CAShareDetectInstallTool scheme, then
                // waits 2 seconds.
                CheckGALMEVAN();

                //启动扫码签章程序
                var exePath = new FileInfo(Assembly.GetExecutingAssembly().Location).Directory + "\\ZallaNixApp.exe";
                if (File.Exists(exePath))
                {
                    Process Proc = new Process();
                    try
                    {
                        Proc.StartInfo.FileName = exePath;
                        // The program gets only the XML path; everything else it needs is written
                        // into that file.
                        Proc.StartInfo.Arguments = tup.Item1; //把参数传进去
                        Proc.Start();
                        WinAPIHelper.SetForegroundWindow(Proc.MainWindowHandle); //将签章程序窗口前置
                        // Blocks the UI thread until the program exits.
                        Proc.WaitForExit();
                        Proc.Close();
                    }
                    catch (Exception exl)
                    {
                        // Both throws go to the catch below, which logs the error and shows it.
                        throw new Exception("运行中招互通扫码签章程序异常：" + exl.Message);
                    }
                }
                else
                {
                    throw new Exception("中招协签章驱动初始化失败，请确保已经安装最新版本！");
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LogAndShow(ex, "中招协签章驱动初始化失败，请确保已经安装最新版本！");
            }
            finally
            {
                // This runs even when the tool is missing or fails; the original is then
                // overwritten with the unchanged copy, and the viewer reopens it. The tool has
                // exited, so its request (with the service's secrets) and the copy are deleted;
                // the viewer's working copy is closed and deleted first.
                var PdfFilePathOld = this.PdfFilePath;
                this.CloseFile();
                // Pointing TempPdfFilePath at the scan copy lets Savesign's copy-back code write
                // it over the source; OpenFile then sets a new working copy.
                TempPdfFilePath = tup.Item2;
                Savesign();
                GFileHelper.FileDelete(tup.Item1, 5);
                GFileHelper.FileDelete(tup.Item2, 5); this.OpenFile(PdfFilePathOld, PdfSign);
                this.SignatureTicks = Guid.NewGuid().ToString();
            }
        }

        public static void CheckGALMEVAN()
        {
            var appName = "CAShareDetectInstallTool";
            // Reads the default value of HKCR\CAShareDetectInstallTool\shell\open\command, removes
            // the quoted %1 placeholder and trims the rest to get the program path.
            var appKey = Registry.ClassesRoot.OpenSubKey(appName + "\\shell\\open\\command", false);
            var appPath = appKey.GetValue("").ToString().Replace("\"%1\"", "").Trim();

            Process process = new Process();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true; //重定向标准输出
            process.StartInfo.RedirectStandardInput = true; //重定向标准输入
            process.StartInfo.CreateNoWindow = true; //不显示程序窗口
            // Output is redirected but never read, and the process is not awaited; the fixed
            // 2-second delay stands in for waiting.
            process.StartInfo.Arguments = "CAShareDetectInstallTool://websocket?flag=0";
            process.StartInfo.FileName = appPath;
            process.Start();
            Task.Delay(TimeSpan.FromSeconds(2)).Wait();
        }

        /// <summary>
        /// Writes a GUID-named PDF copy and an XML request side by side in the source file's
        /// directory, and returns (xmlPath, pdfPath) for the caller to delete.
        /// </summary>
        private Tuple<string, string> setGALMEVANParam()
        {
            //ZallaNixApp.exe qrcode.xml
            var uid = System.Guid.NewGuid().ToString();
            // This local hides the field of the same name for the rest of the method.
            var PdfFilePath = this.PdfFilePath;
            var xmlPath = Path.GetDirectoryName(PdfFilePath) + "\\" + uid + ".xml";
            var pdfPath = Path.GetDirectoryName(PdfFilePath) + "\\" + uid + ".pdf";
            GFileHelper.FileCopy(PdfFilePath, pdfPath, 5);

            //创建一个DOM对象
            XmlTextWriter writer = new XmlTextWriter(xmlPath, Encoding.UTF8);
            //开始一个文档
            writer.WriteStartDocument();
            //开始一个新的元素
            writer.WriteStartElement("signfile");
            writer.WriteAttributeString("awaitingSignatureFilePath", pdfPath);
            writer.WriteAttributeString("awaitingSignatureFileName", Path.GetFileName(pdfPath));
            // The save directory and file name match pdfPath, so the program's output replaces the
            // copy that the finally block in buttonXXZSign_Click copies back.
            writer.WriteAttributeString("signatureFileSavePath", Path.GetDirectoryName(PdfFilePath));
            writer.WriteAttributeString("signatureFileName", Path.GetFileName(pdfPath));

            var configFile = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");
            // Each value comes from the ini file beside this assembly and is empty when the key is
            // missing.
            writer.WriteAttributeString("tradingSystemCode", IniHelper.Get(configFile, "galmevan_tradingSystemCode", "")); //交易系统编码
            writer.WriteAttributeString("serviceUrl", IniHelper.Get(configFile, "galmevan_serviceUrl", "")); //服务端地址
            writer.WriteAttributeString("clientId", IniHelper.Get(configFile, "galmevan_clientId", "")); //应用Id
            writer.WriteAttributeString("clientSecret", IniHelper.Get(configFile, "galmevan_clientSecret", "")); //应用密钥
            writer.WriteAttributeString("signatureSecret", IniHelper.Get(configFile, "galmevan_signatureSecret", "")); //文件密钥
            writer.WriteAttributeString("callbackRequestUrl", "");
            writer.WriteAttributeString("actionType", "0");


            writer.WriteEndElement();
            // 关闭这个Dom对象
            writer.Close();
            return Tuple.Create(xmlPath, pdfPath);
        }
    }
}
