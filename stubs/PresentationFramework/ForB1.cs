// Stand-in for WPF's PresentationFramework under Mono (see PresentationFramework.cs): the converter interface that the
// value converters of the region modules 013/014 (GroupItemNumStatistics) and CompanyPkg (G7BoolConverter) implement,
// so that their assemblies' types load when the framework lists them (module loading, HtmlModels, page routing).
using System.Globalization;

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
