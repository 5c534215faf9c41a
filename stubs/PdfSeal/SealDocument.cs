// Stand-in for the PDF document engine inside the e-seal ActiveX controls: opens a PDF, counts its seals (signature
// fields) and stamps a key's seal picture onto a page as a visible signature, written back into the file at once.
using System;
using System.IO;
using iTextSharp.text.pdf;

namespace PdfSeal
{
    public class SealDocument
    {
        public string FilePath { get; private set; } = "";

        public bool Open(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return false;
            new PdfReader(File.ReadAllBytes(path)).Close();
            FilePath = path;
            return true;
        }

        public void Close()
        {
            FilePath = "";
        }

        public bool IsOpen { get { return FilePath != ""; } }

        public int SealCount { get { return IsOpen ? CountSeals(FilePath) : 0; } }

        public static int CountSeals(string file)
        {
            var reader = new PdfReader(File.ReadAllBytes(file));
            try { return reader.AcroFields.GetSignatureNames().Count; }
            finally { reader.Close(); }
        }

        /// <summary>Stamps seal <paramref name="index"/> of the key with its top-left corner at (left, top), in points from the
        /// page's top-left corner. 0 done; 1 no document, bad page or seal; 2 no key; 3 wrong PIN.</summary>
        public int Stamp(int page, float left, float top, int index, string pin)
        {
            var key = SealKey.Current;
            if (key == null) return 2;
            if (key.pin != pin) return 3;
            if (!IsOpen || index < 0 || index >= key.seals.Count) return 1;
            var reader = new PdfReader(File.ReadAllBytes(FilePath));
            if (page < 1 || page > reader.NumberOfPages) { reader.Close(); return 1; }
            var image = iTextSharp.text.Image.GetInstance(Convert.FromBase64String(key.seals[index].image));
            var size = reader.GetPageSize(page);
            var rect = new iTextSharp.text.Rectangle(size.Left + left, size.Top - top - image.Height, size.Left + left + image.Width, size.Top - top);
            using (var output = new MemoryStream())
            {
                var stamper = PdfStamper.CreateSignature(reader, output, '\0', null, true);
                var appearance = stamper.SignatureAppearance;
                appearance.SetVisibleSignature(rect, page, null);
                appearance.Image = image;
                appearance.Layer2Text = " ";
                appearance.SetCrypto(SealKey.PrivateKey, SealKey.Chain, null, PdfSignatureAppearance.WincerSigned);
                stamper.Close();
                File.WriteAllBytes(FilePath, output.ToArray());
            }
            return 0;
        }
    }
}
