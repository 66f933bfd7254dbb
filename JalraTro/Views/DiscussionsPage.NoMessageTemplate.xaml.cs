/*
 * Builds a list-cell template showing a centred, translated "no message found" label whose colour
 * comes from a resource looked up on the page first, then on the application.
 */
using JalraTro.Services;
using JalraTro.Models;
using JalraTro.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace JalraTro.Views
{
    public partial class DiscussionsPage : ContentPage
    {
        private DataTemplate CreateNoMessageFoundTemplate()
        {
            // The factory runs once per created cell, so each cell gets its own label instance.
            return new DataTemplate(() =>
            {
                var noMessageLabel = new Label
                {
                    Margin = new Thickness(0, 15),
                    FontFamily = "Roboto-Light",
                    TextColor = GetResourceColor("TextBluePrimary"),
                    HorizontalOptions = LayoutOptions.Center
                };
                noMessageLabel.SetBinding(Label.TextProperty,
                    new TranslateExtension { Text = "NoMessageFoundMsgLabel" }.ProvideValue(null));
                return new ViewCell { View = noMessageLabel };
            });
        }

        private Color GetResourceColor(string key)
        {
            // Page-level resources override application-wide ones; the cast throws if the stored
            // value is not a Color.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Color)value;
            return (Color)Application.Current.Resources[key];
        }
    }
}
