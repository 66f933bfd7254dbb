/*
 * Supplies a data template that builds a centred, translated label, coloured by a resource looked
 * up in the page's dictionary before the application's.
 */
using JalraTro.Services;
using JalraTro.ViewModels.Students;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
	public partial class StudentAttendancePage : ContentPage
	{

		/// <summary>
		/// Each read returns a new template, whose factory builds a fresh label for each use.
		/// </summary>
		internal DataTemplate NoPeriodAbsenceTemplate => new DataTemplate(CreateNoPeriodAbsenceLabel);

		private object CreateNoPeriodAbsenceLabel ()
		{
			var label = new Label
			{
				Margin = new Thickness(0, 15),
				FontFamily = "Roboto-Light",
				TextColor = (Color)FindStaticResource("TextBluePrimary")
			};

			var translate = new TranslateExtension { Text = "NoPeriodAbsenceMsgLabel" };
			label.SetBinding(Label.TextProperty, translate.ProvideValue(null));
			label.HorizontalOptions = LayoutOptions.Center;

			return label;
		}

		private object FindStaticResource (string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;

			// A key missing here too throws; a non-Color value throws at the caller's cast.
			return Application.Current.Resources[key];
		}
	}
}
