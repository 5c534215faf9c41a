/*
 * Holds a management-system certificate as a QYK附件 subtype: seven text properties plus a nested 附件
 * collection of further QYK附件 items. Each setter guards with an equality check so
 * RaisePropertyChanged fires only on real changes. The OnPropertyChanged override pushes the
 * inherited 是否选中 state down into every item of 附件, so checking this certificate checks its
 * attachments as well.
 */
using System;
using TORVIVO.Framework;

namespace TORVIVO.CompanyPkg
{
    public class QYK企业管理体系认证 : QYK附件
    {
		public string 证书名称
		{
			get { return _证书名称; }
			set 
			{
				// Ordinal equality means null to "" counts as a change, but re-assigning an
				// identical string raises nothing.
				if (string.Equals(_证书名称, value, StringComparison.Ordinal))
					return;

				_证书名称 = value; 
				RaisePropertyChanged("证书名称");
			}
		}

		public string 证书单位
		{
			get { return _证书单位; }
			set 
			{
				if (string.Equals(_证书单位, value, StringComparison.Ordinal))
					return;

				_证书单位 = value; 
				RaisePropertyChanged("证书单位");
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

		public string 有效期起至
		{
			get { return _有效期起至; }
			set 
			{
				if (string.Equals(_有效期起至, value, StringComparison.Ordinal))
					return;

				_有效期起至 = value; 
				RaisePropertyChanged("有效期起至");
			}
		}

		public string 范围
		{
			get { return _范围; }
			set 
			{
				if (string.Equals(_范围, value, StringComparison.Ordinal))
					return;

				_范围 = value; 
				RaisePropertyChanged("范围");
			}
		}

		public string 类别
		{
			get { return _类别; }
			set 
			{
				if (string.Equals(_类别, value, StringComparison.Ordinal))
					return;

				_类别 = value; 
				RaisePropertyChanged("类别");
			}
		}

		public G7BRIRALINCollection<QYK附件> 附件
		{
			get { return _附件; }
			set 
			{
				// object.Equals compares references here unless G7BRIRALINCollection overrides Equals,
				// so only assigning the same instance is skipped.
				if (object.Equals(_附件, value))
					return;

				_附件 = value; 
				RaisePropertyChanged("附件");
			}
		}

		/// <summary>
		/// This field starts as an empty collection, so 附件 reads as non-null until a caller assigns
		/// null through the setter.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private G7BRIRALINCollection<QYK附件> _附件 = new G7BRIRALINCollection<QYK附件>();

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _证书名称;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _证书单位;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _证书编号;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _发证机关;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _有效期起至;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _范围;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _类别;

		/// <summary>
		/// The handler receives every PropertyChangedEventArgs sent to this override and ignores
		/// all names except 是否选中.
		/// </summary>
		protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) 
		{
			try
			{
				if (e.PropertyName == "是否选中")
				{
					// The cast of 是否选中 to Boolean happens here. If it fails, control goes straight
					// to the catch and no attachment is updated.
					附件.SetIsCheckedTo((Boolean)是否选中);
				}
			}
			catch (Exception ex)
			{
				// Any exception, from the cast or from SetIsCheckedTo, is logged and swallowed, so
				// a property change never throws out of this handler.
				ServiceManager.LogError(ex);
			}
		}
    }
}
