/*
 * Shows a student's assignments. The constructor attaches the item templates for the student,
 * sub-navigation, enrollment, marking-period and course lists, then binds a MainViewModel created
 * for assignments. On each appearance it reloads assignments for a parent with a student list, or
 * when another sub-navigation entry is selected.
 */
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JalraTro.ViewModels;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentAssignmentsPage : ContentPage
    {
        public StudentAssignmentsPage()
        {
            InitializeComponent();

            // The partial files build their templates from the named controls, so they are plugged in
            // only now that InitializeComponent has created them.
            StudentListView.ItemTemplate = new DataTemplate(LoadStudentTemplate);
            SubNavigationList.ItemTemplate = CreateNavigationItemTemplate();
            EnrollmentList.ItemTemplate = CreateBuildingSchoolLevelItemTemplate();
            // MarkingPeriodList takes its template through BindableLayout rather than an
            // ItemTemplate property.
            BindableLayout.SetItemTemplate(MarkingPeriodList, new DataTemplate(CreateMarkingPeriodItem));
            CourseList.ItemTemplate = CreateCourseItemTemplate();

            BindingContext = new MainViewModel(LoadType.Assignments);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Since && binds tighter than ||, this reads as (parent with a loaded list) or
            // (selection set and not the localized assignments label).
            if (((MainViewModel)BindingContext).UserData.IsParent && ((MainViewModel)BindingContext).StudentList != null
                || !string.IsNullOrWhiteSpace(((MainViewModel)BindingContext).SelectedStudentSubNavigation)
                && ((MainViewModel)BindingContext).SelectedStudentSubNavigation != LocalizationResourceManager.Current.GetValue("AssignmentsLabel"))
            {
                ((MainViewModel)BindingContext).Load(LoadType.Assignments, "-1");
            }
        }
    }
}
