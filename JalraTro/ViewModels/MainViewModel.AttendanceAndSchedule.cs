/*
 * Backs the assignment, attendance and schedule screens of the main view model with bindable
 * state, panel toggles and commands that reload data. Assignments are flattened from the given
 * courses into Assignments, and the view receives them 25 at a time through AssignmentCourseItems.
 * Attendance commands close the open panels, set IsBusy, and call GetStudentAttendanceList with a
 * course name, an all-courses switch and a localized type label. That method fetches the student's
 * attendance and rebuilds the course picker, the selected course and the course or daily items.
 * Schedule commands read SelectedStudentBuildingSchoolLevelCycleDayForSchedule and pass its
 * Building_SchoolLevel_ID, a cycle day name and an optional semester Id to GetStudentScheduleList.
 */
using Newtonsoft.Json;
using JalraTro.Models;
using JalraTro.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JalraTro.ViewModels
{
    public partial class MainViewModel : BaseViewModel
    {
        #region Assignment methods
        /// <summary>
        /// Create new student Assignment records based on selected assignment course item
        /// </summary>
        /// <param name="assignmentCourses"></param>
        /// <returns></returns>
        async Task InitializeAssignmentData(IList<AssignmentCourse> assignmentCourses)
        {
            // Assignments is rebuilt on each call, so a null or empty assignmentCourses argument
            // leaves it as an empty list.
            Assignments = new List<Assignment>();

            // Create new assignment list items for selected course
            if (assignmentCourses != null)
            { 
                foreach (AssignmentCourse assignmentCourse in assignmentCourses)
                {
                    // Courses whose Assignments is null or empty add nothing.
                    if (assignmentCourse.Assignments != null && assignmentCourse.Assignments.Any())
                    {
                        foreach (Assignment existingAssignment in assignmentCourse.Assignments)
                        {
                            // The course name and formatted faculty names are written onto the
                            // existing Assignment objects themselves, so the caller's assignment
                            // instances are changed too.
                            existingAssignment.CourseName = assignmentCourse.CourseName;
                            existingAssignment.FacultyNames = assignmentCourse.FacultyNamesFormatted;
                            Assignments.Add(existingAssignment);
                        }
                    }
                }
            }

            // SelectedAssignmentCourse must be set before this runs, because it is dereferenced
            // here. Only when its CourseID is "-1" is the list sorted newest AssignmentDate first.
            // Otherwise it keeps the flattened order: course order, then each course's own
            // assignment order.
            Assignments = SelectedAssignmentCourse.CourseID == "-1" && Assignments.Any() ? Assignments.OrderByDescending(x => x.AssignmentDate).ToList() : Assignments;

            // The label is hidden before the collection is reset. LoadMoreAssignmentsAsync sets it
            // again after the first batch.
            IsLoadMoreLabelVisible = false;

            // Clear observable collection by creating a new instance
            AssignmentCourseItems = new ObservableCollection<Assignment>();

            // Initialize total assignment records count
            TotalAssignmentRecords = Assignments.Count;

            // Load the first batch of assignment records
            if (AssignmentCourseItems.Count <= Assignments.Count)
                await LoadMoreAssignmentsAsync();
        }

        /// <summary>
        /// Load more assignment records in lazy manner
        /// </summary>
        /// <returns></returns>
        async Task LoadMoreAssignmentsAsync()
        {
            // Add sleep to initial loading behind toast message
            await Task.Delay(100);

            // Load assignment records in batches
            foreach (Assignment existingAssignment in Assignments.Skip(AssignmentCourseItems.Count).Take(25).ToList())
            {
                // Each call skips the items already shown and appends at most 25 more, after a 100
                // ms delay. With 60 assignments, successive calls show 25, 50 and then 60 items.
                // The label stays visible after the first two calls and is hidden after the third.
                AssignmentCourseItems.Add(existingAssignment);
            }

            // Hide Loading more label if no more assignment records to load
            IsLoadMoreLabelVisible = AssignmentCourseItems.Count < Assignments.Count;
        }

        /// <summary>
        /// Assignment course list view loadmore event handler to update assignment list progressively
        /// </summary>
        async void OnLoadingAssignments()
        {
            // This is also true when every item is already shown, because the counts are equal. In
            // that case the batch is empty and the label stays hidden.
            if (AssignmentCourseItems.Count <= Assignments.Count)
                await LoadMoreAssignmentsAsync();
        }
        #endregion
        #region Attendance

        ObservableCollection<Course> studentAttendanceCourseList;
        /// <summary>
        /// Holds the distinct course names from the last successful course-type fetch, minus the
        /// selected course. It is set to null at the start of every successful fetch, and the
        /// course panel toggle relies on that null to keep the panel closed.
        /// </summary>
        public ObservableCollection<Course> StudentAttendanceCourseList
        {
            get => studentAttendanceCourseList;
            set
            {
                studentAttendanceCourseList = value;
                OnPropertyChanged(nameof(StudentAttendanceCourseList));
            }
        }

        Course selectedAttendanceCourse;
        /// <summary>
        /// After a course-type fetch this is never null: it is either the matched course or a new
        /// Course named with the all-courses label. After a daily fetch it stays null.
        /// </summary>
        public Course SelectedAttendanceCourse
        {
            get => selectedAttendanceCourse;
            set
            {
                selectedAttendanceCourse = value;
                OnPropertyChanged(nameof(SelectedAttendanceCourse));
            }
        }

        DailyAttendanceRecord dailyAttendanceItem;
        /// <summary>
        /// Set only when the type argument equals the localized daily label. Every other successful
        /// fetch leaves it null.
        /// </summary>
        public DailyAttendanceRecord DailyAttendanceItem
        {
            get => dailyAttendanceItem;
            set
            {
                dailyAttendanceItem = value;
                OnPropertyChanged(nameof(DailyAttendanceItem));
            }
        }

        /// <summary>
        /// Filled only by the course-type path of GetStudentAttendanceList. Its Absences-derived
        /// fields are recomputed there on each fetch.
        /// </summary>
        ObservableCollection<AttendanceCourse> attendanceCoursesItems;
        public ObservableCollection<AttendanceCourse> AttendanceCoursesItems
        {
            get => attendanceCoursesItems;
            set
            {
                attendanceCoursesItems = value;
                OnPropertyChanged(nameof(AttendanceCoursesItems));
            }
        }

        string selectedAttendanceType;
        /// <summary>
        /// Holds localized label text, not a resource key. All comparisons against it go through
        /// LocalizationResourceManager.Current, so they use whatever language is current when they
        /// run.
        /// </summary>
        public string SelectedAttendanceType
        {
            get => selectedAttendanceType;
            set
            {
                selectedAttendanceType = value;
                OnPropertyChanged(nameof(SelectedAttendanceType));
            }
        }

        /// <summary>
        /// List of attendance type items to pass to sub navigation
        /// </summary>

        ObservableCollection<string> attendanceTypeList;
        /// <summary>
        /// After each fetch this holds only the type labels other than the selected one. It
        /// normally has a single entry: the type the user can switch to.
        /// </summary>
        public ObservableCollection<string> AttendanceTypeList
        {
            get => attendanceTypeList;
            set
            {
                attendanceTypeList = value;
                OnPropertyChanged(nameof(AttendanceTypeList));
            }
        }

        bool isShowAttedanceTypeSelectionPanel;
        public bool IsShowAttedanceTypeSelectionPanel
        {
            get => isShowAttedanceTypeSelectionPanel;
            set
            {
                isShowAttedanceTypeSelectionPanel = value;
                OnPropertyChanged(nameof(IsShowAttedanceTypeSelectionPanel));
            }
        }

        bool isShowDailyAttedanceTypeSection;
        /// <summary>
        /// Derived from SelectedAttendanceType. It is exclusive with the course section flag
        /// whenever the two localized labels differ. Both flags are false if the type matches
        /// neither label.
        /// </summary>
        public bool IsShowDailyAttedanceTypeSection
        {
            get => isShowDailyAttedanceTypeSection;
            set
            {
                isShowDailyAttedanceTypeSection = value;
                OnPropertyChanged(nameof(IsShowDailyAttedanceTypeSection));
            }
        }

        bool isShowCourseAttedanceTypeSection;
        /// <summary>
        /// The refresh command uses this flag to decide whether the all-courses switch still
        /// applies.
        /// </summary>
        public bool IsShowCourseAttedanceTypeSection
        {
            get => isShowCourseAttedanceTypeSection;
            set
            {
                isShowCourseAttedanceTypeSection = value;
                OnPropertyChanged(nameof(IsShowCourseAttedanceTypeSection));
            }
        }

        bool isShowAttedanceCourseSelectionPanel;
        public bool IsShowAttedanceCourseSelectionPanel
        {
            get => isShowAttedanceCourseSelectionPanel;
            set
            {
                isShowAttedanceCourseSelectionPanel = value;
                OnPropertyChanged(nameof(IsShowAttedanceCourseSelectionPanel));
            }
        }

        bool isShowAllCoursesAttendance;
        /// <summary>
        /// When true, each course's AbsenceList includes daily absences as well. AbsentCount
        /// ignores this flag.
        /// </summary>
        public bool IsShowAllCoursesAttendance
        {
            get => isShowAllCoursesAttendance;
            set
            {
                isShowAllCoursesAttendance = value;
                OnPropertyChanged(nameof(IsShowAllCoursesAttendance));
            }
        }

        /// <summary>
        /// Each read of the property builds a new Command. The toggles close the other panels so
        /// that at most one selection panel is open.
        /// </summary>
        public ICommand ShowHideAttendanceCourseSelectionPanelCommand => new Command(() =>
        {
            // The panel opens only if a course list exists. When the list is null, any toggle
            // leaves the panel closed.
            IsShowAttedanceCourseSelectionPanel = !IsShowAttedanceCourseSelectionPanel && StudentAttendanceCourseList != null;
            IsShowSubNavigationSelectionPanel = false;
            IsShowAttedanceTypeSelectionPanel = false;
        });

        public ICommand ShowHideAttendancetypeSelectionPanelCommand => new Command(() =>
        {
            IsShowAttedanceCourseSelectionPanel = false;
            IsShowSubNavigationSelectionPanel = false;
            IsShowAttedanceTypeSelectionPanel = !IsShowAttedanceTypeSelectionPanel;
        });

        /// <summary>
        /// Choosing a course always switches to course attendance. It keeps the current all-courses
        /// switch value.
        /// </summary>
        public ICommand AttendanceCourseSelectionCommand => new Command<string>(async (string courseName) =>
        {
            IsBusy = true;

            IsShowAttedanceTypeSelectionPanel = false;
            IsShowAttedanceCourseSelectionPanel = false;
            IsShowSubNavigationSelectionPanel = false;

            SelectedAttendanceType = LocalizationResourceManager.Current.GetValue("CourseAttendanceLabel");

            await GetStudentAttendanceList(courseName, IsShowAllCoursesAttendance, SelectedAttendanceType);

            IsBusy = false;
        });

        /// <summary>
        /// The new switch value is stored before reloading. The reload uses the selected course
        /// name, or the all-courses label when no course is selected.
        /// </summary>
        public ICommand ShowAllCoursesSwitchSelectionCommand => new Command<bool>(async (bool isShowAllCoursesAttendance) =>
        {
            IsBusy = true;

            IsShowAttedanceTypeSelectionPanel = false;
            IsShowAttedanceCourseSelectionPanel = false;
            IsShowSubNavigationSelectionPanel = false;

            IsShowAllCoursesAttendance = isShowAllCoursesAttendance;
            SelectedAttendanceType = LocalizationResourceManager.Current.GetValue("CourseAttendanceLabel");
            string selectedCourse = SelectedAttendanceCourse != null ? SelectedAttendanceCourse.CourseName : LocalizationResourceManager.Current.GetValue("AllCoursesLabel");

            await GetStudentAttendanceList(selectedCourse, isShowAllCoursesAttendance, SelectedAttendanceType);

            IsBusy = false;
        });

        /// <summary>
        /// Changing the type turns the all-courses switch off and passes false, so absence lists
        /// start without daily entries.
        /// </summary>
        public ICommand AttendanceTypeSelectionCommand => new Command<string>(async (string type) =>
        {
            IsBusy = true;

            IsShowAttedanceTypeSelectionPanel = false;
            IsShowAttedanceCourseSelectionPanel = false;
            IsShowSubNavigationSelectionPanel = false;
            IsShowAllCoursesAttendance = false;

            string selectedCourse = SelectedAttendanceCourse != null ? SelectedAttendanceCourse.CourseName : LocalizationResourceManager.Current.GetValue("AllCoursesLabel");

            await GetStudentAttendanceList(selectedCourse, false, type);

            IsBusy = false;
        });

        /// <summary>
        /// Refresh closes every panel and the student search, then reloads with the current
        /// selections.
        /// </summary>
        public ICommand AttendanceRefreshCommand => new Command(async () =>
        {
            IsBusy = true;

            IsShowAttedanceCourseSelectionPanel = false;
            IsShowSubNavigationSelectionPanel = false;
            IsShowAttedanceTypeSelectionPanel = false;
            IsShowStudentSelectionPanel = false;
            IsStudentSearchVisible = false;
            SearchClickedIconSource = FindImageSource;

            string selectedCourse = SelectedAttendanceCourse != null ? SelectedAttendanceCourse.CourseName : LocalizationResourceManager.Current.GetValue("AllCoursesLabel");
            // When no type was chosen yet, refresh falls back to daily attendance.
            string type = SelectedAttendanceType != null ? SelectedAttendanceType : LocalizationResourceManager.Current.GetValue("DailyAttendanceLabel");
            // The switch is honored only while the course section is shown. A daily refresh always
            // passes false.
            bool isShowAllCourses = IsShowCourseAttedanceTypeSection && IsShowAllCoursesAttendance;

            await GetStudentAttendanceList(selectedCourse, isShowAllCourses, type);

            IsBusy = false;
        });

        /// <summary>
        /// Marks student selection as visible, closes all panels and navigates through Shell. The
        /// route embeds studentId twice: once as the root segment and once as a prefix of the page
        /// name.
        /// </summary>
        public ICommand StudentSelectionAttendanceCommand => new Command<string>(async (string studentId) =>
        {
            IsBusy = true;
            IsNeedToVisibleStudentSelection = true;
            IsShowAttedanceCourseSelectionPanel = false;
            IsShowSubNavigationSelectionPanel = false;
            IsShowAttedanceTypeSelectionPanel = false;
            IsShowStudentSelectionPanel = false;

            await Shell.Current.GoToAsync($"//{studentId}/attendance/{studentId}attendancePage");
        });

        /// <summary>
        /// Get student attendance list
        /// </summary>
        public async Task GetStudentAttendanceList(string selectedAttendaceCourse, bool isShowAllCoursesAttendance,  string type)
        {
            // The label list is rebuilt from resource keys on each call, so it follows the current
            // language.
            var typeResourceIdentifiers = new List<string>
            {
                "DailyAttendanceLabel",
                "CourseAttendanceLabel",
            };

            var attendanceTypeList = new List<string>();

            foreach (var typeResourceIdentifier in typeResourceIdentifiers)
            {
                attendanceTypeList.Add(LocalizationResourceManager.Current.GetValue(typeResourceIdentifier));
            }

            AttendanceTypeList = new ObservableCollection<string>(attendanceTypeList);
            // A null type defaults to the first entry, the daily label. Removing the selected
            // label leaves only the other option. If type matches neither label, Remove changes
            // nothing and both labels remain.
            SelectedAttendanceType = type != null ? type : AttendanceTypeList[0];
            AttendanceTypeList.Remove(SelectedAttendanceType);
            IsShowDailyAttedanceTypeSection = SelectedAttendanceType == LocalizationResourceManager.Current.GetValue("DailyAttendanceLabel");
            IsShowCourseAttedanceTypeSection = SelectedAttendanceType == LocalizationResourceManager.Current.GetValue("CourseAttendanceLabel");

            // Fetch student attendance list
            AttendanceResults studentAttendance = await StudentAttendanceModel.GetStudentAttendance(Student.StudentPersonGuid);

            // The response is passed on before the success check. On failure nothing below runs,
            // and the previously loaded attendance data stays bound.
            DisplayPostError(studentAttendance.ResponseMessage);

            if (studentAttendance.ResponseMessage.IsSuccessStatusCode)
            {
                // Clearing first means the properties left untouched by the chosen branch end up
                // null, not left over from the previous type.
                StudentAttendanceCourseList = null;
                AttendanceCoursesItems = null;
                SelectedAttendanceCourse = null;
                DailyAttendanceItem = null;

                // This branches on the type argument as passed, not on SelectedAttendanceType.
                if (type == LocalizationResourceManager.Current.GetValue("DailyAttendanceLabel"))
                    DailyAttendanceItem = studentAttendance.GetDailyAttendance();
                else if (studentAttendance.AttendanceCourses != null && studentAttendance.AttendanceCourses.Any())
                {
                    // GroupBy on the course name keeps one Course per distinct name, in first-seen
                    // order. For example, Math, Math, Art gives [Math, Art]. Only CourseName is
                    // set on these Course objects.
                    List<Course> courseList = studentAttendance.AttendanceCourses.GroupBy(x => new { x.CourseName }).Select(x => new Course { CourseName = x.Key.CourseName }).ToList();
                    
                    if (courseList != null)
                    {
                        // The match is an exact string comparison. Passing the all-courses label
                        // normally finds no course.
                        Course selectedCourse = courseList.FirstOrDefault(x => x.CourseName == selectedAttendaceCourse);

                        if (selectedCourse != null)
                        {
                            // The selected course is taken out so that the picker lists only the
                            // other choices.
                            courseList.Remove(selectedCourse);
                        }

                        // The all-courses entry is put at the front only when a real course was
                        // matched. Selecting Art from [Math, Art] gives the list [All courses,
                        // Math] with Art selected. Selecting all courses, or an unknown name,
                        // gives [Math, Art] with a new all-courses Course selected.
                        if (selectedAttendaceCourse != LocalizationResourceManager.Current.GetValue("AllCoursesLabel") && selectedCourse != null)
                        {
                            courseList.Insert(0, new Course() { CourseName = LocalizationResourceManager.Current.GetValue("AllCoursesLabel") });
                        }

                        SelectedAttendanceCourse = selectedCourse == null ? new Course { CourseName = LocalizationResourceManager.Current.GetValue("AllCoursesLabel") } : selectedCourse;

                        StudentAttendanceCourseList = new ObservableCollection<Course>(courseList);
                        // Under all courses, every attendance course is shown. Otherwise only the
                        // entries whose CourseName equals the selected name are shown.
                        var attendanceCoursesItems = new ObservableCollection<AttendanceCourse>(SelectedAttendanceCourse == null || SelectedAttendanceCourse.CourseName == LocalizationResourceManager.Current.GetValue("AllCoursesLabel") ? studentAttendance.AttendanceCourses : studentAttendance.AttendanceCourses.Where(x => x.CourseName == SelectedAttendanceCourse.CourseName));

                        // Clone Absent list from data
                        foreach (AttendanceCourse course in attendanceCoursesItems)
                        {
                            // Courses with null or empty Absences keep whatever AbsentCount and
                            // AbsenceList they already have.
                            if (course.Absences != null && course.Absences.Any())
                            {
                                // The count covers non-daily absences only, whatever the switch
                                // says. A course with 3 absences, 1 of them daily, gets
                                // AbsentCount 2, and its AbsenceList holds 2 entries, or 3 when
                                // the switch is on.
                                course.AbsentCount = course.Absences.Where(x => !x.IsDaily).Count();
                                course.AbsenceList = !isShowAllCoursesAttendance ? new ObservableCollection<Absence>(course.Absences.Where(x => !x.IsDaily).ToList()) : new ObservableCollection<Absence>(course.Absences);
                            }
                        }

                        // The collection is assigned only after the loop, so bindings receive the
                        // fully populated items in one change.
                        AttendanceCoursesItems = attendanceCoursesItems;
                    }
                }
            }
        }

        /// <summary>
        /// Entry point used when a student is shown. It clears the previous attendance state and
        /// the search UI, then always loads daily attendance with the all-courses switch off.
        /// </summary>
        public async Task GetStudentAttendanceList(string selectedCourse)
        {
            IsBusy = true;

            DailyAttendanceItem = null;
            AttendanceCoursesItems = null;
            SelectedAttendanceCourse = null;
            IsStudentSearchVisible = false;
            SearchClickedIconSource = FindImageSource;

            if (Student != null)
            {
                Guid studentGuid = Student.StudentPersonGuid;
                IsShowStudentSelectionPanel = false;

                // Create new student list excluding currently selected student
                StudentList = ParentStudentRecords != null ? ParentStudentRecords.Where(x => x.StudentPersonGuid != studentGuid).ToList() : null;

                // Student selection is offered only to parent users without search who have at
                // least one other student in StudentList.
                IsNeedToVisibleStudentSelection = UserData.IsParent && !UserData.ShowSearch && StudentList != null && StudentList.Count > 0;

                await GetStudentAttendanceList(selectedCourse, false, LocalizationResourceManager.Current.GetValue("DailyAttendanceLabel"));
            }

            // IsBusy is cleared even when Student is null and nothing was loaded.
            IsBusy = false;
        }
           #endregion
        #region Schedule

        /// <summary>
        /// The schedule commands dereference this property, so it must be set before the cycle day,
        /// semester or refresh commands run.
        /// </summary>
        StudentBuildingSchoolLevelCycleDay selectedStudentBuildingSchoolLevelCycleDayForSchedule;
        public StudentBuildingSchoolLevelCycleDay SelectedStudentBuildingSchoolLevelCycleDayForSchedule
        {
            get => selectedStudentBuildingSchoolLevelCycleDayForSchedule;
            set
            {
                selectedStudentBuildingSchoolLevelCycleDayForSchedule = value;
                OnPropertyChanged(nameof(SelectedStudentBuildingSchoolLevelCycleDayForSchedule));
            }
        }

        ObservableCollection<StudentBuildingSchoolLevelCycleDay> studentBuildingSchoolLevelCycleDaysForSchedule;
        public ObservableCollection<StudentBuildingSchoolLevelCycleDay> StudentBuildingSchoolLevelCycleDaysForSchedule
        {
            get => studentBuildingSchoolLevelCycleDaysForSchedule;
            set
            {
                studentBuildingSchoolLevelCycleDaysForSchedule = value;
                OnPropertyChanged(nameof(StudentBuildingSchoolLevelCycleDaysForSchedule));
                // HasStudentAlternateEnrollmentForSchedule is derived from this list, so its
                // change is raised here too.
                OnPropertyChanged(nameof(HasStudentAlternateEnrollmentForSchedule));
            }
        }

        /// <summary>
        /// True when the list has at least one entry. After a selection, that means the student has
        /// other building and school level entries besides the chosen one.
        /// </summary>
        public bool HasStudentAlternateEnrollmentForSchedule => StudentBuildingSchoolLevelCycleDaysForSchedule != null && StudentBuildingSchoolLevelCycleDaysForSchedule.Count > 0;

        ObservableCollection<Semester> semesterScheduleRecords;
        public ObservableCollection<Semester> SemesterScheduleRecords
        {
            get => semesterScheduleRecords;
            set
            {
                semesterScheduleRecords = value;
                OnPropertyChanged(nameof(SemesterScheduleRecords));
            }
        }

        Semester selectedSemesterSchedule;
        /// <summary>
        /// Schedule commands pass its Id, or null when no semester is selected.
        /// </summary>
        public Semester SelectedSemesterSchedule
        {
            get => selectedSemesterSchedule;
            set
            {
                selectedSemesterSchedule = value;
                OnPropertyChanged(nameof(SelectedSemesterSchedule));
            }
        }

        ObservableCollection<CycleDay> cycleDayScheduleRecords;
        public ObservableCollection<CycleDay> CycleDayScheduleRecords
        {
            get => cycleDayScheduleRecords;
            set
            {
                cycleDayScheduleRecords = value;
                OnPropertyChanged(nameof(CycleDayScheduleRecords));
            }
        }

        CycleDay selectedCycleDaySchedule;
        public CycleDay SelectedCycleDaySchedule
        {
            get => selectedCycleDaySchedule;
            set
            {
                selectedCycleDaySchedule = value;
                OnPropertyChanged(nameof(SelectedCycleDaySchedule));
                // IsSelectedCycleDay is derived from this value, so its change is raised together
                // with it.
                OnPropertyChanged(nameof(IsSelectedCycleDay));
            }
        }

        /// <summary>
        /// True only for a non-blank day name that differs from the localized all-days label.
        /// </summary>
        public bool IsSelectedCycleDay => SelectedCycleDaySchedule != null && !string.IsNullOrWhiteSpace(SelectedCycleDaySchedule.Name) && SelectedCycleDaySchedule.Name != LocalizationResourceManager.Current.GetValue("AllDaysLabel");

        ObservableCollection<ScheduleCourse> scheduleCourseItems;
        public ObservableCollection<ScheduleCourse> ScheduleCourseItems
        {
            get => scheduleCourseItems;
            set
            {
                scheduleCourseItems = value;
                OnPropertyChanged(nameof(ScheduleCourseItems));
            }
        }

        bool isShowStudentBuildingSchoolLevelCycleDaySelectionPanelForSchedule;
        public bool IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForSchedule
        {
            get => isShowStudentBuildingSchoolLevelCycleDaySelectionPanelForSchedule;
            set
            {
                isShowStudentBuildingSchoolLevelCycleDaySelectionPanelForSchedule = value;
                OnPropertyChanged(nameof(IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForSchedule));
            }
        }

        bool isShowScheduleCycleDaySelectionPanel;
        public bool IsShowScheduleCycleDaySelectionPanel
        {
            get => isShowScheduleCycleDaySelectionPanel;
            set
            {
                isShowScheduleCycleDaySelectionPanel = value;
                OnPropertyChanged(nameof(IsShowScheduleCycleDaySelectionPanel));
            }
        }

        public ICommand ShowHideStudentBuildingSchoolLevelCycleDaySelectionForScheduleCommand => new Command(() =>
        {
            // Flips this panel and closes the cycle day and sub-navigation panels.
            IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForSchedule = !IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForSchedule;
            IsShowScheduleCycleDaySelectionPanel = false;
            IsShowSubNavigationSelectionPanel = false;
        });

        public ICommand ShowHideScheduleCycleDaySelectionPanelCommand => new Command(() =>
        {
            // Like the attendance course panel, this opens only when cycle day records exist.
            IsShowScheduleCycleDaySelectionPanel = !IsShowScheduleCycleDaySelectionPanel && CycleDayScheduleRecords != null;
            IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForSchedule = false;
            IsShowSubNavigationSelectionPanel = false;
        });

        public ICommand StudentBuildingSchoolLevelCycleDaySelectionForScheduleCommand => new Command<StudentBuildingSchoolLevelCycleDay>(async (StudentBuildingSchoolLevelCycleDay studentBuildingSchoolLevelCycleDay) =>
        {
            IsBusy = true;

            // Student must be non-null here. The alternatives list holds the student's other
            // entries, excluding every entry that shares the chosen Building_SchoolLevel_ID.
            StudentBuildingSchoolLevelCycleDaysForSchedule = new ObservableCollection<StudentBuildingSchoolLevelCycleDay>(Student.StudentBuildingSchoolLevelCycleDays.Where(x => x.Building_SchoolLevel_ID != studentBuildingSchoolLevelCycleDay.Building_SchoolLevel_ID));
            SelectedStudentBuildingSchoolLevelCycleDayForSchedule = studentBuildingSchoolLevelCycleDay;

            // Executing the toggle flips the building panel flag, closing it when it was open for
            // this selection, and closes the other panels.
            ShowHideStudentBuildingSchoolLevelCycleDaySelectionForScheduleCommand.Execute(null);

            // A blank cycle day on the chosen entry falls back to the all-days label. No semester
            // Id is passed on this path.
            string cycleDay = !string.IsNullOrWhiteSpace(SelectedStudentBuildingSchoolLevelCycleDayForSchedule.CycleDay) ? SelectedStudentBuildingSchoolLevelCycleDayForSchedule.CycleDay : LocalizationResourceManager.Current.GetValue("AllDaysLabel");

            await GetStudentScheduleList(cycleDay, SelectedStudentBuildingSchoolLevelCycleDayForSchedule.Building_SchoolLevel_ID);

            IsBusy = false;
        });

        public ICommand ScheduleCycleDaySelectionCommand => new Command<string>(async (string cycleDay) =>
        {
            IsBusy = true;

            IsShowScheduleCycleDaySelectionPanel = false;
            IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForSchedule = false;
            IsShowSubNavigationSelectionPanel = false;

            // The current semester is kept, or null is passed when none is selected.
            await GetStudentScheduleList(cycleDay, SelectedStudentBuildingSchoolLevelCycleDayForSchedule.Building_SchoolLevel_ID, SelectedSemesterSchedule?.Id);

            IsBusy = false;
        });

        public ICommand ScheduleSemesterSelectionCommand => new Command<Semester>(async (Semester semester) =>
        {
            IsBusy = true;

            IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForSchedule = false;
            IsShowSubNavigationSelectionPanel = false;
            IsShowScheduleCycleDaySelectionPanel = false;

            // The cycle day comes from the selected building entry, not from
            // SelectedCycleDaySchedule, with the same all-days fallback as above.
            string cycleDay = !string.IsNullOrWhiteSpace(SelectedStudentBuildingSchoolLevelCycleDayForSchedule.CycleDay) ? SelectedStudentBuildingSchoolLevelCycleDayForSchedule.CycleDay : LocalizationResourceManager.Current.GetValue("AllDaysLabel");

            // semester must be non-null, because its Id is read directly.
            await GetStudentScheduleList(cycleDay, SelectedStudentBuildingSchoolLevelCycleDayForSchedule.Building_SchoolLevel_ID, semester.Id);

            IsBusy = false;
        });

        public ICommand ScheduleRefreshCommand => new Command(async () =>
        {
            IsBusy = true;

            IsShowStudentSelectionPanel = false;

            IsShowScheduleCycleDaySelectionPanel = false;
            IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForSchedule = false;
            IsShowSubNavigationSelectionPanel = false;
            IsStudentSearchVisible = false;
            SearchClickedIconSource = FindImageSource;

            // Refresh keeps the currently selected cycle day name, or uses all days when none is
            // set.
            string cycleday = SelectedCycleDaySchedule != null && !string.IsNullOrWhiteSpace(SelectedCycleDaySchedule.Name) ? SelectedCycleDaySchedule.Name : LocalizationResourceManager.Current.GetValue("AllDaysLabel");

            await GetStudentScheduleList(cycleday, SelectedStudentBuildingSchoolLevelCycleDayForSchedule.Building_SchoolLevel_ID, SelectedSemesterSchedule?.Id);

            IsBusy = false;
        });

        public ICommand StudentSelectionScheduleCommand => new Command<string>(async (string studentId) =>
        {
            IsBusy = true;
            IsNeedToVisibleStudentSelection = true;

            IsShowScheduleCycleDaySelectionPanel = false;
            IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForSchedule = false;
            IsShowSubNavigationSelectionPanel = false;
            IsShowStudentSelectionPanel = false;

            // Like the attendance student command, this navigates by route with the student id as
            // the root segment and as a prefix of the today schedule page name.
            await Shell.Current.GoToAsync($"//{studentId}/schedule/{studentId}todayschedule");
        });
        #endregion
    }
}
