/*
 * Describes one piece of supporting bid material as a BRIRALINLinkModel, with five text properties
 * and a child collection of QYK附件 attachments. Every setter skips unchanged values and otherwise
 * calls RaisePropertyChanged with its own name. When the inherited 是否选中 changes, the
 * OnPropertyChanged override copies that state to all attachments, keeping their selection in step
 * with this record.
 */
using System;
using TORVIVO.Framework;

namespace TORVIVO.CompanyPkg
{
    public class QYK其他投标用证明材料 : BRIRALINLinkModel
    {
		public string 序号
		{
			get { return _序号; }
			set 
			{
				// 序号 is kept as text, so "1" and "01" compare as different and setting one after
				// the other raises a change.
				if (string.Equals(_序号, value, StringComparison.Ordinal))
					return;

				_序号 = value; 
				RaisePropertyChanged("序号");
			}
		}

		public string 材料名称
		{
			get { return _材料名称; }
			set 
			{
				if (string.Equals(_材料名称, value, StringComparison.Ordinal))
					return;

				_材料名称 = value; 
				RaisePropertyChanged("材料名称");
			}
		}

		public string 所在单位
		{
			get { return _所在单位; }
			set 
			{
				if (string.Equals(_所在单位, value, StringComparison.Ordinal))
					return;

				_所在单位 = value; 
				RaisePropertyChanged("所在单位");
			}
		}

		public string 备注
		{
			get { return _备注; }
			set 
			{
				if (string.Equals(_备注, value, StringComparison.Ordinal))
					return;

				_备注 = value; 
				RaisePropertyChanged("备注");
			}
		}

		public string 文件类型
		{
			get { return _文件类型; }
			set 
			{
				if (string.Equals(_文件类型, value, StringComparison.Ordinal))
					return;

				_文件类型 = value; 
				RaisePropertyChanged("文件类型");
			}
		}

		public G7BRIRALINCollection<QYK附件> 附件
		{
			get { return _附件; }
			set 
			{
				if (object.Equals(_附件, value))
					return;

				_附件 = value; 
				RaisePropertyChanged("附件");
			}
		}

		/// <summary>
		/// Starts as an empty collection, so adding attachments needs no setup until someone
		/// replaces or nulls it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _序号;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _材料名称;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _所在单位;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _备注;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _文件类型;

		protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) 
		{
			try
			{
				// This is a plain string ==, so the match is exact and case-sensitive. Other
				// property names fall through untouched.
				if (e.PropertyName == "是否选中")
				{
					附件.SetIsCheckedTo((Boolean)是否选中);
				}
			}
			catch (Exception ex)
			{
				// Failures are only logged, so the record keeps its new 是否选中 even if the
				// attachments could not follow it.
				ServiceManager.LogError(ex);
			}
		}
    }
}
