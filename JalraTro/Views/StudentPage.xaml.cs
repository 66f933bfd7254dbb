using System.Runtime.CompilerServices;
using JalraTro.ViewModels;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentPage : ContentPage
    {
        /// <summary>
        /// Code-behind for the compiled page markup; the constructor builds its controls, plugs in
        /// their templates and sets the view model.
        /// </summary>
        public StudentPage()
        {
            // Must run first, since named controls stay null until it returns.
            InitializeComponent();

            // The partial files build their templates from the named controls, so they are plugged in
            // only now that InitializeComponent has created them.
            MessagesList.ItemTemplate = new DataTemplate(new MessageItemTemplate().LoadDataTemplate);
            StudentListView.ItemTemplate = new DataTemplate(new StudentItemTemplate { root = this }.LoadDataTemplate);
            SubNavigationList.ItemTemplate = CreateStudentNavigationTemplate();
            CurrentLocationView.Content = (View)CreateLocationView();
            BindableLayout.SetItemTemplate(OtherLocationsList, new DataTemplate(CreateLocationView));
            BindableLayout.SetItemTemplate(TodayAttendanceList, CreateAbsenceDataTemplate());
            BindableLayout.SetEmptyViewTemplate(TodayAttendanceList, CreateNoAttendanceDataTemplate());
            BindableLayout.SetItemTemplate(TodayAssignmentsList, new DataTemplate(CreateAssignmentView));
            BindableLayout.SetEmptyViewTemplate(TodayAssignmentsList, CreateNoAssignmentDataTemplate());

            BindingContext = new MainViewModel(LoadType.Student);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The shell keeps this page, so coming back after the sub-navigation or a parent's
            // child switch reloads it, as the other student pages do.
            var model = (MainViewModel)BindingContext;
            if (model.UserData.IsParent && model.StudentList != null
                || !string.IsNullOrWhiteSpace(model.SelectedStudentSubNavigation)
                && model.SelectedStudentSubNavigation != LocalizationResourceManager.Current.GetValue("StudentHomeLabel"))
            {
                model.Load(LoadType.Student);
            }
        }
    }
}
