/*
 * Embeds an external PDF viewer process in a user control and drives it with text commands.
 * LoadFile closes any viewer this control started, then launches the executable with this
 * control's handle, mode flag and table-of-contents flag on its command line. It records the
 * process id on the instance and in a list shared by all instances. Print, the GoTo overloads,
 * ShowToc and CloseToc find the viewer's child window under this handle and send it a bracketed
 * command string through WM_COPYDATA, while resizing moves that window to fill the control. Close
 * ends one viewer; CloseAll kills every id in the shared list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using TORVIVO.Framework;

namespace TORVIVO.Signature.Demo
{
    public partial class SumatraPDF : UserControl
    {
        /// <summary>
        /// True once the launch task in LoadFile has recorded an id, until Close resets it.
        /// </summary>
        public bool IsLoadedFile => ProcessId != 0;

        string FilePath;
        int ProcessId = 0; 
        /// <summary>
        /// Static, so every instance adds to the same list; ids are only ever added, never removed.
        /// </summary>
        static List<int> LoadCache = new List<int>();

        public SumatraPDF()
        {
            InitializeComponent();  
        }

        public static void CloseAll()
        {
            try
            { 
                // A failure for one id, for example a process that already exited, is logged and
                // the loop moves on to the next.
                foreach (int pid in LoadCache)
                {
                    try
                    {
                        Process p = Process.GetProcessById(pid); 
                        if (p != null)
                            p.Kill();
                    }
                    catch(Exception ex)
                    {
                        ServiceManager.LoggerFacade.Error(ex);
                    }
                } 
            }
            catch (Exception ex)
            {
                ServiceManager.LoggerFacade.Error(ex);
            }
        }

        public bool Close()
        {
            if(IsLoadedFile)
            {
                try
                {
                    Process p = Process.GetProcessById(ProcessId);
                    if (p != null)
                        p.Kill();
                    // Cleared only when the kill does not throw; ProcessId is reset either way, so
                    // IsLoadedFile becomes false after any call.
                    FilePath = string.Empty;
                }
                catch (Exception ex)
                {
                    ServiceManager.LoggerFacade.Error(ex);
                }
                ProcessId = 0;
            }
            return true;
        }

        void StartProcess()
        {

        }

        public bool LoadFile(string filePath, bool readOnly,bool showBookmark = false)
        {
            if(string.IsNullOrEmpty(filePath))
                throw new Exception("参数值filePath不能为空");
            if (!File.Exists(filePath))
                throw new Exception(string.Format("未找到文件[{0}]",filePath));
            // Ends any viewer this control already started before the new one is launched.
            Close();
            FilePath = filePath;
            // Example: LoadFile("C:\a.pdf", true) with handle 1234 gives -plugin 1234 "C:\a.pdf"
            // -show-toolbar 0 -show-toc 0; readOnly false would add -use-signature 1 instead of
            // hiding the toolbar.
            string cmdLine = string.Format("-plugin {0} \"{1}\"", this.Handle, filePath);
            /// -use-signature 1:启动电子印章模式
            /// -show-toolbar 0:隐藏工具条
            if (!readOnly) //签章/手写批阅模式
            {                 
                cmdLine += " -use-signature 1";
            }
            else//只读检查模式
            {
                cmdLine += " -show-toolbar 0";
            }

            if (showBookmark)
                cmdLine += " -show-toc 1";
            else
                cmdLine += " -show-toc 0";



            string p = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, Environment.Is64BitProcess ? "Document\\PDF\\Browser\\x86" : "Document\\PDF\\Browser\\x86", "SumatraPDF.exe");
            GTasker.Run(() =>
            {
                Process _Sumatra = new Process();
                _Sumatra.StartInfo.FileName = p;
                _Sumatra.StartInfo.Arguments = cmdLine;
                _Sumatra.Start();
                ProcessId = _Sumatra.Id;
                // The check keeps the shared list free of duplicate ids.
                if (!LoadCache.Contains(_Sumatra.Id))
                    LoadCache.Add(_Sumatra.Id);


            }, true);
            // Returns true in every case; a missing or empty path throws above instead.
            return true;
        }

        private void SumatraPDF_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // IntPtr.Zero means no child window was found, and the resize is skipped.
                IntPtr hChild = NativeMethods.FindWindowWithTimeOut(this.Handle, IntPtr.Zero, null, null, 5);
                if (hChild != IntPtr.Zero)
                {
                    // The window is placed at the control's origin with its current width and
                    // height, with the repaint flag set to false.
                    GTasker.Run(() => NativeMethods.MoveWindow(hChild, 0, 0, this.Width, this.Height, false), true);
                }
            }
            catch(Exception ex)
            {
                ServiceManager.LoggerFacade.Error(ex);
            }
        }

        public bool Print()
        {
            // Unlike the navigation methods below, which do nothing when no file is loaded, Print
            // throws.
            if (!IsLoadedFile)
                throw new Exception("尚未装载文件");
            const string cmdtemplate = "[Print(\"{0}\")]";
            // When no child window is found, the command is dropped and Print still returns true.
            IntPtr hChild = NativeMethods.FindWindowWithTimeOut(this.Handle, IntPtr.Zero, null, null, 5);
            if (hChild != IntPtr.Zero)
            {
                NativeMethods.COPYDATASTRUCT cdata;
                string cmd = string.Format(cmdtemplate, FilePath);
                cdata.dwData = (IntPtr)0x44646557; //'DdeW' 交换数据的标识符
                cdata.lpData = cmd;
                // UTF-16 length plus a null terminator: a 19-character command gives 40 bytes.
                cdata.cbData = (cmd.Length + 1) * 2;//uncode
                GTasker.Run(() => NativeMethods.SendMessage(hChild, NativeMethods.WM_COPYDATA, 0, ref cdata), true);
            }
            return true;
        }
        public bool GoTo(int page)
        {
            if (IsLoadedFile)
            {
                const string cmdtemplate = "[GotoPage(\"{0}\", {1})]";
                IntPtr hChild = NativeMethods.FindWindowWithTimeOut(this.Handle, IntPtr.Zero, null, null, 5);
                if (hChild != IntPtr.Zero)
                {
                    NativeMethods.COPYDATASTRUCT cdata;
                    // Example: page 5 on C:\a.pdf sends [GotoPage("C:\a.pdf", 5)].
                    string cmd = string.Format(cmdtemplate, FilePath, page);
                    cdata.dwData = (IntPtr)0x44646557; //'DdeW' 交换数据的标识符
                    cdata.lpData = cmd;
                    cdata.cbData = (cmd.Length + 1) * 2;//uncode
                    GTasker.Run(() => NativeMethods.SendMessage(hChild, NativeMethods.WM_COPYDATA, 0, ref cdata), true);
                }
            }
            return true;
        }
        public bool GoTo(string bookmark,int page = 0)
        {
            if (IsLoadedFile)
            {
                const string cmdtemplate = "[GotoNamedDest(\"{0}\", \"{1}\", \"{2}\")]";
                IntPtr hChild = NativeMethods.FindWindowWithTimeOut(this.Handle, IntPtr.Zero, null, null, 5);
                if (hChild != IntPtr.Zero)
                {
                    NativeMethods.COPYDATASTRUCT cdata;
                    // The page number is formatted inside quotes like the other two arguments,
                    // e.g. [GotoNamedDest("C:\a.pdf", "ch1", "0")] for the default page.
                    string cmd = string.Format(cmdtemplate, FilePath, bookmark,page);
                    cdata.dwData = (IntPtr)0x44646557; //'DdeW' 交换数据的标识符
                    cdata.lpData = cmd;
                    cdata.cbData = (cmd.Length + 1) * 2;//uncode
                    GTasker.Run(() => NativeMethods.SendMessage(hChild, NativeMethods.WM_COPYDATA, 0, ref cdata), true);
                }
            }
            return true;
        }
        public bool ShowToc()
        {
            if (IsLoadedFile)
            {
                const string cmdtemplate = "[ViewToc(\"{0}\", {1})]";
                IntPtr hChild = NativeMethods.FindWindowWithTimeOut(this.Handle, IntPtr.Zero, null, null, 5);
                if (hChild != IntPtr.Zero)
                {
                    NativeMethods.COPYDATASTRUCT cdata;
                    // The second argument 1 is the only difference from CloseToc, which sends 0
                    // with the same template.
                    string cmd = string.Format(cmdtemplate, FilePath, 1);
                    cdata.dwData = (IntPtr)0x44646557; //'DdeW' 交换数据的标识符
                    cdata.lpData = cmd;
                    cdata.cbData = (cmd.Length + 1) * 2;//uncode
                    GTasker.Run(() => NativeMethods.SendMessage(hChild, NativeMethods.WM_COPYDATA, 0, ref cdata), true);
                }
            }
            return true;
        }
        public bool CloseToc()
        {
            if (IsLoadedFile)
            {
                const string cmdtemplate = "[ViewToc(\"{0}\", {1})]";
                IntPtr hChild = NativeMethods.FindWindowWithTimeOut(this.Handle, IntPtr.Zero, null, null, 5);
                if (hChild != IntPtr.Zero)
                {
                    NativeMethods.COPYDATASTRUCT cdata;
                    string cmd = string.Format(cmdtemplate, FilePath, 0);
                    cdata.dwData = (IntPtr)0x44646557; //'DdeW' 交换数据的标识符
                    cdata.lpData = cmd;
                    cdata.cbData = (cmd.Length + 1) * 2;//uncode
                    GTasker.Run(() => NativeMethods.SendMessage(hChild, NativeMethods.WM_COPYDATA, 0, ref cdata), true);
                }
            }
            return true;
        }
    }
}
