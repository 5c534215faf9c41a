// Stand-in for the signing build of the SumatraPDF reader: SumatraPDF.exe -plugin <parent window> "<file>"
// [-use-signature 1 | -show-toolbar 0] [-show-toc 0|1]. It shows the PDF with the seal viewer of stubs/PdfSeal; in signing
// mode a click on the page stamps the seal key's first seal into the file. It runs until it is closed or killed.
// Embedding into the parent window and the WM_COPYDATA commands (print, go to page, contents) need Win32: not here.
using System;
using System.Windows.Forms;

namespace SumatraPDF
{
    internal class ReaderView : PdfSeal.SealViewer
    {
        public ReaderView(string file, bool sign)
        {
            OpenDocument(file);
            SetButton(SignButton, sign);
        }
    }

    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            string file = null;
            bool sign = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "-plugin") i++;
                else if (args[i] == "-use-signature") sign = args[++i] == "1";
                else if (args[i] == "-show-toolbar" || args[i] == "-show-toc") i++;
                else file = args[i];
            }
            if (file == null) return 1;
            var form = new Form { Text = file, Width = 800, Height = 600 };
            form.Controls.Add(new ReaderView(file, sign) { Dock = DockStyle.Fill });
            Application.Run(form);
            return 0;
        }
    }
}
