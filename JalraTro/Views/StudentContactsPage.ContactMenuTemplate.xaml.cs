/*
 * Builds the item template for the student contact menu in code: each item becomes a horizontal
 * row with a one-line uppercase name label and a thin separator. Tapping the label runs a command
 * from the page's binding context. Colors and the converter come from page resources, falling back
 * to application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentContactsPage : ContentPage
    {

        DataTemplate CreateStudentContactMenuItemTemplate ()
        {
            // The factory runs once per rendered item, so each row gets its own layout, label and
            // gesture recognizer.
            return new DataTemplate (() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 7d,
                    Padding = new Thickness (0d)
                };

                var menuLabel = new Label
                {
                    TextTransform = TextTransform.Uppercase,
                    FontFamily = "Roboto-Regular",
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindStaticResource ("TextBluePrimary"),
                    FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label))
                };
                menuLabel.SetBinding (Label.TextProperty, "Name");
                menuLabel.SetBinding (VisualElement.OpacityProperty, "Opacity");

                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The source is studentContactsPage, not the item, because the item's own
                // BindingContext is the menu entry.
                tapGesture.SetBinding (TapGestureRecognizer.CommandProperty,
                    new Binding ("BindingContext.StudentContactMenuSelectionCommand", source: studentContactsPage));
                // "." passes the whole tapped item as the parameter.
                tapGesture.SetBinding (TapGestureRecognizer.CommandParameterProperty, ".");
                menuLabel.GestureRecognizers.Add (tapGesture);
                layout.Children.Add (menuLabel);

                var separator = new BoxView
                {
                    Margin = new Thickness (0d, 0d, 7d, 0d),
                    HeightRequest = 14d,
                    WidthRequest = 1d,
                    Color = (Color)FindStaticResource ("TextLightBlue")
                };
                // The converter gets the item plus StudentContactMenusList, so visibility is
                // computed from both.
                separator.SetBinding (VisualElement.IsVisibleProperty,
                    new Binding (".",
                        converter: (IValueConverter)FindStaticResource ("SeparatorVisibilityConverter"),
                        converterParameter: StudentContactMenusList));
                layout.Children.Add (separator);

                return layout;
            });
        }

        object FindStaticResource (string key)
        {
            // A page entry wins over an application entry with the same key; a null Resources goes
            // straight to the application.
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
