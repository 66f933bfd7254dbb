using Xamarin.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentContactsPage : ContentPage
    {
        /// <summary>
        /// Code-behind only loads XAML; the view model comes from the Locator binding in markup.
        /// </summary>
        public StudentContactsPage()
        {
            InitializeComponent();
        }
    }
}
