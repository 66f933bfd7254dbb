/*
 * Loads the compiled XAML layout and binds it to its own new base view model.
 */
using JalraTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentInfoView : ContentView
    {
        public StudentInfoView()
        {
            InitializeComponent();
            // Each instance gets its own view model, assigned once the XAML elements exist.
            BindingContext = new BaseViewModel();
        }
    }
}
