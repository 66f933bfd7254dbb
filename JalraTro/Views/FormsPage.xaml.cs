/*
 * Sets up the forms page. After the XAML builds its named layouts, the constructor gives each
 * layout an item or empty-view template, then creates a forms-mode MainViewModel and hands it the
 * fields layout. Shell navigation to a forms location reruns the view model's refresh, and
 * checking a box clears its IsContactsNotSelected flag.
 */
using System;
using System.Linq;

using JalraTro.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormsPage : ContentPage
    {
        public FormsPage()
        {
            InitializeComponent();
            // The partial files' templates bind through the page's names, so they are joined once the
            // XAML has made them.
            BindableLayout.SetItemTemplate(FormsListGrid, new DataTemplate(new FormItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate));
            BindableLayout.SetEmptyViewTemplate(FormsListGrid, CreateNoFormsTemplate());
            BindableLayout.SetItemTemplate(FormPersonsMenuStackLayout, CreatePersonLinkTemplate());
            BindableLayout.SetItemTemplate(FormDropdownItemsStackLayout, FormDropDownItemTemplate());
            BindableLayout.SetItemTemplate(FormPersonSelectionStackLayout, CreatePersonSelectionTemplate());
            BindableLayout.SetItemTemplate(FormPersonSelectedStackLayout, PersonNameItemTemplate());
            BindingContext = new MainViewModel(LoadType.Forms);
            ((MainViewModel)BindingContext).FormFieldsStackLayout = FormFieldsStackLayout;
            Shell.Current.Navigating += (sender, e) =>
              {
                  // This is a substring test, so any target location containing "forms" triggers
                  // the refresh.
                  if (e.Target.Location.OriginalString.Contains("forms"))
                      ((MainViewModel)BindingContext).RefreshCommand.Execute(LoadType.Forms.ToString());
              };
        }

        void CheckBox_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            // Only a check changes the flag; unchecking leaves it as it was.
            if (e.Value)
                ((MainViewModel)BindingContext).IsContactsNotSelected = false;
        }
    }
}
