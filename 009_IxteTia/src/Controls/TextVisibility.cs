/*
 * Converts a bound string into a Visibility so that empty text hides its target element and any
 * other text shows it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace IxteTia.Controls
{
    [ValueConversion(typeof(string), typeof(Visibility))]
    public class TextVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string strValue = (string)value;
            // Null and "" give Collapsed, while whitespace such as " " has one character and gives
            // Visible.
            if (strValue == null || strValue.Count() == 0)
                return Visibility.Collapsed;
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null for every input, so no Visibility is turned back into a string.
            return null;
        }
    }
}
