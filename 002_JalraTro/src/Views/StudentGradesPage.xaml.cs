using JalraTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentGradesPage : ContentPage
    {
        public StudentGradesPage()
        {
            // InitializeComponent builds the markup's elements first, so the binding context set
            // below reaches them.
            InitializeComponent();

            // Each page instance gets its own view model.
            BindingContext = new MainViewModel(LoadType.Grades);
        }
    }
}
