/*
 * Sets up the parent screen by building its list templates in code, binding a ParentViewModel, and
 * running its refresh command when the page appears or when Shell navigates between parent routes.
 */
using System;
using System.Linq;
using JalraTro.Models;
using JalraTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParentPage : ContentPage
    {
        public ParentPage()
        {
            InitializeComponent();
            MessagesList.ItemTemplate = new DataTemplate(CreateMessageCell);
            BindableLayout.SetItemTemplate(StudentLocationsList, CreateStudentItemTemplate());
            // The empty-view template is shown when StudentLocationsList has no items.
            BindableLayout.SetEmptyViewTemplate(StudentLocationsList, CreateNoStudentTemplate());
            BindingContext = new ParentViewModel();
            Shell.Current.Navigating += (sender, e) =>
            {
            // Refreshes only when both the current and target routes contain "//parent", so
            // navigating within the parent section reloads data.
            if (e.Target.Location.OriginalString.Contains("//parent") && e.Current.Location.OriginalString.Contains("//parent"))
            {
                ((ParentViewModel)BindingContext)?.RefreshParentCommand?.Execute(null);
            }
            };
        }
protected override void OnAppearing()
{
    base.OnAppearing();
    // The permission check runs before each refresh.
    DependencyService.Get<IPostNotificationPermissionService>().CheckAndRequestPermissions();
    ((ParentViewModel)BindingContext)?.RefreshParentCommand?.Execute(null);
}

    }
}
