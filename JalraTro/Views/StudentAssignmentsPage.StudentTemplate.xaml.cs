/*
 * Builds, in code, the list cell that shows one student on the assignments page. Each row is a
 * horizontal layout with a round badge holding the name initial and a truncated full-name label.
 * Tapping the row runs the page view model's student selection command, passing the row's student
 * ID. Colours come from the page's resources when it defines the key, and otherwise from the
 * application's resources.
 */
using JalraTro.Models;
using JalraTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace JalraTro.Views
{
    public partial class StudentAssignmentsPage : ContentPage
    {
        /// <summary>
        /// A new cell is built on each call. Plain-path bindings such as NameInitial and FullName
        /// resolve against the row item set as the cell's BindingContext.
        /// </summary>
        private ViewCell LoadStudentTemplate()
        {
            var tapGesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The command is bound through the element named studentAssignmentsPage, so the tap
            // reaches the page's view model rather than the row item. The parameter bound on the
            // next line still comes from the row item.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.StudentSelectionAssignmentCommand", source: FindByName("studentAssignmentsPage")));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "StudentID");

            var rowLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d,
                Padding = new Thickness(0d, 8d, 8d, 8d),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(rowLayout, 0);
            // The gesture sits on the whole row, so tapping the badge or the name both fire it.
            rowLayout.GestureRecognizers.Add(tapGesture);

            var initialLabel = new Label
            {
                TextColor = GetResourceColor("TextBluePrimary"),
                TextTransform = TextTransform.Uppercase,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            initialLabel.SetBinding(Label.TextProperty, "NameInitial");

            // A 29 by 29 frame with corner radius 14 draws an almost exact circle.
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
                BackgroundColor = GetResourceColor("NavigationSecondary"),
                Content = initialLabel
            };
            rowLayout.Children.Add(initialFrame);

            var nameLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextTransform = TextTransform.Uppercase,
                TextColor = GetResourceColor("NavigationSecondary"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            nameLabel.SetBinding(Label.TextProperty, "FullName");
            rowLayout.Children.Add(nameLabel);

            return new ViewCell
            {
                View = rowLayout
            };
        }

        /// <summary>
        /// The application dictionary's indexer throws if the key is missing there too, and the
        /// cast throws if the value is not a Color.
        /// </summary>
        private Color GetResourceColor(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (Color)value;
            }

            return (Color)Application.Current.Resources[key];
        }
    }
}
