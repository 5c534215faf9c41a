using TORVIVO.Framework;
using System.Windows.Forms;

namespace TORVIVO.Signature.PelbeNo
{
    /// <summary>
    /// 签章类：the host's entry to PDFViewers (the PDFView control), on 058's pattern. The user stamps in the viewer (or
    /// signs by phone with its QR button); the control has no seal list, PIN check or stamping by position to drive.
    /// </summary>
    public class SignatureService : SignDocumentService<PDFViewers>
    {
        private string current;
        private bool sign;

        public SignatureService() : base(() => new PDFViewers())
        {
        }

        public override void Open(string path, bool sign, bool bookmark)
        {
            frm.Invoke(new MethodInvoker(() =>
            {
                if (!frm.OpenFile(path, sign)) throw new G7Exception($"打开文件失败：{path}");
                current = path;
                this.sign = sign;
                frm.Show();
            }));
        }

        /// <summary>The control prints from its own toolbar.</summary>
        public override void Print()
        {
        }

        public override void Save()
        {
            frm.Savesign();
        }

        public override void Close()
        {
            frm.CloseFile();
            current = null;
        }

        public override int GetSealCount(string file)
        {
            if (current == file) return frm.GetSealCount();
            try
            {
                frm.OpenFile(file, false);
                return frm.GetSealCount();
            }
            finally
            {
                frm.CloseFile();
                // The document the viewer showed comes back, in its signing mode.
                if (current != null) frm.OpenFile(current, sign);
            }
        }

        public override string SignatureTicks()
        {
            return frm.SignatureTicks;
        }
    }
}
