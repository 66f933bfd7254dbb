/*
 * Builds in code the row view that a student list shows for each student, one fresh view tree per
 * item from the page's data template. The page and application resource dictionaries supply
 * colors, converters and the icon font, with the page's entries taking precedence. Each row binds
 * to one student item for its text, photo and visibility. Its tap and photo commands instead bind
 * through the page's own BindingContext, so they reach the page-level commands while passing the
 * item's values as parameters.
 */
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class ParentPage : ContentPage
    {

        private DataTemplate CreateStudentItemTemplate()
        {
            // The template holds a delegate rather than a built view, so CreateStudentItemView
            // runs again for each item that is rendered and no controls are shared between rows.
            return new DataTemplate(CreateStudentItemView);
        }

        private object FindResource(string key)
        {
            // The page dictionary is checked first so that a page entry with the same key
            // overrides the application-wide one.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The application dictionary is indexed with no check, so a key missing from both
            // dictionaries is not handled here.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// The cast fails at runtime if the resource under this key is not a Color.
        /// </summary>
        private Color ResourceColor(string key) => (Color)FindResource(key);

        private IValueConverter ResourceConverter(string key) => (IValueConverter)FindResource(key);

        private View CreateStudentItemView()
        {
            var root = new StackLayout
            {
                Spacing = 15,
                Padding = new Thickness(0, 0, 0, 10),
                BackgroundColor = ResourceColor("LayoutPrimaryBackground")
            };

            // The gesture sits on the whole row, so a tap anywhere outside the photo button
            // selects the student.
            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // With source set to the page, the path resolves against the page's BindingContext
            // rather than the row's student item, which has no such command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.SelectStudentByStudentIdCommand", source: this));
            // The parameter has no source, so it comes from the row's own item, and the page
            // command receives that student's StudentID.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "StudentID");
            root.GestureRecognizers.Add(tapGesture);

            // A one-unit line drawn at the top of every row, which acts as the divider from the
            // row above.
            var separator = new BoxView
            {
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1,
                Color = ResourceColor("BorderPrimary")
            };
            root.Children.Add(separator);

            var content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 8,
                Padding = new Thickness(20, 10),
                Margin = new Thickness(0)
            };

            // Header: photo or placeholder with the student's name and details
            var headerGrid = new Grid
            {
                ColumnSpacing = 16,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // The fixed 54-unit first column matches the 54-unit photo frames, and the star column
            // gives the rest of the width to the details.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(54) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // The placeholder frame and the photo frame both go into row 0, column 0 and overlap
            // there; which one shows is decided by their visibility bindings.
            var placeholderFrame = new Frame
            {
                CornerRadius = 6,
                WidthRequest = 54,
                HeightRequest = 60,
                Padding = new Thickness(0, 0),
                IsClippedToBounds = true,
                HasShadow = false,
                BackgroundColor = ResourceColor("HeaderPrimaryBackground"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            // The placeholder's visibility comes from Photo through one converter resource, and
            // the photo frame below uses a different converter on the same value.
            placeholderFrame.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Photo", converter: ResourceConverter("StringNotNullOrEmptyBoolConverter")));
            placeholderFrame.Content = new Label
            {
                Text = "\uF007",
                TextColor = ResourceColor("NavigationSecondary"),
                FontSize = 36,
                TextTransform = TextTransform.Uppercase,
                FontFamily = (string)(OnPlatform<string>)FindResource("FontAwesomeFontFamily"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10)
            };
            // No column is set, so the frame goes into column 0.
            headerGrid.Children.Add(placeholderFrame);

            var photoFrame = new Frame
            {
                CornerRadius = 6,
                WidthRequest = 54,
                HeightRequest = 60,
                Padding = new Thickness(0, 0),
                IsClippedToBounds = true,
                HasShadow = false,
                BackgroundColor = ResourceColor("LayoutSecondaryBackground"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            // This converter differs from the placeholder's, and the two frames fill the same
            // cell.
            photoFrame.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Photo", converter: ResourceConverter("StringNullOrEmptyBoolConverter")));

            var photoButton = new ImageButton
            {
                Aspect = Aspect.AspectFill,
                WidthRequest = 54,
                HeightRequest = 60,
                VerticalOptions = LayoutOptions.Center
            };
            photoButton.SetBinding(ImageButton.SourceProperty, "PhotoImageSource");
            // The command resolves on the page's BindingContext, while the parameter below is the
            // item's Photo, so the page command receives this student's photo value.
            photoButton.SetBinding(ImageButton.CommandProperty,
                new Binding("BindingContext.ShowPhotoPopup", source: this));
            photoButton.SetBinding(ImageButton.CommandParameterProperty, "Photo");
            photoFrame.Content = photoButton;
            headerGrid.Children.Add(photoFrame);

            var details = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 3,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Column 1 is set before the add so that the details fill the star column beside the
            // photo cell.
            Grid.SetColumn(details, 1);

            var nameLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextTransform = TextTransform.Uppercase,
                FontFamily = "Roboto-Regular",
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = ResourceColor("TextBluePrimary")
            };
            nameLabel.SetBinding(Label.TextProperty, "FullNameWithStudentId");
            details.Children.Add(nameLabel);

            var buildingLabel = new Label
            {
                FontFamily = "Roboto-Light",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = ResourceColor("TextBluePrimary"),
                LineBreakMode = LineBreakMode.WordWrap
            };
            buildingLabel.SetBinding(Label.TextProperty, "BuildingSchoolLevelText");
            // The label's visibility depends on the same property it displays, passed through the
            // converter resource.
            buildingLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("BuildingSchoolLevelText", converter: ResourceConverter("StringNullOrEmptyBoolConverter")));
            details.Children.Add(buildingLabel);

            var cycleDayLabel = new Label
            {
                TextColor = ResourceColor("TextBluePrimary"),
                LineBreakMode = LineBreakMode.NoWrap
            };
            // Visibility is bound on the whole label, so both spans show or hide together
            // according to CycleDay.
            cycleDayLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("CycleDay", converter: ResourceConverter("StringNullOrEmptyBoolConverter")));

            var todaySpan = new Span
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontFamily = "Roboto-Medium"
            };
            // The text comes from a translation lookup on the TodayLabel key, and the extension's
            // result is used as the binding.
            todaySpan.SetBinding(Span.TextProperty,
                new TranslateExtension { Text = "TodayLabel" }.ProvideValue(null));

            var cycleDaySpan = new Span
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontFamily = "Roboto-Light"
            };
            // The format puts a colon before the value; for a CycleDay of "3" this span reads ":
            // 3" after the translated text.
            cycleDaySpan.SetBinding(Span.TextProperty, new Binding("CycleDay", stringFormat: ": {0}"));

            var cycleDayText = new FormattedString();
            cycleDayText.Spans.Add(todaySpan);
            cycleDayText.Spans.Add(cycleDaySpan);
            cycleDayLabel.FormattedText = cycleDayText;
            details.Children.Add(cycleDayLabel);

            headerGrid.Children.Add(details);
            content.Children.Add(headerGrid);

            // Locator: where the student currently is
            var locatorGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 16,
                RowSpacing = 3
            };
            // This binds straight to a boolean on the item, with no converter, and it hides the
            // whole locator block.
            locatorGrid.SetBinding(VisualElement.IsVisibleProperty, "HasLocatorText");
            // There are three auto rows, one for each locator line.
            locatorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            locatorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            locatorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            locatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(54) });
            locatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // The icon spans all three rows in column 0 and keeps the 54-unit column, so the
            // locator text lines up with the details above.
            var locatorIcon = new Label
            {
                Text = "\uF3C5",
                TextColor = ResourceColor("TextBluePrimary"),
                FontSize = 34,
                TextTransform = TextTransform.Uppercase,
                FontFamily = (string)(OnPlatform<string>)FindResource("FontAwesomeFontFamily"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0)
            };
            Grid.SetRow(locatorIcon, 0);
            Grid.SetColumn(locatorIcon, 0);
            Grid.SetRowSpan(locatorIcon, 3);
            locatorGrid.Children.Add(locatorIcon);

            // The absence label and the course label below both go into row 0, column 1 and
            // overlap. Each one shows or hides on its own text through the converter in
            // CreateLocatorLabel.
            var absenceLabel = CreateLocatorLabel(0, "AbsenceLocatorText");
            // A 34-unit height matches the icon's font size, so the first row is at least as tall
            // as the icon when the absence text shows.
            absenceLabel.HeightRequest = 34;
            locatorGrid.Children.Add(absenceLabel);

            locatorGrid.Children.Add(CreateLocatorLabel(0, "CourseName"));
            locatorGrid.Children.Add(CreateLocatorLabel(1, "PeriodFormattedText"));
            locatorGrid.Children.Add(CreateLocatorLabel(2, "RoomTeacherFormattedText"));

            content.Children.Add(locatorGrid);
            root.Children.Add(content);

            return root;
        }

        /// <summary>
        /// Makes one locator line for column 1 of the locator grid. Its text and its visibility
        /// both bind to the given path, so each line's visibility follows its own value through the
        /// shared converter resource.
        /// </summary>
        private Label CreateLocatorLabel(int row, string path)
        {
            var label = new Label
            {
                FontFamily = "Roboto-Light",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = ResourceColor("TextBluePrimary")
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 1);
            label.SetBinding(Label.TextProperty, path);
            // The binding has no source, so it resolves against the row's student item, like the
            // text binding.
            label.SetBinding(VisualElement.IsVisibleProperty,
                new Binding(path, converter: ResourceConverter("StringNullOrEmptyBoolConverter")));
            return label;
        }
    }
}
