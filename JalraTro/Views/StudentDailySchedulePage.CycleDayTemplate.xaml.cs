/*
 * Builds the row template for the page's list of schedule cycle days. Each row is a grid holding
 * an uppercase label bound to the item's NameFormatted. Tapping anywhere on the grid passes the
 * item's Name to the page's ScheduleCycleDaySelectionCommand.
 */
using JalraTro.Models;
using JalraTro.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;

namespace JalraTro.Views
{
    public partial class StudentDailySchedulePage : ContentPage
    {
        private DataTemplate CreateScheduleCycleDayTemplate()
        {
            return new DataTemplate(() =>
            {
                var tapGestureRecognizer = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The source is the page itself, not the row's item, so the command is read from
                // the page's BindingContext, while the parameter on the next line binds to the
                // row's own item.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ScheduleCycleDaySelectionCommand", source: this));
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Name");

                object textColor;
                // Looks in the page's resources first and falls back to the application's
                // resources only when the page does not define the key.
                if (!Resources.TryGetValue("TextBluePrimary", out textColor))
                    Application.Current.Resources.TryGetValue("TextBluePrimary", out textColor);

                var label = new Label
                {
                    TextColor = (Color)textColor,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextTransform = TextTransform.Uppercase,
                    FontFamily = "Roboto-Regular"
                };
                label.SetBinding(Label.TextProperty, "NameFormatted");

                var grid = new Grid
                {
                    Padding = new Thickness(0, 8),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                grid.GestureRecognizers.Add(tapGestureRecognizer);
                grid.Children.Add(label);

                return new ViewCell { View = grid };
            });
        }
    }
}
