/*
 * Bindable description of one template extension button: target page, caption, width, sort tag,
 * action mark, and enabled/visible flags. Each setter ignores an equal value, comparing strings
 * ordinally, and raises PropertyChanged with the property name only on a real change, so bound UI
 * updates once per change.
 */
namespace TORVIVO.ComnBidderV5
{
	public class TemplateExpButton : TORVIVO.Framework.NotifyModel
	{
		string source;
		/// <summary>
		/// 目标配置页面
		/// </summary>
		public string Source
		{
			get { return source; }
			set
			{
				if (string.Equals(source, value, System.StringComparison.Ordinal))
					return;
				source = value;
				RaisePropertyChanged("Source");
			}
		}
	
		string text;
		/// <summary>
		/// 按钮显示文字
		/// </summary>
		public string Text
		{
			get { return text; }
			set
			{
				if (string.Equals(text, value, System.StringComparison.Ordinal))
					return;
				text = value;
				RaisePropertyChanged("Text");
			}
		}
		/// <summary>
		/// Defaults to 110, matching the width HtmlExpButtonHelper uses when the XML omits one.
		/// </summary>
		double width = 110;
		/// <summary>
		/// 按钮宽度
		/// </summary>
		public double Width
		{
			get { return width; }
			set
			{
				if (width == value)
					return;
				width = value;
				RaisePropertyChanged("Width");
			}
		}
		/// <summary>
		/// Holds the lower-cased BtnSort attribute read from the XML.
		/// </summary>
		string btnSort;
		public string BtnSort
		{
			get { return btnSort; }
			set
			{
				if (string.Equals(btnSort, value, System.StringComparison.Ordinal))
					return;
				btnSort = value;
				RaisePropertyChanged("BtnSort");
			}
		}
		/// <summary>
		/// Both flags start false and are set by HtmlExpButtonHelper from the registered checks.
		/// </summary>
		bool isenabled;
		/// <summary>
		/// 是否按钮可用
		/// </summary>
		public bool IsEnabled
		{
			get { return isenabled; }
			set
			{
				if (isenabled == value)
					return;
				isenabled = value;
				RaisePropertyChanged("IsEnabled");
			}
		}
		bool isvisibled;
		public bool IsVisibled
		{
			get { return isvisibled; }
			set
			{
				if (isvisibled == value)
					return;
				isvisibled = value;
				RaisePropertyChanged("IsVisibled");
			}
		}
		string funcmark;
		/// <summary>
		/// 触发事件对应的key
		/// </summary>
		public string FuncMark
		{
			get { return funcmark; }
			set
			{
				if (string.Equals(funcmark, value, System.StringComparison.Ordinal))
					return;
				funcmark = value;
				RaisePropertyChanged("FuncMark");
			}
		}
		
	}
}
