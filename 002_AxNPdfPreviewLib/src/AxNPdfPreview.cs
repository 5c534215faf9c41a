#pragma warning disable 1591

namespace AxNPdfPreviewLib
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// The CLSID here and the string passed to the base constructor must name the same class.
    /// DefaultEvent makes AfterSignPDF the event the designer wires up on double-click, and
    /// DesignTimeVisible lets the control appear at design time.
    /// </summary>
    [System.Windows.Forms.AxHost.ClsidAttribute("{6f6dcf15-17d5-4c0f-a44d-4693eea30c0f}")]
    [DefaultEvent("AfterSignPDF")]
    [DesignTimeVisibleAttribute(true)]
    public class AxNPdfPreview : AxHost
    {
        
        /// <summary>
        /// Typed view of the hosted control. It is null until AttachInterfaces assigns it, and
        /// stays null if the cast there throws; in that case every wrapper method throws
        /// InvalidActiveXStateException instead of calling through.
        /// </summary>
        private NPdfPreviewLib._DNPdfPreview ocx;
        
        /// <summary>
        /// Sink created in CreateSink and handed to the connection point; its constructor receives
        /// this host.
        /// </summary>
        private AxNPdfPreviewEventMulticaster eventMulticaster;

        /// <summary>
        /// Connection to the control's event interface, disconnected in DetachSink; it stays null
        /// if CreateSink failed before assigning it.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// Backing delegate for AfterSignPDF. It is null while nothing is subscribed, which is why
        /// RaiseOnAfterSignPDF tests it before invoking.
        /// </summary>
        private _DNPdfPreviewEvents_AfterSignPDFEventHandler AfterSignPDFEvent;

        /// <summary>
        /// Backing delegate for AfterDelSignature, null while no handler is attached.
        /// </summary>
        private System.EventHandler AfterDelSignatureEvent;

        /// <summary>
        /// Backing delegate for AfterMultiSign, null while no handler is attached.
        /// </summary>
        private _DNPdfPreviewEvents_AfterMultiSignEventHandler AfterMultiSignEvent;

        /// <summary>
        /// The base class uses this CLSID string to create the control, so it has to stay equal to
        /// the value in ClsidAttribute above.
        /// </summary>
        public AxNPdfPreview() : 
                base("6f6dcf15-17d5-4c0f-a44d-4693eea30c0f")

        {
        }
        
        /// <summary>
        /// Add and remove both update AfterSignPDFEvent through a compare-and-swap loop rather than
        /// a lock, so concurrent subscriptions from different threads cannot overwrite each other's
        /// handlers.
        /// </summary>
        public event _DNPdfPreviewEvents_AfterSignPDFEventHandler AfterSignPDF
        {
            add
            {
                _DNPdfPreviewEvents_AfterSignPDFEventHandler handler;
                handler = (_DNPdfPreviewEvents_AfterSignPDFEventHandler)this.AfterSignPDFEvent;
                _DNPdfPreviewEvents_AfterSignPDFEventHandler handler2;
                // Take a snapshot, build the new delegate from it, and store that only if the
                // field still holds the snapshot. CompareExchange returns the value it found, so a
                // mismatch means another thread changed the field, and the loop retries from that
                // value. Example: the field holds A and value is B; handler2 = A and handler3 =
                // A+B; CompareExchange sees A, writes A+B and returns A, so the loop ends after
                // one pass.
                do
                {
                    handler2 = handler;
                    // Combining with a null snapshot yields value itself, so the first subscriber
                    // needs no special case.
                    _DNPdfPreviewEvents_AfterSignPDFEventHandler handler3 = ((_DNPdfPreviewEvents_AfterSignPDFEventHandler)(System.Delegate.Combine(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.AfterSignPDFEvent, handler3, handler2);
                }
                while (((object)handler != (object)handler2));
            }
            remove
            {
                _DNPdfPreviewEvents_AfterSignPDFEventHandler handler;
                handler = (_DNPdfPreviewEvents_AfterSignPDFEventHandler)this.AfterSignPDFEvent;
                _DNPdfPreviewEvents_AfterSignPDFEventHandler handler2;
                do
                {
                    handler2 = handler;
                    // Remove yields null when value was the only handler, which resets the field
                    // so the raise method skips the call. Removing a handler that was never added
                    // leaves the list as it was.
                    _DNPdfPreviewEvents_AfterSignPDFEventHandler handler3 = ((_DNPdfPreviewEvents_AfterSignPDFEventHandler)(System.Delegate.Remove(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.AfterSignPDFEvent, handler3, handler2);
                }
                while (((object)handler != (object)handler2));
            }
        }
        
        /// <summary>
        /// Uses the same lock-free add and remove pattern as AfterSignPDF, but with the standard
        /// EventHandler, so subscribers receive plain EventArgs and no data.
        /// </summary>
        public event System.EventHandler AfterDelSignature
        {
            add
            {
                System.EventHandler handler;
                handler = (System.EventHandler)this.AfterDelSignatureEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = ((System.EventHandler)(System.Delegate.Combine(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.AfterDelSignatureEvent, handler3, handler2);
                }
                while (((object)handler != (object)handler2));
            }
            remove
            {
                System.EventHandler handler;
                handler = (System.EventHandler)this.AfterDelSignatureEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    // When the last handler goes, the field returns to null, and
                    // RaiseOnAfterDelSignature then does nothing.
                    System.EventHandler handler3 = ((System.EventHandler)(System.Delegate.Remove(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.AfterDelSignatureEvent, handler3, handler2);
                }
                while (((object)handler != (object)handler2));
            }
        }
        
        /// <summary>
        /// Uses the same pattern again; handlers receive an _DNPdfPreviewEvents_AfterMultiSignEvent
        /// carrying the increaseDataJson string.
        /// </summary>
        public event _DNPdfPreviewEvents_AfterMultiSignEventHandler AfterMultiSign
        {
            add
            {
                _DNPdfPreviewEvents_AfterMultiSignEventHandler handler;
                handler = (_DNPdfPreviewEvents_AfterMultiSignEventHandler)this.AfterMultiSignEvent;
                _DNPdfPreviewEvents_AfterMultiSignEventHandler handler2;
                do
                {
                    handler2 = handler;
                    _DNPdfPreviewEvents_AfterMultiSignEventHandler handler3 = ((_DNPdfPreviewEvents_AfterMultiSignEventHandler)(System.Delegate.Combine(handler2, value)));
                    // The loop ends only when CompareExchange reports that it replaced exactly the
                    // snapshot this pass started from.
                    handler = System.Threading.Interlocked.CompareExchange(ref this.AfterMultiSignEvent, handler3, handler2);
                }
                while (((object)handler != (object)handler2));
            }
            remove
            {
                _DNPdfPreviewEvents_AfterMultiSignEventHandler handler;
                handler = (_DNPdfPreviewEvents_AfterMultiSignEventHandler)this.AfterMultiSignEvent;
                _DNPdfPreviewEvents_AfterMultiSignEventHandler handler2;
                do
                {
                    handler2 = handler;
                    _DNPdfPreviewEvents_AfterMultiSignEventHandler handler3 = ((_DNPdfPreviewEvents_AfterMultiSignEventHandler)(System.Delegate.Remove(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.AfterMultiSignEvent, handler3, handler2);
                }
                while (((object)handler != (object)handler2));
            }
        }
        
        /// <summary>
        /// Every public method from here to GGZY_OpenPdfFastByPath has one shape. If ocx is null,
        /// it throws InvalidActiveXStateException with its own name and MethodInvoke as the kind.
        /// Otherwise it forwards its arguments in order to the same-named member of ocx and returns
        /// that result as is. No return code is examined here, so callers must check the uint
        /// themselves.
        /// </summary>
        public virtual uint GGZY_OpenPdfByData(string bstrPdfData)
        {
            // ocx is null until AttachInterfaces has assigned it, and remains null if the cast
            // there failed.
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_OpenPdfByData", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The string goes across exactly as given; the .NET side does no encoding, trimming or
            // validation of bstrPdfData.
            uint ulRet = this.ocx.GGZY_OpenPdfByData(bstrPdfData);
            return ulRet;
        }
        
        /// <summary>
        /// Void wrappers like this one give the caller no result code; a failing COM call can only
        /// surface as an exception thrown by interop.
        /// </summary>
        public virtual void GGZY_ClosePdfFile()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_ClosePdfFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GGZY_ClosePdfFile();
        }
        
        /// <summary>
        /// Returns whatever string the control hands back, including null or empty, with no
        /// conversion applied.
        /// </summary>
        public virtual string GGZY_GetPdfBase64()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_GetPdfBase64", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string bstrPdfData = this.ocx.GGZY_GetPdfBase64();
            return bstrPdfData;
        }
        
        public virtual uint GGZY_PDFSignSeal()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_PDFSignSeal", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_PDFSignSeal();
            return ulRet;
        }
        
        /// <summary>
        /// ulSealIndex is unsigned and passed untouched; no range check on it happens in this
        /// wrapper.
        /// </summary>
        public virtual uint GGZY_PdfVerifySeal(uint ulSealIndex)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_PdfVerifySeal", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_PdfVerifySeal(ulSealIndex);
            return ulRet;
        }
        
        /// <summary>
        /// Unlike most wrappers, this one returns int rather than uint, matching the type of the
        /// member it calls on ocx.
        /// </summary>
        public virtual int GGZY_GetPdfPages()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_GetPdfPages", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int lPageCount = this.ocx.GGZY_GetPdfPages();
            return lPageCount;
        }
        
        /// <summary>
        /// Both paths are forwarded as given; nothing here checks that either file exists or that
        /// the two differ.
        /// </summary>
        public virtual uint GGZY_Word2Pdf(string bstrWordPath, string bstrPdfPath)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_Word2Pdf", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_Word2Pdf(bstrWordPath, bstrPdfPath);
            return ulRet;
        }
        
        /// <summary>
        /// The page number is uint and the two positions are double; all three reach the control
        /// without rounding or range checks.
        /// </summary>
        public virtual uint GGZY_PdfSignSealByCoordinate(uint ulPageNum, double fPosX, double fPosY)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_PdfSignSealByCoordinate", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_PdfSignSealByCoordinate(ulPageNum, fPosX, fPosY);
            return ulRet;
        }
        
        public virtual uint GGZY_AddEdgeSeal(uint ulType)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_AddEdgeSeal", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_AddEdgeSeal(ulType);
            return ulRet;
        }
        
        public virtual uint GGZY_PdfPrint()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_PdfPrint", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_PdfPrint();
            return ulRet;
        }
        
        public virtual void GGZY_PdfSaveAs()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_PdfSaveAs", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GGZY_PdfSaveAs();
        }
        
        /// <summary>
        /// The bool is passed to the COM member directly, with interop handling the conversion to
        /// the control's boolean type.
        /// </summary>
        public virtual void GGZY_ShowBookmark(bool bShow)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_ShowBookmark", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GGZY_ShowBookmark(bShow);
        }
        
        public virtual uint GGZY_OpenPdfByPath(string bstrPdfPath)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_OpenPdfByPath", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_OpenPdfByPath(bstrPdfPath);
            return ulRet;
        }
        
        public virtual uint GGZY_OpenWebPdf(string pWebPath)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_OpenWebPdf", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_OpenWebPdf(pWebPath);
            return ulRet;
        }
        
        /// <summary>
        /// All seven arguments are strings forwarded in the order listed, so swapping two of them
        /// still compiles and is not caught by this class.
        /// </summary>
        public virtual uint GGZY_UploadFile(string bstrUrl, string bstrFilePathKey, string bstrFilePath, string bstrServerPathKey, string bstrServerPath, string bstrServerFileNameKey, string bstrServerFileName)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_UploadFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_UploadFile(bstrUrl, bstrFilePathKey, bstrFilePath, bstrServerPathKey, bstrServerPath, bstrServerFileNameKey, bstrServerFileName);
            return ulRet;
        }
        
        public virtual uint GGZY_GetSealCount()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_GetSealCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_GetSealCount();
            return ulRet;
        }
        
        public virtual uint GGZY_ShedCryptDocument()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_ShedCryptDocument", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_ShedCryptDocument();
            return ulRet;
        }
        
        public virtual uint GGZY_ConvertFileToPdf(string bstrOutPdfPath)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_ConvertFileToPdf", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_ConvertFileToPdf(bstrOutPdfPath);
            return ulRet;
        }
        
        public virtual string GGZY_GetPdfPath()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_GetPdfPath", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string bstrPdfPath = this.ocx.GGZY_GetPdfPath();
            return bstrPdfPath;
        }
        
        public virtual void GGZY_ShowToolbar(bool bShow)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_ShowToolbar", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GGZY_ShowToolbar(bShow);
        }
        
        /// <summary>
        /// Nothing is stored on the .NET side; the address and port exist only in whatever the
        /// control keeps after this call.
        /// </summary>
        public virtual void GGZY_SetServerAddr(string bstrIPAddr, uint ulPort)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_SetServerAddr", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GGZY_SetServerAddr(bstrIPAddr, ulPort);
        }
        
        public virtual uint GGZY_RevokeSign()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_RevokeSign", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_RevokeSign();
            return ulRet;
        }
        
        public virtual uint GGZY_GetCurrentPage()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_GetCurrentPage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_GetCurrentPage();
            return ulRet;
        }
        
        /// <summary>
        /// The page argument here is a signed int and the positions are float, unlike the uint page
        /// and double coordinates of GGZY_PdfSignSealByCoordinate and GGZY_AddTextWaterMark.
        /// Callers must pass these exact types, since nothing converts them.
        /// </summary>
        public virtual uint GGZY_AddPicWaterMark(int lPages, string bstrPicData, float fLeft, float fBottom)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_AddPicWaterMark", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_AddPicWaterMark(lPages, bstrPicData, fLeft, fBottom);
            return ulRet;
        }
        
        /// <summary>
        /// The user name and password reach the control exactly as passed, and this class keeps no
        /// copy of either.
        /// </summary>
        public virtual uint GGZY_UploadCurFileToFTP(string bstrFtpIP, uint ulPort, string bstrUserName, string bstrUserPassword, string bstrFilePath)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_UploadCurFileToFTP", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_UploadCurFileToFTP(bstrFtpIP, ulPort, bstrUserName, bstrUserPassword, bstrFilePath);
            return ulRet;
        }
        
        public virtual uint GGZY_PdfSignSealByKeyword(string bstrKeyword)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_PdfSignSealByKeyword", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_PdfSignSealByKeyword(bstrKeyword);
            return ulRet;
        }
        
        /// <summary>
        /// Both positions are uint here, so fractional or negative positions cannot be expressed
        /// through this wrapper.
        /// </summary>
        public virtual uint GGZY_AddAnnotation(uint ulPages, uint ulXPos, uint ulYPos, string bstrAnnotation, string bstrAuthor)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_AddAnnotation", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_AddAnnotation(ulPages, ulXPos, ulYPos, bstrAnnotation, bstrAuthor);
            return ulRet;
        }
        
        public virtual string GGZY_GetVariationDataFromPDF()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_GetVariationDataFromPDF", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string bstrdata = this.ocx.GGZY_GetVariationDataFromPDF();
            return bstrdata;
        }
        
        /// <summary>
        /// Void, so the caller receives no result code for this call; only an exception from the
        /// COM call signals failure.
        /// </summary>
        public virtual void GGZY_MergeSignatureInPDF(string bstrdata)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_MergeSignatureInPDF", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GGZY_MergeSignatureInPDF(bstrdata);
        }
        
        /// <summary>
        /// ulColor and ulRotation are plain uints passed unchanged; this wrapper does no packing or
        /// unit conversion of them.
        /// </summary>
        public virtual uint GGZY_AddTextWaterMark(string bstrWaterMarkText, uint ulPageNum, double fLeft, double fBottom, uint ulFontSize, uint ulColor, uint ulRotation)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_AddTextWaterMark", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_AddTextWaterMark(bstrWaterMarkText, ulPageNum, fLeft, fBottom, ulFontSize, ulColor, ulRotation);
            return ulRet;
        }
        
        public virtual uint GGZY_GotoBookmark(string bstrBookmarkName)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_GotoBookmark", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_GotoBookmark(bstrBookmarkName);
            return ulRet;
        }
        
        public virtual uint GGZY_GotoPage(uint ulPageNum)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_GotoPage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_GotoPage(ulPageNum);
            return ulRet;
        }
        
        /// <summary>
        /// Takes nine arguments in a fixed order: ulIsUkey and ulTimeout are uints and the rest are
        /// strings. None of them is checked for null or range before the call.
        /// </summary>
        public virtual uint GGZY_RegisterMultiSign(string bstrPdfUrl, string bstrSessionID, uint ulIsUkey, string bstrIDNum, string bstrSignCoordinate, string bstrKeyword, uint ulTimeout, string bstrPdfHash, string bstrCallback)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_RegisterMultiSign", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_RegisterMultiSign(bstrPdfUrl, bstrSessionID, ulIsUkey, bstrIDNum, bstrSignCoordinate, bstrKeyword, ulTimeout, bstrPdfHash, bstrCallback);
            return ulRet;
        }
        
        public virtual uint GGZY_SetMultiSign(string bstrSessionID, string bstrIDNum, string bstrKeyword)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_SetMultiSign", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_SetMultiSign(bstrSessionID, bstrIDNum, bstrKeyword);
            return ulRet;
        }
        
        /// <summary>
        /// ulIndex and bShowHide are forwarded unchanged, and the index is not checked against any
        /// button count here.
        /// </summary>
        public virtual uint GGZY_ShowToolBarButton(uint ulIndex, bool bShowHide)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_ShowToolBarButton", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_ShowToolBarButton(ulIndex, bShowHide);
            return ulRet;
        }
        
        public virtual string GGZY_GetSealInfos(uint ulSealType)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_GetSealInfos", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string bstrSealInfos = this.ocx.GGZY_GetSealInfos(ulSealType);
            return bstrSealInfos;
        }
        
        public virtual string GGZY_GetMergeData()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_GetMergeData", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string bstrMergeData = this.ocx.GGZY_GetMergeData();
            return bstrMergeData;
        }
        
        public virtual string GGZY_GetSignInfos()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_GetSignInfos", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string bstrSignInfos = this.ocx.GGZY_GetSignInfos();
            return bstrSignInfos;
        }
        
        /// <summary>
        /// Forwards the uint it is given and returns the control's string for it unchanged, null
        /// included.
        /// </summary>
        public virtual string GGZY_GetErrInfo(uint ulErrCode)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_GetErrInfo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string bstrErrInfo = this.ocx.GGZY_GetErrInfo(ulErrCode);
            return bstrErrInfo;
        }
        
        public virtual uint GGZY_GetMergedPdf(string bstrSessionID)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_GetMergedPdf", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_GetMergedPdf(bstrSessionID);
            return ulRet;
        }
        
        public virtual string GGZY_ReadMergedPdfData(string bstrSessionID)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_ReadMergedPdfData", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string bstrMergeData = this.ocx.GGZY_ReadMergedPdfData(bstrSessionID);
            return bstrMergeData;
        }
        
        /// <summary>
        /// The name prefix differs from the surrounding methods, but the shape is identical: a null
        /// check on ocx, then a direct call.
        /// </summary>
        public virtual uint Brivetor_AddBookmark(string bstrRootBookmark, string bstrBookmark, uint ulPage)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Brivetor_AddBookmark", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.Brivetor_AddBookmark(bstrRootBookmark, bstrBookmark, ulPage);
            return ulRet;
        }
        
        public virtual uint GGZY_PdfSignSelectedSealByKeyword(string bstrKeyword, uint ulSealIndex)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_PdfSignSelectedSealByKeyword", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_PdfSignSelectedSealByKeyword(bstrKeyword, ulSealIndex);
            return ulRet;
        }
        
        public virtual string GGZY_GetSealNamesList()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_GetSealNamesList", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string bstrJsonList = this.ocx.GGZY_GetSealNamesList();
            return bstrJsonList;
        }
        
        public virtual uint GGZY_MultiSign()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_MultiSign", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_MultiSign();
            return ulRet;
        }
        
        /// <summary>
        /// Returns a string rather than a uint result, so the caller has to inspect that string to
        /// tell whether the call worked.
        /// </summary>
        public virtual string GGZY_MultiSignByCoordinate(uint ulPageNum, double fPosX, double fPosY)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_MultiSignByCoordinate", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string bstrIncreaseDataJson = this.ocx.GGZY_MultiSignByCoordinate(ulPageNum, fPosX, fPosY);
            return bstrIncreaseDataJson;
        }
        
        public virtual string GGZY_MultiSignByKeyword(string bstrKeyword)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_MultiSignByKeyword", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string bstrIncreaseDataJson = this.ocx.GGZY_MultiSignByKeyword(bstrKeyword);
            return bstrIncreaseDataJson;
        }
        
        /// <summary>
        /// bstrPin travels as an ordinary managed string; this class neither stores nor clears it
        /// after the call.
        /// </summary>
        public virtual uint GGZY_PdfAutoSignByKeyword(string bstrKeyword, uint ulSealIndex, string bstrPin)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_PdfAutoSignByKeyword", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_PdfAutoSignByKeyword(bstrKeyword, ulSealIndex, bstrPin);
            return ulRet;
        }
        
        public virtual uint GGZY_PdfAutoSignByCoordinate(uint ulPageNum, double fPosX, double fPosY, uint ulSealIndex, string bstrPin)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_PdfAutoSignByCoordinate", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_PdfAutoSignByCoordinate(ulPageNum, fPosX, fPosY, ulSealIndex, bstrPin);
            return ulRet;
        }
        
        /// <summary>
        /// Both strings are forwarded unchanged; the uint result is returned without
        /// interpretation.
        /// </summary>
        public virtual uint GGZY_VerifyPin(string bstrCert, string bstrPin)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_VerifyPin", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_VerifyPin(bstrCert, bstrPin);
            return ulRet;
        }
        
        /// <summary>
        /// Has the same argument and return types as GGZY_OpenPdfByPath but reaches a distinct
        /// member of ocx.
        /// </summary>
        public virtual uint GGZY_OpenPdfFastByPath(string bstrPdfPath)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GGZY_OpenPdfFastByPath", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ulRet = this.ocx.GGZY_OpenPdfFastByPath(bstrPdfPath);
            return ulRet;
        }
        
        /// <summary>
        /// AxHost calls this to hook up events. The ConnectionPointCookie joins the multicaster to
        /// the _DNPdfPreviewEvents connection point on ocx, so ocx must already be set by
        /// AttachInterfaces. Any exception is swallowed: the control still loads, but none of the
        /// three events will fire, and cookie may stay null.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                // The sink is created first because the cookie constructor needs it as the object
                // to connect.
                this.eventMulticaster = new AxNPdfPreviewEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(NPdfPreviewLib._DNPdfPreviewEvents));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// AxHost calls this during teardown to undo CreateSink. If cookie was never assigned, the
        /// call throws and the empty catch absorbs it, so teardown continues either way.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// AxHost calls this once the underlying object exists; GetOcx returns it, and the cast
        /// selects the _DNPdfPreview interface. A failed cast is swallowed, leaving ocx null, so
        /// later calls through this class throw InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = ((NPdfPreviewLib._DNPdfPreview)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly can fire the event. It passes sender and e
        /// through unchanged and does nothing while no handler is subscribed.
        /// </summary>
        internal void RaiseOnAfterSignPDF(object sender, _DNPdfPreviewEvents_AfterSignPDFEvent e)
        {
            if ((this.AfterSignPDFEvent != null))
            {
                this.AfterSignPDFEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Fires AfterDelSignature with the given sender and EventArgs; with no subscribers the
        /// call is a no-op.
        /// </summary>
        internal void RaiseOnAfterDelSignature(object sender, System.EventArgs e)
        {
            if ((this.AfterDelSignatureEvent != null))
            {
                this.AfterDelSignatureEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Fires AfterMultiSign with the given sender and data object; with no subscribers the call
        /// is a no-op.
        /// </summary>
        internal void RaiseOnAfterMultiSign(object sender, _DNPdfPreviewEvents_AfterMultiSignEvent e)
        {
            if ((this.AfterMultiSignEvent != null))
            {
                this.AfterMultiSignEvent(sender, e);
            }
        }
    }
    
    /// <summary>
    /// Event data for AfterSignPDF: a public field set once by the constructor, which handlers can
    /// read and also overwrite.
    /// </summary>
    public class _DNPdfPreviewEvents_AfterSignPDFEvent
    {
        
        public uint ulRet;

        public _DNPdfPreviewEvents_AfterSignPDFEvent(uint ulRet)
        {
            this.ulRet = ulRet;
        }
    }
    
    /// <summary>
    /// Signature that AfterSignPDF subscribers must match; sender is whatever object was passed to
    /// RaiseOnAfterSignPDF.
    /// </summary>
    public delegate void _DNPdfPreviewEvents_AfterSignPDFEventHandler(object sender, _DNPdfPreviewEvents_AfterSignPDFEvent e);
    
    /// <summary>
    /// Event data for AfterMultiSign, holding one string in a public field; the constructor stores
    /// null as is, without checking.
    /// </summary>
    public class _DNPdfPreviewEvents_AfterMultiSignEvent
    {
        
        public string increaseDataJson;

        public _DNPdfPreviewEvents_AfterMultiSignEvent(string increaseDataJson)
        {
            this.increaseDataJson = increaseDataJson;
        }
    }
    
    /// <summary>
    /// Signature that AfterMultiSign subscribers must match; the string arrives inside the event
    /// object, not as a separate argument.
    /// </summary>
    public delegate void _DNPdfPreviewEvents_AfterMultiSignEventHandler(object sender, _DNPdfPreviewEvents_AfterMultiSignEvent e);
}
