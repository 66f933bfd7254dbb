/*
 * Builds a data template that shows a one-unit divider line above a centered, translated message
 * for when no student is found. Its colors are read from the application resources by key when
 * each instance is built.
 */
using JalraTro.Models;

using JalraTro.Services;

using Xamarin.Forms;
using Xamarin.CustomControls;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;

using JalraTro.Views.Converter;

namespace JalraTro.Views
{
    public partial class ParentPage : ContentPage
    {
        private DataTemplate CreateNoStudentTemplate()
        {
            // The factory runs on every instantiation, so each use gets its own views.
            return new DataTemplate(() =>
            {
                StackLayout stackLayout = new StackLayout();
                // A BoxView with a height of 1 that fills the width acts as a divider.
                BoxView boxView = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    Color = (Color)Application.Current.Resources["BorderPrimary"],
                    Margin = new Thickness(0),
                    HeightRequest = 1
                };

                stackLayout.Children.Add(boxView);

                Label label = new Label
                {
                    FontFamily = "Roboto-Light",
                    TextColor = (Color)Application.Current.Resources["TextBluePrimary"],
                    Margin = new Thickness(0, 15)
                };
                // The text is bound through the translation extension using the message key rather
                // than set as a fixed string.
                label.SetBinding(Label.TextProperty, new TranslateExtension { Text = "NoStudentFoundMsgLabel" }.ProvideValue(null));
                label.HorizontalOptions = LayoutOptions.Center;

                stackLayout.Children.Add(label);
                return stackLayout;
            });
        }
    }
}
