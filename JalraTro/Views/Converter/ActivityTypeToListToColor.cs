/*
 * Picks a list colour from an activity type number bound from the view. Types 0 and 1 share
 * orange, and any unmatched value gets a dark slate fallback; converting back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace JalraTro.Views.Converter
{    
    public class ActivityTypeToListToColor : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A boxed int becomes a nullable int, while null or any other type becomes null and
            // falls to the default colour; for example 2 gives MediumSeaGreen and 7 gives
            // DarkSlateGray.
            var dataColor = value as int?;

            switch (dataColor)
            {
                case 0:
                case 1:
                    {
                        return Color.Orange;
                    }

                case 2:
                    {
                        return Color.MediumSeaGreen;
                    }

                case 3:
                    {
                        return Color.DarkGray;
                    }

                default:
                    {
                        return Color.DarkSlateGray;
                    }
            }
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotSupportedException();
        }
    }
}
