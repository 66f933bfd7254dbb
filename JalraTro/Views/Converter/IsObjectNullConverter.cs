/*
 * A one-way value converter giving whether the bound value is null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JalraTro.Views.Converter
{
    /// <summary>
    /// True when there is no value.
    /// </summary>
    public class IsObjectNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty string or a zero counts as a value and gives false.
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back through a two-way binding throws.
            throw new NotImplementedException();
        }
    }
}
