/*
 * Decides whether a separator follows a bound item, returning true for every item except the last
 * one in its parent list. The parameter is where the list comes from: a RepeaterView's
 * ItemsSource, or the bindable-layout items of a StackLayout, or otherwise a FlexLayout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.CustomControls;
using Xamarin.Forms;

namespace JalraTro.Views.Converter
{
    public class SeparatorVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter is RepeaterView)
            {
                List<object> Items = ((RepeaterView)parameter).ItemsSource.Cast<object>().ToList();
                int Count = Items.Count;
                // IndexOf finds the first equal item, so with items A, B, A the final A matches
                // index 0 and still gets true; an empty list gives -1 == -1, false.
                return Items.IndexOf(value) != Count - 1;
            }
            else if(parameter is StackLayout)
            {
                List<object> Items = BindableLayout.GetItemsSource((StackLayout)parameter).Cast<object>().ToList();
                int Count = Items.Count;
                return Items.IndexOf(value) != Count - 1;
            }
            else
            {
                // A parameter of any other non-null type fails this cast and throws.
                List<object> Items = BindableLayout.GetItemsSource((FlexLayout)parameter).Cast<object>().ToList();
                int Count = Items.Count;
                return Items.IndexOf(value) != Count - 1;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
