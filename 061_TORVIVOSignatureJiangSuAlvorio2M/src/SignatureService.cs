using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TORVIVO.Signature.JiangSuAlvorio2MobileCA
{
    /// <summary>
    /// 签章类：the host's entry to frmSignature (the XSPDF control), on 058's pattern.
    /// </summary>
    public class SignatureService : ISignDocument, IProcessDocument, IRegionService
    {
        public IntPtr ParentHandle { get; set; }
        private frmSignature frm = null;

        public SignatureService()
        {
            try
            {
                frm = new frmSignature();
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
                frm.OpenFile(path, sign);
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
            frm.Save();
            frm.close();
        }

        public int GetSealCount(string file)
        {
            if (frm.GetCurrentFilePath() == file) return frm.GetSealCount();
            try
            {
                frm.Open(file, "");
                return frm.GetSealCount();
            }
            finally
            {
                frm.close();
            }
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
            return frm.GetAllSealInfo();
        }

        public int VerifyUserPin(string strUserPin)
        {
            return frm.VerifyUserPin(strUserPin);
        }

        public void EnableSignaturePassword(bool bEnable)
        {
            frm.EnableSignaturePassword(bEnable);
        }

        public int AddSignatureToFile(string file, List<signpos> listPos, List<seal> listSeals, string password)
        {
            return frm.AddSignatureToFile(file, listPos, listSeals, password);
        }
    }
}
