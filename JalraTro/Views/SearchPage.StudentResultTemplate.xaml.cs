/*
 * Builds, in code, the view for one student search result on SearchPage: a one-pixel separator,
 * then a header with a photo or placeholder, the name, school text and cycle-day line, then a
 * block with absence, course, period and room/teacher text. GetStaticResource looks up colours,
 * converters and the icon font, checking the page's resources before the application's. Item
 * bindings have no explicit source, so they read from whatever BindingContext the returned view
 * ends up with. The two command bindings use the page as their source, so the commands come from
 * the page's view model while their parameters come from the item.
 */
using System;
using JalraTro.ViewModels;
using Xamarin.Forms;

using System.Net.Http;
using JalraTro.Services;
using System.Net.Http.Headers;
using Newtonsoft.Json;

using Xamarin.Essentials;
using JalraTro.Models;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;

namespace JalraTro.Views
{
    public partial class SearchPage : ContentPage
    {
       

        /// <summary>
        /// Looks in the page's own Resources first, so a page-level entry with the same key wins.
        /// If the key is missing there, it uses the application dictionary's indexer, which throws
        /// when the key is absent there too.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private View LoadStudentResultTemplate()
        {
            // These casts run once per built view. A resource whose type does not match throws
            // here, before any element exists.
            var stringNullOrEmptyConverter = (IValueConverter)GetStaticResource("StringNullOrEmptyBoolConverter");
            var textBluePrimary = (Color)GetStaticResource("TextBluePrimary");
            // The resource is stored as an OnPlatform<string>. Its conversion to string picks the
            // value for the platform the app is running on.
            var fontAwesome = (string)(OnPlatform<string>)GetStaticResource("FontAwesomeFontFamily");

            var root = new StackLayout
            {
                Spacing = 15,
                Padding = new Thickness(0, 0, 0, 10),
                BackgroundColor = (Color)GetStaticResource("LayoutPrimaryBackground")
            };

            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Setting source to the page makes the path resolve against the page, so
            // BindingContext.SelectStudentByStudentIdCommand reaches the page's view model rather
            // than the result item.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectStudentByStudentIdCommand", source: this));
            // This binding has no source, so it reads StudentPersonGuid from the item's
            // BindingContext. Tapping anywhere on the row therefore passes that student's id to
            // the page command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("StudentPersonGuid"));
            root.GestureRecognizers.Add(tapGesture);

            var separator = new BoxView
            {
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1,
                Color = (Color)GetStaticResource("BorderPrimary")
            };
            // The separator is the first child, so it draws above each result. Root's Spacing of
            // 15 then separates it from the content.
            root.Children.Add(separator);

            var content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 8,
                Padding = new Thickness(20, 10),
                Margin = new Thickness(0)
            };

