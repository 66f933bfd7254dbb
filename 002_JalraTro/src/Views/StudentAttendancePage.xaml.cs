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
                ((MainViewModel)BindingContext).Load(LoadType.Attendance, "-1");
            }
        }

        void Switch_Toggled(object sender, EventArgs e)
        {
            // Only ToggledEventArgs carries the switch's new state; any other args are ignored.
            if (e is ToggledEventArgs ea) ((MainViewModel)BindingContext).ShowAllCoursesSwitchSelectionCommand.Execute(ea.Value);
        }
    }
}
