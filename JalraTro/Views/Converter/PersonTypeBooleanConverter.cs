/*
 * Yields true only when the bound value, parsed by its string form, is the Faculty person type;
 * converting back is not supported.
 */
using System;
using System.Globalization;
using JalraTro.Models;
using Xamarin.Forms;

namespace JalraTro.Views.Converter
{
    public class PersonTypeBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Enum.Parse accepts a member name or numeric string; an unrecognised name throws.
            return (PersonType)Enum.Parse(typeof(PersonType), value.ToString()) == PersonType.Faculty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
