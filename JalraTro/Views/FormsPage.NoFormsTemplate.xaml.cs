/*
 * Builds the placeholder template shown when no forms exist: a centred label coloured from
 * resources, with text bound to a translated message.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class FormsPage : ContentPage
    {
        private DataTemplate CreateNoFormsTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Margin = new Thickness(0d, 30d),
                    FontFamily = "Roboto-Light",
                    TextColor = (Color)FindResource("TextBluePrimary"),
                    HorizontalOptions = LayoutOptions.Center
                };
                label.SetBinding(Label.TextProperty, new TranslateExtension { Text = "NoFormsAvailableMsgLabel" }.ProvideValue(null));
                return label;
            });
        }

        /// <summary>
        /// Checks the page's resources before the application's, so a page entry overrides an
        /// application entry with the same key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // A missing key yields Color.Default instead of null, so the (Color) cast in the
            // template still succeeds.
            return Color.Default;
        }
    }
}
