/*
 * A one-way value converter giving true when the bound string is null or empty, the reverse of
 * StringNullOrEmptyBoolConverter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JalraTro.Views.Converter
{
    /// <summary>
    /// True when the string is null or empty.
    /// </summary>
    public class StringNotNullOrEmptyBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value becomes null through as, so it also gives true; a lone space
            // counts as text and gives false.
            return string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back throws.
            throw new NotImplementedException();
        }
    }
}
