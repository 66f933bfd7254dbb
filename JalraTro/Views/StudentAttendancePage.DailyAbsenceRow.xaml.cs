/*
 * Builds one row of a two-column absence list in code, as a Grid with a date label on the left, a
 * reason label on the right and a thin separator underneath. Colours and the separator's converter
 * are looked up by key, first in the page's resources and then in the application's. The labels
 * bind to whatever binding context the returned grid is given, which must expose DateTimeAbsent
 * and ShowReasonText.
 */
using Xamarin.Forms;

namespace JalraTro.Views
{
    public partial class StudentAttendancePage : ContentPage
    {
        object CreateDailyAbsenceRow()
        {
            // Row 0 holds both labels and row 1 the separator; the first column is fixed at 145
            // units for the date and the second takes the remaining width.
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(145) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var separator = new BoxView
            {
                Margin = new Thickness(0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1d,
                Color = (Color)FindResource("BorderPrimary")
            };
            // Placed in row 1 and spanning both columns so the line runs beneath date and reason
            // alike.
            Grid.SetRow(separator, 1);
            Grid.SetColumn(separator, 0);
            Grid.SetColumnSpan(separator, 2);
            // Path "." hands the whole row item, with AbsenceListGrid as the parameter, to the
            // converter, which decides whether the line shows.
            separator.SetBinding(VisualElement.IsVisibleProperty, new Binding
            {
                Path = ".",
                Converter = (IValueConverter)FindResource("SeparatorVisibilityConverter"),
                ConverterParameter = AbsenceListGrid
            });
            grid.Children.Add(separator);

            var dateLabel = new Label
            {
                FontFamily = "Roboto-Light",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextTransform = TextTransform.Uppercase,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("TextBluePrimary"),
                Margin = new Thickness(12, 0, 0, 0),
                LineBreakMode = LineBreakMode.WordWrap
            };
            Grid.SetRow(dateLabel, 0);
            Grid.SetColumn(dateLabel, 0);
            // The date text is shown uppercased because of the label's TextTransform.
            dateLabel.SetBinding(Label.TextProperty, new Binding
            {
                Path = "DateTimeAbsent"
            });
            grid.Children.Add(dateLabel);

            var reasonLabel = new Label
            {
                FontFamily = "Roboto-Light",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("TextBluePrimary"),
                Margin = new Thickness(12, 0, 0, 0),
                LineBreakMode = LineBreakMode.WordWrap
            };
            Grid.SetRow(reasonLabel, 0);
            Grid.SetColumn(reasonLabel, 1);
            reasonLabel.SetBinding(Label.TextProperty, new Binding
            {
                Path = "ShowReasonText"
            });
            grid.Children.Add(reasonLabel);

            return grid;
        }

        object FindResource(string key)
        {
            // A key on the page wins; otherwise the application dictionary is used, and its
            // indexer throws if the key is absent there too.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
