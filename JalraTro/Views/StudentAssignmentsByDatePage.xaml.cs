/*
 * Builds the page's XAML-defined interface, then binds it to a main view model that is created to
 * load assignments by date.
 */
using JalraTro.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentAssignmentsByDatePage : ContentPage
    {
        public StudentAssignmentsByDatePage()
        {
            InitializeComponent();

            BindingContext = new MainViewModel(LoadType.AssignmentsByDate);
        }
    }
}
