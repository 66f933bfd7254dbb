/*
 * Code-behind for a compiled XAML page: it builds the page's controls, then binds them to a new
 * MainViewModel created with LoadType.Contacts.
 */
using JalraTro.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentCallOrderPage : ContentPage
    {
        public StudentCallOrderPage()
        {
            InitializeComponent();
            BindingContext = new MainViewModel(LoadType.Contacts);
        }
    }
}
