/*
 * Sets up the faculty/parent page: builds list templates in code, binds a FacultyParentViewModel
 * and returns the view to its initial state in two cases. One is Shell navigation from this page
 * to itself; the other is the page reappearing on the "facultyparent" route with a student still
 * selected. The reset clears the selection and search, then reruns the view model's refresh
 * command.
 */
using JalraTro.Models;
using JalraTro.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FacultyParentPage : ContentPage
    {
        public FacultyParentPage()
        {
            InitializeComponent();
            // Item and empty-view templates are attached in code, so each list renders its rows
            // and its no-data placeholder from these factories.
            MessagesList.ItemTemplate = CreateMessageTemplate();
            BindableLayout.SetItemTemplate(SchoolLevelCycleDayList, CreateCycleDayItemTemplate());
            BindableLayout.SetEmptyViewTemplate(SchoolLevelCycleDayList, NoCycleDayDataTemplate);
            BindableLayout.SetItemTemplate(StudentLocationsList, new DataTemplate(CreateStudentTemplate));
            BindableLayout.SetEmptyViewTemplate(StudentLocationsList, CreateNoStudentFoundTemplate());
            // The page instance is passed to each search record template through parentValues.
            BindableLayout.SetItemTemplate(SearchRecordsList, new DataTemplate(new SearchRecordTemplate { parentValues = new object[] { this } }.LoadDataTemplate));
            BindableLayout.SetEmptyViewTemplate(SearchRecordsList, CreateNoStudentFoundTemplate());

            BindingContext = new FacultyParentViewModel();
            Shell.Current.Navigating += (sender, e) =>
            {
                // This is true only when both the current and the target locations contain
                // "facultyparent", so a reset happens only on navigation from this page to itself.
                if (e.Target.Location.OriginalString.Contains("facultyparent") && e.Current.Location.OriginalString.Contains("facultyparent"))
                {
                    ResetPageData();
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Notification permission is checked on every appearance, before any reset.
            DependencyService.Get<IPostNotificationPermissionService>().CheckAndRequestPermissions();
            if (Shell.Current.CurrentItem.Route == "facultyparent" && ((FacultyParentViewModel)BindingContext).Student != null)
            {
                ResetPageData();
            }
        }

        /// <summary>
        /// The flags and the selected student are cleared before RefreshFacultyParentCommand runs,
        /// so the refresh starts with no student selected.
        /// </summary>
        private void ResetPageData()
        {
            ((FacultyParentViewModel)BindingContext).IsPostBack = false;
            ((FacultyParentViewModel)BindingContext).Student = null;
            ((FacultyParentViewModel)BindingContext).UserData.ShowSearch = false;
            ((FacultyParentViewModel)BindingContext).RefreshFacultyParentCommand.Execute(null);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Search results are dropped only while the student search is hidden; IsPostBack is
            // cleared on every text change either way.
            if (!((FacultyParentViewModel)BindingContext).IsStudentSearchVisible)
            {
                ((FacultyParentViewModel)BindingContext).SearchRecords = null;
            }
            ((FacultyParentViewModel)BindingContext).IsPostBack = false;
        }
    }
}
