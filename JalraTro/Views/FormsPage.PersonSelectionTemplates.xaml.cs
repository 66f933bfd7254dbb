/*
 * Builds the page's code-made list row templates for persons: one row with a check box and a name
 * that is two-way bound to the item's selection flag, and one uppercase name label whose tap sends
 * its person to a command on the page's view model. Colors come from the page's resources, falling
 * back to the application's resources.
 */
using IdentityModel.OidcClient;
using JalraTro.Models;
using JalraTro.Services;
using Plugin.GoogleClient;
using Plugin.GoogleClient.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
	public partial class FormsPage : ContentPage
	{

		// Row with a check box and the person's name, used to select persons.
		DataTemplate CreatePersonSelectionTemplate()
		{
			// The factory runs once per row, so each row gets its own views, and the row's binding
			// context is the person item.
			return new DataTemplate(() =>
			{
				var checkBox = new CheckBox
				{
					Color = GetResourceColor("TextBluePrimary"),
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center
				};
				// The handler also fires when the binding pushes the item's value into IsChecked,
				// not only when the user taps.
				checkBox.CheckedChanged += CheckBox_CheckedChanged;
				checkBox.SetBinding(CheckBox.IsCheckedProperty, "IsPersonSelected");

				var nameLabel = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					TextColor = GetResourceColor("TextBluePrimary"),
					FontFamily = "Roboto-Light",
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				nameLabel.SetBinding(Label.TextProperty, "PersonName");

				return new StackLayout
				{
					Spacing = 0,
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.Center,
					Padding = new Thickness(0),
					Children = { checkBox, nameLabel }
				};
			});
		}

		// Tappable person name that generates the form for that person.
		DataTemplate CreatePersonLinkTemplate()
		{
			return new DataTemplate(() =>
			{
				var nameLabel = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					FontAttributes = FontAttributes.Bold,
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.TailTruncation,
					Padding = new Thickness(10, 10),
					FontFamily = "Roboto-Regular",
					TextTransform = TextTransform.Uppercase
				};
				nameLabel.SetBinding(Label.TextColorProperty, "PersonTextColor");
				nameLabel.SetBinding(Label.TextProperty, "PersonName");

				var tapGesture = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1
				};
				// The source is the page, so the path goes through the page's BindingContext
				// rather than through the row's person item.
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.FormFieldGenerateForPersonCommand", source: this));
				// "." passes the row's own item as the command parameter.
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
				nameLabel.GestureRecognizers.Add(tapGesture);

				return nameLabel;
			});
		}

		Color GetResourceColor(string key)
		{
			// Page resources win over application resources, and a value that is not a Color makes
			// the cast throw.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return (Color)value;
			// A key missing here as well makes the indexer throw.
			return (Color)Application.Current.Resources[key];
		}
    }
}
