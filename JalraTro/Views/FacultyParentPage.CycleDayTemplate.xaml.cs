/*
 * Builds the row template for a list that pairs a school level with its cycle day. Each row is a
 * two-row grid: a light gray divider spans the top row, and the bottom row holds a word-wrapping
 * SchoolLevel label on the left and a CycleDay label on the right. Both labels use one text color,
 * read from the page's resources first and otherwise from the application's resources.
 */
using JalraTro.Models;
using JalraTro.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class FacultyParentPage : ContentPage
    {
        private DataTemplate CreateCycleDayItemTemplate()
        {
            // The factory lambda runs for every item the list creates, so each row gets its own
            // grid, divider and labels, and the color lookup happens again per row.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0d,
                    ColumnSpacing = 10d
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The cycle day column takes only the width its text needs, and the star column
                // gets the rest, so long school level text wraps rather than pushing the cycle day
                // aside.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var divider = new BoxView
                {
                    HeightRequest = 1d,
                    Color = Color.LightGray
                };
                Grid.SetRow(divider, 0);
                Grid.SetColumnSpan(divider, 2);
                grid.Children.Add(divider);

                Color textColor = GetTextBluePrimaryColor();

                var schoolLevelLabel = new Label
                {
                    FontFamily = "Roboto-Light",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = textColor,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Padding = new Thickness(5d)
                };
                // The binding path is resolved against each row's BindingContext, so list items
                // need a SchoolLevel property, and CycleDay below likewise.
                schoolLevelLabel.SetBinding(Label.TextProperty, "SchoolLevel");
                Grid.SetRow(schoolLevelLabel, 1);
                Grid.SetColumn(schoolLevelLabel, 0);
                grid.Children.Add(schoolLevelLabel);

                var cycleDayLabel = new Label
                {
                    FontFamily = "Roboto-Light",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = textColor,
                    Padding = new Thickness(5d)
                };
                cycleDayLabel.SetBinding(Label.TextProperty, "CycleDay");
                Grid.SetRow(cycleDayLabel, 1);
                Grid.SetColumn(cycleDayLabel, 1);
                grid.Children.Add(cycleDayLabel);

                return grid;
            });
        }

        private Color GetTextBluePrimaryColor()
        {
            // A key defined on the page overrides the application-wide one; whichever value is
            // found must be a Color, or the cast throws.
            if (Resources != null && Resources.TryGetValue("TextBluePrimary", out object value))
            {
                return (Color)value;
            }
            return (Color)Application.Current.Resources["TextBluePrimary"];
        }
    }
}
