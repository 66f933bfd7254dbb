/*
 * Builds, in code, the visual tree for one student row in a search list: a 1-unit top rule, then a
 * header with a photo or placeholder frame beside name, school and cycle-day text, then a location
 * block with course, period and room lines. Item values bind by path against the row's own binding
 * context. The tap and photo commands bind to the BindingContext of an element found by name
 * through parentValues. Colors, converters and the icon font family come from GetTemplateResource,
 * which also reads parentValues, so that array must be set before LoadDataTemplate runs.
 */
using System;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.CustomControls;
namespace JalraTro.Views
{
    public partial class FacultyParentPage : global::Xamarin.Forms.ContentPage
    {
        private sealed partial class SearchRecordTemplate
        {
            /// <summary>
            /// Objects searched in array order for resources and named elements, so an earlier
            /// entry wins. It must be non-null before LoadDataTemplate is called, because both
            /// lookup helpers loop over it without a null check.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Creates a fresh tree on each call, so each list cell gets its own controls. Children
            /// are added in the order they stack vertically.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Looked up once and shared by the command bindings below. If no name scope yields
                // it, the result is null and those bindings get no explicit source, so they
                // resolve against the row's own binding context instead.
                object pageReference = GetReferencedElement("facultyParentPage");

                var studentItem = new StackLayout
                {
                    Spacing = 15d,
                    Padding = new Thickness(0d, 0d, 0d, 10d),
                    BackgroundColor = GetTemplateResource<Color>("LayoutPrimaryBackground")
                };

                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The command is reached through the found element's BindingContext, while the
                // parameter binds to the row item, so a tap passes this student's
                // StudentPersonGuid to it.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectSearchStudentByStudentIdCommand", source: pageReference));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("StudentPersonGuid"));
                studentItem.GestureRecognizers.Add(tapGesture);

                var separator = new BoxView
                {
                    VerticalOptions = LayoutOptions.Fill,
                    Margin = new Thickness(0d),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 1d,
                    Color = GetTemplateResource<Color>("BorderPrimary")
                };
                // Added first so the 1-unit rule sits above the content as a divider between rows.
                // With Spacing 15, the content starts 15 units below it.
                studentItem.Children.Add(separator);

                var content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 8d,
                    Padding = new Thickness(20d, 10d),
                    Margin = new Thickness(0d)
                };

                var headerGrid = new Grid
                {
                    ColumnSpacing = 16d,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                // Column 0 is fixed at 54 to match the frame width, and column 1 takes the
                // remaining width for the text block.
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(54d) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // Both frames land in column 0, row 0 and overlap. Their IsVisible bindings apply
                // two different converters to the same Photo value, so which frame shows depends
                // on those converters' outputs.
                var placeholderFrame = CreatePhotoFrame(GetTemplateResource<Color>("HeaderPrimaryBackground"));
                placeholderFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Photo", converter: GetTemplateResource<IValueConverter>("StringNotNullOrEmptyBoolConverter")));
                var placeholderIcon = new Label
                {
                    Text = "\uF007",
                    TextColor = GetTemplateResource<Color>("NavigationSecondary"),
                    FontSize = 36d,
                    TextTransform = TextTransform.Uppercase,
                    FontFamily = (string)GetTemplateResource<OnPlatform<string>>("FontAwesomeFontFamily"),
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(10d)
                };
                placeholderFrame.Content = placeholderIcon;
                headerGrid.Children.Add(placeholderFrame);

                var photoFrame = CreatePhotoFrame(GetTemplateResource<Color>("LayoutSecondaryBackground"));
                photoFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Photo", converter: GetTemplateResource<IValueConverter>("StringNullOrEmptyBoolConverter")));
                var photoButton = new ImageButton
                {
                    Aspect = Aspect.AspectFill,
                    WidthRequest = 54d,
                    HeightRequest = 60d,
                    VerticalOptions = LayoutOptions.Center
                };
                // The displayed image comes from PhotoImageSource, while the raw Photo value is
                // what gets handed to the page's ShowPhotoPopup command on click.
                photoButton.SetBinding(ImageButton.SourceProperty, new Binding("PhotoImageSource"));
                photoButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.ShowPhotoPopup", source: pageReference));
                photoButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("Photo"));
                photoFrame.Content = photoButton;
                headerGrid.Children.Add(photoFrame);

                var details = new StackLayout
                {
                    Padding = new Thickness(0d),
                    Spacing = 3d,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Placed in column 1 beside the photo. Grid children with no column set default to
                // column 0, which is where both frames sit.
                Grid.SetColumn(details, 1);

                var nameLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextTransform = TextTransform.Uppercase,
                    FontFamily = "Roboto-Regular",
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = GetTemplateResource<Color>("TextBluePrimary")
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("FullNameWithStudentId"));
                details.Children.Add(nameLabel);

                var schoolLabel = new Label
                {
                    FontFamily = "Roboto-Light",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = GetTemplateResource<Color>("TextBluePrimary"),
                    LineBreakMode = LineBreakMode.WordWrap
                };
                schoolLabel.SetBinding(Label.TextProperty, new Binding("BuildingSchoolLevelText"));
                // Text and visibility bind to the same path, so the label is shown or hidden by
                // the converter's result for that string.
                schoolLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BuildingSchoolLevelText", converter: GetTemplateResource<IValueConverter>("StringNullOrEmptyBoolConverter")));
                details.Children.Add(schoolLabel);

