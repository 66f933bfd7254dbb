/*
 * Supplies a data template whose cell shows one centered, light-font label, with a theme-driven
 * color and localized text.
 */
using JalraTro.ViewModels.Students;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentContactsPage : ContentPage
    {

        private DataTemplate CreateNoContactRecordTemplate()
        {
            // The factory runs each time the template creates content, so every cell gets its own
            // label and layout.
            return new DataTemplate(() =>
            {
                var messageLabel = new Label
                {
                    Margin = new Thickness(0, 15),
                    FontFamily = "Roboto-Light",
                    HorizontalOptions = LayoutOptions.Center
                };
                // A dynamic resource keeps the color following any runtime change to that resource
                // entry.
                messageLabel.SetDynamicResource(Label.TextColorProperty, "TextBluePrimary");

                var translation = new TranslateExtension { Text = "NoContactRecordFoundMsgLabel" };
                // The extension's value serves as the text binding.
                messageLabel.SetBinding(Label.TextProperty, translation.ProvideValue(null));

                var layout = new StackLayout();
                layout.Children.Add(messageLabel);

                return new ViewCell { View = layout };
            });
        }
    }
}
