using JalraTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
            // The login shell builds this page before it becomes the main page, so nothing here
            // may reach Shell.Current.
            BindingContext = new LoginViewModel(true);
        }
    }
}
