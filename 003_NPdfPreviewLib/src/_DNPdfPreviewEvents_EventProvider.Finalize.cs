namespace NPdfPreviewLib
{
    using System.Runtime.InteropServices;

    internal sealed partial class _DNPdfPreviewEvents_EventProvider
    {
        // The interface's events, on the add_/remove_ methods (tlbimp writes them as accessors; C# needs the events).
        event _DNPdfPreviewEvents_AfterSignPDFEventHandler _DNPdfPreviewEvents_Event.AfterSignPDF
        {
            add { add_AfterSignPDF(value); }
            remove { remove_AfterSignPDF(value); }
        }

        event _DNPdfPreviewEvents_AfterDelSignatureEventHandler _DNPdfPreviewEvents_Event.AfterDelSignature
        {
            add { add_AfterDelSignature(value); }
            remove { remove_AfterDelSignature(value); }
        }

        event _DNPdfPreviewEvents_AfterMultiSignEventHandler _DNPdfPreviewEvents_Event.AfterMultiSign
        {
            add { add_AfterMultiSign(value); }
            remove { remove_AfterMultiSign(value); }
        }

        /// <summary>Unadvises every sink still connected and releases the connection point (Dispose runs it too).</summary>
        ~_DNPdfPreviewEvents_EventProvider()
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null) return;
                foreach (_DNPdfPreviewEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                    this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
            }
        }
    }
}
