/*
 * Builds, in code, the visual tree for one course row of the student daily schedule and for each
 * faculty entry inside it. CourseItemTemplate.LoadDataTemplate creates a fresh StackLayout that
 * holds a three-row, two-column Grid and a thin separator, and binds every label to the row's
 * binding context. Styles come from FindResource, which walks the parentValues chain nearest-first
 * and then falls back to application resources. A nested BindableLayout lists the faculty through
 * a FacultyItemTemplate, which gets the extended parent chain and the page reference and builds
 * each entry from a template the page supplies.
 */
using JalraTro.ViewModels.Students;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using JalraTro.Views.Converter;

namespace JalraTro.Views
{
    public partial class StudentDailySchedulePage : ContentPage
    {
        private sealed partial class CourseItemTemplate
        {
            /// <summary>
            /// Resource lookup chain, nearest ancestor first. It may be null, and then only
            /// application resources are searched.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Owning page. It must be set before the first load, because the separator binding and
            /// the faculty loader both dereference it.
            /// </summary>
            internal StudentDailySchedulePage root;

            /// <summary>
            /// Called through IDataTemplate.LoadTemplate, so every call builds a brand-new tree and
            /// no row shares views with another; values arrive later through the bindings once the
            /// row's BindingContext is set.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var container = new StackLayout
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };

