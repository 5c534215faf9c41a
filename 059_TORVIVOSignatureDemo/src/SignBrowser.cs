/*
 * Runs an external PDF viewer as a separate process tied to this borderless form, and keeps a
 * change marker for the open file. OpenFile kills any earlier viewer and starts a new one with
 * this form's handle on its command line, then resets SignatureTicks. A background thread started
 * in the constructor rebuilds the marker from the file's size and timestamps every 50 ms. Print,
 * CloseFile and Quit act on the recorded process or on its child window.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using TORVIVO.Framework;
using System.Threading;

namespace TORVIVO.Signature.Demo
{
    public partial class SignBrowser : Form
    {
        /// <summary>
        /// Changes whenever the file's size or any of its three timestamps change, or when OpenFile
        /// resets it.
        /// </summary>
        public string SignatureTicks { get; set; }
        public bool IsLoadedFile => ProcessId != 0;

        int ProcessId = 0;
        /// <summary>
        /// Shared with the polling thread, which skips its work while this is empty.
        /// </summary>
        public string _CurrentFile = String.Empty;
        Thread tCalcSignatureThread;

        public SignBrowser()
        {
            InitializeComponent();
            // Background, so it does not keep the application alive; the loop never exits.
            tCalcSignatureThread = new Thread(DoCalcSignature);
            tCalcSignatureThread.IsBackground = true;
            tCalcSignatureThread.Start();
        }

        void DoCalcSignature()
        {
            while (true)
            {
                try
                {
                    // continue still runs the finally block, so an empty path waits 50 ms per pass
                    // instead of spinning.
                    if (string.IsNullOrEmpty(_CurrentFile))
                        continue;
                    var fi = new FileInfo(_CurrentFile);
                    var ticks = $"{_CurrentFile}_{fi.Length}_{fi.CreationTime.Ticks}_{fi.LastWriteTime.Ticks}_{fi.LastAccessTime.Ticks}";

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

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="sign"></param>
        /// <param name="bookmark"></param>
        public void OpenFile(string filePath, bool sign, bool bookmark)
        {
            if (string.IsNullOrEmpty(filePath))
                throw new Exception("参数值filePath不能为空");
            if (!File.Exists(filePath))
                throw new Exception(string.Format("未找到文件[{0}]", filePath));
            this._CurrentFile = filePath;
            // Example: sign true, bookmark false, handle 1234 and C:\a.pdf give -plugin 1234
            // "C:\a.pdf" -use-signature 1 -show-toc 0.
            string cmdLine = string.Format("-plugin {0} \"{1}\"", this.Handle, filePath);
            /// -use-signature 1:启动电子印章模式
            /// -show-toolbar 0:隐藏工具条
            if (sign)
            {
                cmdLine += " -use-signature 1";
            }
            else
            {
                cmdLine += " -show-toolbar 0";
            }

            if (bookmark)
                cmdLine += " -show-toc 1";
            else
                cmdLine += " -show-toc 0";



            string p = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, Environment.Is64BitProcess ? "Sumatra" : "Sumatra", "SumatraPDF.exe");
            if (this.ProcessId != 0)
            {
                // Copied to a local so the kill hits the previous viewer even after the launch
                // below overwrites ProcessId.
                var killId = this.ProcessId;
                GTasker.Run(() =>
            {
                Process.GetProcessById(killId)?.Kill();

            }, false);
            }

            GTasker.Run(() =>
            {
                Process _Sumatra = new Process();
                _Sumatra.StartInfo.FileName = p;
                _Sumatra.StartInfo.Arguments = cmdLine;
                _Sumatra.Start();
                this.ProcessId = _Sumatra.Id;


            }, true);
            this._CurrentFile = filePath;
            // The polling thread replaces this fresh value with the file-derived string on its
            // next pass.
            this.SignatureTicks = GuidHelper.GetGuid();
        }

        /// <summary>
        /// 关闭文件
        /// </summary>
        public void CloseFile()
        {
            if (IsLoadedFile)
            {
                try
                {
                    Process p = Process.GetProcessById(this.ProcessId);
                    if (p != null)
                        p.Kill();
                    // Skipped if GetProcessById throws, such as when the process has already
                    // exited; ProcessId is still reset below.
                    this._CurrentFile = string.Empty;
                }
                catch (Exception ex)
                {
                    ServiceManager.LoggerFacade.Error(ex);
                }
                this.ProcessId = 0;
            }
        }

        public void Save()
        {

        }
        public void Print()
        {
            if (!IsLoadedFile)
                throw new Exception("尚未打开文件");
            const string cmdtemplate = "[Print(\"{0}\")]";
            IntPtr hChild = NativeMethods.FindWindowWithTimeOut(this.Handle, IntPtr.Zero, null, null, 5);
            if (hChild != IntPtr.Zero)
            {
                NativeMethods.COPYDATASTRUCT cdata;
                string cmd = string.Format(cmdtemplate, _CurrentFile);
                cdata.dwData = (IntPtr)0x44646557; //'DdeW' 交换数据的标识符
                cdata.lpData = cmd;
                // UTF-16 byte count with a terminating null: [Print("C:\a.pdf")] has 19
                // characters, so 40 bytes.
                cdata.cbData = (cmd.Length + 1) * 2;//uncode
                GTasker.Run(() => NativeMethods.SendMessage(hChild, NativeMethods.WM_COPYDATA, 0, ref cdata), true);
            }
        }
        public int GetSealCount(string file)
        {
            return PDFHelper.isSignature(file) ? 1 : 0;
        }

        public void Quit()
        {
            if (this.ProcessId != 0)
            {
                try
                {
                    // Errors are discarded, and unlike CloseFile, ProcessId and _CurrentFile are
                    // left unchanged.
                    Process.GetProcessById(this.ProcessId)?.Kill();
                }
                catch
                {

                }

            }
        }

    }
}
