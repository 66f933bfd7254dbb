/*
 * Builds code-defined templates for the participant list: a centered translated message for when
 * nothing is found, and each participant's name on one tail-truncated line. Both labels take their
 * text color from GetResourceColor.
 */
using JalraTro.Services;
using JalraTro.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class DiscussionsPage : ContentPage
    {

        /// <summary>
        /// Expression-bodied, so every read creates a new DataTemplate, and each use of its factory
        /// builds a fresh Label.
        /// </summary>
        private DataTemplate NoParticipantTemplate => new DataTemplate(CreateNoParticipantLabel);

        private DataTemplate ParticipantNameTemplate => new DataTemplate(CreateParticipantNameLabel);

        private object CreateNoParticipantLabel()
        {
            var label = new Label
            {
                Margin = new Thickness(0, 15),
                FontFamily = "Roboto-Light",
                TextColor = GetResourceColor("TextBluePrimary"),
                HorizontalOptions = LayoutOptions.Center
            };
            var translate = new TranslateExtension { Text = "NoParticipantFoundMsgLabel" };
            // ProvideValue receives a null service provider, and the binding it returns supplies
            // the localized text.
            label.SetBinding(Label.TextProperty, translate.ProvideValue(null));
            return label;
        }

        private object CreateParticipantNameLabel()
        {
            var label = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Padding = new Thickness(16, 10),
                TextColor = GetResourceColor("TextBluePrimary"),
                FontFamily = "Roboto-Light"
            };
            // The path is resolved against each item's binding context.
            label.SetBinding(Label.TextProperty, "PersonName");
            return label;
        }

    }
}
