/*
 * Code-behind for a compiled XAML page whose constructor only builds the controls declared in its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalraTro.ViewModels.Students;

namespace JalraTro.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StudentAttendancePage : ContentPage
	{
		public StudentAttendancePage ()
		{
			InitializeComponent ();
		}
	}
}
