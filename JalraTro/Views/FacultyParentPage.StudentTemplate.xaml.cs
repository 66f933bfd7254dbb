/*
 * Builds, in code, the visual tree for one student entry on the faculty/parent page, and adds a
 * helper that resolves colors, converters and fonts from page or app resources.
 * CreateStudentTemplate calls FindResource for every themed value, so each key it names must exist
 * in one of the two dictionaries when it runs. Bindings with no source resolve against the
 * BindingContext the returned view receives. Bindings with source: this reach through the page's
 * own BindingContext for the commands. Each call returns a new, unshared tree.
 */
using System;
using JalraTro.Views.Converter;
using Xamarin.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;

namespace JalraTro.Views
{
    public partial class FacultyParentPage : ContentPage
    {

        ///
        /// Look up a resource of the page or of the application
        /// 
        private T FindResource<T>(string key)
        {
            // Page-level resources win over application resources with the same key. A null
            // Resources dictionary skips straight to the application lookup. A value of the wrong
            // type throws InvalidCastException here.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;

            // Fallback lookup uses the ResourceDictionary indexer, which throws
            // KeyNotFoundException when the key is absent. A missing key therefore fails the whole
            // template build rather than returning a default.
            return (T)Application.Current.Resources[key];
        }

        ///
        /// Build the layout of one student entry
        /// 
        private View CreateStudentTemplate()
        {
            // Outer container: a 1-unit separator on top, then the content block. The bottom
            // padding of 10 spaces consecutive entries apart.
            var entryLayout = new StackLayout
            {
                Spacing = 15,
                Padding = new Thickness(0, 0, 0, 10),
                BackgroundColor = FindResource<Color>("LayoutPrimaryBackground")
            };

            // The tap is attached to the whole entry, so touching anywhere outside the photo
            // button selects the student.
            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The source is the page, so the command is taken from the page's BindingContext and
            // not from the student item bound to this entry.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectStudentByStudentIdCommand", source: this));
            // This binding has no source, so it reads StudentID from the entry's own
            // BindingContext. The tapped student's id becomes the command argument.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("StudentID"));
            entryLayout.GestureRecognizers.Add(tapGesture);

            // Full-width hairline drawn first in every entry, acting as the divider from the
            // previous entry.
            var separator = new BoxView
            {
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1,
                Color = FindResource<Color>("BorderPrimary")
            };
            entryLayout.Children.Add(separator);

            // Holds the header grid and the locator grid in that order, with 20 horizontal and 10
            // vertical padding.
            var contentLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 8,
                Padding = new Thickness(20, 10),
                Margin = new Thickness(0)
            };

