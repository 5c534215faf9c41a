// Stand-in for the NPdfPreview e-seal ActiveX control (CLSID {6f6dcf15-17d5-4c0f-a44d-4693eea30c0f}) under the name of its
// wrapper AxNPdfPreviewLib.AxNPdfPreview (002 wraps the real one through COM, which Mono cannot host): what 062 calls.
// Coordinates are screen pixels at 96 dpi from the page's top-left corner; results are 0 for done.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace AxNPdfPreviewLib
{
    public class AxNPdfPreview : PdfSeal.SealViewer
    {
        public event _DNPdfPreviewEvents_AfterSignPDFEventHandler AfterSignPDF;
        public event EventHandler AfterDelSignature;
        public event _DNPdfPreviewEvents_AfterMultiSignEventHandler AfterMultiSign;

        protected override int SignButton { get { return 15; } }

        public virtual uint GGZY_ShowToolBarButton(uint index, bool show) { SetButton((int)index, show); return 0; }
        public virtual uint GGZY_OpenPdfFastByPath(string path) { return OpenDocument(path) ? 0u : 1u; }
        public virtual uint GGZY_OpenPdfByPath(string path) { return OpenDocument(path) ? 0u : 1u; }
        public virtual void GGZY_ClosePdfFile() { CloseDocument(); }
        public virtual string GGZY_GetPdfPath() { return Document.FilePath; }
        /// <summary>No printer here.</summary>
        public virtual uint GGZY_PdfPrint() { return 0; }
        public virtual uint GGZY_GetSealCount() { return (uint)Document.SealCount; }

        /// <summary>The key's seals as {"seallist":[{sealname, sealpic, ...}]}.</summary>
        public virtual string GGZY_GetSealInfos(uint sealType)
        {
            var list = new List<object>();
            foreach (var seal in KeySeals()) list.Add(new { sealid = seal.Item1.ToString(), sealname = seal.Item2, pictype = "png", sealpic = seal.Item3 });
            return JsonConvert.SerializeObject(new Dictionary<string, object> { { "seallist", list } });
        }

        /// <summary>0 right; 1 wrong; uint.MaxValue no key.</summary>
        public virtual uint GGZY_VerifyPin(string cert, string pin) { return unchecked((uint)VerifyPin(pin)); }

        public virtual uint GGZY_PdfAutoSignByCoordinate(uint page, double x, double y, uint index, string pin)
        {
            return (uint)Stamp((int)page, (float)(x * 72 / 96), (float)(y * 72 / 96), (int)index, pin);
        }

        protected override void OnSigned() { AfterSignPDF?.Invoke(this, new _DNPdfPreviewEvents_AfterSignPDFEvent(0)); }
    }

    public class _DNPdfPreviewEvents_AfterSignPDFEvent
    {
        public uint ulRet;
        public _DNPdfPreviewEvents_AfterSignPDFEvent(uint ulRet) { this.ulRet = ulRet; }
    }

    public delegate void _DNPdfPreviewEvents_AfterSignPDFEventHandler(object sender, _DNPdfPreviewEvents_AfterSignPDFEvent e);

    public class _DNPdfPreviewEvents_AfterMultiSignEvent
    {
        public string increaseDataJson;
        public _DNPdfPreviewEvents_AfterMultiSignEvent(string increaseDataJson) { this.increaseDataJson = increaseDataJson; }
    }

    public delegate void _DNPdfPreviewEvents_AfterMultiSignEventHandler(object sender, _DNPdfPreviewEvents_AfterMultiSignEvent e);
}
