// Stand-in for the PDFView e-seal ActiveX control's wrapper AxPDFVIEWLib.AxPDFView (065): the members it calls.
// Signing is interactive (a click on the page while the sign buttons are enabled), then AfterSignPDF is raised.
using System;

namespace AxPDFVIEWLib
{
    public class AxPDFView : PdfSeal.SealViewer
    {
        public event EventHandler AfterSignPDF;
        public event EventHandler AfterDelSignature;

        protected override int SignButton { get { return 10; } }

        public bool OpenFile(string path, string password) { return OpenDocument(path); }
        public void CloseFile() { CloseDocument(); }
        public void ShowToolBarButton(int id, int show) { }
        public void EnableToolBarButton(int id, bool enable) { SetButton(id, enable); }
        public int GetCurrentSignatureCount() { return Document.SealCount; }
        public string GetFilePath() { return Document.FilePath; }

        /// <summary>The names of the open file's signatures, one per line.</summary>
        public string GetRealSignatures(string password)
        {
            if (!Document.IsOpen) return "";
            var reader = new iTextSharp.text.pdf.PdfReader(System.IO.File.ReadAllBytes(Document.FilePath));
            try { return string.Join("\n", reader.AcroFields.GetSignatureNames()); }
            finally { reader.Close(); }
        }

        protected override void OnSigned() { AfterSignPDF?.Invoke(this, EventArgs.Empty); }
    }
}
