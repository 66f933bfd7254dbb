/*
 * Help page code-behind whose XAML bindings resolve against the current Shell's binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpPage : ContentPage
    {
        public HelpPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the loaded XAML binds to this context; needs
            // Shell.Current non-null.
            this.BindingContext = Shell.Current.BindingContext;
        }
    }
}
