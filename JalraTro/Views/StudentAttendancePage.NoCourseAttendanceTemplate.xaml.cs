/*
 * Builds the placeholder shown when there is no course attendance: a rounded, padded Frame holding
 * a centered label with translated text, colored from resources looked up by key.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
	public partial class StudentAttendancePage : ContentPage
	{
		sealed class NoCourseAttendanceTemplate
		{
			internal object[] parentValues;
			internal StudentAttendancePage root;

			internal object LoadDataTemplate()
			{
				var frame = new Frame
				{
					CornerRadius = 10f,
					Margin = new Thickness(10, 15),
					Padding = new Thickness(16d),
					BackgroundColor = FindColor(root, "LayoutPrimaryBackground")
				};

				var label = new Label
				{
					Margin = new Thickness(0, 15),
					FontFamily = "Roboto-Light",
					TextColor = FindColor(root, "TextBluePrimary")
				};
				var translation = new TranslateExtension { Text = "NoCourseAttendanceMsgLabel" };
				// The text is set through a binding made by the translation extension, not as a
				// fixed string.
				label.SetBinding(Label.TextProperty, translation.ProvideValue(null));
				label.HorizontalOptions = LayoutOptions.Center;

				frame.Content = label;
				return frame;
			}

			/// <summary>
			/// Page resources win; a null page, or a key the page lacks, falls back to application
			/// resources, and the cast fails for a non-Color value.
			/// </summary>
			static Color FindColor(StudentAttendancePage page, string key)
			{
				if (page != null && page.Resources.TryGetValue(key, out var value))
					return (Color)value;
				return (Color)Application.Current.Resources[key];
			}
		}

		sealed partial class AttendanceItemTemplate
		{
			internal object[] parentValues;
			internal StudentAttendancePage root;
		}
	}
}
