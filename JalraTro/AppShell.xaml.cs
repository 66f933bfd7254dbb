/*
 * Builds the Shell from XAML, hides its tab bar, and binds a MainViewModel created for initial
 * load.
 */
using JalraTro.ViewModels;
using Xamarin.Forms;

namespace JalraTro
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
            Shell.SetTabBarIsVisible(this, false);
            BindingContext = new MainViewModel(LoadType.InitialLoad);
        }
    }
}
