/*
 * Builds two list-row templates for this page, each producing one label styled with the app
 * resource "TextBluePrimary". One shows an item's Name in uppercase and sends taps to a command on
 * the page's binding context. The other only displays PersonName.
 */
using Newtonsoft.Json;
using JalraTro.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class FormsPage : ContentPage
    {
        #region Data Template
        DataTemplate FormDropDownItemTemplate()
        {
            // The factory runs once per rendered row, so each row gets its own label and tap
            // recognizer.
            return new DataTemplate(() =>
            {
                Label MoreInformationLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Padding = new Thickness(10, 10),
                    TextColor = (Color)Application.Current.Resources["TextBluePrimary"],
                    FontFamily = "Roboto-Light"
                };
                MoreInformationLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                // This changes only the displayed text; the bound Name value stays as is.
                MoreInformationLabel.TextTransform = TextTransform.Uppercase;
                TapGestureRecognizer MoreInformationLabelTapRecognnizer = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // Setting source to the page makes the binding resolve against the page's
                // BindingContext. A row's own context is its item, which doesn't carry the
                // selection command.
                MoreInformationLabelTapRecognnizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.FormDropDownSelectionCommand", source: this));
                // The "." path passes the whole row item to the command, not just its Name.
                MoreInformationLabelTapRecognnizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                MoreInformationLabel.GestureRecognizers.Add(MoreInformationLabelTapRecognnizer);
                return MoreInformationLabel;
            });
        }
        #endregion

        #region Data Template
        DataTemplate PersonNameItemTemplate()
        {
            return new DataTemplate(() =>
            {
                Label InformationLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Padding = new Thickness(20, 0),
                    TextColor = (Color)Application.Current.Resources["TextBluePrimary"],
                    FontFamily = "Roboto-Light"
                };
                // This label has no gesture recognizer, so tapping it does nothing on its own.
                InformationLabel.SetBinding(Label.TextProperty, new Binding("PersonName"));
                
                return InformationLabel;
            });
        }
        #endregion
    }
}
