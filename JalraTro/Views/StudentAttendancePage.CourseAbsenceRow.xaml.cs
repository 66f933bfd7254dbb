#pragma warning disable RCS1213 // Remove unused member declaration.
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentAttendancePage : ContentPage
    {

		/// <summary>
		/// Builds one absence row: date and reason side by side in row 0, with a 1-unit separator
		/// beneath them in row 1. The list is the card's own absence list, where the row sits.
		/// </summary>
		object CreateCourseAbsenceRow(object list)
		{
			// The date column sizes to its text and the reason column takes the rest, so long
			// reasons wrap instead of pushing the date.
			Grid grid = new Grid
			{
				RowDefinitions =
		{
			new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) },
			new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) }
		},
				ColumnDefinitions =
		{
			new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) },
			new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) }
		},
				ColumnSpacing = 0,
			};
			BoxView separator = new BoxView
			{
				Color = (Color)Application.Current.Resources["BorderPrimary"],
				Margin = new Thickness(0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 1
			};
			Grid.SetRow(separator, 1);
			Grid.SetColumn(separator, 0);
			// Spanning both columns makes the separator run under the date and the reason alike.
			Grid.SetColumnSpan(separator, 2);
			// The converter receives the row's own item as the value and the card's list as its
			// parameter, so it can decide visibility from the row's place in that list.
			separator.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", BindingMode.Default, (IValueConverter)Application.Current.Resources["SeparatorVisibilityConverter"], list));
			grid.Children.Add(separator);
			Label dateLabel = new Label
			{
				FontFamily = "Roboto-Light",
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				TextTransform = TextTransform.Uppercase,
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = (Color)Application.Current.Resources["TextBluePrimary"],
				Margin = new Thickness(12, 0, 0, 0),
				LineBreakMode = LineBreakMode.NoWrap
			};
			Grid.SetRow(dateLabel, 0);
			Grid.SetColumn(dateLabel, 0);
			// NoWrap keeps the date on one line; the reason label wraps instead.
			dateLabel.SetBinding(Label.TextProperty, new Binding("DateTimeAbsent"));
			grid.Children.Add(dateLabel);
			Label reasonLabel = new Label
			{
				FontFamily = "Roboto-Light",
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = (Color)Application.Current.Resources["TextBluePrimary"],
				Margin = new Thickness(12, 0, 0, 0),
				LineBreakMode = LineBreakMode.WordWrap
			};
			Grid.SetRow(reasonLabel, 0);
			Grid.SetColumn(reasonLabel, 1);
			reasonLabel.SetBinding(Label.TextProperty, new Binding("ReasonText"));
			grid.Children.Add(reasonLabel);
			return grid;
		}
	}
}
#pragma warning restore RCS1213 // Remove unused member declaration.
