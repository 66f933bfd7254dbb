/*
 * Builds a list cell template that shows each item as uppercase, tail-truncated text and sends a
 * tap on the row to the page's StudentNavigationSelectionCommand, with that item as the parameter.
 */
#pragma warning disable CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider adding the 'required' modifier or declaring as nullable.

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views;

public partial class StudentGradesPage : ContentPage
{
    private DataTemplate CreateStudentNavigationTemplate()
    {
        // The factory runs once for each cell the list creates, so every row gets its own label,
        // gesture and grid.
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
            // The "." path binds to the item itself, so the item's string form is what appears.
            label.SetBinding(Label.TextProperty, new Binding("."));

            var tapGesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The cell's BindingContext is the item, so the command is reached through the page's
            // BindingContext instead.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.StudentNavigationSelectionCommand", source: this));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var grid = new Grid
            {
                Padding = new Thickness(0, 8),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The gesture sits on the padded grid, so taps in the padding also select the row.
            grid.GestureRecognizers.Add(tapGesture);
            grid.Children.Add(label);

            return new ViewCell
            {
                View = grid
            };
        });
    }

}
