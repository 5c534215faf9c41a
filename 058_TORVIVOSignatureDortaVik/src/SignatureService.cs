/*
 * Wraps a single hidden signature form and routes document, seal and window operations to it. The
 * constructor builds the form invisible and briefly shows it, so the form exists before any
 * cross-thread Invoke or reparenting. Open stores the sign flag and opens the file on the form's
 * thread. BindWindow embeds the form in a host window and makes it visible. GetSealCount reuses
 * the stored sign flag when it restores the previous document, and the remaining members forward
 * directly to the form.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TORVIVO.Signature.DortaVik {
    /// <summary>
    /// 签章类
    /// </summary>
    public partial class SignatureService : ISignDocument, IProcessDocument, IRegionService {
        public IntPtr ParentHandle { get; set; }
        /// <summary>
        /// Created once in the constructor and shared by every member; it is never replaced
        /// afterwards.
        /// </summary>
        private frmSignature frm = null;
        /// <summary>
        /// Set by each Open call, so GetSealCount reopens the earlier document with the same
        /// signing mode it was opened with.
        /// </summary>
        private bool sign;

        public SignatureService() {
            try {
                frm = new frmSignature();
                // Zero opacity keeps the brief Show from flashing on screen before BindWindow sets
                // opacity to 1.
                frm.Opacity = 0;
                // Showing the form creates its window handle, which the later Invoke and SetParent
                // calls depend on.
                frm.Show();
                frm.Hide();
            } catch (Exception ex) {
                // Any construction failure is rethrown with the original exception kept as the
                // inner exception.
                throw new Exception("签章驱动初始化失败，请确保已经安装最新版本！", ex);
            }
        }

        public bool InitService() {
            // No setup is needed here because the constructor already built the form.
            return true;
        }


        public void Print() {
            frm.Print();
        }



        public int GetSealCount(string file) {
            // Opening a different file replaces the form's current document, so the finally block
            // closes it again and reopens the document the form showed, as it was opened; when the
            // file is already open, its count is read without reopening or closing it.
            var current = frm.GetCurrentFilePath();
            if (current != file) {
                try {
                    frm.OpenFile(file, false);
                    return frm.GetSealCount();
                } finally {
                    frm.close();
                    if (!string.IsNullOrEmpty(current)) frm.OpenFile(current, sign);
                }
            } else {
                return frm.GetSealCount();
            }
        }

        public void Save() {
            frm.Save();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close() {
            Exception ex = null;
            // Save runs before close, so if saving throws, the document is not closed and the
            // exception reaches the caller.
            try {
                frm.Save();
                frm.close();
            } catch (System.Exception e) {
                ex = e;
            }
            if (ex != null) {
                throw ex;
            }
        }

        public void Open(string path, bool sign, bool bookmark) {
            this.sign = sign;
            // Invoke runs the open and show on the form's thread and blocks until both finish.
            frm.Invoke(new MethodInvoker(() => {
                frm.OpenFile(path, sign);
                frm.Show();
            }));
        }

        /// <summary>
        /// 绑定窗口
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public long BindWindow(long handle, int width, int height) {
            ServiceManager.LogDebug(string.Format("签章界面父窗口：{0}", handle));
            frm.Invoke(new MethodInvoker(() => {
                // The form becomes a child of the host window, and MoveWindow then sizes it to
                // fill the area from the origin.
                WinAPIHelper.SetParent(frm.Handle, new IntPtr(handle));
                WinAPIHelper.MoveWindow(frm.Handle, 0, 0, width, height, false);
                frm.Opacity = 1;
            }));
            // The host receives the form's handle as a long, matching the type of the handle it
            // passed in.
            return (long)frm.Handle;
        }
        /// <summary>
        /// 改变大小
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void ChangSize(int width, int height) {
            // The form stays anchored at the parent's origin and only its width and height change,
            // with repaint disabled.
            WinAPIHelper.MoveWindow(frm.Handle, 0, 0, width, height, false);
        }
        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns></returns>
        public string SignatureTicks() {
            return frm.SignatureTicks;
        }

        /// <summary>
        /// 获取所有印章
        /// </summary>
        /// <returns></returns>
        public List<seal> GetAllSealInfo() {
            return frm.GetAllSealInfo();
        }

        public int VerifyUserPin(string strUserPin) {
            return frm.VerifyUserPin(strUserPin);
        }

        public void EnableSignaturePassword(bool bEnable) {
            frm.EnableSignaturePassword(bEnable);
        }

        public int AddSignatureToFile(string file, List<signpos> listPos, List<seal> listSeals,string password) {
            return frm.AddSignatureToFile(file, listPos, listSeals, password);
        }
    }
}
