/*
 * Builds, in code, the view for a student's location and schedule, and returns it as a plain
 * object, which matches the Func<object> signature that DataTemplate's constructor accepts. Every
 * binding has no explicit source, so all of them resolve against whatever BindingContext the
 * returned grid receives. An outer two-row grid holds a building/school-level line in row 0. Row 1
 * holds either a "today" line or a detail grid, chosen by the HasLocatorText flag. Translate
 * supplies localized text to several of the labels.
 */
namespace JalraTro.Views
{
    using Xamarin.CommunityToolkit.Extensions;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Interaction logic for StudentPage.xaml
    /// </summary>
    public partial class StudentPage : ContentPage
    {
		/// <summary>
		/// Load the data template
		/// </summary>
        object CreateLocationView()
		{
			// Both outer rows are Auto-sized and RowSpacing adds 6 units between them; the top
			// margin of 10 separates this block from whatever sits above it.
			Grid grid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0, 10, 0, 0),
				RowSpacing = 6,
				RowDefinitions = { new RowDefinition { Height = GridLength.Auto }
					, new RowDefinition { Height = GridLength.Auto }
				}
			};

			Label buildingSchoolScheduleLabel = new Label();
			buildingSchoolScheduleLabel.SetValue(Grid.RowProperty, 0);
			buildingSchoolScheduleLabel.TextColor = (Color)Application.Current.Resources["TextBluePrimary"];
			// The label hides itself when BuildingSchoolLevelText is null or empty per the
			// converter resource. Every Application.Current.Resources lookup here throws if the
			// key is missing or holds another type, so this method needs the application resources
			// already loaded.
			buildingSchoolScheduleLabel.SetBinding(Label.IsVisibleProperty, new Binding("BuildingSchoolLevelText", converter: (IValueConverter)Application.Current.Resources["StringNullOrEmptyBoolConverter"]));

