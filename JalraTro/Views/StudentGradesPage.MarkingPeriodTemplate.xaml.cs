/*
 * Builds the item template for a horizontal list of marking periods. Each item shows an uppercase,
 * single-line name label and a thin vertical separator. Both views take their opacity from the
 * item's Opacity property. Tapping the label runs GradeMarkingPeriodSelectionCommand from the
 * page's BindingContext, with the tapped item as the parameter. A converter decides whether the
 * separator is shown.
 */
using JalraTro.Models;
using JalraTro.Services;
using JalraTro.ViewModels.Students;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace JalraTro.Views
{
    public partial class StudentGradesPage : ContentPage
    {
        private DataTemplate CreateMarkingPeriodTemplate()
        {
            // The factory runs once for each item the list shows, so every item gets its own
            // views; a single shared instance could not have more than one parent.
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 7d,
                    Padding = new Thickness(0d, 6d)
                };

                var nameLabel = new Label
                {
                    TextTransform = TextTransform.Uppercase,
                    FontFamily = "Roboto-Regular",
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindStaticResource("TextBluePrimary"),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                // The separator binds to the same Opacity below, so the label and separator fade
                // together.
                nameLabel.SetBinding(VisualElement.OpacityProperty, "Opacity");

                var tapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The source is the page, not the item, so the command is resolved on the page's
                // BindingContext.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.GradeMarkingPeriodSelectionCommand", source: this));
                // "." binds the item itself, so the command receives the tapped marking period.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                nameLabel.GestureRecognizers.Add(tapGesture);

                itemLayout.Children.Add(nameLabel);

                var separator = new BoxView
                {
                    Margin = new Thickness(0d, 0d, 7d, 0d),
                    HeightRequest = 14d,
                    WidthRequest = 1d,
                    Color = (Color)FindStaticResource("TextLightBlue")
                };
                separator.SetBinding(VisualElement.OpacityProperty, "Opacity");
                // The converter gets the whole item as its value and MarkingPeriodListDD as its
                // parameter.
                separator.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding(".",
                        converter: (IValueConverter)FindStaticResource("SeparatorVisibilityConverter"),
                        converterParameter: MarkingPeriodListDD));

                itemLayout.Children.Add(separator);

                return itemLayout;
            });
        }

    }
}