                var cycleDayLabel = new Label
                {
                    TextColor = GetTemplateResource<Color>("TextBluePrimary"),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                cycleDayLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("CycleDay", converter: GetTemplateResource<IValueConverter>("StringNullOrEmptyBoolConverter")));
                // Computed once and shared by the three spans. Together they render the translated
                // TodayLabel text, a colon, then the CycleDay value, with no space added between
                // them.
                var smallSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                var todaySpan = new Span { FontSize = smallSize, FontFamily = "Roboto-Medium" };
                // The markup extension is used directly in code with no service provider. Its
                // result for the key is applied as the span's text binding instead of a fixed
                // literal.
                todaySpan.SetBinding(Span.TextProperty, new TranslateExtension { Text = "TodayLabel" }.ProvideValue(null));
                var separatorSpan = new Span { FontSize = smallSize, Text = ":", FontFamily = "Roboto-Medium" };
                var cycleDaySpan = new Span { FontSize = smallSize, FontFamily = "Roboto-Light" };
                cycleDaySpan.SetBinding(Span.TextProperty, new Binding("CycleDay"));
                var cycleDayText = new FormattedString();
                cycleDayText.Spans.Add(todaySpan);
                cycleDayText.Spans.Add(separatorSpan);
                cycleDayText.Spans.Add(cycleDaySpan);
                cycleDayLabel.FormattedText = cycleDayText;
                details.Children.Add(cycleDayLabel);

                headerGrid.Children.Add(details);
                content.Children.Add(headerGrid);

                var locatorGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 16d,
                    RowSpacing = 3d
                };
                // The whole location block is shown or hidden by the item's HasLocatorText value,
                // on top of the per-line visibility set in CreateLocatorLabel.
                locatorGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasLocatorText"));
                locatorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                locatorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                locatorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                locatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(54d) });
                locatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var locatorIcon = new Label
                {
                    Text = "\uF3C5",
                    TextColor = GetTemplateResource<Color>("TextBluePrimary"),
                    FontSize = 34d,
                    TextTransform = TextTransform.Uppercase,
                    FontFamily = (string)GetTemplateResource<OnPlatform<string>>("FontAwesomeFontFamily"),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0d)
                };
                Grid.SetRow(locatorIcon, 0);
                Grid.SetColumn(locatorIcon, 0);
                // The icon spans all three auto rows in column 0, so the text lines in column 1
                // stack beside a single icon.
                Grid.SetRowSpan(locatorIcon, 3);
                locatorGrid.Children.Add(locatorIcon);

                // AbsenceLocatorText and CourseName are both placed in row 0 of column 1. The
                // fixed height of 34 is set only on the absence line and equals the icon's
                // FontSize.
                var absenceLabel = CreateLocatorLabel("AbsenceLocatorText", 0);
                absenceLabel.HeightRequest = 34d;
                locatorGrid.Children.Add(absenceLabel);

                locatorGrid.Children.Add(CreateLocatorLabel("CourseName", 0));
                locatorGrid.Children.Add(CreateLocatorLabel("PeriodFormattedText", 1));
                locatorGrid.Children.Add(CreateLocatorLabel("RoomTeacherFormattedText", 2));

                content.Children.Add(locatorGrid);
                studentItem.Children.Add(content);
                return studentItem;
            }

            /// <summary>
            /// Shared by the placeholder and the photo so both present the same 54 by 60 rounded
            /// box at the top of column 0. IsClippedToBounds keeps the AspectFill image inside the
            /// 6-unit corners.
            /// </summary>
            private Frame CreatePhotoFrame(Color backgroundColor)
            {
                return new Frame
                {
                    CornerRadius = 6f,
                    WidthRequest = 54d,
                    HeightRequest = 60d,
                    Padding = new Thickness(0d, 0d),
                    IsClippedToBounds = true,
                    HasShadow = false,
                    BackgroundColor = backgroundColor,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start
                };
            }

            /// <summary>
            /// Builds one small text line in column 1 at the given row. Its text and visibility
            /// bind to the same path, so the line's visibility follows the converter's result for
            /// its own value.
            /// </summary>
            private Label CreateLocatorLabel(string path, int row)
            {
                var label = new Label
                {
                    FontFamily = "Roboto-Light",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = GetTemplateResource<Color>("TextBluePrimary")
                };
                Grid.SetRow(label, row);
                Grid.SetColumn(label, 1);
                label.SetBinding(Label.TextProperty, new Binding(path));
                label.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: GetTemplateResource<IValueConverter>("StringNullOrEmptyBoolConverter")));
                return label;
            }

            /// <summary>
            /// Returns the first match from the VisualElement entries of parentValues, then from
            /// the application resources, else default(T), which is null for converter lookups. A
            /// value stored under the key with an unrelated type makes the cast throw rather than
            /// fall through to the next source.
            /// </summary>
            private T GetTemplateResource<T>(string key)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out object value))
                        return (T)value;
                }
                // Reached only when no entry in parentValues holds the key. Application.Current is
                // checked for null before its resources are read.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return (T)appValue;
                return default(T);
            }

            /// <summary>
            /// Walks parentValues in order and asks each Element's name scope for the name,
            /// returning the first non-null hit. Entries that are not Elements, or have no name
            /// scope, are skipped by the type test and the null-conditional call.
            /// </summary>
            private object GetReferencedElement(string name)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is Element element)
                    {
                        object found = NameScope.GetNameScope(element)?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }
        }
    }
}
