/*
 * Builds, in code, the list cell for one student: a horizontal row holding a round badge with the
 * name initial and an uppercased, tail-truncated full-name label. LoadDataTemplate finds the
 * owning page in parentValues, binds a single tap to a command on that page's BindingContext with
 * the student's StudentID, and colors both parts through FindColor. parentValues must be set
 * before LoadDataTemplate runs.
 */
using System.Linq;
using Xamarin.Forms;

namespace JalraTro.Views {
    public partial class StudentDailySchedulePage : ContentPage {

        private sealed partial class StudentCellTemplate {
            internal object[] parentValues;

            internal object LoadDataTemplate() {
                // When parentValues holds no page, page is null; the tap binding then has a null
                // source and FindColor uses only application resources.
                var page = parentValues.OfType<StudentDailySchedulePage>().FirstOrDefault();

                var cell = new ViewCell();

                var row = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 10d,
                    Padding = new Thickness(0d, 8d, 8d, 8d),
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetColumn(row, 0);

                var tap = new TapGestureRecognizer {
                    NumberOfTapsRequired = 1
                };
                // The source is the page because the cell's own BindingContext is the student
                // item, while the command lives on the page's BindingContext.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.StudentSelectionScheduleCommand", source: page));
                // With no source given, StudentID resolves against the student item bound to the
                // cell.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("StudentID"));
                row.GestureRecognizers.Add(tap);

                // A 29 by 29 frame with corner radius 14 draws as a near circle.
                var badge = new Frame {
                    HeightRequest = 29d,
                    WidthRequest = 29d,
                    CornerRadius = 14f,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0d),
                    Padding = new Thickness(0d)
                };
                badge.BackgroundColor = FindColor(page, "NavigationSecondary");

                var initial = new Label();
                initial.SetBinding(Label.TextProperty, new Binding("NameInitial"));
                initial.TextColor = FindColor(page, "TextBluePrimary");
                initial.TextTransform = TextTransform.Uppercase;
                initial.HorizontalTextAlignment = TextAlignment.Center;
                initial.VerticalTextAlignment = TextAlignment.Center;
                badge.Content = initial;
                row.Children.Add(badge);

                var fullName = new Label {
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                fullName.SetBinding(Label.TextProperty, new Binding("FullName"));
                fullName.HorizontalOptions = LayoutOptions.CenterAndExpand;
                fullName.VerticalOptions = LayoutOptions.CenterAndExpand;
                fullName.TextTransform = TextTransform.Uppercase;
                fullName.TextColor = FindColor(page, "NavigationSecondary");
                fullName.VerticalTextAlignment = TextAlignment.Center;
                fullName.HorizontalTextAlignment = TextAlignment.Center;
                row.Children.Add(fullName);

                cell.View = row;
                return cell;
            }

            /// <summary>
            /// Page resources are checked first, then application resources. A key missing from
            /// both throws, and a value that is not a Color fails the cast.
            /// </summary>
            private static Color FindColor(StudentDailySchedulePage page, string key) {
                if (page != null && page.Resources != null && page.Resources.TryGetValue(key, out var value))
                    return (Color)value;
                return (Color)Application.Current.Resources[key];
            }
        }
    }
}
