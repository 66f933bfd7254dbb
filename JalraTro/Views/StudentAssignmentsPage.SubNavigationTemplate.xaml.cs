/*
 * Builds the item template for sub-navigation entries: each cell shows its item as uppercase text
 * and, on a single tap, passes that item to a command found on the binding context of
 * studentAssignmentsPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentAssignmentsPage : ContentPage
    {

        // Navigation entry: a tappable label that hands its item to the page's navigation command
        private DataTemplate CreateNavigationItemTemplate()
        {
            // The factory runs for each cell, so every cell gets its own grid, recognizer and
            // label.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(0d, 8d),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The command is read from studentAssignmentsPage's binding context, since the
                // cell's own context is only the item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.StudentNavigationSelectionCommand", source: studentAssignmentsPage));
                // Binding to "." makes the whole item the command parameter, the same value the
                // label displays.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tap);

                var label = new Label();
                label.SetBinding(Label.TextProperty, new Binding("."));
                label.TextColor = (Color)FindStaticResource("TextBluePrimary");
                label.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                label.TextTransform = TextTransform.Uppercase;
                label.LineBreakMode = LineBreakMode.TailTruncation;
                label.FontFamily = "Roboto-Regular";
                grid.Children.Add(label);

                return new ViewCell { View = grid };
            });
        }

    }
}
