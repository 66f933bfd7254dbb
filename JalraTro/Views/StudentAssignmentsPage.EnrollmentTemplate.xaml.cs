/*
 * Builds a list data template for the student assignments page: each cell shows an item's
 * BuildingSchoolLevelText in uppercase and, on a single tap, sends that item to a command on the
 * page's binding context.
 */
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
	[DesignTimeVisible(false)]
	public partial class StudentAssignmentsPage : ContentPage
	{

		private DataTemplate CreateBuildingSchoolLevelItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				// The binding source is the page, not the cell, so the command is looked up on the
				// page's BindingContext even though each cell's context is its own item.
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
					new Binding("BindingContext.StudentBuildingSchoolLevelCycleDaySelectionForAssignmentCommand", source: this));
				// The "." path passes the cell's whole bound item as the command parameter.
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

				var label = new Label
				{
					TextColor = FindColorResource("TextBluePrimary"),
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					TextTransform = TextTransform.Uppercase,
					FontFamily = "Roboto-Regular"
				};
				label.SetBinding(Label.TextProperty, "BuildingSchoolLevelText");

				var grid = new Grid
				{
					Padding = new Thickness(0, 8),
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				grid.GestureRecognizers.Add(tapGesture);
				grid.Children.Add(label);

				return new ViewCell { View = grid };
			});
		}

		private Color FindColorResource(string key)
		{
			// The page's own resources take precedence, and the application's resources are used
			// only when the page has no entry for the key.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return (Color)value;
			return (Color)Application.Current.Resources[key];
		}
    }
}
