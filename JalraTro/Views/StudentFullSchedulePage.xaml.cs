/*
 * Builds the page from its compiled XAML, then binds it to a view model that loads the full
 * schedule.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JalraTro.ViewModels;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentFullSchedulePage : ContentPage
    {
        public StudentFullSchedulePage()
        { 
            InitializeComponent();
            // Each page instance creates its own view model rather than sharing one.
            BindingContext = new MainViewModel(LoadType.FullSchedule);
        }
    }
}
