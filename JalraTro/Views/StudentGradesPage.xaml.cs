using JalraTro.ViewModels;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentGradesPage : ContentPage
    {
        public StudentGradesPage()
        {
            // InitializeComponent builds the markup's elements first, so the binding context set
            // below reaches them.
            InitializeComponent();

            // The partial files build their templates from the named controls, so they are plugged in
            // only now that InitializeComponent has created them.
            StudentListView.ItemTemplate = CreateStudentCellTemplate();
            SubNavigationList.ItemTemplate = CreateStudentNavigationTemplate();
            EnrollmentList.ItemTemplate = CreateBuildingSchoolLevelTemplate();
            BindableLayout.SetItemTemplate(MarkingPeriodListDD, CreateMarkingPeriodTemplate());
            CourseList.ItemTemplate = CreateGradeCourseTemplate();
            GradesList.EmptyTextTemplate = CreateNoGradeToDisplayTemplate();
            // The grade card's inner lists are templated in the markup, where they reach these
            // through the page.
            FacultyTemplate = new DataTemplate(new DataTemplateFactory.FacultyEmailTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate);
            CommentTemplate = new DataTemplate(new DataTemplateFactory.PlainTextTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate);
            DescriptorTemplate = new DataTemplate(new DataTemplateFactory.DescriptorItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate);

            // Each page instance gets its own view model.
            BindingContext = new MainViewModel(LoadType.Grades);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The shell keeps this page, so coming back after the sub-navigation or a parent's
            // child switch reloads it, as the other student pages do.
            var model = (MainViewModel)BindingContext;
            if (model.UserData.IsParent && model.StudentList != null
                || !string.IsNullOrWhiteSpace(model.SelectedStudentSubNavigation)
                && model.SelectedStudentSubNavigation != LocalizationResourceManager.Current.GetValue("GradeLabel"))
            {
                model.Load(LoadType.Grades);
            }
        }

        public DataTemplate FacultyTemplate { get; private set; }

        public DataTemplate CommentTemplate { get; private set; }

        public DataTemplate DescriptorTemplate { get; private set; }
    }
}
