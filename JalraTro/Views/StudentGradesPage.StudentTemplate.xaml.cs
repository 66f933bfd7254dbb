/*
 * Builds the cell template for the student list: each row shows a round badge with the student's
 * initial beside the full name, both upper-cased. Tapping anywhere on the row runs the page's
 * selection command with that row's StudentID.
 */
using JalraTro.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace JalraTro.Views
{
    public partial class StudentGradesPage : ContentPage
    {
        private DataTemplate CreateStudentCellTemplate()
        {
            // The factory runs once per realized cell, so every row gets its own gesture, labels
            // and frame rather than shared instances.
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // Using the page as the binding source lets all rows reach one command on the
                // page's BindingContext, while the parameter below still comes from the row's own
                // item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.StudentSelectionGradeCommand", source: this));
                // No source here, so this resolves against the cell's inherited BindingContext,
                // which is the list item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "StudentID");

                var initialLabel = new Label
                {
                    TextColor = (Color)FindResource("TextBluePrimary"),
                    TextTransform = TextTransform.Uppercase,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                initialLabel.SetBinding(Label.TextProperty, "NameInitial");

                // At 29 by 29 with corner radius 14, about half the side, the frame draws as a
                // circle; zero padding keeps the initial centered.
                var initialFrame = new Frame
                {
                    HeightRequest = 29d,
                    WidthRequest = 29d,
                    CornerRadius = 14f,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0d),
                    Padding = new Thickness(0d),
                    BackgroundColor = (Color)FindResource("NavigationSecondary"),
                    Content = initialLabel
                };

                var nameLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextTransform = TextTransform.Uppercase,
                    TextColor = (Color)FindResource("NavigationSecondary"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "FullName");

                var rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 10d,
                    Padding = new Thickness(0d, 8d, 8d, 8d),
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetColumn(rowLayout, 0);
                // Attaching the tap to the row rather than a child makes both the badge and the
                // name respond.
                rowLayout.GestureRecognizers.Add(tapGesture);
                rowLayout.Children.Add(initialFrame);
                rowLayout.Children.Add(nameLabel);

                return new ViewCell
                {
                    View = rowLayout
                };
            });
        }

    }
}
