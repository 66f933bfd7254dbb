/*
 * Turns a bound item into its one-based position within the ItemsSource of the RepeaterView passed
 * as the converter parameter.
 */
using System;
using System.Linq;
using Xamarin.CustomControls;
using Xamarin.Forms;

namespace JalraTro.Views.Converter
{
    public class IndexConverter : IValueConverter
    {
        public object Convert(object value, Type TargetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // IndexOf matches by Equals, so an item not in the list shows 0, and duplicates all
            // show the first match's number.
            return ((RepeaterView)parameter).ItemsSource.Cast<object>().ToList().IndexOf(value) + 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
