/*
 * A one-way value converter giving true when the bound string has at least one character.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JalraTro.Views.Converter
{
    /// <summary>
    /// True when the string has text.
    /// </summary>
    public class StringNullOrEmptyBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-string values give false, since as turns them into null; a lone space gives
            // true.
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back throws.
            throw new NotImplementedException();
        }
    }
}
