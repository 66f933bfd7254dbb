using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
	[XamlFilePath("Views/Students/StudentDailySchedulePage.xaml")]
	public partial class StudentDailySchedulePage : ContentPage { }
}
