/*
 * Models a certificate or licence record as a BRIRALINLinkModel. It carries sixteen text
 * properties, covering identity, issue and validity dates, issuing body, scope, type, data status,
 * upload timestamp, unit, approval time, remarks, file type and server file name, plus a child
 * collection of QYK附件 attachments. Dates and timestamps are stored as plain strings, not parsed.
 * Each setter drops ordinally equal values and otherwise stores the value and calls
 * RaisePropertyChanged with its own name. The OnPropertyChanged override reacts to the inherited
 * 是否选中 flag by setting the same checked state on every attachment, and it logs any failure instead
 * of throwing.
 */
using System;
using TORVIVO.Framework;

namespace TORVIVO.CompanyPkg
{
    public class QYK各类证书 : BRIRALINLinkModel
    {
		public string 序号
		{
			get { return _序号; }
			set 
			{
				// Ordinal compare on text: "1" then "01" raises twice, while "1" then "1" raises
				// once.
				if (string.Equals(_序号, value, StringComparison.Ordinal))
					return;

				_序号 = value; 
				RaisePropertyChanged("序号");
			}
		}

		public string 证书名称
		{
			get { return _证书名称; }
			set 
			{
				if (string.Equals(_证书名称, value, StringComparison.Ordinal))
					return;

				_证书名称 = value; 
				RaisePropertyChanged("证书名称");
			}
		}

		public string 证书编号
		{
			get { return _证书编号; }
			set 
			{
				if (string.Equals(_证书编号, value, StringComparison.Ordinal))
					return;

				_证书编号 = value; 
				RaisePropertyChanged("证书编号");
			}
		}

		public string 证书颁发日期
		{
			get { return _证书颁发日期; }
			set 
			{
				// Dates are compared as raw text, so two spellings of the same day count as
				// different values and both raise a change.
				if (string.Equals(_证书颁发日期, value, StringComparison.Ordinal))
					return;

				_证书颁发日期 = value; 
				RaisePropertyChanged("证书颁发日期");
			}
		}

		public string 证书生效日期
		{
			get { return _证书生效日期; }
			set 
			{
				if (string.Equals(_证书生效日期, value, StringComparison.Ordinal))
					return;

				_证书生效日期 = value; 
				RaisePropertyChanged("证书生效日期");
			}
		}

		public string 证书失效日期
		{
			get { return _证书失效日期; }
			set 
			{
				if (string.Equals(_证书失效日期, value, StringComparison.Ordinal))
					return;

				_证书失效日期 = value; 
				RaisePropertyChanged("证书失效日期");
			}
		}

		public string 发证机关
		{
			get { return _发证机关; }
			set 
			{
				if (string.Equals(_发证机关, value, StringComparison.Ordinal))
					return;

				_发证机关 = value; 
				RaisePropertyChanged("发证机关");
			}
		}

		public string 许可范围认证体系覆盖范围
		{
			get { return _许可范围认证体系覆盖范围; }
			set 
			{
				if (string.Equals(_许可范围认证体系覆盖范围, value, StringComparison.Ordinal))
					return;

				_许可范围认证体系覆盖范围 = value; 
				RaisePropertyChanged("许可范围认证体系覆盖范围");
			}
		}

		public string 许可认证类型
		{
			get { return _许可认证类型; }
			set 
			{
				if (string.Equals(_许可认证类型, value, StringComparison.Ordinal))
					return;

				_许可认证类型 = value; 
				RaisePropertyChanged("许可认证类型");
			}
		}

		public string 认证项
		{
			get { return _认证项; }
			set 
			{
				if (string.Equals(_认证项, value, StringComparison.Ordinal))
					return;

				_认证项 = value; 
				RaisePropertyChanged("认证项");
			}
		}

		public string 数据状态
		{
			get { return _数据状态; }
			set 
			{
				// 数据状态 is free text with no checking here. Any string, including null, is accepted
				// and stored.
				if (string.Equals(_数据状态, value, StringComparison.Ordinal))
					return;

				_数据状态 = value; 
				RaisePropertyChanged("数据状态");
			}
		}

		public string 数据上传时间戳
		{
			get { return _数据上传时间戳; }
			set 
			{
				// The timestamp stays a string, so its format is whatever the caller supplies.
				// Equality is character-for-character.
				if (string.Equals(_数据上传时间戳, value, StringComparison.Ordinal))
					return;

				_数据上传时间戳 = value; 
				RaisePropertyChanged("数据上传时间戳");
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

		public string 审核通过时间
		{
			get { return _审核通过时间; }
			set 
			{
				if (string.Equals(_审核通过时间, value, StringComparison.Ordinal))
					return;

				_审核通过时间 = value; 
				RaisePropertyChanged("审核通过时间");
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

		public string 服务器文件名
		{
			get { return _服务器文件名; }
			set 
			{
				// 服务器文件名 is stored as given. No trimming or case folding happens before the
				// ordinal equality check.
				if (string.Equals(_服务器文件名, value, StringComparison.Ordinal))
					return;

				_服务器文件名 = value; 
				RaisePropertyChanged("服务器文件名");
			}
		}

		public G7BRIRALINCollection<QYK附件> 附件
		{
			get { return _附件; }
			set 
			{
				// Replacing the collection with a new instance raises 附件 even if its items match.
				// Re-assigning the same instance does not.
				if (object.Equals(_附件, value))
					return;

				_附件 = value; 
				RaisePropertyChanged("附件");
			}
		}

		/// <summary>
		/// Starts empty rather than null, so callers can add attachments right after construction.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _序号;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _证书名称;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _证书编号;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _证书颁发日期;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _证书生效日期;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _证书失效日期;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _发证机关;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _许可范围认证体系覆盖范围;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _许可认证类型;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _认证项;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _数据状态;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _数据上传时间戳;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _所在单位;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _审核通过时间;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _备注;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _文件类型;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _服务器文件名;

		/// <summary>
		/// This override sees the PropertyChangedEventArgs for changes and filters them by name,
		/// doing work only for 是否选中.
		/// </summary>
		protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) 
		{
			try
			{
				if (e.PropertyName == "是否选中")
				{
					// One call moves the whole selection state down the tree. With 是否选中 true,
					// every item in 附件 gets set checked too.
					附件.SetIsCheckedTo((Boolean)是否选中);
				}
			}
			catch (Exception ex)
			{
				// The catch takes every exception type: cast failures and errors from
				// SetIsCheckedTo are both logged and swallowed.
				ServiceManager.LogError(ex);
			}
		}
    }
}
