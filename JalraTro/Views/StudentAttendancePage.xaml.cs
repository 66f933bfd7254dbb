using System;
using JalraTro.ViewModels;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentAttendancePage : ContentPage
    {
        public StudentAttendancePage()
        {
            InitializeComponent();

            // The partial files build their templates from the named controls, so they are plugged in
            // only now that InitializeComponent has created them.
            StudentListView.ItemTemplate = CreateStudentCellTemplate();
            SubNavigationList.ItemTemplate = CreateStudentNavigationTemplate();
            AttendanceTypeListView.ItemTemplate = CreateAttendanceTypeTemplate();
            BindableLayout.SetItemTemplate(AbsenceListGrid, new DataTemplate(CreateDailyAbsenceRow));
            BindableLayout.SetEmptyView(AbsenceListGrid, CreateNoDailyAttendanceMsg());
            BindableLayout.SetItemTemplate(CourseAttendanceList, new DataTemplate(new CourseAttendanceTemplate { root = this }.LoadDataTemplate));
            BindableLayout.SetEmptyViewTemplate(CourseAttendanceList, new DataTemplate(new NoCourseAttendanceTemplate { root = this }.LoadDataTemplate));

            this.BindingContext = new MainViewModel(LoadType.Attendance);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            MainViewModel model = (MainViewModel)BindingContext;
            // && binds tighter than ||, so this reloads when a parent has a loaded student list,
            // or when the last student section was something other than attendance, compared by
            // its localized label.
            if (model.UserData.IsParent && model.StudentList != null || (!string.IsNullOrWhiteSpace(model.SelectedStudentSubNavigation) && model.SelectedStudentSubNavigation != LocalizationResourceManager.Current.GetValue("AttendenceLabel")))
            {
                model.Load(LoadType.Attendance, "-1");
            }
        }

        void Switch_Toggled(object sender, EventArgs e)
        {
            // Only ToggledEventArgs carries the switch's new state; any other args are ignored. A
            // switch that only follows the view model (a type change turns it off) runs nothing.
            if (e is ToggledEventArgs ea && ea.Value != ((MainViewModel)BindingContext).IsShowAllCoursesAttendance) ((MainViewModel)BindingContext).ShowAllCoursesSwitchSelectionCommand.Execute(ea.Value);
        }
    }
}
