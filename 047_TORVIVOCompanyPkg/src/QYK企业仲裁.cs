/*
 * Holds two text values as a QYK附件 subtype. Each setter stores its value and calls
 * RaisePropertyChanged with the property's own name, but only when the new value really differs.
 */
using System;

namespace TORVIVO.CompanyPkg
{
    public class QYK企业仲裁 : QYK附件
    {
		public string 发生日期
		{
			get { return _发生日期; }
			set 
			{
				// The comparison is ordinal: "a" to "A" counts as a change and raises, while null
				// to null does not.
				if (string.Equals(_发生日期, value, StringComparison.Ordinal))
					return;

				_发生日期 = value; 
				RaisePropertyChanged("发生日期");
			}
		}

		public string 仲裁内容
		{
			get { return _仲裁内容; }
			set 
			{
				if (string.Equals(_仲裁内容, value, StringComparison.Ordinal))
					return;

				_仲裁内容 = value; 
				RaisePropertyChanged("仲裁内容");
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _发生日期;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _仲裁内容;
    }
}
