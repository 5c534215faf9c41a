/*
 * Forwards each _DNPdfPreviewEvents callback to the parent control's matching Raise method,
 * wrapping its argument in an event-args object and naming the parent as sender.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AxNPdfPreviewLib {
	/// <summary>
	/// None means COM sees this object only through the events interface it implements.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AxNPdfPreviewEventMulticaster : NPdfPreviewLib._DNPdfPreviewEvents {
		private AxNPdfPreview parent;
		
		public AxNPdfPreviewEventMulticaster(AxNPdfPreview parent) {
			this.parent = parent;
		}
		
		public virtual void AfterSignPDF(System.UInt32 ulRet) {
			_DNPdfPreviewEvents_AfterSignPDFEvent e = new _DNPdfPreviewEvents_AfterSignPDFEvent(ulRet);
			parent.RaiseOnAfterSignPDF(parent, e);
		}
		
		public virtual void AfterDelSignature() {
			// The callback carries no data, so plain EventArgs suffices.
			EventArgs e = new EventArgs();
			parent.RaiseOnAfterDelSignature(parent, e);
		}
		
		public virtual void AfterMultiSign(System.String increaseDataJson) {
			_DNPdfPreviewEvents_AfterMultiSignEvent e = new _DNPdfPreviewEvents_AfterMultiSignEvent(increaseDataJson);
			parent.RaiseOnAfterMultiSign(parent, e);
		}
	}
}
