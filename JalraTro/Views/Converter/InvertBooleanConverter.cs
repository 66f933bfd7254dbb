/*
 * A value converter for one-way bindings that negates a bool.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JalraTro.Views.Converter
{
    /// <summary>
    /// True for false and false for true.
    /// </summary>
    public class InvertBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a bool, null included, counts as false and so gives true.
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back through a two-way binding throws.
            throw new NotImplementedException();
        }
    }
}