                var courseGrid = new Grid
                {
                    RowSpacing = 5,
                    ColumnSpacing = 10,
                    Padding = new Thickness(16)
                };
                // Column 0 takes whatever width is left after column 1, which is sized to its
                // widest visible label.
                courseGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                courseGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // Column 0 holds the name, then days or faculty, then the lower days line; column
                // 1 holds room, period and times in one of two arrangements.
                courseGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                courseGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                courseGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // The cast unboxes to Color, so this key must resolve in the chain or in
                // application resources, or this line throws; the converter casts below just yield
                // null.
                var textColor = (Color)FindResource("TextBluePrimary");
                var stringNullOrEmpty = (IValueConverter)FindResource("StringNullOrEmptyBoolConverter");
                var stringNotNullOrEmpty = (IValueConverter)FindResource("StringNotNullOrEmptyBoolConverter");
                var invertBoolean = (IValueConverter)FindResource("InvertBooleanConverter");
                // Named sizes come from the running platform, so the same row can get different
                // point sizes on different devices.
                var smallSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                var captionSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label));

                var courseNameLabel = new Label
                {
                    TextColor = textColor,
                    FontSize = smallSize,
                    FontFamily = "Roboto-Regular",
                    TextTransform = TextTransform.Uppercase,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                // TextTransform uppercases only what is displayed, so the bound CourseName value
                // keeps its own case.
                courseNameLabel.SetBinding(Label.TextProperty, "CourseName");
                courseGrid.Children.Add(courseNameLabel, 0, 0);

                var roomNumberLabel = new Label
                {
                    TextColor = textColor,
                    FontSize = smallSize,
                    FontFamily = "Roboto-Regular",
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalOptions = LayoutOptions.End
                };
                roomNumberLabel.SetBinding(Label.TextProperty, "RoomNumberFormatted");
                // Shown only when there is formatted room text (the converter gives true for text),
                // so the room label and the period-with-room label never show together in column 1
                // of row 0.
                roomNumberLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("RoomNumberFormatted", converter: stringNullOrEmpty));
                courseGrid.Children.Add(roomNumberLabel, 1, 0);

                var daysOfferedLabel = new Label
                {
                    StyleId = "DaysOfferedLabel",
                    TextColor = textColor,
                    FontSize = captionSize,
                    FontFamily = "Roboto-Light",
                    LineBreakMode = LineBreakMode.WordWrap
                };
                daysOfferedLabel.SetBinding(Label.TextProperty, "OfferedCycleDaysFormatted");
                // Visible only while HasFaculty is false, and then it fills cell (0,1), the cell
                // the faculty list would use.
                daysOfferedLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasFaculty", converter: invertBoolean));
                courseGrid.Children.Add(daysOfferedLabel, 0, 1);

                var facultyList = new StackLayout { Spacing = 8 };
                facultyList.SetBinding(BindableLayout.ItemsSourceProperty, "Faculty");
                // This is the opposite condition to daysOfferedLabel, so one of the two fills cell
                // (0,1). With HasFaculty true, the list shows and the days text moves down to row
                // 2.
                facultyList.SetBinding(VisualElement.IsVisibleProperty, "HasFaculty");
                var facultyTemplate = new DataTemplate();
                var facultyItem = new FacultyItemTemplate();
                // Chain for the faculty entries: the new template and its enclosing layouts come
                // first, then this template's own parents. With a null parentValues it is just
                // these four.
                facultyItem.parentValues = WithParents(facultyTemplate, facultyList, courseGrid, container);
                // Set before the template is attached, because the faculty loader dereferences
                // root on its first call.
                facultyItem.root = root;
                ((IDataTemplate)facultyTemplate).LoadTemplate = facultyItem.LoadDataTemplate;
                // BindableLayout calls the loader once per element of Faculty and sets each
                // created view's BindingContext to that element.
                BindableLayout.SetItemTemplate(facultyList, facultyTemplate);
                courseGrid.Children.Add(facultyList, 0, 1);

                var periodWithRoomLabel = new Label
                {
                    TextColor = textColor,
                    FontSize = captionSize,
                    FontFamily = "Roboto-Light",
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalOptions = LayoutOptions.End
                };
                periodWithRoomLabel.SetBinding(Label.TextProperty, "PeriodFormatted");
                // Takes the same cell as the room label but with the opposite condition: without a
                // room, the period takes row 0; with one, it drops to row 1 and the room label
                // takes row 0.
                periodWithRoomLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("RoomNumberFormatted", converter: stringNotNullOrEmpty));
                courseGrid.Children.Add(periodWithRoomLabel, 1, 0);

                var periodWithoutRoomLabel = new Label
                {
                    TextColor = textColor,
                    FontSize = captionSize,
                    FontFamily = "Roboto-Light",
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalOptions = LayoutOptions.End
                };
                periodWithoutRoomLabel.SetBinding(Label.TextProperty, "PeriodFormatted");
                // Labels bound through stringNullOrEmpty form one column-1 stack (room, period,
                // times in rows 0 to 2), and those bound through stringNotNullOrEmpty form the
                // other (period, times in rows 0 and 1). Each cell pairs one label from each, so
                // one per cell shows as long as the two converters return opposite values.
                periodWithoutRoomLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("RoomNumberFormatted", converter: stringNullOrEmpty));
                courseGrid.Children.Add(periodWithoutRoomLabel, 1, 1);

                var daysOfferedBelowLabel = new Label
                {
                    TextColor = textColor,
                    FontSize = captionSize,
                    FontFamily = "Roboto-Light",
                    LineBreakMode = LineBreakMode.WordWrap
                };
                daysOfferedBelowLabel.SetBinding(Label.TextProperty, "OfferedCycleDaysFormatted");
                // Bound to the upper label's IsVisible, not to HasFaculty, so it follows whatever
                // decides that label. With HasFaculty false, the upper label shows and this one
                // hides.
                daysOfferedBelowLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible", converter: invertBoolean, source: daysOfferedLabel));
                courseGrid.Children.Add(daysOfferedBelowLabel, 0, 2);

                var timesWithRoomLabel = new Label
                {
                    TextColor = textColor,
                    FontSize = captionSize,
                    FontFamily = "Roboto-Light",
                    LineBreakMode = LineBreakMode.NoWrap,
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.End
                };
                // NoWrap keeps the times on one line, and because column 1 is sized Auto, the
                // column widens to fit them.
                timesWithRoomLabel.SetBinding(Label.TextProperty, "StartEndTimes");
                timesWithRoomLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("RoomNumberFormatted", converter: stringNotNullOrEmpty));
                courseGrid.Children.Add(timesWithRoomLabel, 1, 1);

                var timesWithoutRoomLabel = new Label
                {
                    TextColor = textColor,
                    FontSize = captionSize,
                    FontFamily = "Roboto-Light",
                    LineBreakMode = LineBreakMode.NoWrap,
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.End
                };
                timesWithoutRoomLabel.SetBinding(Label.TextProperty, "StartEndTimes");
                timesWithoutRoomLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("RoomNumberFormatted", converter: stringNullOrEmpty));
                courseGrid.Children.Add(timesWithoutRoomLabel, 1, 2);

                container.Children.Add(courseGrid);

                // Hairline divider under the grid, inset 8 units on each side. Like the text
                // colour, it needs BorderPrimary to resolve.
                var separator = new BoxView
                {
                    Margin = new Thickness(8, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 0.61,
                    Color = (Color)FindResource("BorderPrimary")
                };
                // Binds to the whole course item and passes the page's element named
                // ScheduleCourseGrid as the converter parameter. That lookup runs once for each
                // row built, so the name must already be in the page's name scope when rows are
                // created.
                separator.SetBinding(VisualElement.IsVisibleProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("SeparatorVisibilityConverter"),
                    converterParameter: root.FindByName<object>("ScheduleCourseGrid")));
                container.Children.Add(separator);

                return container;
            }

            /// <summary>
            /// Returns the first match, so nearer ancestors override farther ones. Entries that are
            /// not VisualElements, such as the DataTemplate, are skipped. It returns null when no
            /// level has the key.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }

                // Application.Current can be null, so the fallback is guarded before its resources
                // are read.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                return null;
            }

            private object[] WithParents(params object[] elements)
            {
                // New elements go first so they are searched before inherited parents. For
                // example, parents [A, B] plus (t, l) gives [t, l, A, B].
                return elements.Concat(parentValues ?? new object[0]).ToArray();
            }
        }

        /// <summary>
        /// One faculty line of a course row: the page's faculty e-mail template.
        /// </summary>
        private sealed partial class FacultyItemTemplate
        {
            /// <summary>
            /// Set by the course template with the extended chain; loading here goes through root
            /// alone.
            /// </summary>
            internal object[] parentValues;
            internal StudentDailySchedulePage root;

            internal object LoadDataTemplate()
            {
                // Asks the page for a template and builds its content for every faculty entry, so
                // each entry gets its own view. The view's bindings resolve against the faculty
                // element that BindableLayout assigns.
                return root.CreateFacultyEmailTemplate().CreateContent();
            }
        }
    }
}
