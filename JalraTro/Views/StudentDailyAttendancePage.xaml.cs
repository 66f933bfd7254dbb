/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML and binds it to a
 * MainViewModel created with LoadType.DailyAttendance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JalraTro.ViewModels;
using JalraTro.Views.Converter;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentDailyAttendancePage : ContentPage
    {
        public StudentDailyAttendancePage()
        {
            InitializeComponent();
            // Each page instance constructs its own view model, so state is not shared between
            // separately created pages.
            BindingContext = new MainViewModel(LoadType.DailyAttendance);
        }
    }
}
