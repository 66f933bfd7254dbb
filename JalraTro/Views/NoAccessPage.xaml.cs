/*
 * Builds this XAML-compiled page and, on every construction, calls Base.SetLoggedInToFalse.
 */
using JalraTro.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoAccessPage : ContentPage
    {
        public NoAccessPage()
        {
            InitializeComponent();
            // Runs only after InitializeComponent has loaded the page's XAML.
            Base.SetLoggedInToFalse();
        }
    }
}
