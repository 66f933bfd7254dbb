/*
 * Builds the centered, light-font label shown when the page has no discussions; its color comes
 * from page or application resources and its text is bound through a translation lookup.
 */
using JalraTro.ViewModels;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class DiscussionsPage : ContentPage
    {

        /// <summary>
        /// Expression-bodied, so every read creates a fresh template, and each instantiation builds
        /// a new label.
        /// </summary>
        private DataTemplate NoDiscussionsTemplate => new DataTemplate(() =>
        {
            var label = new Label
            {
                Margin = new Thickness(0, 30),
                FontFamily = "Roboto-Light",
                TextColor = (Color)FindResource("TextBluePrimary")
            };
            label.SetBinding(Label.TextProperty, new TranslateExtension { Text = "YouNotHaveAnyDiscussionsMsgLabel" }.ProvideValue(null));
            label.HorizontalOptions = LayoutOptions.Center;
            return label;
        });

        private object FindResource(string key)
        {
            // Page resources take precedence over application resources with the same key; null
            // comes back only when neither defines it.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
