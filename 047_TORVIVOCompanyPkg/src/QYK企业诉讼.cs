/*
 * Holds two text values for a lawsuit record as a QYK附件 subtype. Each setter stores its value and
 * raises a change under the property's own name only when the value changes.
 */
using System;

namespace TORVIVO.CompanyPkg
{
    public class QYK企业诉讼 : QYK附件
    {
		public string 发生日期
		{
			get { return _发生日期; }
			set 
			{
				// Ordinal compare: null to null returns early, but null to "" stores and raises.
				if (string.Equals(_发生日期, value, StringComparison.Ordinal))
					return;

				_发生日期 = value; 
				RaisePropertyChanged("发生日期");
			}
		}

		public string 诉讼内容
		{
			get { return _诉讼内容; }
			set 
			{
				if (string.Equals(_诉讼内容, value, StringComparison.Ordinal))
					return;

				_诉讼内容 = value; 
				RaisePropertyChanged("诉讼内容");
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _发生日期;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String _诉讼内容;
    }
}