            // Two columns: a fixed 54-wide column sized to match the 54-wide photo frames, and a
            // star column taking the remaining width for the text.
            var headerGrid = new Grid
            {
                ColumnSpacing = 16,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // Keep this width in step with WidthRequest of both frames and with the first column
            // of locatorGrid, so the icons and text line up vertically.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(54) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Placeholder icon frame
            var initialsPhotoFrame = new Frame
            {
                CornerRadius = 6,
                WidthRequest = 54,
                HeightRequest = 60,
                Padding = new Thickness(0, 0),
                IsClippedToBounds = true,
                HasShadow = false,
                BackgroundColor = FindResource<Color>("HeaderPrimaryBackground"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            // Both frames sit in the same cell and bind visibility to Photo through differently
            // named converters. Which of them shows for a given Photo depends on how those two
            // resources evaluate it.
            initialsPhotoFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Photo", converter: FindResource<IValueConverter>("StringNotNullOrEmptyBoolConverter")));

            // Glyph label rendered with the resource font family. The explicit cast of
            // OnPlatform<string> yields the font name for the current runtime platform.
            var placeholderIconLabel = new Label
            {
                Text = "\uF007",
                TextColor = FindResource<Color>("NavigationSecondary"),
                FontSize = 36,
                TextTransform = TextTransform.Uppercase,
                FontFamily = (string)FindResource<OnPlatform<string>>("FontAwesomeFontFamily"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10)
            };
            // The glyph fills the frame, whose clipping and corner radius of 6 trim it to the
            // rounded box.
            initialsPhotoFrame.Content = placeholderIconLabel;
            // No column is set, so the frame goes into column 0, row 0.
            headerGrid.Children.Add(initialsPhotoFrame);

            // Photo frame
            var photoFrame = new Frame
            {
                CornerRadius = 6,
                WidthRequest = 54,
                HeightRequest = 60,
                Padding = new Thickness(0, 0),
                IsClippedToBounds = true,
                HasShadow = false,
                BackgroundColor = FindResource<Color>("LayoutSecondaryBackground"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            // Same Photo value as the other frame, but with the StringNullOrEmptyBoolConverter
            // resource.
            photoFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Photo", converter: FindResource<IValueConverter>("StringNullOrEmptyBoolConverter")));

            // AspectFill scales the image to cover the whole 54x60 box, cropping the overflow,
            // which the frame then clips.
            var photoImageButton = new ImageButton
            {
                Aspect = Aspect.AspectFill,
                WidthRequest = 54,
                HeightRequest = 60,
                VerticalOptions = LayoutOptions.Center
            };
            // The image comes from PhotoImageSource, while the command parameter below uses Photo.
            // Both must be kept consistent on the item.
            photoImageButton.SetBinding(ImageButton.SourceProperty, new Binding("PhotoImageSource"));
            // Like the entry's tap, this command is read from the page's BindingContext. Tapping
            // the photo runs ShowPhotoPopup with the item's Photo value.
            photoImageButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.ShowPhotoPopup", source: this));
            photoImageButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("Photo"));
            photoFrame.Content = photoImageButton;
            headerGrid.Children.Add(photoFrame);

            // Student details
            var detailsLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 3,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Column 1 is the star column, so the text wraps within the width left after the
            // 54-wide photo column and the 16 spacing.
            Grid.SetColumn(detailsLayout, 1);

            var fullNameLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextTransform = TextTransform.Uppercase,
                FontFamily = "Roboto-Regular",
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = FindResource<Color>("TextBluePrimary")
            };
            // Single bound string; the id text comes from the item, not from this view.
            fullNameLabel.SetBinding(Label.TextProperty, new Binding("FullNameWithStudentId"));
            detailsLayout.Children.Add(fullNameLabel);

            var buildingNameLevelLabel = new Label
            {
                FontFamily = "Roboto-Light",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = FindResource<Color>("TextBluePrimary"),
                LineBreakMode = LineBreakMode.WordWrap
            };
            buildingNameLevelLabel.SetBinding(Label.TextProperty, new Binding("BuildingSchoolLevelText"));
            // The label is hidden via the converter on the same property it displays, so no empty
            // line takes space.
            buildingNameLevelLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BuildingSchoolLevelText", converter: FindResource<IValueConverter>("StringNullOrEmptyBoolConverter")));
            detailsLayout.Children.Add(buildingNameLevelLabel);

            // NoWrap keeps the composed "label:day" text on one line.
            var cycleDayLabel = new Label
            {
                TextColor = FindResource<Color>("TextBluePrimary"),
                LineBreakMode = LineBreakMode.NoWrap
            };
            // Visibility depends on CycleDay only, so the translated prefix is not shown on its
            // own.
            cycleDayLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("CycleDay", converter: FindResource<IValueConverter>("StringNullOrEmptyBoolConverter")));

            var cycleDayText = new FormattedString();

            var todaySpan = new Span
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Span)),
                FontFamily = "Roboto-Medium"
            };
            // The TranslateExtension's result is passed as the binding for this span's text. The
            // prefix therefore follows the translation source rather than the student item.
            todaySpan.SetBinding(Span.TextProperty, new TranslateExtension { Text = "TodayLabel" }.ProvideValue(null));
            cycleDayText.Spans.Add(todaySpan);

