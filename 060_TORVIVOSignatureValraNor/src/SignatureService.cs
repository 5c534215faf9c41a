/*
 * Exposes a hidden SignBrowser form as the host's signing, document and region services.
 * BindWindow embeds the form into a host window. Calls that touch the form are mostly marshalled
 * onto its UI thread with Invoke, while the rest delegate directly. Close hides the form and, if
 * no Open follows within a minute, triggers the form's sign-end handler.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TORVIVO.Signature.ValraNor
{
    public partial class SignatureService : ISignDocument, IProcessDocument, IRegionService
    {
        private SignBrowser frm;

        public IntPtr ParentHandle { get; set; }
        DateTime _LastOpenTime = DateTime.Now;
        DateTime _LastCloseTime = DateTime.Now;
        public SignatureService()
        {
            frm = new SignBrowser();
            // Showing at zero opacity and hiding again creates the window handle while staying
            // invisible, and the Invoke calls in the other methods need that handle.
            frm.Opacity = 0;
            frm.Show();
            frm.Hide();
        }

        public bool InitService()
        {
            return true;
        }

        public long BindWindow(long handle, int width, int height)
        {
            frm.Invoke(new MethodInvoker(()=> {
                // Reparents the form into the host window and sizes it to width by height from the
                // top-left corner; setting opacity to 1 then makes it visible.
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

        public void Open(string path, bool sign, bool bookmark)
        {
            frm.Invoke(new MethodInvoker(()=> { 
                _LastOpenTime = DateTime.Now;
                frm.OpenFile(path, sign, bookmark);
                frm.Show();

            }));
            
        }

        public void Print()
        {
            
        }

        public int GetSealCount(string file)
        {
            // Returns at most 1, telling only whether the file carries a signature, not how many.
            return PDFHelperOfIText7.isSignature(file) ? 1 : 0;
        }

        public void Save()
        {
            frm.Invoke(new MethodInvoker(()=> {
                frm.SaveFile();
            }));
            
        }

        public void Close()
        {
            frm.Invoke(new MethodInvoker(()=> {
                frm.CloseFile();
                frm.Hide();
                // Records the close time, waits 60 seconds, and fires the sign-end handler only if
                // no Open has run since; an Open 30 seconds after closing sets a later
                // _LastOpenTime and so cancels it.
                Task.Run(() => {
                    _LastCloseTime = DateTime.Now;
                    System.Threading.Thread.Sleep(60000);
                    if(_LastOpenTime < _LastCloseTime)
                        frm.Invoke(new MethodInvoker(() => frm.btn_SignEnd_Click(null, null)));
                });

            }));
            

        }

        public string SignatureTicks()
        {
            return frm.SignatureTicks;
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
