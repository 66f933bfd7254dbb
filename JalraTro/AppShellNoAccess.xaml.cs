/*
 * Loads this Shell's XAML layout, then binds it to a new BaseViewModel.
 */
using JalraTro.ViewModels;
using Xamarin.Forms;

namespace JalraTro
{
    public partial class AppShellNoAccess : Shell
    {
        public AppShellNoAccess()
        {
            InitializeComponent();
            BindingContext = new BaseViewModel();
        }
    }
}
