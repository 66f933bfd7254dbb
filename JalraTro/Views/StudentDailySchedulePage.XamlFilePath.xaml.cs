using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
	[XamlFilePath("Views/Students/StudentDailySchedulePage.xaml")]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StudentDailySchedulePage : ContentPage { }
}
