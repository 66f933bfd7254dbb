/*
 * Builds the item template for a student navigation list: each cell shows the item as an uppercase
 * single-line label and, when tapped, passes the item itself to the page view model's selection
 * command.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentContactsPage : ContentPage
    {
        private DataTemplate CreateStudentNavigationItemTemplate()
        {
            // The factory runs once per realized cell, so each cell gets its own label, gesture
            // and grid.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    TextColor = (Color)FindResource("TextBluePrimary"),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextTransform = TextTransform.Uppercase,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontFamily = "Roboto-Regular"
                };
                // "." binds to the whole item, so the label shows the item's string form.
                label.SetBinding(Label.TextProperty, ".");

                var tapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The cell's context is the item, so the command is found through the page's own
                // BindingContext instead.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.StudentNavigationSelectionCommand", source: this));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                var grid = new Grid
                {
                    Padding = new Thickness(0, 8),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Attaching the tap to the full-width padded grid makes the whole row tappable,
                // not just the label text.
                grid.GestureRecognizers.Add(tapGesture);
                grid.Children.Add(label);

                return new ViewCell { View = grid };
            });
        }

    }
}
