using JalraTro.Models;
using JalraTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentDailySchedulePage : ContentPage
    {
        private MainViewModel _viewModel;
        public StudentDailySchedulePage()
        {
            // Must run before BindingContext is set, because it builds the XAML elements the
            // bindings attach to.
            InitializeComponent();
            // The same instance serves as the page's BindingContext and is kept in _viewModel, so
            // code-behind and XAML bindings share one state.
            BindingContext = _viewModel = new MainViewModel(LoadType.Schedule);
        }
    }
}
