/*
 * Receives the three callbacks of _DNPdfPreviewEvents and forwards each one to its matching public
 * delegate field, so handlers are attached by assigning those fields. A callback whose delegate is
 * null does nothing.
 */
namespace NPdfPreviewLib {
    
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _DNPdfPreviewEvents_SinkHelper : _DNPdfPreviewEvents {
        
        public _DNPdfPreviewEvents_AfterSignPDFEventHandler m_AfterSignPDFDelegate;
        
        public _DNPdfPreviewEvents_AfterDelSignatureEventHandler m_AfterDelSignatureDelegate;
        
        public _DNPdfPreviewEvents_AfterMultiSignEventHandler m_AfterMultiSignDelegate;
        
        public int m_dwCookie;
        
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create a sink. Every
        /// delegate starts null, so each callback is a no-op until its field is set.
        /// </summary>
        internal _DNPdfPreviewEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_AfterSignPDFDelegate = null;
            this.m_AfterDelSignatureDelegate = null;
            this.m_AfterMultiSignDelegate = null;
        }
        
        /// <summary>
        /// Passes the uint argument to the handler unchanged.
        /// </summary>
        public void AfterSignPDF(uint a) {
            if ((this.m_AfterSignPDFDelegate != null)) {
                this.m_AfterSignPDFDelegate(a);
            }
        }
        
        public void AfterDelSignature() {
            if ((this.m_AfterDelSignatureDelegate != null)) {
                this.m_AfterDelSignatureDelegate();
            }
        }
        
        /// <summary>
        /// Forwards the string exactly as received, including null.
        /// </summary>
        public void AfterMultiSign(string a) {
            if ((this.m_AfterMultiSignDelegate != null)) {
                this.m_AfterMultiSignDelegate(a);
            }
        }
    }
}
