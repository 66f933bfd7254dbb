/*
 * Builds the views for the page's contact lists in code and supplies the grouped contact
 * collection they show. Each template looks up colors and converters by key through FindResource,
 * which checks the page's own resources before the application's. The phone template binds to
 * fields of each item, but routes taps to the page's binding context.
 */
using JalraTro.Models;
using JalraTro.Resources;
using JalraTro.ViewModels.Students;
using System.Linq;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentContactsPage : ContentPage
    {
        public ObservableRangeCollection<IGrouping<string, StudentContact>> StudentContactsGrouped { get; set; }

        /// <summary>
        /// The getter builds a new template on every access. Each item gets an underlined label
        /// that is hidden when the formatted number is null or empty.
        /// </summary>
        public DataTemplate PhoneNumberTemplate => new DataTemplate(() =>
        {
            var phoneLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextDecorations = TextDecorations.Underline,
                FontFamily = "Roboto-Light",
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = (Color)FindResource("TextLightBlue")
            };
            phoneLabel.SetBinding(Label.TextProperty, new Binding("PhoneTypeNumberFormatted"));
            phoneLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("PhoneTypeNumberFormatted", converter: (IValueConverter)FindResource("StringNullOrEmptyBoolConverter")));

            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The source is the page itself, so the command is found on the page's view model and
            // not on the contact item. The command receives the unformatted number.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PhoneNumberCommand", source: this));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("PhoneNumberUnformatted"));
            phoneLabel.GestureRecognizers.Add(tapGesture);

            var layout = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 3, 15, 3)
            };
            layout.Children.Add(phoneLabel);
            return layout;
        });

        /// <summary>
        /// This template returns a ViewCell, whereas the phone template returns a bare StackLayout.
        /// </summary>
        private DataTemplate NoCallOrderTemplate => new DataTemplate(() =>
        {
            var messageLabel = new Label
            {
                Margin = new Thickness(0, 15),
                FontFamily = "Roboto-Light",
                TextColor = (Color)FindResource("TextBluePrimary"),
                HorizontalOptions = LayoutOptions.Center
            };
            messageLabel.SetBinding(Label.TextProperty, new TranslateExtension { Text = "NoCallOrderMsgLabel" }.ProvideValue(null));

            var layout = new StackLayout();
            layout.Children.Add(messageLabel);
            return new ViewCell { View = layout };
        });

        /// <summary>
        /// The application dictionary is used only when the page has no resources or lacks the key.
        /// A key missing from both falls through to its indexer, which throws.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
