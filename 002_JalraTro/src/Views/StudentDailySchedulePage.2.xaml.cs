using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentDailySchedulePage : ContentPage
    {
    }
}