            var separatorSpan = new Span
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Span)),
                Text = ":",
                FontFamily = "Roboto-Medium"
            };
            // No spaces surround the colon. With a translated prefix T and CycleDay D, the label
            // reads "T:D".
            cycleDayText.Spans.Add(separatorSpan);

            var cycleDaySpan = new Span
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Span)),
                FontFamily = "Roboto-Light"
            };
            // Only this span varies per student; the first two spans are the same for every entry.
            cycleDaySpan.SetBinding(Span.TextProperty, new Binding("CycleDay"));
            cycleDayText.Spans.Add(cycleDaySpan);

            // Spans render in insertion order: prefix, colon, then day.
            cycleDayLabel.FormattedText = cycleDayText;
            detailsLayout.Children.Add(cycleDayLabel);

            // Added after its column is set, so it lands in column 1 beside the frames.
            headerGrid.Children.Add(detailsLayout);
            contentLayout.Children.Add(headerGrid);

            // Locator details
            var locatorGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 16,
                RowSpacing = 3
            };
            // Bound straight to a boolean property without a converter. The item must expose
            // HasLocatorText for the whole locator block to show.
            locatorGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasLocatorText"));
            locatorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            locatorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            locatorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Same 54/star split as the header grid, so the location icon sits under the photo and
            // the lines under the student details.
            locatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(54) });
            locatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var locatorIconLabel = new Label
            {
                Text = "\uF3C5",
                TextColor = FindResource<Color>("TextBluePrimary"),
                FontSize = 34,
                TextTransform = TextTransform.Uppercase,
                FontFamily = (string)FindResource<OnPlatform<string>>("FontAwesomeFontFamily"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0)
            };
            Grid.SetRow(locatorIconLabel, 0);
            Grid.SetColumn(locatorIconLabel, 0);
            // Spanning all three auto rows keeps the icon at the top left while the text lines
            // stack beside it.
            Grid.SetRowSpan(locatorIconLabel, 3);
            locatorGrid.Children.Add(locatorIconLabel);

            var absenceLocatorLabel = new Label
            {
                FontFamily = "Roboto-Light",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HeightRequest = 34,
                TextColor = FindResource<Color>("TextBluePrimary")
            };
            // Row 0, column 1, with a fixed height of 34. Its visibility is governed by its own
            // text.
            Grid.SetRow(absenceLocatorLabel, 0);
            Grid.SetColumn(absenceLocatorLabel, 1);
            absenceLocatorLabel.SetBinding(Label.TextProperty, new Binding("AbsenceLocatorText"));
            absenceLocatorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AbsenceLocatorText", converter: FindResource<IValueConverter>("StringNullOrEmptyBoolConverter")));
            locatorGrid.Children.Add(absenceLocatorLabel);

            var courseNameLabel = new Label
            {
                FontFamily = "Roboto-Light",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = FindResource<Color>("TextBluePrimary")
            };
            // Placed in the same cell as absenceLocatorLabel. Their converters on
            // AbsenceLocatorText and CourseName decide whether one, both or neither appear there.
            Grid.SetRow(courseNameLabel, 0);
            Grid.SetColumn(courseNameLabel, 1);
            courseNameLabel.SetBinding(Label.TextProperty, new Binding("CourseName"));
            courseNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("CourseName", converter: FindResource<IValueConverter>("StringNullOrEmptyBoolConverter")));
            locatorGrid.Children.Add(courseNameLabel);

            var periodLocatorLabel = new Label
            {
                FontFamily = "Roboto-Light",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = FindResource<Color>("TextBluePrimary")
            };
            // Second text row. An auto row with a hidden label collapses, so no blank gap is left.
            Grid.SetRow(periodLocatorLabel, 1);
            Grid.SetColumn(periodLocatorLabel, 1);
            periodLocatorLabel.SetBinding(Label.TextProperty, new Binding("PeriodFormattedText"));
            periodLocatorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("PeriodFormattedText", converter: FindResource<IValueConverter>("StringNullOrEmptyBoolConverter")));
            locatorGrid.Children.Add(periodLocatorLabel);

            var roomTeacherLabel = new Label
            {
                FontFamily = "Roboto-Light",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = FindResource<Color>("TextBluePrimary")
            };
            // Third text row, the last one covered by the icon's row span of 3.
            Grid.SetRow(roomTeacherLabel, 2);
            Grid.SetColumn(roomTeacherLabel, 1);
            roomTeacherLabel.SetBinding(Label.TextProperty, new Binding("RoomTeacherFormattedText"));
            roomTeacherLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("RoomTeacherFormattedText", converter: FindResource<IValueConverter>("StringNullOrEmptyBoolConverter")));
            locatorGrid.Children.Add(roomTeacherLabel);

            // Added after the header, so location details always appear below the photo and name.
            contentLayout.Children.Add(locatorGrid);
            entryLayout.Children.Add(contentLayout);

            // The root returned holds no reference back to this method. Bindings resolve once a
            // BindingContext is assigned to the returned view.
            return entryLayout;
        }
    }
}
