using JalraTro.Models;
using JalraTro.ViewModels;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentDailySchedulePage : ContentPage
    {
        private MainViewModel _viewModel;
        public StudentDailySchedulePage()
        {
            // Must run before BindingContext is set, because it builds the XAML elements the
            // bindings attach to.
            InitializeComponent();

            // The partial files build their templates from the named controls, so they are plugged in
            // only now that InitializeComponent has created them.
            StudentListView.ItemTemplate = new DataTemplate(new StudentCellTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
            SubNavigationList.ItemTemplate = CreateStudentNavigationTemplate();
            EnrollmentList.ItemTemplate = new DataTemplate(LoadBuildingSchoolLevelTemplate);
            CycleDayList.ItemTemplate = CreateScheduleCycleDayTemplate();
            BindableLayout.SetItemTemplate(ScheduleCourseGrid, new DataTemplate(new CourseItemTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate));
            BindableLayout.SetEmptyViewTemplate(ScheduleCourseGrid, CreateNoScheduleTemplate());

            // The same instance serves as the page's BindingContext and is kept in _viewModel, so
            // code-behind and XAML bindings share one state.
            BindingContext = _viewModel = new MainViewModel(LoadType.Schedule);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The shell keeps this page, so coming back after the sub-navigation or a parent's
            // child switch reloads it, as the other student pages do.
            if (_viewModel.UserData.IsParent && _viewModel.StudentList != null
                || !string.IsNullOrWhiteSpace(_viewModel.SelectedStudentSubNavigation)
                && _viewModel.SelectedStudentSubNavigation != LocalizationResourceManager.Current.GetValue("ScheduleLabel"))
            {
                _viewModel.Load(LoadType.Schedule);
            }
        }
    }
}
