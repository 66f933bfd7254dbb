/*
 * Code-behind for a Xamarin.Forms content view whose layout is defined entirely in its XAML
 * markup.
 */
namespace JalraTro.Views {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class StudentContactsTagsView : global::Xamarin.Forms.ContentView {
        public StudentContactsTagsView() {
            // Builds the view's elements from the XAML markup.
            InitializeComponent();
        }
    }
}
