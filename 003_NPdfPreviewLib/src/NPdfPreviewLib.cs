// COM interop types of the NPdfPreview e-seal ActiveX control (tlbimp output), restored from what 002's wrapper calls.
// DispIds are not known; the control itself is not on this machine (see stubs/PdfSeal for the stand-in control).
namespace NPdfPreviewLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface that the control calls back through IDispatch; a .NET sink receives these
    /// calls and raises the matching events declared below.
    /// </summary>
    [ComImport, Guid("a442e041-6f8e-4622-9e9d-a50c40421852"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DNPdfPreviewEvents
    {
        /// <summary>
        /// Reports the outcome of a signing as an unsigned integer. The same type is returned by
        /// most control methods below.
        /// </summary>
        void AfterSignPDF(uint ulRet);
        void AfterDelSignature();
        /// <summary>
        /// The only event that carries a string payload. Its parameter name points to JSON, but
        /// nothing here parses it.
        /// </summary>
        void AfterMultiSign(string increaseDataJson);
    }

    /// <summary>
    /// There is one delegate per event method, with the same parameter list, so each event can be
    /// raised with the arguments of the call it answers.
    /// </summary>
    public delegate void _DNPdfPreviewEvents_AfterSignPDFEventHandler(uint ulRet);
    public delegate void _DNPdfPreviewEvents_AfterDelSignatureEventHandler();
    public delegate void _DNPdfPreviewEvents_AfterMultiSignEventHandler(string increaseDataJson);

    /// <summary>
    /// Ties the .NET event interface to the source interface and to the provider class. The
    /// provider connects and disconnects sinks through the control's connection point.
    /// </summary>
    [ComEventInterface(typeof(_DNPdfPreviewEvents), typeof(_DNPdfPreviewEvents_EventProvider))]
    public interface _DNPdfPreviewEvents_Event
    {
        /// <summary>
        /// Adding or removing a handler here goes through the provider's add_/remove_ methods, so
        /// subscribing is what connects a sink.
        /// </summary>
        event _DNPdfPreviewEvents_AfterSignPDFEventHandler AfterSignPDF;
        event _DNPdfPreviewEvents_AfterDelSignatureEventHandler AfterDelSignature;
        event _DNPdfPreviewEvents_AfterMultiSignEventHandler AfterMultiSign;
    }

    /// <summary>The control's dispinterface (its IID is not in the source; the methods are those 002's wrapper forwards).</summary>
    public interface _DNPdfPreview
    {
        /// <summary>
        /// The control's methods. Most return uint, a few return strings of data or info, and the
        /// rest return nothing.
        /// </summary>
        uint GGZY_OpenPdfByData(string bstrPdfData);
        void GGZY_ClosePdfFile();
        string GGZY_GetPdfBase64();
        uint GGZY_PDFSignSeal();
        uint GGZY_PdfVerifySeal(uint ulSealIndex);
        int GGZY_GetPdfPages();
        uint GGZY_Word2Pdf(string bstrWordPath, string bstrPdfPath);
        /// <summary>
        /// Page numbers are uint and positions are double. No units or origin are stated in these
        /// signatures.
        /// </summary>
        uint GGZY_PdfSignSealByCoordinate(uint ulPageNum, double fPosX, double fPosY);
        uint GGZY_AddEdgeSeal(uint ulType);
        uint GGZY_PdfPrint();
        void GGZY_PdfSaveAs();
        void GGZY_ShowBookmark(bool bShow);
        uint GGZY_OpenPdfByPath(string bstrPdfPath);
        uint GGZY_OpenWebPdf(string pWebPath);
        /// <summary>
        /// The parameters come in key/value pairs (file path, server path, server file name) after
        /// the target URL.
        /// </summary>
        uint GGZY_UploadFile(string bstrUrl, string bstrFilePathKey, string bstrFilePath, string bstrServerPathKey, string bstrServerPath, string bstrServerFileNameKey, string bstrServerFileName);
        uint GGZY_GetSealCount();
        uint GGZY_ShedCryptDocument();
        uint GGZY_ConvertFileToPdf(string bstrOutPdfPath);
        string GGZY_GetPdfPath();
        void GGZY_ShowToolbar(bool bShow);
        void GGZY_SetServerAddr(string bstrIPAddr, uint ulPort);
        uint GGZY_RevokeSign();
        uint GGZY_GetCurrentPage();
        uint GGZY_AddPicWaterMark(int lPages, string bstrPicData, float fLeft, float fBottom);
        uint GGZY_UploadCurFileToFTP(string bstrFtpIP, uint ulPort, string bstrUserName, string bstrUserPassword, string bstrFilePath);
        uint GGZY_PdfSignSealByKeyword(string bstrKeyword);
        uint GGZY_AddAnnotation(uint ulPages, uint ulXPos, uint ulYPos, string bstrAnnotation, string bstrAuthor);
        string GGZY_GetVariationDataFromPDF();
        void GGZY_MergeSignatureInPDF(string bstrdata);
        uint GGZY_AddTextWaterMark(string bstrWaterMarkText, uint ulPageNum, double fLeft, double fBottom, uint ulFontSize, uint ulColor, uint ulRotation);
        uint GGZY_GotoBookmark(string bstrBookmarkName);
        uint GGZY_GotoPage(uint ulPageNum);
        /// <summary>
        /// Starts a multi-party signing keyed by bstrSessionID. SetMultiSign, GetMergedPdf and
        /// ReadMergedPdfData take the same session ID afterwards.
        /// </summary>
        uint GGZY_RegisterMultiSign(string bstrPdfUrl, string bstrSessionID, uint ulIsUkey, string bstrIDNum, string bstrSignCoordinate, string bstrKeyword, uint ulTimeout, string bstrPdfHash, string bstrCallback);
        uint GGZY_SetMultiSign(string bstrSessionID, string bstrIDNum, string bstrKeyword);
        uint GGZY_ShowToolBarButton(uint ulIndex, bool bShowHide);
        string GGZY_GetSealInfos(uint ulSealType);
        string GGZY_GetMergeData();
        string GGZY_GetSignInfos();
        /// <summary>
        /// Takes a uint code, the same type that most methods here return, and gives back a string.
        /// </summary>
        string GGZY_GetErrInfo(uint ulErrCode);
        uint GGZY_GetMergedPdf(string bstrSessionID);
        string GGZY_ReadMergedPdfData(string bstrSessionID);
        uint Brivetor_AddBookmark(string bstrRootBookmark, string bstrBookmark, uint ulPage);
        uint GGZY_PdfSignSelectedSealByKeyword(string bstrKeyword, uint ulSealIndex);
        string GGZY_GetSealNamesList();
        uint GGZY_MultiSign();
        /// <summary>
        /// Unlike GGZY_MultiSign, the coordinate and keyword variants return a string rather than a
        /// uint.
        /// </summary>
        string GGZY_MultiSignByCoordinate(uint ulPageNum, double fPosX, double fPosY);
        string GGZY_MultiSignByKeyword(string bstrKeyword);
        uint GGZY_PdfAutoSignByKeyword(string bstrKeyword, uint ulSealIndex, string bstrPin);
        uint GGZY_PdfAutoSignByCoordinate(uint ulPageNum, double fPosX, double fPosY, uint ulSealIndex, string bstrPin);
        uint GGZY_VerifyPin(string bstrCert, string bstrPin);
        uint GGZY_OpenPdfFastByPath(string bstrPdfPath);
    }
}
