/*
 * Builds the row template for the attendance-type list. Each row shows the item itself as
 * uppercase text, and a tap sends that item to a command on the page's view model.
 */
using JalraTro.Services;
using JalraTro.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentAttendancePage : ContentPage
    {
        // Item template for the list of attendance types; tapping an item runs the page's selection command.
        private DataTemplate CreateAttendanceTypeTemplate()
        {
            // The factory lambda runs for each cell the list creates, so every row gets its own
            // label, gesture and grid.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    TextColor = (Color)FindStaticResource("TextBluePrimary"),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextTransform = TextTransform.Uppercase,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontFamily = "Roboto-Regular"
                };
                // Path "." binds the whole item as the text.
                label.SetBinding(Label.TextProperty, new Binding("."));

                var tapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // With source set to the page, the path resolves against the page's BindingContext
                // instead of the row's item, which has no such command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.AttendanceTypeSelectionCommand", source: this));
                // The tapped item itself becomes the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var grid = new Grid
                {
                    Padding = new Thickness(0, 8),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Attaching the tap to the padded, full-width grid makes the whole row tappable,
                // not just the text.
                grid.GestureRecognizers.Add(tapGesture);
                grid.Children.Add(label);

                return new ViewCell { View = grid };
            });
        }

    }
}
