using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class DiscussionsPage : ContentPage
    {
        object LoadDataTemplate()
        {
            // The factory runs once for each cell the list creates, so every post gets its own set
            // of views and none are shared between rows.
            var template = new DataTemplate(() =>
            {
                var columnDefinition = new ColumnDefinition();
                columnDefinition.Width = new GridLength(1, GridUnitType.Star);
                var columnDefinition2 = new ColumnDefinition();
                // The Auto date column is measured first, and the Star column gets what is left,
                // so a long name wraps rather than pushing the time off screen.
                columnDefinition2.Width = new GridLength(0, GridUnitType.Auto);
                var rowDefinition = new RowDefinition();
                rowDefinition.Height = new GridLength(0, GridUnitType.Auto);
                var rowDefinition2 = new RowDefinition();
                rowDefinition2.Height = new GridLength(0, GridUnitType.Auto);
                var label = new Label();
                label.FontFamily = "Roboto-Regular";
                label.FontSize = (Double)new FontSizeConverter().ConvertFromInvariantString("Medium");
                // Adds a trailing colon, so a PersonName of "Teacher" shows as "Teacher:".
                label.SetBinding(Label.TextProperty, new Binding("PersonName", stringFormat: "{0}:"));
                // Resource lookups throw if the key is absent from the application resources, so
                // these keys must stay defined.
                label.TextColor = (Color)Application.Current.Resources["TextBluePrimary"];
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, 0);
                var label2 = new Label();
                label2.FontSize = (Double)new FontSizeConverter().ConvertFromInvariantString("Micro");
                // NoWrap keeps the time on one line so the Auto column stays one line tall.
                label2.LineBreakMode = LineBreakMode.NoWrap;
                label2.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End");
                label2.TextColor = (Color)Application.Current.Resources["TextGrey"];
                label2.SetBinding(Label.TextProperty, new Binding("DisplayDateTime"));
                label2.FontFamily = "Roboto-Regular";
                Grid.SetRow(label2, 0);
                Grid.SetColumn(label2, 1);
                var label3 = new Label();
                label3.FontSize = (Double)new FontSizeConverter().ConvertFromInvariantString("Small");
                label3.TextColor = (Color)Application.Current.Resources["TextBluePrimary"];
                label3.SetBinding(Label.TextProperty, new Binding("Text"));
                // The message is rendered as HTML, which is why posts may carry formatting.
                label3.TextType = TextType.Html;
                Grid.SetRow(label3, 1);
                // The message spans both columns so it uses the full width under the name and
                // time.
                Grid.SetColumnSpan(label3, 2);
                label3.FontFamily = "Roboto-Light";
                var boxView = new BoxView();
                boxView.HorizontalOptions = LayoutOptions.FillAndExpand;
                boxView.Color = (Color)Application.Current.Resources["BorderPrimary"];
                boxView.HeightRequest = 0.61;
                Grid.SetRow(boxView, 2);
                Grid.SetColumnSpan(boxView, 2);
                boxView.Margin = new Thickness(5, 0);
                var grid = new Grid();
                grid.Margin = new Thickness(0, 15);
                grid.Padding = new Thickness(16, 0);
                grid.RowSpacing = 3;
                grid.ColumnSpacing = 10;
                grid.ColumnDefinitions.Add(columnDefinition);
                grid.ColumnDefinitions.Add(columnDefinition2);
                grid.RowDefinitions.Add(rowDefinition);
                grid.RowDefinitions.Add(rowDefinition2);
                grid.Children.Add(label);
                grid.Children.Add(label2);
                grid.Children.Add(label3);
                var stackLayout = new StackLayout();
                stackLayout.Spacing = 0;
                stackLayout.Children.Add(grid);
                // The separator is added to the stack after the grid, not to the grid, so it
                // always sits below the whole post.
                stackLayout.Children.Add(boxView);
                return new ViewCell()
                {
                    View = stackLayout
                };
            });
            return template;
        }
    }
}
