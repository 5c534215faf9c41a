using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TORVIVO.Signature.Demo
{
    /// <summary>
    /// 签章类：the host's entry to SignBrowser (the embedded SumatraPDF reader), on 058's pattern. The user stamps in the
    /// reader's signing mode; the reader has no seal list, PIN check or stamping by position to drive.
    /// </summary>
    public class SignatureService : ISignDocument, IProcessDocument, IRegionService, ISignatrueService
    {
        public IntPtr ParentHandle { get; set; }
        private SignBrowser frm = null;

        public SignatureService()
        {
            try
            {
                frm = new SignBrowser();
                frm.Opacity = 0;
                frm.Show();
                frm.Hide();
            }
            catch (Exception ex)
            {
                throw new Exception("签章驱动初始化失败，请确保已经安装最新版本！", ex);
            }
        }

        public bool InitService()
        {
            return true;
        }

        public void Open(string path, bool sign, bool bookmark)
        {
            frm.Invoke(new MethodInvoker(() =>
            {
                frm.OpenFile(path, sign, bookmark);
                frm.Show();
            }));
        }

        public void Print()
        {
            frm.Print();
        }

        public void Save()
        {
            frm.Save();
        }

        public void Close()
        {
            frm.CloseFile();
        }

        public int GetSealCount(string file)
        {
            return frm.GetSealCount(file);
        }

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

        public string SignatureTicks()
        {
            return frm.SignatureTicks;
        }

        /// <summary>041 opens no other file while a signature is being placed. Seals are written in the call or window
        /// event that places them, on the host's one UI thread, so none is under way between two calls.</summary>
        public bool IsSignatureChanging()
        {
            return false;
        }

        public List<seal> GetAllSealInfo()
        {
            throw new G7Exception("当前签章驱动不支持自动签章，请打开文件后在签章界面签章");
        }

        public int VerifyUserPin(string strUserPin)
        {
            throw new G7Exception("当前签章驱动不支持自动签章，请打开文件后在签章界面签章");
        }

        /// <summary>The reader asks for the PIN itself on each stamp.</summary>
        public void EnableSignaturePassword(bool bEnable)
        {
        }

        public int AddSignatureToFile(string file, List<signpos> listPos, List<seal> listSeals, string password)
        {
            throw new G7Exception("当前签章驱动不支持自动签章，请打开文件后在签章界面签章");
        }

        /// <summary>Ends the reader when the host quits.</summary>
        public void QuitService()
        {
            frm.Quit();
        }
    }
}
