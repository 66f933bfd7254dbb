/*
 * Xamarin.Forms page that builds its compiled XAML layout and binds it to its own view model.
 */
using JalraTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentAssignmentsByCoursePage : ContentPage
    {
        public StudentAssignmentsByCoursePage()
        {
            InitializeComponent();
            // Each page instance creates a new MainViewModel with the AssignmentsByCourse load
            // type.
            BindingContext = new MainViewModel(LoadType.AssignmentsByCourse);
        }
    }
}
