/*
 * Code-behind for the notifications page: after loading its XAML it binds the page to a
 * MainViewModel that loads notifications.
 */
using JalraTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        public NotificationsPage()
        {
            InitializeComponent();
            BindingContext = new MainViewModel(LoadType.Notification);
        }
    }
}