			// The text comes from the span's binding rather than Label.Text, because a label that
			// has FormattedText displays its spans.
			var buildingSchoolLevelSpan = new Span { FontFamily = "Roboto-Medium", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Span)) };
			buildingSchoolLevelSpan.SetBinding(Span.TextProperty, new Binding("BuildingSchoolLevelText"));
			buildingSchoolScheduleLabel.FormattedText = new FormattedString();
			buildingSchoolScheduleLabel.FormattedText.Spans.Add(buildingSchoolLevelSpan);

			var todayScheduleLabel = new Label();
			todayScheduleLabel.FormattedText = new FormattedString();
			todayScheduleLabel.SetValue(Grid.RowProperty, 1);
			todayScheduleLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.NoWrap);
			// This label and todayScheduleGrid both sit in outer row 1. The label binds
			// HasLocatorText through InvertBooleanConverter while the grid binds it directly, so
			// they take turns on that flag instead of stacking.
			todayScheduleLabel.SetBinding(Label.IsVisibleProperty, new Binding("HasLocatorText", converter: (IValueConverter)Application.Current.Resources["InvertBooleanConverter"]));

			var todayScheduleLabelSpan = new Span { FontFamily = "Roboto-Regular", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Span)), TextColor = (Color)Application.Current.Resources["TextBluePrimary"] };
			// Translate returns a binding to the localized string for the key, so the text follows
			// the app's translation rather than the data item.
			todayScheduleLabelSpan.SetBinding(Span.TextProperty, Translate("TodayLabel"));
			todayScheduleLabel.FormattedText.Spans.Add(todayScheduleLabelSpan);

			var cycleDayScheduleLabelSpan = new Span {
				FontFamily="Roboto-Light"
				,FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Span))
				,TextColor = (Color)Application.Current.Resources["TextBluePrimary"]
			};

			// The format adds a colon prefix: with the translated "TodayLabel" text in the first
			// span and CycleDay 3, the label reads that text followed by ": 3".
			cycleDayScheduleLabelSpan.SetBinding(Span.TextProperty, new Binding("CycleDay", stringFormat: ": {0}"));
			todayScheduleLabel.FormattedText.Spans.Add(cycleDayScheduleLabelSpan);

			Grid todayScheduleGrid = new Grid();
			todayScheduleGrid.SetValue(Grid.RowProperty, 1);

			todayScheduleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			// Column 0 is sized to the icon, column 1 stretches over the remaining width, and
			// column 2 is sized to the today/cycle-day text. Long text in column 2 therefore
			// squeezes column 1 rather than wrapping, given NoWrap.
			todayScheduleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
			todayScheduleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			todayScheduleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			todayScheduleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			todayScheduleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			todayScheduleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			// All four rows are Auto with no spacing, so a row whose labels are hidden should take
			// up no height and leave no gap.
			todayScheduleGrid.RowSpacing = 0;
			todayScheduleGrid.ColumnSpacing = 10;
			todayScheduleGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
			todayScheduleGrid.VerticalOptions = LayoutOptions.FillAndExpand;
			// Bound without a converter, the opposite of todayScheduleLabel above.
			todayScheduleGrid.SetBinding(Grid.IsVisibleProperty, new Binding("HasLocatorText"));

			//locator icon
			Label locatorIconLabel = new Label();
			locatorIconLabel.SetValue(Grid.RowProperty, 0);

			locatorIconLabel.SetValue(Grid.ColumnProperty, 0);
			// Spanning all four rows keeps the glyph in a column of its own, to the left of every
			// detail line.
			locatorIconLabel.SetValue(Grid.RowSpanProperty, 4);
			locatorIconLabel.Text = "\uf3c5";
            // The resource is an OnPlatform<string>, and the assignment converts it to the value
            // for the running platform.
            locatorIconLabel.FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"];
			locatorIconLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
			locatorIconLabel.TextColor = (Color)Application.Current.Resources["TextBluePrimary"];
			locatorIconLabel.TextTransform = TextTransform.Uppercase;
			locatorIconLabel.VerticalOptions = LayoutOptions.Start;
			locatorIconLabel.Margin = new Thickness(0);

			//current location label
			Label currentLocationLabel = new Label();
			currentLocationLabel.SetValue(Grid.RowProperty, 0);
			currentLocationLabel.SetValue(Grid.ColumnProperty, 1);
			currentLocationLabel.TextColor = (Color)Application.Current.Resources["TextBluePrimary"];
            currentLocationLabel.Margin = new Thickness(0, 0, 0, 5);
			// Row 0 column 1 shows the localized caption, with a 5-unit bottom margin separating
			// it from the detail rows beneath.
			currentLocationLabel.SetBinding(Label.TextProperty, Translate("CurrentLocationLabel"));
			currentLocationLabel.FontFamily = "Roboto-Regular";
			currentLocationLabel.FontSize = Device.GetNamedSize(NamedSize.Small, currentLocationLabel);

			//location text label
			Label locationTextLabel = new Label();
			locationTextLabel.SetValue(Grid.RowProperty, 0);
			locationTextLabel.SetValue(Grid.ColumnProperty, 2);
			locationTextLabel.TextColor = (Color)Application.Current.Resources["TextBluePrimary"];

			// Same two-span layout as todayScheduleLabel: translated "TodayLabel" followed by
			// CycleDay formatted as ": {0}", placed at the right end of row 0.
			var textSpan = new Span { FontFamily = "Roboto-Regular", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Span)), TextColor = (Color)Application.Current.Resources["TextBluePrimary"] };
			textSpan.SetBinding(Span.TextProperty, Translate("TodayLabel"));

			var cycleDaySpan = new Span { FontFamily = "Roboto-Light", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Span)), TextColor = (Color)Application.Current.Resources["TextBluePrimary"] };
			cycleDaySpan.SetBinding(Span.TextProperty, new Binding("CycleDay", stringFormat: ": {0}"));

			var textFormattedString = new FormattedString();
			textFormattedString.Spans.Add(textSpan);
			textFormattedString.Spans.Add(cycleDaySpan);
			locationTextLabel.FormattedText = textFormattedString;
			locationTextLabel.LineBreakMode = LineBreakMode.NoWrap;

			//absence locator label
			Label absenceLocationTextLabel = new Label();
			// The absence text and the course name below share row 1 across columns 1–2. Each
			// hides itself when its string is null or empty per the converter.
			absenceLocationTextLabel.SetValue(Grid.RowProperty, 1);
			absenceLocationTextLabel.SetValue(Grid.ColumnProperty, 1);
			absenceLocationTextLabel.SetValue(Grid.ColumnSpanProperty, 2);
			absenceLocationTextLabel.SetValue(Label.FontFamilyProperty, "Roboto-Light");
			absenceLocationTextLabel.FontSize = Device.GetNamedSize(NamedSize.Small, absenceLocationTextLabel);

			absenceLocationTextLabel.SetBinding(Label.IsVisibleProperty, new Binding("AbsenceLocatorText", converter: (IValueConverter)Application.Current.Resources["StringNullOrEmptyBoolConverter"]));
			absenceLocationTextLabel.SetBinding(Label.TextProperty, new Binding("AbsenceLocatorText"));
			absenceLocationTextLabel.TextColor = (Color)Application.Current.Resources["TextBluePrimary"];

			//course name
			Label courseNameTextLabel = new Label();
			courseNameTextLabel.SetValue(Grid.RowProperty, 1);
			courseNameTextLabel.SetValue(Grid.ColumnProperty, 1);
			courseNameTextLabel.SetValue(Grid.ColumnSpanProperty, 2);
			courseNameTextLabel.SetValue(Label.FontFamilyProperty, "Roboto-Light");
			courseNameTextLabel.FontSize = Device.GetNamedSize(NamedSize.Small, courseNameTextLabel);

			// Same visibility rule as the absence label: an empty CourseName hides the label, and
			// its Auto row then collapses.
			courseNameTextLabel.SetBinding(Label.IsVisibleProperty, new Binding("CourseName", converter: (IValueConverter)Application.Current.Resources["StringNullOrEmptyBoolConverter"]));
			courseNameTextLabel.SetBinding(Label.TextProperty, new Binding("CourseName"));
			courseNameTextLabel.TextColor = (Color)Application.Current.Resources["TextBluePrimary"];

			//course period
			Label coursePeriodTextLabel = new Label();
			// Row 2 holds the course period text, shown only when PeriodFormattedText is
			// non-empty.
			coursePeriodTextLabel.SetValue(Grid.RowProperty, 2);
			coursePeriodTextLabel.SetValue(Grid.ColumnProperty, 1);
			coursePeriodTextLabel.SetValue(Grid.ColumnSpanProperty, 2);
			coursePeriodTextLabel.SetValue(Label.FontFamilyProperty, "Roboto-Light");
			coursePeriodTextLabel.FontSize = Device.GetNamedSize(NamedSize.Small, coursePeriodTextLabel);

            coursePeriodTextLabel.SetBinding(Label.IsVisibleProperty, new Binding("PeriodFormattedText", converter: (IValueConverter)Application.Current.Resources["StringNullOrEmptyBoolConverter"]));
            coursePeriodTextLabel.SetBinding(Label.TextProperty, new Binding("PeriodFormattedText"));
			coursePeriodTextLabel.TextColor = (Color)Application.Current.Resources["TextBluePrimary"];

			//course room and teacher
			Label courseDetailsTextLabel = new Label();
			// Row 3 holds the room and teacher text, shown only when RoomTeacherFormattedText is
			// non-empty.
			courseDetailsTextLabel.SetValue(Grid.RowProperty, 3);
			courseDetailsTextLabel.SetValue(Grid.ColumnProperty, 1);
			courseDetailsTextLabel.SetValue(Grid.ColumnSpanProperty, 2);
			courseDetailsTextLabel.SetValue(Label.FontFamilyProperty, "Roboto-Light");
			courseDetailsTextLabel.FontSize = Device.GetNamedSize(NamedSize.Small, courseDetailsTextLabel);

			courseDetailsTextLabel.SetBinding(Label.IsVisibleProperty, new Binding("RoomTeacherFormattedText", converter: (IValueConverter)Application.Current.Resources["StringNullOrEmptyBoolConverter"]));
			courseDetailsTextLabel.SetBinding(Label.TextProperty, new Binding("RoomTeacherFormattedText"));
			courseDetailsTextLabel.TextColor = (Color)Application.Current.Resources["TextBluePrimary"];

			// Placement comes from the Grid attached properties set earlier, not from this order.
			// The order only decides which child draws on top where cells overlap.
			todayScheduleGrid.Children.Add(locatorIconLabel);
			todayScheduleGrid.Children.Add(currentLocationLabel);
			todayScheduleGrid.Children.Add(locationTextLabel);
			todayScheduleGrid.Children.Add(absenceLocationTextLabel);
			todayScheduleGrid.Children.Add(courseNameTextLabel);
			todayScheduleGrid.Children.Add(coursePeriodTextLabel);
			todayScheduleGrid.Children.Add(courseDetailsTextLabel);

			// todayScheduleLabel and todayScheduleGrid both go to outer row 1; their opposite
			// HasLocatorText bindings decide which one shows.
			grid.Children.Add(buildingSchoolScheduleLabel);
			grid.Children.Add(todayScheduleLabel);
			grid.Children.Add(todayScheduleGrid);

			// The caller owns the grid. It gets its data only once a BindingContext is set on it,
			// for example by a DataTemplate applying an item.
			return grid;
		}

		/// <summary>
		/// Binding to the localized text of the given key
		/// </summary>
		static BindingBase Translate(string text)
		{
			// TranslateExtension comes from Xamarin.CommunityToolkit. It is called with a null
			// service provider because it is used in code rather than in XAML, and the returned
			// BindingBase can be attached to any bindable property.
			return new TranslateExtension { Text = text }.ProvideValue(null);
		}
    }
}
