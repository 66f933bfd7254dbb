/*
 * Loads the login shell's XAML layout, then binds the shell to a new base view model.
 */
using Xamarin.Forms;
using JalraTro.ViewModels;
using JalraTro.Views;

namespace JalraTro
{
    public partial class AppShellLogin : Shell
    {
        public AppShellLogin()
        {
            InitializeComponent();

            BindingContext = new BaseViewModel();
        }
    }
}
