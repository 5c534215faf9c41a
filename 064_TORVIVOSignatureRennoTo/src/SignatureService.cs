using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TORVIVO.Signature.RennoTo
{
    /// <summary>
    /// 签章类：the host's entry to SignBrowser (the epTools page served by iWebNet2), on 060's pattern. InitService lets the
    /// user choose the CA key or phone-scan (QR) signing. The user stamps in the page; this part has no seal list, PIN
    /// check or stamping by position.
    /// </summary>
    public class SignatureService : ISignDocument, IProcessDocument, IRegionService
    {
        public IntPtr ParentHandle { get; set; }
        private SignBrowser frm;

        public SignatureService()
        {
            frm = new SignBrowser("4");
            frm.Opacity = 0;
            frm.Show();
            frm.Hide();
        }

        /// <summary>The CA key, or a confirmed phone scan; false when the user cancels.</summary>
        public bool InitService()
        {
            using (var select = new frmSelect())
            {
                if (select.ShowDialog() != DialogResult.OK) return false;
                if (select.Sort != "QR") return true;
            }
            using (var qr = new frmQRCode())
            {
                return qr.ShowDialog() == DialogResult.OK;
            }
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
            frm.qzApi.print(null);
        }

        public void Save()
        {
            frm.Invoke(new MethodInvoker(() => frm.SaveFile()));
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
            return PDFHelperOfIText7.isSignature(file) ? 1 : 0;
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
