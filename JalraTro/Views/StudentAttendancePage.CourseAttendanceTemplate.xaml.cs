/*
 * Builds, in code, the card used for one course in the attendance list of StudentAttendancePage.
 * LoadDataTemplate stacks a course title, a separator, an absence summary row and a bindable list
 * of absences inside a rounded Frame, and returns that Frame as the template's content. Most
 * bindings resolve against the course item, while a few take root as their source so they read the
 * page's view model. Colours and converters come through FindResource, which needs root set before
 * LoadDataTemplate runs.
 */
namespace JalraTro.Views
{
    using Xamarin.CommunityToolkit.Extensions;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;

	public partial class StudentAttendancePage : global::Xamarin.Forms.ContentPage
	{	

		private sealed partial class CourseAttendanceTemplate
		{
			/// <summary>
			/// Owning page; it supplies page-level bindings, resources, the empty-view template and
			/// the row factory, so it must be assigned before LoadDataTemplate is called.
			/// </summary>
			internal StudentAttendancePage root;

			internal object LoadDataTemplate()
			{
				var frame = new Frame
				{
					CornerRadius = 10f,
					Margin = new Thickness(0),
					Padding = new Thickness(16, 16, 16, 0),
					BackgroundColor = (Color)FindResource("LayoutPrimaryBackground")
				};

				var stack = new StackLayout { Spacing = 10 };

				var courseNameLabel = new Label
				{
					FontFamily = "Roboto-Regular",
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextTransform = TextTransform.Uppercase,
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = (Color)FindResource("TextBlueSecondary"),
					Padding = new Thickness(5)
				};
				// Bindings without a source resolve against the course item that becomes this
				// Frame's BindingContext.
				courseNameLabel.SetBinding(Label.TextProperty, new Binding("CourseName"));
				stack.Children.Add(courseNameLabel);

				var courseSeparator = new BoxView
				{
					Margin = new Thickness(0),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HeightRequest = 1,
					Color = (Color)FindResource("BorderPrimary")
				};
				stack.Children.Add(courseSeparator);

				// Columns are Auto, Star, Auto, so the icon and count keep their natural width and
				// the label takes the rest; row 1 holds only the separator.
				var absentGrid = new Grid
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					RowSpacing = 10,
					ColumnSpacing = 10,
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto }
					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = GridLength.Auto }
					}
				};
				// Bound to the page rather than the item, so the summary row shows only while the
				// page's IsShowAllCoursesAttendance is false.
				absentGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding(
					"BindingContext.IsShowAllCoursesAttendance",
					converter: (IValueConverter)FindResource("InvertBooleanConverter"),
					source: root));

				var absentImage = new Image
				{
					HeightRequest = 24,
					WidthRequest = 24,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(8, 0, 0, 0)
				};
				absentImage.SetBinding(Image.SourceProperty, new Binding("BindingContext.AbsentImageSource", source: root));
				absentGrid.Children.Add(absentImage, 0, 0);

				var absentLabel = new Label
				{
					FontFamily = "Roboto-Regular",
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextTransform = TextTransform.Uppercase,
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = (Color)FindResource("TextBluePrimary")
				};
				// Text comes from the translation extension for the key "AbsentLabel", not from
				// the course item.
				absentLabel.SetBinding(Label.TextProperty,
					new TranslateExtension { Text = "AbsentLabel" }.ProvideValue(null));
				absentGrid.Children.Add(absentLabel, 1, 0);

				var absentCountLabel = new Label
				{
					FontFamily = "Roboto-Regular",
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextTransform = TextTransform.Uppercase,
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = (Color)FindResource("TextBluePrimary"),
					Margin = new Thickness(0, 0, 8, 0)
				};
				absentCountLabel.SetBinding(Label.TextProperty, new Binding("AbsentCount"));
				absentGrid.Children.Add(absentCountLabel, 2, 0);

				var absentSeparator = new BoxView
				{
					Margin = new Thickness(0),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HeightRequest = 1,
					Color = (Color)FindResource("BorderPrimary")
				};
				// Spanning all 3 columns lets the line run under the icon, label and count.
				Grid.SetColumnSpan(absentSeparator, 3);
				absentGrid.Children.Add(absentSeparator, 0, 1);

				stack.Children.Add(absentGrid);

				var courseAbsenceListGrid = new StackLayout();
				courseAbsenceListGrid.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("AbsenceList"));
				courseAbsenceListGrid.BackgroundColor = (Color)FindResource("LayoutPrimaryBackground");
				// When AbsenceList has no items, the page's NoPeriodAbsenceTemplate is shown
				// instead of rows.
				BindableLayout.SetEmptyViewTemplate(courseAbsenceListGrid, root.NoPeriodAbsenceTemplate);
				// The factory runs once per absence item and hands the page this list, so each row
				// is built by CreateCourseAbsenceRow.
				BindableLayout.SetItemTemplate(courseAbsenceListGrid, new DataTemplate(() => root.CreateCourseAbsenceRow(courseAbsenceListGrid)));
				stack.Children.Add(courseAbsenceListGrid);

				// A scope on the Frame lets the list be found by name inside each generated card.
				var nameScope = new NameScope();
				NameScope.SetNameScope(frame, nameScope);
				((INameScope)nameScope).RegisterName("CourseAbsenceListGrid", courseAbsenceListGrid);
				courseAbsenceListGrid.StyleId = "CourseAbsenceListGrid";

				frame.Content = stack;
				return frame;
			}

			private object FindResource(string key)
			{
				// Page resources win over application resources; a key found in neither is not
				// caught here.
				if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
					return value;
				return Application.Current.Resources[key];
			}
		}
	}
}
