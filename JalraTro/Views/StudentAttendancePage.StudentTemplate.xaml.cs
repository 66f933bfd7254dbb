/*
 * Builds in code the cell template for the student list on the attendance page. Each cell is a
 * horizontal row with a round badge showing the student's initial, followed by the full name.
 * Tapping the row runs the page's StudentSelectionAttendanceCommand with that row's StudentID.
 * Colors come from FindColor, which looks in the page resources first, then the application
 * resources, then falls back to the default color.
 */
using JalraTro.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentAttendancePage : ContentPage
	{

        private DataTemplate CreateStudentCellTemplate()
        {
            // The factory runs once for each cell created, so every row gets its own views and
            // gesture recognizer.
            return new DataTemplate(() =>
            {
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 10d,
                    Padding = new Thickness(0d, 8d, 8d, 8d),
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetColumn(stack, 0);

                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The source is the page itself rather than the row item, so the command is
                // resolved from the page's BindingContext and not from the student object.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.StudentSelectionAttendanceCommand", source: this));
                // With no source given, this binding resolves against the row item, so the
                // parameter is that student's StudentID.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "StudentID");
                stack.GestureRecognizers.Add(tapGesture);

                var initialLabel = new Label
                {
                    TextColor = FindColor("TextBluePrimary"),
                    TextTransform = TextTransform.Uppercase,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                initialLabel.SetBinding(Label.TextProperty, "NameInitial");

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
                    BackgroundColor = FindColor("NavigationSecondary"),
                    Content = initialLabel
                };
                stack.Children.Add(initialFrame);

                var nameLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextTransform = TextTransform.Uppercase,
                    TextColor = FindColor("NavigationSecondary"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "FullName");
                stack.Children.Add(nameLabel);

                return new ViewCell { View = stack };
            });
        }

        private Color FindColor(string key)
        {
            // Page resources are checked first, so a page key overrides an app key with the same
            // name. A key whose value is not a Color counts as not found.
            if (Resources != null && Resources.TryGetValue(key, out object value) && value is Color pageColor)
                return pageColor;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value) && value is Color appColor)
                return appColor;
            // Color.Default lets the label or frame use its platform default color when the key is
            // found in neither place.
            return Color.Default;
        }
    }
}
