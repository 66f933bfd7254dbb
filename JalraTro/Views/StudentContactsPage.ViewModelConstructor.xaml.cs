/*
 * Builds the student contacts page with a view model as its binding context, and supplies a
 * code-built template that shows one phone number per item as an underlined, tappable label.
 * Tapping runs the page view model's phone command with the unformatted number, and styles are
 * looked up in page resources before application resources.
 */
using JalraTro.Services;
using JalraTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentContactsPage : ContentPage
    {
        private StudentContactsPage(StudentContactsViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
        }

        private DataTemplate CreatePhoneNumberTemplate()
        {
            // The factory runs once for each item the template renders, so every row gets its own
            // label and gesture recognizer.
            return new DataTemplate(() =>
            {
                var phoneLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextDecorations = TextDecorations.Underline,
                    FontFamily = "Roboto-Light",
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = (Color)FindStaticResource("TextLightBlue")
                };
                phoneLabel.SetBinding(Label.TextProperty, "PhoneTypeNumberFormatted");
                // Visibility is driven by the same formatted text, passed through the converter
                // taken from resources.
                phoneLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("PhoneTypeNumberFormatted",
                    converter: (IValueConverter)FindStaticResource("StringNullOrEmptyBoolConverter")));

                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The source is the page rather than the item, so the command comes from the
                // page's view model while the parameter below comes from the item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PhoneNumberCommand", source: this));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "PhoneNumberUnformatted");
                phoneLabel.GestureRecognizers.Add(tapGesture);

                var layout = new StackLayout
                {
                    Spacing = 0,
                    Margin = new Thickness(0, 3, 15, 3)
                };
                layout.Children.Add(phoneLabel);
                return layout;
            });
        }

        private object FindStaticResource(string key)
        {
            // Page resources win over application resources when both define the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
