/*
 * Builds the page from its compiled XAML, then binds it to a MainViewModel created with the
 * course-absences load type.
 */
using JalraTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentCourseAbsencesPage : ContentPage
    {
        public StudentCourseAbsencesPage()
        {
            InitializeComponent();

            BindingContext = new MainViewModel(LoadType.CourseAbsences);
        }
    }
}