            // Student header: photo or placeholder, name and school details
            var headerGrid = new Grid
            {
                ColumnSpacing = 16,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // The fixed 54 width matches the WidthRequest of both image frames. The star column
            // gives the details stack all remaining width.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(54) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var placeholderFrame = new Frame
            {
                CornerRadius = 6f,
                WidthRequest = 54,
                HeightRequest = 60,
                Padding = new Thickness(0, 0),
                IsClippedToBounds = true,
                HasShadow = false,
                BackgroundColor = (Color)GetStaticResource("HeaderPrimaryBackground"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            // The placeholder and the photo frame are both added without Grid.SetColumn, so both
            // sit in column 0 of the same cell. Both visibilities bind to Photo but through
            // different converters, so which frame shows depends on what those two converters
            // return for the same Photo value.
            placeholderFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Photo", converter: (IValueConverter)GetStaticResource("StringNotNullOrEmptyBoolConverter")));

            var placeholderIcon = new Label
            {
                Text = "\uF007",
                TextColor = (Color)GetStaticResource("NavigationSecondary"),
                FontSize = 36,
                TextTransform = TextTransform.Uppercase,
                FontFamily = fontAwesome,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10)
            };
            placeholderFrame.Content = placeholderIcon;
            headerGrid.Children.Add(placeholderFrame);

            var photoFrame = new Frame
            {
                CornerRadius = 6f,
                WidthRequest = 54,
                HeightRequest = 60,
                Padding = new Thickness(0, 0),
                IsClippedToBounds = true,
                HasShadow = false,
                BackgroundColor = (Color)GetStaticResource("LayoutSecondaryBackground"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            // This converter instance is the same one reused for most visibility bindings below.
            photoFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Photo", converter: stringNullOrEmptyConverter));

            var photoButton = new ImageButton
            {
                Aspect = Aspect.AspectFill,
                WidthRequest = 54,
                HeightRequest = 60,
                VerticalOptions = LayoutOptions.Center
            };
            photoButton.SetBinding(ImageButton.SourceProperty, new Binding("PhotoImageSource"));
            // Like the row tap, the command path is resolved against the page, while the parameter
            // on the next line is the item's Photo value.
            photoButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.ShowPhotoPopup", source: this));
            photoButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("Photo"));
            photoFrame.Content = photoButton;
            headerGrid.Children.Add(photoFrame);

            var detailsStack = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 3,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Column 1 is the star-width column, beside the image cell.
            Grid.SetColumn(detailsStack, 1);

            var nameLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextTransform = TextTransform.Uppercase,
                FontFamily = "Roboto-Regular",
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = textBluePrimary
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("FullNameWithStudentId"));
            detailsStack.Children.Add(nameLabel);

            var schoolLabel = new Label
            {
                FontFamily = "Roboto-Light",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = textBluePrimary,
                LineBreakMode = LineBreakMode.WordWrap
            };
            schoolLabel.SetBinding(Label.TextProperty, new Binding("BuildingSchoolLevelText"));
            // Text and visibility bind to the same property, so the label's visibility follows the
            // converter's result for that text.
            schoolLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BuildingSchoolLevelText", converter: stringNullOrEmptyConverter));
            detailsStack.Children.Add(schoolLabel);

            var cycleDayLabel = new Label
            {
                TextColor = textBluePrimary,
                LineBreakMode = LineBreakMode.NoWrap
            };
            // The line's visibility depends only on CycleDay. The translated prefix and the
            // separator span do not affect it.
            cycleDayLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("CycleDay", converter: stringNullOrEmptyConverter));

            var cycleDayText = new FormattedString();
            var todaySpan = new Span
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Span)),
                FontFamily = "Roboto-Medium"
            };
            // ProvideValue is called with no service provider, and its result is passed to
            // SetBinding as the binding for the span's text. The prefix therefore comes from that
            // binding, not from a fixed string.
            todaySpan.SetBinding(Span.TextProperty, new TranslateExtension { Text = "TodayLabel" }.ProvideValue(null));
            cycleDayText.Spans.Add(todaySpan);

            var separatorSpan = new Span
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Span)),
                Text = ": ",
                FontFamily = "Roboto-Medium"
            };
            cycleDayText.Spans.Add(separatorSpan);

            var cycleDaySpan = new Span
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Span)),
                FontFamily = "Roboto-Light"
            };
            cycleDaySpan.SetBinding(Span.TextProperty, new Binding("CycleDay"));
            // With the three spans in this order, the label reads as the translated prefix, then
            // ": ", then the CycleDay value. For example, a CycleDay of "3" shows as "<prefix>:
            // 3".
            cycleDayText.Spans.Add(cycleDaySpan);

            cycleDayLabel.FormattedText = cycleDayText;
            detailsStack.Children.Add(cycleDayLabel);

            headerGrid.Children.Add(detailsStack);
            content.Children.Add(headerGrid);

            // Current location of the student
            var locatorGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 16,
                RowSpacing = 3
            };
            // The whole locator block is hidden or shown by the boolean HasLocatorText, bound
            // directly with no converter. Each label inside still has its own visibility binding.
            locatorGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasLocatorText"));
            locatorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            locatorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            locatorGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            locatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(54) });
            // This column layout repeats the header's 54 plus star widths, so the locator text
            // lines up under the name and details.
            locatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var locatorIcon = new Label
            {
                Text = "\uF3C5",
                TextColor = textBluePrimary,
                FontSize = 34,
                TextTransform = TextTransform.Uppercase,
                FontFamily = fontAwesome,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0)
            };
            Grid.SetRow(locatorIcon, 0);
            Grid.SetColumn(locatorIcon, 0);
            // Spanning all three rows keeps the icon in column 0 beside every text line.
            Grid.SetRowSpan(locatorIcon, 3);
            locatorGrid.Children.Add(locatorIcon);

            var absenceLabel = new Label
            {
                FontFamily = "Roboto-Light",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HeightRequest = 34,
                TextColor = textBluePrimary
            };
            // absenceLabel and courseLabel are both placed at row 0, column 1. They share that
            // cell, and their separate visibility bindings decide which one shows.
            Grid.SetRow(absenceLabel, 0);
            Grid.SetColumn(absenceLabel, 1);
            absenceLabel.SetBinding(Label.TextProperty, new Binding("AbsenceLocatorText"));
            absenceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AbsenceLocatorText", converter: stringNullOrEmptyConverter));
            locatorGrid.Children.Add(absenceLabel);

            var courseLabel = new Label
            {
                FontFamily = "Roboto-Light",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = textBluePrimary
            };
            Grid.SetRow(courseLabel, 0);
            Grid.SetColumn(courseLabel, 1);
            courseLabel.SetBinding(Label.TextProperty, new Binding("CourseName"));
            courseLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("CourseName", converter: stringNullOrEmptyConverter));
            locatorGrid.Children.Add(courseLabel);

            var periodLabel = new Label
            {
                FontFamily = "Roboto-Light",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = textBluePrimary
            };
            // Period text goes on row 1 and room/teacher text on row 2. All three rows are auto
            // height, so each row is sized by the label it holds.
            Grid.SetRow(periodLabel, 1);
            Grid.SetColumn(periodLabel, 1);
            periodLabel.SetBinding(Label.TextProperty, new Binding("PeriodFormattedText"));
            periodLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("PeriodFormattedText", converter: stringNullOrEmptyConverter));
            locatorGrid.Children.Add(periodLabel);

            var roomTeacherLabel = new Label
            {
                FontFamily = "Roboto-Light",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = textBluePrimary
            };
            Grid.SetRow(roomTeacherLabel, 2);
            Grid.SetColumn(roomTeacherLabel, 1);
            roomTeacherLabel.SetBinding(Label.TextProperty, new Binding("RoomTeacherFormattedText"));
            roomTeacherLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("RoomTeacherFormattedText", converter: stringNullOrEmptyConverter));
            locatorGrid.Children.Add(roomTeacherLabel);

            content.Children.Add(locatorGrid);
            // The content stack is added to root only after all its children exist. Root therefore
            // holds exactly two children: the separator and this content.
            root.Children.Add(content);

            // The caller receives a new, unattached view tree on each call. Nothing is cached
            // between calls.
            return root;
        }
    }
}
