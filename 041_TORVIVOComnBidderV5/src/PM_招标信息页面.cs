/*
 * Page model whose OpenDocument builds a web-browser page for the local resource bidInfo.html and
 * puts it in Document. The Document setter raises a change notification only when a different
 * control is assigned. If creating the page fails, the error is logged and shown rather than
 * thrown, and Document keeps its previous value.
 */
using System;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
	public class PM_招标信息页面 : WorkBenchBaseModel
	{
		public override int SumErrorCount()
		{
			return 0;
		}

		public override void UpdateExpr()
		{
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Windows.Controls.UserControl _Document;

		public global::System.Windows.Controls.UserControl Document
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._Document;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (global::System.Object.Equals(this._Document, value))
				{
					return;
				}
				this._Document = value;
				base.RaisePropertyChanged("Document");
			}
		}

		public void OpenDocument()
		{
			try
			{
				this.Document = ServiceManager.CreatePage(new WebBrowserPageModel("business", LocalWeb.ResourcePath("Resource/bidInfo.html")));
			}
			catch (Exception ex)
			{
				ServiceManager.LogAndShow("打开失败", ex);
			}
		}
	}
}
