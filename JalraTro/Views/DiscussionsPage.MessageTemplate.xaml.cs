/*
 * Builds in code the row template for a list of discussion messages. Each row is a view cell
 * holding a two-column grid, with the sender's name and date on top and the message body below,
 * followed by a thin divider. Rows bind to PersonName, DisplayDateTime and Text, and take their
 * colours from application resources.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class DiscussionsPage : ContentPage
    {
        DataTemplate CreateMessageTemplate()
        {
            // The factory runs for each cell the list creates, so every row gets its own new
            // controls.
            return new DataTemplate(() =>
            {
                var nameColumn = new ColumnDefinition();
                // The star column takes the width left after the auto date column fits its text,
                // so a long name is squeezed before the date is.
                nameColumn.Width = new GridLength(1, GridUnitType.Star);
                var dateColumn = new ColumnDefinition();
                dateColumn.Width = new GridLength(0, GridUnitType.Auto);
                var headerRow = new RowDefinition();
                headerRow.Height = new GridLength(0, GridUnitType.Auto);
                var messageRow = new RowDefinition();
                messageRow.Height = new GridLength(0, GridUnitType.Auto);
                var personNameLabel = new Label();
                personNameLabel.FontFamily = "Roboto-Regular";
                personNameLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                // The format appends a colon, so a name such as Alex shows as Alex:.
                personNameLabel.SetBinding(Label.TextProperty, new Binding("PersonName", stringFormat: "{0}:"));
                // The indexer throws if the key is missing, and the cast throws if the stored
                // value is not a Color.
                personNameLabel.TextColor = (Color)Application.Current.Resources["TextBluePrimary"];
                Grid.SetRow(personNameLabel, 0);
                Grid.SetColumn(personNameLabel, 0);
                var dateLabel = new Label();
                dateLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
                dateLabel.LineBreakMode = LineBreakMode.NoWrap;
                dateLabel.HorizontalTextAlignment = TextAlignment.End;
                dateLabel.TextColor = (Color)Application.Current.Resources["TextGrey"];
                dateLabel.SetBinding(Label.TextProperty, new Binding("DisplayDateTime"));
                dateLabel.FontFamily = "Roboto-Regular";
                Grid.SetRow(dateLabel, 0);
                Grid.SetColumn(dateLabel, 1);
                var messageLabel = new Label();
                messageLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                messageLabel.TextColor = (Color)Application.Current.Resources["TextBluePrimary"];
                messageLabel.SetBinding(Label.TextProperty, new Binding("Text"));
                // The Html text type renders markup in the message body as formatting instead of
                // showing the tags as raw characters.
                messageLabel.TextType = TextType.Html;
                Grid.SetRow(messageLabel, 1);
                Grid.SetColumnSpan(messageLabel, 2);
                messageLabel.FontFamily = "Roboto-Light";
                var boxView = new BoxView();
                boxView.HorizontalOptions = LayoutOptions.FillAndExpand;
                boxView.Color = (Color)Application.Current.Resources["BorderPrimary"];
                // A height below one unit keeps the divider a hairline.
                boxView.HeightRequest = 0.61;
                Grid.SetRow(boxView, 2);
                Grid.SetColumnSpan(boxView, 2);
                boxView.Margin = new Thickness(5, 0);
                var grid = new Grid();
                grid.Margin = new Thickness(0, 15);
                grid.Padding = new Thickness(16, 0);
                grid.RowSpacing = 3;
                grid.ColumnSpacing = 10;
                grid.ColumnDefinitions.Add(nameColumn);
                grid.ColumnDefinitions.Add(dateColumn);
                grid.RowDefinitions.Add(headerRow);
                grid.RowDefinitions.Add(messageRow);
                grid.Children.Add(personNameLabel);
                grid.Children.Add(dateLabel);
                grid.Children.Add(messageLabel);
                // Zero spacing puts the divider directly under the grid, so the grid's vertical
                // margin of 15 alone sets the gap above the divider.
                var stackLayout = new StackLayout();
                stackLayout.Spacing = 0;
                stackLayout.Children.Add(grid);
                stackLayout.Children.Add(boxView);
                return new ViewCell()
                {
                    View = stackLayout
                };
            });
        }
    }
}
