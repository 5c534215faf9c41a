/*
 * A one-way value converter that shows a count label for a grid group's item list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORVIVO.Bidder.VeltaBex
{
    public class GroupItemNumStatistics : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = "";
            var list = value as IEnumerable<object>;
            // A group of 4 items gives "[ 4 ]"; a value that is null, not an IEnumerable<object>,
            // or empty gives an empty string.
            if (list != null && list.Count() > 0)
            {
                result = string.Format("[ {0} ]", list.Count());
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
