using System.Runtime.CompilerServices;
using JalraTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentPage : ContentPage
    {
        /// <summary>
        /// Code-behind for the compiled page markup; the constructor only builds its controls.
        /// </summary>
        public StudentPage()
        {
            // Must run first, since named controls stay null until it returns.
            InitializeComponent();
            BindingContext = new MainViewModel(LoadType.Student);
        }
    }
}
