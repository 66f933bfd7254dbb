/*
 * Builds the view for one marking-period entry: a horizontal row with an uppercase name label and
 * a thin vertical separator, both bound to the entry's own binding context. Tapping the label
 * passes that entry to a selection command on the page's binding context. Colors and the converter
 * come from the page's resources first, then the application's.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text;
using global::System.Threading.Tasks;
using global::Xamarin.Forms;
using global::Xamarin.Forms.Xaml;
using global::JalraTro;
using global::JalraTro.Views.Converter;
using global::Xamarin.CustomControls;

namespace JalraTro.Views
{
	public partial class StudentAssignmentsPage
	{

		private View CreateMarkingPeriodItem()
		{
			var item = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 7d,
				Padding = new Thickness(0d, 6d)
			};

			var nameLabel = new Label
			{
				TextTransform = TextTransform.Uppercase,
				FontFamily = "Roboto-Regular",
				MaxLines = 1,
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = (Color)FindStaticResource("TextBluePrimary"),
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
			};
			nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
			nameLabel.SetBinding(VisualElement.OpacityProperty, new Binding("Opacity"));

			var tap = new TapGestureRecognizer
			{
				NumberOfTapsRequired = 1
			};
			// The binding source is the page, not the row, because the row's binding context is
			// the marking period itself, which has no command.
			tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AssignmentMarkingPeriodSelectionCommand", source: studentAssignmentsPage));
			// The path "." passes the whole marking-period object as the command parameter.
			tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			nameLabel.GestureRecognizers.Add(tap);
			item.Children.Add(nameLabel);

			var separator = new BoxView
			{
				Margin = new Thickness(0d, 0d, 7d, 0d),
				HeightRequest = 14d,
				WidthRequest = 1d,
				Color = (Color)FindStaticResource("TextLightBlue")
			};
			separator.SetBinding(VisualElement.OpacityProperty, new Binding("Opacity"));
			// The converter gets the entry and MarkingPeriodList, so each row can decide on its
			// own whether its separator shows.
			separator.SetBinding(VisualElement.IsVisibleProperty, new Binding(".",
				converter: (IValueConverter)FindStaticResource("SeparatorVisibilityConverter"),
				converterParameter: MarkingPeriodList));
			item.Children.Add(separator);

			return item;
		}

		private object FindStaticResource(string key)
		{
			// A key in the page's resources takes precedence over one in the application's. A key
			// found in neither makes the application indexer throw.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}
	}
}
