/*
 * Builds in code the view for one school-level entry: a grid whose top row holds a thin gray line
 * across both columns and whose second row shows the bound SchoolLevel text on the left and
 * CycleDay on the right. The labels bind by property name, so the binding context must expose
 * properties with those names.
 */
using Xamarin.Forms;

namespace JalraTro.Views
{
    public partial class SearchPage : ContentPage
    {
        private sealed class SchoolLevelTemplate
        {
            /// <summary>
            /// Builds a fresh grid on each call, so no controls are shared between the views it
            /// returns.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    RowSpacing = 0.0,
                    ColumnSpacing = 10.0
                };
                // The star column takes whatever width the auto column leaves, so the cycle day
                // keeps its natural width and the level text gets the rest.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var separator = new BoxView
                {
                    HeightRequest = 1.0,
                    Color = Color.LightGray
                };
                // Placing it in row 0 and spanning both columns makes the separator a full-width
                // line above the two labels.
                Grid.SetRow(separator, 0);
                Grid.SetColumnSpan(separator, 2);
                grid.Children.Add(separator);

                var schoolLevelLabel = new Label();
                Grid.SetRow(schoolLevelLabel, 1);
                Grid.SetColumn(schoolLevelLabel, 0);
                schoolLevelLabel.SetBinding(Label.TextProperty, "SchoolLevel");
                schoolLevelLabel.FontFamily = "Roboto-Light";
                schoolLevelLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                schoolLevelLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                schoolLevelLabel.VerticalTextAlignment = TextAlignment.Center;
                schoolLevelLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                // A dynamic resource rather than a fixed color, so the text color follows the
                // app's TextBluePrimary entry if it is replaced at runtime.
                schoolLevelLabel.SetDynamicResource(Label.TextColorProperty, "TextBluePrimary");
                // Word wrapping lets a long level grow the row's height instead of crowding the
                // cycle-day column.
                schoolLevelLabel.LineBreakMode = LineBreakMode.WordWrap;
                schoolLevelLabel.Padding = new Thickness(5.0);
                grid.Children.Add(schoolLevelLabel);

                var cycleDayLabel = new Label();
                Grid.SetRow(cycleDayLabel, 1);
                Grid.SetColumn(cycleDayLabel, 1);
                cycleDayLabel.SetBinding(Label.TextProperty, "CycleDay");
                cycleDayLabel.FontFamily = "Roboto-Light";
                cycleDayLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                cycleDayLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                cycleDayLabel.VerticalTextAlignment = TextAlignment.Center;
                cycleDayLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                cycleDayLabel.SetDynamicResource(Label.TextColorProperty, "TextBluePrimary");
                cycleDayLabel.Padding = new Thickness(5.0);
                grid.Children.Add(cycleDayLabel);

                return grid;
            }
        }
    }
}
