/*
 * Builds the data template for the no-cycle-day case: a thin separator line above a centered,
 * localized message. Its colors come from FindStaticResource, which checks the page's resources,
 * then the application's, and throws if neither has the key.
 */
using JalraTro.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class SearchPage : ContentPage
    {

        private DataTemplate CreateNoCycleDayDataTemplate()
        {
            // The factory runs each time the template is instantiated, so every use gets its own
            // separator and label.
            return new DataTemplate(() =>
            {
                var separator = new BoxView
                {
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 1,
                    Color = (Color)FindStaticResource("BorderPrimary")
                };

                var messageLabel = new Label
                {
                    Margin = new Thickness(0, 15),
                    FontFamily = "Roboto-Light",
                    TextColor = (Color)FindStaticResource("TextBluePrimary"),
                    HorizontalOptions = LayoutOptions.Center
                };
                // The key is used exactly as spelled here and must match the localization entry.
                var translation = new TranslateExtension { Text = "NoCycleDayDataAvaialbleMsgLabel" };
                messageLabel.SetBinding(Label.TextProperty, translation.ProvideValue(null));

                // Children are stacked in the order they are added, so the separator sits above
                // the message.
                var layout = new StackLayout();
                layout.Children.Add(separator);
                layout.Children.Add(messageLabel);
                return layout;
            });
        }

        private object FindStaticResource(string key)
        {
            // Page resources are checked first, so a page-level key overrides an application-level
            // key with the same name.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
