using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TORVIVO.Signature.AlroRex
{
    /// <summary>
    /// 签章类：the host's entry to SignBrowser (the H5 signing page), on 060's pattern. The user stamps in the page with the
    /// key; this part has no seal list, PIN check or stamping by position.
    /// </summary>
    public class SignatureService : ISignDocument, IProcessDocument, IRegionService
    {
        public IntPtr ParentHandle { get; set; }
        private SignBrowser frm;

        public SignatureService()
        {
            frm = new SignBrowser();
            frm.Opacity = 0;
            frm.Show();
            frm.Hide();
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

        /// <summary>The page prints from its own toolbar.</summary>
        public void Print()
        {
        }

        public void Save()
        {
            frm.SaveFile();
        }

        public void Close()
        {
            frm.Invoke(new MethodInvoker(() =>
            {
                frm.CloseFile();
                frm.Hide();
            }));
        }

        public int GetSealCount(string file)
        {
            return PDFHelper.isSignature(file) ? 1 : 0;
        }

        public long BindWindow(long handle, int width, int height)
        {
            frm.Invoke(new MethodInvoker(() =>
            {
                WinAPIHelper.SetParent(frm.Handle, (IntPtr)handle);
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

        /// <summary>True while the page is placing a signature (041 waits for it before reading the file).</summary>
        public bool IsSignatureChanging()
        {
            return frm.IsSignatureChanging;
        }

        public List<seal> GetAllSealInfo()
        {
            throw new G7Exception("当前签章驱动不支持自动签章，请打开文件后在签章界面签章");
        }

        public int VerifyUserPin(string strUserPin)
        {
            throw new G7Exception("当前签章驱动不支持自动签章，请打开文件后在签章界面签章");
        }

        /// <summary>The page asks for the PIN itself.</summary>
        public void EnableSignaturePassword(bool bEnable)
        {
        }

        public int AddSignatureToFile(string file, List<signpos> listPos, List<seal> listSeals, string password)
        {
            throw new G7Exception("当前签章驱动不支持自动签章，请打开文件后在签章界面签章");
        }
    }
}
