// Stand-in for the XSPDF e-seal ActiveX control's wrapper AxXSPDFComSDKEpUDLib.AxActiveX (058, 061): the members they call.
// Seal coordinates are the seal's top-left corner in points from the page's top-left corner; seal indexes count from 0.
namespace AxXSPDFComSDKEpUDLib
{
    public class AxActiveX : PdfSeal.SealViewer
    {
        public void InitSignature2(int mode) { }
        public void XS_API_SetLayeoutDesignMode(string mode) { }
        /// <summary>The vendor's component licence: not checked by the stand-in.</summary>
        public void Ep_AddAboutLicense(string license) { }
        public void AddLicense(string license) { }

        public void Ep_ShowToolBarButton(int id, int show) { SetButton(id, show != 0); }
        public void ShowToolBarButton(int id, bool show) { SetButton(id, show); }

        public int Ep_OpenFile(string path, string password, string savePath) { return OpenDocument(path) ? 0 : 1; }
        public bool OpenFile(string path, string password) { return OpenDocument(path); }
        /// <summary>Seals are written into the file as they are stamped: nothing is pending.</summary>
        public void Ep_SaveFile() { }
        public void Ep_CloseFile() { CloseDocument(); }
        public void CloseFile() { CloseDocument(); }
        /// <summary>No printer here.</summary>
        public void Ep_PrintFile() { }
        public void PrintFile() { }

        public int Ep_GetSignatureCount() { return Document.SealCount; }
        public int GetCurrentSignatureCount() { return Document.SealCount; }
        public string Ep_GetCurrentFilePath() { return Document.FilePath; }
        public string GetCurrentFilePath() { return Document.FilePath; }

        /// <summary>The key's seals as "index@@@name@@@base64|||..." (empty without a key).</summary>
        public string ReadSealInfoBase64()
        {
            var text = "";
            foreach (var seal in KeySeals()) text += $"{seal.Item1}@@@{seal.Item2}@@@{seal.Item3}|||";
            return text;
        }

        /// <summary>-1 no key, 0 right, 1 wrong.</summary>
        public int XSVerifyUserPin(string pin) { return VerifyPin(pin); }

        public bool SignaturePasswordEnabled { get; private set; }
        public void EnableSignaturePassword(bool enable) { SignaturePasswordEnabled = enable; }

        /// <summary>0 done, else an error code (see PdfSeal.SealDocument.Stamp).</summary>
        public int Ep_AddSignatureFromKeyPosition(int page, short x, short y, short index, string password)
        {
            return Stamp(page, x, y, index, password);
        }
    }
}
