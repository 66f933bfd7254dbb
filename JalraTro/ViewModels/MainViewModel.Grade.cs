/*
 * Holds the grade screen's state and commands: the chosen building school level, marking period
 * and course, the lists behind their pickers, the graded topic shown in a detail popup and the
 * course record for the teacher page. The selection commands close the open pickers and call
 * GetStudentGradesList with the building school level of
 * SelectedStudentBuildingSchoolLevelCycleDayForGrade, a course ID and an optional marking period
 * ID, where course "-1" requests no single course. The derived flags have no backing field, so the
 * setters of the values they read also raise their change notifications. The teacher page is a
 * modal StudentCourseInfoPage built with this view model.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JalraTro.Models;
using JalraTro.Views;
using Xamarin.Forms;

namespace JalraTro.ViewModels
{
    public partial class MainViewModel
    {
        /// <summary>
        /// Course record for the teacher page. It is set before the modal page opens and reset to
        /// null after the page closes or when LoadTeacherPage starts.
        /// </summary>
        private GradeCourse gradeCourseInfoRecord = null;
        public GradeCourse GradeCourseInfoRecord
        {
            get { return gradeCourseInfoRecord; }
            set
            {
                gradeCourseInfoRecord = value;
                OnPropertyChanged(nameof(GradeCourseInfoRecord));
            }
        }

        /// <summary>
        /// Building school level whose grades are shown. The grade commands read its
        /// Building_SchoolLevel_ID without a null check, so it must be set before they run.
        /// </summary>
        private StudentBuildingSchoolLevelCycleDay selectedStudentBuildingSchoolLevelCycleDayForGrade = null;

        public StudentBuildingSchoolLevelCycleDay SelectedStudentBuildingSchoolLevelCycleDayForGrade
        {
            get { return selectedStudentBuildingSchoolLevelCycleDayForGrade; }
            set
            {
                selectedStudentBuildingSchoolLevelCycleDayForGrade = value;
                OnPropertyChanged(nameof(SelectedStudentBuildingSchoolLevelCycleDayForGrade));
            }
        }

        /// <summary>
        /// The student's other building school levels, without the selected one, offered as
        /// alternatives.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<StudentBuildingSchoolLevelCycleDay> studentBuildingSchoolLevelCycleDaysForGrade = null;

        public System.Collections.ObjectModel.ObservableCollection<StudentBuildingSchoolLevelCycleDay> StudentBuildingSchoolLevelCycleDaysForGrade
        {
            get
            {
                return studentBuildingSchoolLevelCycleDaysForGrade;
            }
            set
            {
                studentBuildingSchoolLevelCycleDaysForGrade = value;
                OnPropertyChanged(nameof(StudentBuildingSchoolLevelCycleDaysForGrade));
                // HasStudentAlternateEnrollmentForGrade is computed from this list, so its
                // notification is raised here as well.
                OnPropertyChanged(nameof(HasStudentAlternateEnrollmentForGrade));
            }
        }

        public bool HasStudentAlternateEnrollmentForGrade
        {
            get
            {
                // True only for a non-null, non-empty list. For example, a student with two
                // building school levels of different IDs has one alternative and gets true, while
                // a student with one level gets false.
                return StudentBuildingSchoolLevelCycleDaysForGrade != null && StudentBuildingSchoolLevelCycleDaysForGrade.Count > 0;
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<MarkingPeriod> markingPeriodGradeRecords;

        public System.Collections.ObjectModel.ObservableCollection<MarkingPeriod> MarkingPeriodGradeRecords
        {
            get
            {
                return markingPeriodGradeRecords;
            }
            set
            {
                markingPeriodGradeRecords = value;
                OnPropertyChanged(nameof(MarkingPeriodGradeRecords));
            }
        }

        private MarkingPeriod selectedMarkingPeriodGrade = null;
        public MarkingPeriod SelectedMarkingPeriodGrade
        {
            get { return selectedMarkingPeriodGrade; }
            set
            {
                selectedMarkingPeriodGrade = value;
                OnPropertyChanged(nameof(SelectedMarkingPeriodGrade));
                // Both flags below depend on the marking period, so they are refreshed together
                // with it.
                OnPropertyChanged(nameof(IsFinalSelected));
                OnPropertyChanged(nameof(IsGradeDetailsPanelVisible));
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<Course> studentGradeCourseList;

        public System.Collections.ObjectModel.ObservableCollection<Course> StudentGradeCourseList
        {
            get
            {
                return studentGradeCourseList;
            }
            set
            {
                studentGradeCourseList = value;
                OnPropertyChanged(nameof(StudentGradeCourseList));
            }
        }

        private Course selectedGradeCourse = null;
        public Course SelectedGradeCourse
        {
            get { return selectedGradeCourse; }
            set
            {
                selectedGradeCourse = value;
                OnPropertyChanged(nameof(SelectedGradeCourse));
                OnPropertyChanged(nameof(IsCourseSelected));
                OnPropertyChanged(nameof(IsGradeDetailsPanelVisible));
            }
        }

        public bool IsCourseSelected
        {
            get
            {
                // Course ID "-1" is the value the commands pass when no single course is
                // requested, so it counts as no course selected.
                return SelectedGradeCourse != null && SelectedGradeCourse.CourseID != "-1";
            }
        }

        public bool IsFinalSelected
        {
            get
            {
                // A marking period whose Id is -1 is the one this flag treats as final.
                return SelectedMarkingPeriodGrade != null && SelectedMarkingPeriodGrade.Id == -1;
            }
        }

        public bool IsGradeDetailsPanelVisible
        {
            get
            {
                // Hidden only when the final period is chosen without a real course. Period Id -1
                // with course "-1" gives !true || false = false, while period Id 2 with any course
                // gives true.
                return !IsFinalSelected || IsCourseSelected;
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<GradeCourse> gradeCourseItems;

        public System.Collections.ObjectModel.ObservableCollection<GradeCourse> GradeCourseItems
        {
            get
            {
                return gradeCourseItems;
            }
            set
            {
                gradeCourseItems = value;
                OnPropertyChanged(nameof(GradeCourseItems));
            }
        }

        private bool isShowStudentBuildingSchoolLevelCycleDaySelectionPanelForGrade = false;

        public bool IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForGrade
        {
            get
            {
                return isShowStudentBuildingSchoolLevelCycleDaySelectionPanelForGrade;
            }
            set
            {
                isShowStudentBuildingSchoolLevelCycleDaySelectionPanelForGrade = value;
                OnPropertyChanged(nameof(IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForGrade));
            }
        }

        private bool isShowGradeCourseSelectionPanel;
        public bool IsShowGradeCourseSelectionPanel
        {
            get { return isShowGradeCourseSelectionPanel; }
            set
            {
                isShowGradeCourseSelectionPanel = value;
                OnPropertyChanged(nameof(IsShowGradeCourseSelectionPanel));
            }
        }

        private CourseTopicGrade descriptorDetails = null;

        public CourseTopicGrade DescriptorDetails
        {
            get { return descriptorDetails; }
            set
            {
                descriptorDetails = value;
                OnPropertyChanged(nameof(DescriptorDetails));
            }
        }

        public ICommand DescriptorDetailsCommand
        {
            get
            {
                return new Command<CourseTopicGrade>((descriptor) =>
                {
                    // Ungraded topics are ignored, so the popup opens only for a graded one.
                    if (descriptor.IsGraded)
                    {
                        DescriptorDetails = descriptor;

                        DisplayDiscriptorDetails = true;
                    }
                });
            }
        }

        public ICommand DescriptorDetailsCloseCommand
        {
            get
            {
                return new Command(() =>
                {
                    DisplayDiscriptorDetails = false;
                });
            }
        }

        public ICommand ShowHideStudentBuildingSchoolLevelCycleDaySelectionForGradeCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Toggles this picker and closes the course picker, the sub-navigation panel
                    // and the descriptor popup, so no two of them stay open together.
                    IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForGrade = !IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForGrade;
                    IsShowGradeCourseSelectionPanel = false;
                    IsShowSubNavigationSelectionPanel = false;
                    DisplayDiscriptorDetails = false;
                });
            }
        }

        public ICommand ShowHideGradeCourseSelectionPanelCommand
        {
            get
            {
                return new Command(() =>
                {
                    // The course picker opens only when a course list exists. With
                    // StudentGradeCourseList null, the toggle always leaves it closed.
                    IsShowGradeCourseSelectionPanel = !IsShowGradeCourseSelectionPanel && StudentGradeCourseList != null;
                    IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForGrade = false;
                    IsShowSubNavigationSelectionPanel = false;
                    DisplayDiscriptorDetails = false;
                });
            }
        }

        public ICommand StudentBuildingSchoolLevelCycleDaySelectionForGradeCommand
        {
            get
            {
                return new Command<StudentBuildingSchoolLevelCycleDay>(async (StudentBuildingSchoolLevelCycleDay studentBuildingSchoolLevelCycleDay) =>
                {
                    IsBusy = true;
                    // Alternatives are the student's entries whose Building_SchoolLevel_ID differs
                    // from the chosen one, so the picker never offers the current level.
                    StudentBuildingSchoolLevelCycleDaysForGrade = new System.Collections.ObjectModel.ObservableCollection<StudentBuildingSchoolLevelCycleDay>(Student.StudentBuildingSchoolLevelCycleDays.Where(x => x.Building_SchoolLevel_ID != studentBuildingSchoolLevelCycleDay.Building_SchoolLevel_ID));
                    SelectedStudentBuildingSchoolLevelCycleDayForGrade = studentBuildingSchoolLevelCycleDay;
                    // Running the show/hide command flips the level picker, which closes it after
                    // a pick from the open picker, and also closes the other panels.
                    ShowHideStudentBuildingSchoolLevelCycleDaySelectionForGradeCommand.Execute(null);
                    // A new level reloads grades for all courses ("-1") with no marking period.
                    await GetStudentGradesList("-1", SelectedStudentBuildingSchoolLevelCycleDayForGrade.Building_SchoolLevel_ID);
                    IsBusy = false;
                });
            }
        }

        public ICommand GradeCourseSelectionCommand
        {
            get
            {
                return new Command<string>(async (string courseId) =>
                {
                    IsBusy = true;
                    IsShowGradeCourseSelectionPanel = IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForGrade = IsShowSubNavigationSelectionPanel = DisplayDiscriptorDetails = false;
                    // A course change keeps the current marking period, or passes null when none
                    // is selected.
                    await GetStudentGradesList(courseId, SelectedStudentBuildingSchoolLevelCycleDayForGrade.Building_SchoolLevel_ID, SelectedMarkingPeriodGrade?.Id);
                    IsBusy = false;
                });
            }
        }

        public ICommand GradeMarkingPeriodSelectionCommand
        {
            get
            {
                return new Command<MarkingPeriod>(async (MarkingPeriod period) =>
                {
                    IsBusy = true;
                    IsShowGradeCourseSelectionPanel = IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForGrade = IsShowSubNavigationSelectionPanel = DisplayDiscriptorDetails = false;
                    // A period change resets the course to "-1".
                    await GetStudentGradesList("-1", SelectedStudentBuildingSchoolLevelCycleDayForGrade.Building_SchoolLevel_ID, period.Id);
                    IsBusy = false;
                });
            }
        }

        public ICommand GradeRefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsBusy = true;
                    IsShowStudentSelectionPanel = IsShowGradeCourseSelectionPanel = IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForGrade = IsShowSubNavigationSelectionPanel = DisplayDiscriptorDetails = false;

                    IsStudentSearchVisible = false;
                    SearchClickedIconSource = FindImageSource;
                    // Refresh reuses the current course, level and period. A null course falls
                    // back to "-1".
                    await GetStudentGradesList(SelectedGradeCourse != null ? SelectedGradeCourse.CourseID : "-1", SelectedStudentBuildingSchoolLevelCycleDayForGrade.Building_SchoolLevel_ID, SelectedMarkingPeriodGrade?.Id);
                    IsBusy = false;
                });
            }
        }

        public ICommand StudentSelectionGradeCommand
        {
            get
            {
                return new Command<string>(async (string studentId) =>
                {
                    IsBusy = true;
                    IsNeedToVisibleStudentSelection = true;
                    IsShowGradeCourseSelectionPanel = IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForGrade = IsShowSubNavigationSelectionPanel = DisplayDiscriptorDetails = IsShowStudentSelectionPanel = false;
                   // The route repeats the student ID; for example, ID 42 gives
                   // //42/grades/42studentgrades.
                   await Shell.Current.GoToAsync($"//{studentId}/grades/{studentId}studentgrades");
                });
            }
        }

        public ICommand NavigateTeacherPageCommand
        {
            get
            {
                return new Command<GradeCourse>(async (GradeCourse gradeCourse) =>
                {
                    GradeCourseInfoRecord = gradeCourse;
                    IsStudentSearchVisible = false;
                    SearchClickedIconSource = FindImageSource;
                    // The record is set before the modal page, constructed with this view model,
                    // is pushed.
                    await Shell.Current.Navigation.PushModalAsync(new StudentCourseInfoPage(this));
                });
            }
        }

        public ICommand NavigateTeacherPageBackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsStudentSearchVisible = false;
                    SearchClickedIconSource = FindImageSource;
                    await Shell.Current.Navigation.PopModalAsync();
                    // The record is cleared only after the pop has completed.
                    GradeCourseInfoRecord = null;
                });
            }
        }

        public ICommand TeacherPageRefreshCommand
        {
            get
            {
                return new Command<GradeCourse>(async (GradeCourse gradeCourse) =>
                {
                    await LoadTeacherPage(gradeCourse);
                });
            }
        }

        /// <summary>
        /// Rebuilds GradeCourseInfoRecord from a fresh grades request for the current student,
        /// level and marking period, with null in the last argument. The record is cleared first,
        /// so it stays null when gradeCourse is null, the request fails or no course matches.
        /// </summary>
        private async Task LoadTeacherPage(GradeCourse gradeCourse)
        {
            IsBusy = true;
            GradeCourseInfoRecord = null;
            IsStudentSearchVisible = false;
            SearchClickedIconSource = FindImageSource;
            if (gradeCourse != null)
            {
                Guid studentGuid = Student.StudentPersonGuid;
                var buildingSchoolLevelId = SelectedStudentBuildingSchoolLevelCycleDayForGrade.Building_SchoolLevel_ID;
                var gradesResults = await StudentGradesModel.GetStudentGradesList(studentGuid, buildingSchoolLevelId, SelectedMarkingPeriodGrade?.Id, null);

                DisplayPostError(gradesResults.ResponseMessage);
                if (gradesResults.ResponseMessage.IsSuccessStatusCode)
                {
                    if (gradesResults.GradeCourses != null && gradesResults.GradeCourses.Any())
                    {
                        // Keeps only a course with the same CourseID that also has
                        // IsAllowTeacherPages set; FirstOrDefault yields null when none matches.
                        GradeCourseInfoRecord = gradesResults.GradeCourses.FirstOrDefault(x => x.CourseID == gradeCourse.CourseID && x.IsAllowTeacherPages);
                    }
                }
            }
            IsBusy = false;
        }
    }
}
