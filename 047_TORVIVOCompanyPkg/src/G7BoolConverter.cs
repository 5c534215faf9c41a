/*
 * Two-way converter between a g7bool value and the bool that a check box binds to.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TORVIVO.Framework;

namespace TORVIVO.CompanyPkg
{
    /// <summary>
    /// 勾选列的绑定：g7bool 显示为 bool；勾选时写回一个新的 g7bool（勾选框只在条目可编辑时可用）。
    /// </summary>
    public class G7BoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)(value as g7bool);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a bool, null included, is written back as new g7bool(false).
            return new g7bool(value is bool && (bool)value);
        }
    }
}
