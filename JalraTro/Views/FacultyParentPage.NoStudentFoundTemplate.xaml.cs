/*
 * Builds the template shown when no student is found: a one-unit separator line above a centered,
 * localized message. Its colors are looked up first in the page's resources and then in the
 * application's resources.
 */
namespace JalraTro.Views {
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    using Xamarin.CommunityToolkit.Extensions;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class FacultyParentPage : Xamarin.Forms.ContentPage {

        private DataTemplate CreateNoStudentFoundTemplate() {
            // The factory runs each time the template is instantiated, so every use gets its own
            // new StackLayout and child views.
            return new DataTemplate(() => {
                var layout = new StackLayout();

                var separator = new BoxView {
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 1,
                    Color = (Color)FindStaticResource("BorderPrimary")
                };
                layout.Children.Add(separator);

                var messageLabel = new Label {
                    Margin = new Thickness(0, 15),
                    FontFamily = "Roboto-Light",
                    TextColor = (Color)FindStaticResource("TextBluePrimary")
                };
                var translate = new TranslateExtension { Text = "NoStudentFoundMsgLabel" };
                // The value from the translate extension is applied as a binding, so the label's
                // text comes from the localization key rather than a literal string.
                messageLabel.SetBinding(Label.TextProperty, translate.ProvideValue(null));
                messageLabel.HorizontalOptions = LayoutOptions.Center;
                layout.Children.Add(messageLabel);

                return layout;
            });
        }

        /// <summary>
        /// Page resources win over application resources for the same key. A key missing from both
        /// throws KeyNotFoundException.
        /// </summary>
        private object FindStaticResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
