/*
 * Page model that shows a compiled chapter's PDF output in a browser that can apply signatures,
 * and logs each signing session. OpenDocument subscribes this instance to the SignatureChanged
 * event of the shared static browser, loads the node's output file, and resets the session start
 * time and counter. CloseDocument closes the browser, unsubscribes the handler, and logs the
 * counter and the elapsed time. Each OpenDocument call should be paired with a CloseDocument call,
 * because the browser and its event outlive any single instance.
 */
using System;
using System.Collections.Generic;
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
	public class PM_文件签章_PDF : G7_章节文件
	{
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _Title;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private G7Document _Node;

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private ProcessDocumentBrowser _Document;
		public string Title
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._Title;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (string.Equals(this._Title, value, global::System.StringComparison.Ordinal))
				{
					return;
				}
				this._Title = value;
				base.RaisePropertyChanged("Title");
			}
		}

		public G7Document Node
		{
			[global::System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return this._Node;
			}
			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (global::System.Object.Equals(this._Node, value))
				{
					return;
				}
				this._Node = value;
				base.RaisePropertyChanged("Node");
			}
		}

		public ProcessDocumentBrowser Document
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
		/// <summary>
		/// One browser is shared by every instance, so its events reach every instance that is
		/// currently subscribed.
		/// </summary>
		private static ProcessDocumentBrowser Browser = new ProcessDocumentBrowser();
		/// <summary>
		/// 开始签章时间
		/// </summary>
		private DateTime startWriteTime = DateTime.Now;
		/// <summary>
		/// 操作次数
		/// </summary>
		private int signatureCount = 0;

		/// <summary>
		/// PDF类构造方法
		/// </summary>
		/// <param name="title">标题</param>
		/// <param name="node">自定义章节</param>
		public PM_文件签章_PDF(string title, G7Document node)
		{
			try
			{
				Title = title;
				Node = node;
			}
			catch (Exception ex)
			{
				ServiceManager.LogAndShow(ex, "");
			}
		}
		private void Browser_SignatureChanged(string sender, int count)
		{
			try
			{
				// Because the browser is shared, the event is ignored unless it concerns this
				// node's output file.
				if (Node.OutFilePath() == sender)
				{
					// Worked case: a report of 2 marks the node as signed and adds 2 to the
					// running total; a report of 0 clears the flag and leaves the total unchanged.
					Node.IsSignature = count > 0;
					signatureCount += count;
					var dt = new Dictionary<string, string>();
					dt.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
					dt.Add("节点名称", Title);
					dt.Add("signatureCount",signatureCount.ToString());
					ServiceManager.DaldarenLogFrameworkAction(FnSort.PDF签章_成功,dt );
				}
			}
			catch (Exception ex)
			{
				ServiceManager.LogError(ex);
			}
		}
		/// <summary>
		/// 显示内容
		/// </summary>
		public void OpenDocument()
		{
			// A node that is not compiled or has no output file shows nothing and never
			// subscribes, so a later CloseDocument's unsubscribe removes nothing.
			if (!Node.IsCompiled || !Node.HasOutFile)
			{
				Document = null;
				return;
			}
			Browser.SignatureChanged += Browser_SignatureChanged;
			Browser.OpenDocument(Node.OutFilePath(), !Node.IsUnableSignature);
			Document = Browser;
			// The timer and counter restart on every open, so CloseDocument reports figures for
			// this session only.
			startWriteTime = DateTime.Now;
			signatureCount = 0;
			var dt = new Dictionary<string, string>();
			dt.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
			dt.Add("节点名称", Title);
			ServiceManager.DaldarenLogFrameworkAction(FnSort.操作PDF签章标书,dt);
		}
		/// <summary>
		/// 关闭文档
		/// </summary>
		public void CloseDocument()
		{
			Browser.CloseDocument();
			Browser.SignatureChanged -= Browser_SignatureChanged;
			var dt = new Dictionary<string, string>();
			dt.Add("N0001", ServiceManager.SlnService.CurrentSln.Project.GUID);
			dt.Add("节点名称", Title);
			dt.Add("signatureCount", signatureCount.ToString());
			// Elapsed time is measured from the last successful open, or from construction if
			// there was none; for example, a 12.5-second session is logged as "12.5 秒".
			dt.Add("操作用时", string.Format("{0} 秒", (DateTime.Now - startWriteTime).TotalSeconds));
			ServiceManager.DaldarenLogFrameworkAction(FnSort.PDF签章_退出, dt);
		}
		public override int SumErrorCount()
		{
			return 0;
		}
	}
}
