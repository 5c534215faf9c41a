namespace TORVIVO.Framework
{
    /// <summary>Client of the current region's e-seal driver, run in the host "signature" (see ProcessService in Security.cs).</summary>
    public static partial class GSignature
    {
        public static T Service<T>() where T : IRegionService
        {
            return ProcessService.Get(ProcessService.SignatureKey, ServiceManager.Region?.签章).Proxy<T>();
        }
        /// <summary>Lets the driver pick its key and seal; false when none is chosen.</summary>
        public static bool SelectSignature() { return Service<ISignDocument>().InitService(); }
        public static int GetSealCount(string file) { return Service<ISignDocument>().GetSealCount(file); }
        /// <summary>Closes the document open in the driver, if its host runs.</summary>
        public static void CloseAllDocument() { ProcessService.Running(ProcessService.SignatureKey)?.Proxy<IProcessDocument>().Close(); }
    }
}

namespace TORVIVO.Framework
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// 签章类的共同部分：the host's entry to an e-seal driver's signing window (TForm, kept hidden until it is opened or
    /// bound into the caller's window), on 058's pattern. A driver whose window has no seal list, PIN check or stamping by
    /// position keeps the members below that say so; the user then stamps in the window.
    /// </summary>
    public abstract class SignDocumentService<TForm> : ISignDocument, IProcessDocument, IRegionService where TForm : Form
    {
        public IntPtr ParentHandle { get; set; }
        protected TForm frm = null;

        protected SignDocumentService(Func<TForm> create)
        {
            try
            {
                frm = create();
                frm.Opacity = 0;
                frm.Show();
                frm.Hide();
            }
            catch (Exception ex)
            {
                throw new Exception("签章驱动初始化失败，请确保已经安装最新版本！", ex);
            }
        }

        public virtual bool InitService()
        {
            return true;
        }

        public abstract void Open(string path, bool sign, bool bookmark);
        public abstract void Print();
        public abstract void Save();
        public abstract void Close();
        public abstract int GetSealCount(string file);
        public abstract string SignatureTicks();

        public long BindWindow(long handle, int width, int height)
        {
            ServiceManager.LogDebug(string.Format("签章界面父窗口：{0}", handle));
            frm.Invoke(new MethodInvoker(() =>
            {
                WinAPIHelper.SetParent(frm.Handle, new IntPtr(handle));
                WinAPIHelper.MoveWindow(frm.Handle, 0, 0, width, height, false);
                frm.Opacity = 1;
            }));
            return (long)frm.Handle;
        }

        public void ChangSize(int width, int height)
        {
            WinAPIHelper.MoveWindow(frm.Handle, 0, 0, width, height, false);
        }

        /// <summary>041 opens no other file while a signature is being placed. Seals are written in the call or window
        /// event that places them, on the host's one UI thread, so none is under way between two calls.</summary>
        public virtual bool IsSignatureChanging()
        {
            return false;
        }

        public virtual List<seal> GetAllSealInfo()
        {
            throw new G7Exception("当前签章驱动不支持自动签章，请打开文件后在签章界面签章");
        }

        public virtual int VerifyUserPin(string strUserPin)
        {
            throw new G7Exception("当前签章驱动不支持自动签章，请打开文件后在签章界面签章");
        }

        /// <summary>The window asks for the PIN itself on each stamp.</summary>
        public virtual void EnableSignaturePassword(bool bEnable)
        {
        }

        public virtual int AddSignatureToFile(string file, List<signpos> listPos, List<seal> listSeals, string password)
        {
            throw new G7Exception("当前签章驱动不支持自动签章，请打开文件后在签章界面签章");
        }
    }
}
