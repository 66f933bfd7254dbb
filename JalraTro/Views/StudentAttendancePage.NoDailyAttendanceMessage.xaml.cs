/*
 * Builds a centered, light-font label whose text comes from the toolkit's localization resources
 * under the key NoDailyAttendanceMsgLabel.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentAttendancePage : ContentPage
    {

        private Label CreateNoDailyAttendanceMsg()
        {
            var label = new Label
            {
                Margin = new Thickness(0, 15),
                FontFamily = "Roboto-Light",
                TextColor = (Color)Application.Current.Resources["TextBluePrimary"],
                HorizontalOptions = LayoutOptions.Center
            };
            var translation = new TranslateExtension { Text = "NoDailyAttendanceMsgLabel" };
            // ProvideValue yields a binding, not a fixed string, so the text can follow culture
            // changes; null works because no XAML context is needed.
            label.SetBinding(Label.TextProperty, translation.ProvideValue(null));
            return label;
        }
    }
}
