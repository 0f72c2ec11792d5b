/*
 * Two small binding converters. The outer one passes values through on Convert and, on
 * ConvertBack, yields the value only when it is an ApplicationViewModel. The nested LabelConverter
 * reads a TextBlock's text, and on the way back it blanks a value that equals the parameter.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using Launcher.Core.ViewModels;

namespace Launcher.Core.Helpers
{
    public class NullReplaceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The "as" cast turns any value that is not an ApplicationViewModel into null instead
            // of throwing.
            return value as ApplicationViewModel;
        }


        public class LabelConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // A non-TextBlock value throws here; a null value reaches the empty-string return.
                var tb = (TextBlock)value;
                if (tb != null)
                    return tb.Text.ToString();
                return "";
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // A null value throws on Equals; a value equal to the parameter becomes "".
                return value.Equals(parameter) ? "" : value;
            }
        }
    }
}
