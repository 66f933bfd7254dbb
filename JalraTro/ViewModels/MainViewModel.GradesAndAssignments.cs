/*
 * Loads a student's grades and assignments and turns each response into bindable state for the
 * grades and assignments screens. Each courseId-only entry point clears the old state and picks
 * the student's first enrollment entry as current. It lists the remaining entries as alternates
 * and then calls the three-argument loader. Each loader reports the response through
 * DisplayPostError, rebuilds the marking-period list, builds a course list with a "-1" view-all
 * entry and filters the items to the chosen course. The assignment commands toggle the selection
 * panels, each closing the other panels, and reload with the current enrollment, course and
 * marking period.
 */
using JalraTro.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace JalraTro.ViewModels
{
    public partial class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields for the assignment screen; the commands and loaders below share this
        /// state, so a reload reads back the enrollment, course and marking period chosen earlier.
        /// </summary>
        private StudentBuildingSchoolLevelCycleDay selectedStudentBuildingSchoolLevelCycleDayForAssignment;
        private ObservableCollection<StudentBuildingSchoolLevelCycleDay> studentBuildingSchoolLevelCycleDaysForAssignment;
        private ObservableCollection<MarkingPeriod> markingPeriodAssignmentRecords;
        private bool showAssignmentsMarkingPeriodAverage;
        private MarkingPeriod selectedMarkingPeriodAssignment;
        private ObservableCollection<Course> studentAssignmentCourseList;
        private Course selectedAssignmentCourse;
        /// <summary>
        /// A plain List, so the view hears about changes only when the whole list is replaced
        /// through the Assignments setter.
        /// </summary>
        private List<Assignment> assignments;
        private ObservableCollection<Assignment> assignmentCourseItems;
        private int totalAssignmentRecords;
        private bool isLoadMoreLabelVisible;
        private bool isShowStudentBuildingSchoolLevelCycleDaySelectionPanelForAssignment;
        private bool isShowAssignmentCourseSelectionPanel;
        private bool assignmentDetailsDialogVisibility;
        private Assignment selectedAssignment;

        #region Grades
        /// <summary>
        /// Loads grades for one enrollment entry and marking period. The response's
        /// SelectedMarkingPeriod_ID, not the markingPeriodId argument, decides which period is
        /// flagged current.
        /// </summary>
        public async Task GetStudentGradesList(string courseId, int buildingSchoolLevelId, int? markingPeriodId = null)
        {
            var gradesResults = await StudentGradesModel.GetStudentGradesList(this.Student.StudentPersonGuid, buildingSchoolLevelId, markingPeriodId);
            // The response is reported before the success check; on failure nothing below runs, so
            // the state cleared by the entry point stays cleared.
            DisplayPostError(gradesResults.ResponseMessage);

            if (gradesResults.ResponseMessage.IsSuccessStatusCode)
            {
                var markingPeriods = new ObservableCollection<MarkingPeriod>();
                if (gradesResults.MarkingPeriods != null && gradesResults.MarkingPeriods.Any())
                {
                    foreach (var period in gradesResults.MarkingPeriods)
                    {
                        // Only sets the flag to true; every period whose Id equals the response's
                        // selected id is flagged, and FirstOrDefault below takes the first of
                        // them.
                        if (gradesResults.SelectedMarkingPeriod_ID == period.Id)
                        {
                            period.IsCurrent = true;
                        }

                        markingPeriods.Add(period);
                    }
                }

                // Adds a synthetic "Final" period with Id -1 unless the response already has one.
                // It becomes current only when no real period was flagged. Example: periods 1 and
                // 2 with selected id 2 make period 2 current and Final not current; a selected id
                // of 7 matches neither, so Final is current.
                if (!markingPeriods.Any(x => x.Id == -1))
                {
                    markingPeriods.Add(
                        new MarkingPeriod()
                        {
                            IsCurrent = !markingPeriods.Any(x => x.IsCurrent),
                            Id = -1,
                            Name = "Final"
                        });
                }

                this.MarkingPeriodGradeRecords = markingPeriods;
                // Null when nothing is flagged, which can only happen if the response itself
                // contains an Id -1 period that is not current.
                this.SelectedMarkingPeriodGrade = this.MarkingPeriodGradeRecords?.FirstOrDefault(x => x.IsCurrent);

                if (gradesResults.GradeCourses != null && gradesResults.GradeCourses.Any())
                {
                    // Collapses the per-row grade records into one Course per distinct (CourseID,
                    // CourseName) pair. The same id under two names gives two entries.
                    var courses = gradesResults.GradeCourses.GroupBy(x => new { x.CourseID, x.CourseName })
                        .Select(x => new Course { CourseID = x.Key.CourseID, CourseName = x.Key.CourseName })
                        .ToList();

                    if (courses != null)
                    {
                        // The chosen course is taken out of the dropdown so the list shows only
                        // the other choices.
                        var selectedCourse = courses.FirstOrDefault(x => x.CourseID == courseId);
                        if (selectedCourse != null)
                        {
                            courses.Remove(selectedCourse);
                        }

                        // A "View all" entry with id "-1" goes to the top only when a specific
                        // course was found. Example: courses A, B, C with courseId B give [View
                        // all, A, C] and B selected. With "-1" or an unknown id they give [A, B,
                        // C] with View all selected.
                        if (courseId != "-1" && selectedCourse != null)
                        {
                            courses.Insert(0, new Course { CourseName = LocalizationResourceManager.Current.GetValue("ViewAllLabel"), CourseID = "-1" });
                        }

                        // An unknown or "-1" courseId falls back to a fresh View all course, so
                        // SelectedGradeCourse is never null after this line.
                        this.SelectedGradeCourse = selectedCourse ?? new Course { CourseName = LocalizationResourceManager.Current.GetValue("ViewAllLabel"), CourseID = "-1" };
                        this.StudentGradeCourseList = new ObservableCollection<Course>(courses);

                        // View all shows every grade row ordered by course name; a specific course
                        // keeps only its rows in response order.
                        this.GradeCourseItems = new ObservableCollection<GradeCourse>(this.SelectedGradeCourse == null || this.SelectedGradeCourse.CourseID == "-1"
                                                                                                                ? gradesResults.GradeCourses.OrderBy(c => c.CourseName)
                                                                                                                : gradesResults.GradeCourses.Where(x => x.CourseID == this.SelectedGradeCourse.CourseID.ToString()));
                    }
                }
                else
                {
                    // No course rows: the selection resets to View all and the list and items are
                    // cleared, so the course panel has nothing to show.
                    this.SelectedGradeCourse = new Course { CourseName = LocalizationResourceManager.Current.GetValue("ViewAllLabel"), CourseID = "-1" };
                    this.StudentGradeCourseList = null;
                    this.GradeCourseItems = null;
                }
            }
        }

        /// <summary>
        /// Entry point for the grades screen. It clears the previous grade state, picks the first
        /// enrollment entry and loads with no marking period. If the student or the enrollment list
        /// is missing or empty, the state stays cleared and only IsBusy is toggled.
        /// </summary>
        public async Task GetStudentGradesList(string courseId)
        {
            this.IsBusy = true;
            this.GradeCourseItems = null;
            this.SelectedGradeCourse = null;
            this.MarkingPeriodGradeRecords = null;
            SelectedMarkingPeriodGrade = null;
            this.DisplayDiscriptorDetails = false;

            IsStudentSearchVisible = false;
            SearchClickedIconSource = FindImageSource;

            if (this.Student != null && this.Student.StudentBuildingSchoolLevelCycleDays != null && this.Student.StudentBuildingSchoolLevelCycleDays.Any())
            {
                var studentGuid = Student.StudentPersonGuid;
                IsShowStudentSelectionPanel = false;
                // Other students of the parent, excluding the current one, so the switcher never
                // offers the student already shown.
                StudentList = ParentStudentRecords != null
                                    ? ParentStudentRecords.Where(x => x.StudentPersonGuid != studentGuid).ToList()
                                    : null;
                // The student switcher shows only for parent users without search who have at
                // least one other student.
                IsNeedToVisibleStudentSelection = UserData.IsParent && !UserData.ShowSearch
                                                  && StudentList != null && StudentList.Count > 0;
                // The alternates skip the first entry because that entry becomes the current
                // selection on the next line.
                StudentBuildingSchoolLevelCycleDaysForGrade = new ObservableCollection<StudentBuildingSchoolLevelCycleDay>(Student.StudentBuildingSchoolLevelCycleDays.Skip(1));

                this.SelectedStudentBuildingSchoolLevelCycleDayForGrade = this.Student.StudentBuildingSchoolLevelCycleDays.First();
                // Passing null for the marking period leaves the current-period choice to the
                // response's SelectedMarkingPeriod_ID.
                await GetStudentGradesList(courseId, this.SelectedStudentBuildingSchoolLevelCycleDayForGrade.Building_SchoolLevel_ID, null);
            }

            this.IsBusy = false;
        }
        #endregion

        #region Assignments
        /// <summary>
        /// Each setter below raises its change notification on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public StudentBuildingSchoolLevelCycleDay SelectedStudentBuildingSchoolLevelCycleDayForAssignment
        {
            get => this.selectedStudentBuildingSchoolLevelCycleDayForAssignment;
            set
            {
                this.selectedStudentBuildingSchoolLevelCycleDayForAssignment = value;
                OnPropertyChanged(nameof(SelectedStudentBuildingSchoolLevelCycleDayForAssignment));
            }
        }

        public ObservableCollection<StudentBuildingSchoolLevelCycleDay> StudentBuildingSchoolLevelCycleDaysForAssignment
        {
            get => this.studentBuildingSchoolLevelCycleDaysForAssignment;
            set
            {
                this.studentBuildingSchoolLevelCycleDaysForAssignment = value;
                OnPropertyChanged(nameof(StudentBuildingSchoolLevelCycleDaysForAssignment));
                // HasStudentAlternateEnrollmentForAssignment is computed from this list, so its
                // change is raised here too; without it, bindings to the flag would not refresh.
                OnPropertyChanged(nameof(HasStudentAlternateEnrollmentForAssignment));
            }
        }

        /// <summary>
        /// True when at least one enrollment entry other than the selected one exists.
        /// </summary>
        public bool HasStudentAlternateEnrollmentForAssignment => this.StudentBuildingSchoolLevelCycleDaysForAssignment != null && this.StudentBuildingSchoolLevelCycleDaysForAssignment.Count > 0;

        public ObservableCollection<MarkingPeriod> MarkingPeriodAssignmentRecords
        {
            get => this.markingPeriodAssignmentRecords;
            set
            {
                this.markingPeriodAssignmentRecords = value;
                OnPropertyChanged(nameof(MarkingPeriodAssignmentRecords));
            }
        }

        public bool ShowAssignmentsMarkingPeriodAverage
        {
            get => this.showAssignmentsMarkingPeriodAverage;
            set
            {
                this.showAssignmentsMarkingPeriodAverage = value;
                OnPropertyChanged(nameof(ShowAssignmentsMarkingPeriodAverage));
            }
        }

        public MarkingPeriod SelectedMarkingPeriodAssignment
        {
            get => this.selectedMarkingPeriodAssignment;
            set
            {
                this.selectedMarkingPeriodAssignment = value;
                OnPropertyChanged(nameof(SelectedMarkingPeriodAssignment));
            }
        }

        public ObservableCollection<Course> StudentAssignmentCourseList
        {
            get => this.studentAssignmentCourseList;
            set
            {
                this.studentAssignmentCourseList = value;
                OnPropertyChanged(nameof(StudentAssignmentCourseList));
            }
        }

        public Course SelectedAssignmentCourse
        {
            get => this.selectedAssignmentCourse;
            set
            {
                this.selectedAssignmentCourse = value;
                OnPropertyChanged(nameof(SelectedAssignmentCourse));
            }
        }

        public List<Assignment> Assignments
        {
            get => this.assignments;
            set
            {
                this.assignments = value;
                OnPropertyChanged(nameof(Assignments));
                // Also raises IsLoadMoreLabelVisible so the view rereads that flag; the flag's
                // value only changes through its own setter.
                OnPropertyChanged(nameof(IsLoadMoreLabelVisible));
            }
        }

        public ObservableCollection<Assignment> AssignmentCourseItems
        {
            get => this.assignmentCourseItems;
            set
            {
                this.assignmentCourseItems = value;
                OnPropertyChanged(nameof(AssignmentCourseItems));
            }
        }

        public int TotalAssignmentRecords
        {
            get => this.totalAssignmentRecords;
            set
            {
                this.totalAssignmentRecords = value;
                OnPropertyChanged(nameof(TotalAssignmentRecords));
            }
        }

        public bool IsLoadMoreLabelVisible
        {
            get => this.isLoadMoreLabelVisible;
            set
            {
                this.isLoadMoreLabelVisible = value;
                OnPropertyChanged(nameof(IsLoadMoreLabelVisible));
            }
        }

        public bool IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForAssignment
        {
            get => this.isShowStudentBuildingSchoolLevelCycleDaySelectionPanelForAssignment;
            set
            {
                this.isShowStudentBuildingSchoolLevelCycleDaySelectionPanelForAssignment = value;
                OnPropertyChanged(nameof(IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForAssignment));
            }
        }

        public bool IsShowAssignmentCourseSelectionPanel
        {
            get => this.isShowAssignmentCourseSelectionPanel;
            set
            {
                this.isShowAssignmentCourseSelectionPanel = value;
                OnPropertyChanged(nameof(IsShowAssignmentCourseSelectionPanel));
            }
        }

        public bool AssignmentDetailsDialogVisibility
        {
            get => this.assignmentDetailsDialogVisibility;
            set
            {
                this.assignmentDetailsDialogVisibility = value;
                OnPropertyChanged(nameof(AssignmentDetailsDialogVisibility));
            }
        }

        public Assignment SelectedAssignment
        {
            get => this.selectedAssignment;
            set
            {
                this.selectedAssignment = value;
                OnPropertyChanged(nameof(SelectedAssignment));
            }
        }
        #region Commands
        /// <summary>
        /// Each get builds a new Command. This one flips the enrollment panel and closes the course
        /// and sub-navigation panels, so at most one of them stays open after it runs.
        /// </summary>
        public ICommand ShowHideStudentBuildingSchoolLevelCycleDaySelectionForAssignmentCommand
        {
            get => new Command(() =>
                {
                    IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForAssignment = !IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForAssignment;
                    IsShowAssignmentCourseSelectionPanel = false;
                    IsShowSubNavigationSelectionPanel = false;
                });
        }

        public ICommand ShowHideAssignmentCourseSelectionPanelCommand
        {
            get => new Command(() =>
            {
                // The course panel can open only when a course list exists; with a null list it
                // always ends up closed.
                this.IsShowAssignmentCourseSelectionPanel = !this.IsShowAssignmentCourseSelectionPanel && this.StudentAssignmentCourseList != null;
                IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForAssignment = false;
                IsShowSubNavigationSelectionPanel = false;
            });
        }

        public ICommand StudentBuildingSchoolLevelCycleDaySelectionForAssignmentCommand
        {
            // Switches enrollment. Alternates are rebuilt from every entry whose
            // Building_SchoolLevel_ID differs from the chosen one, so the previous selection
            // returns to the list. Example: ids 10, 20, 30 with 20 chosen give alternates [10,
            // 30].
            get => new Command<StudentBuildingSchoolLevelCycleDay>(async (studentBuildingSchoolLevelCycleDay) =>
            {
                this.IsBusy = true;
                StudentBuildingSchoolLevelCycleDaysForAssignment = new ObservableCollection<StudentBuildingSchoolLevelCycleDay>(this.Student.StudentBuildingSchoolLevelCycleDays.Where(x => x.Building_SchoolLevel_ID != studentBuildingSchoolLevelCycleDay.Building_SchoolLevel_ID));
                SelectedStudentBuildingSchoolLevelCycleDayForAssignment = studentBuildingSchoolLevelCycleDay;
                // Reuses the toggle command to flip the enrollment panel's state and close the
                // other panels.
                ShowHideStudentBuildingSchoolLevelCycleDaySelectionForAssignmentCommand.Execute(null);
                // A new enrollment reloads with View all and no marking period, dropping the
                // earlier course and period choices.
                await this.GetStudentAssignmentsList("-1", SelectedStudentBuildingSchoolLevelCycleDayForAssignment.Building_SchoolLevel_ID, null);
                this.IsBusy = false;
            });
        }

        public ICommand AssignmentCourseSelectionCommand
        {
            // Keeps the current marking period. A null SelectedMarkingPeriodAssignment passes
            // null, and the response then picks the period.
            get => new Command<string>(async (courseId) =>
            {
                this.IsBusy = true;
                IsShowAssignmentCourseSelectionPanel = false;
                IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForAssignment = false;
                IsShowSubNavigationSelectionPanel = false;

                // Requires SelectedStudentBuildingSchoolLevelCycleDayForAssignment to be set, as
                // its Building_SchoolLevel_ID is read here.
                await this.GetStudentAssignmentsList(courseId, this.SelectedStudentBuildingSchoolLevelCycleDayForAssignment.Building_SchoolLevel_ID, SelectedMarkingPeriodAssignment?.Id);
                this.IsBusy = false;
            });
        }

        public ICommand AssignmentMarkingPeriodSelectionCommand
        {
            // Choosing a marking period resets the course filter to View all ("-1").
            get => new Command<MarkingPeriod>(async (period) =>
            {
                this.IsBusy = true;
                IsShowAssignmentCourseSelectionPanel = false;
                IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForAssignment = false;
                IsShowSubNavigationSelectionPanel = false;

                await this.GetStudentAssignmentsList("-1", SelectedStudentBuildingSchoolLevelCycleDayForAssignment.Building_SchoolLevel_ID, period.Id);
                this.IsBusy = false;
            });
        }

        /// <summary>
        /// Closes the dialog, the panels and the search, then reloads with the current course (View
        /// all when none), enrollment and marking period.
        /// </summary>
        public ICommand AssignmentRefreshCommand => new Command(async () =>
        {
            this.IsBusy = true;
            IsShowStudentSelectionPanel = false;

            AssignmentDetailsDialogVisibility = false;
            IsShowAssignmentCourseSelectionPanel = false;
            IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForAssignment = false;
            IsShowSubNavigationSelectionPanel = false;
            IsStudentSearchVisible = false;
            SearchClickedIconSource = FindImageSource;

            await this.GetStudentAssignmentsList(this.SelectedAssignmentCourse != null ? this.SelectedAssignmentCourse.CourseID : "-1",
                       this.SelectedStudentBuildingSchoolLevelCycleDayForAssignment.Building_SchoolLevel_ID, this.SelectedMarkingPeriodAssignment?.Id);

            this.IsBusy = false;
        });

        /// <summary>
        /// Closes the dialog and every panel before navigating. The route repeats the id, e.g.
        /// "abc" gives "//abc/assignments/abcassignmentsPage".
        /// </summary>
        public ICommand StudentSelectionAssignmentCommand => new Command<string>(async (studentId) =>
        {
            this.IsBusy = true;
            IsNeedToVisibleStudentSelection = true;
            IsShowStudentSelectionPanel = false;
            AssignmentDetailsDialogVisibility = false;
            IsShowAssignmentCourseSelectionPanel = false;
            IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForAssignment = false;
            IsShowSubNavigationSelectionPanel = false;

            await Shell.Current.GoToAsync($"//{studentId}/assignments/{studentId}assignmentsPage");
        });

        public ICommand LoadingAssignmentsCommand => new Command(OnLoadingAssignments);

        /// <summary>
        /// Flips the dialog and stores the parameter as the selected assignment; a parameter that
        /// is not an Assignment stores null. Closing also replaces the selection with whatever is
        /// passed.
        /// </summary>
        public ICommand AssignmentDetailsDialogCommand => new Command(
                assignmentRecord =>
                {
                    AssignmentDetailsDialogVisibility = !AssignmentDetailsDialogVisibility;
                    SelectedAssignment = assignmentRecord as Assignment;
                });
        #endregion
        /// <summary>
        /// Loads assignments for one enrollment entry and marking period. Unlike the grades loader,
        /// it adds no synthetic Final period, copies the marking-period-average flag and passes the
        /// filtered rows to InitializeAssignmentData.
        /// </summary>
        public async Task GetStudentAssignmentsList(string courseId, int buildingSchoolLevelId, int? markingPeriodId)
        {
            var assigmentResults = await StudentAssignmentsModel.GetStudentAssigmentsList(Student.StudentPersonGuid, buildingSchoolLevelId, markingPeriodId);
            // On a failed response only the error is reported; the lists keep whatever the caller
            // left in them.
            DisplayPostError(assigmentResults.ResponseMessage);

            if (assigmentResults.ResponseMessage.IsSuccessStatusCode)
            {
                var markingPeriods = new ObservableCollection<MarkingPeriod>();
                if (assigmentResults.MarkingPeriods != null && assigmentResults.MarkingPeriods.Any())
                {
                    foreach (var period in assigmentResults.MarkingPeriods)
                    {
                        if (assigmentResults.SelectedMarkingPeriod_ID == period.Id)
                        {
                            period.IsCurrent = true;
                        }

                        markingPeriods.Add(period);
                    }
                }

                this.MarkingPeriodAssignmentRecords = markingPeriods;
                // Null when no period matches the response's selected id; later course selections
                // and refreshes then pass a null marking period.
                this.SelectedMarkingPeriodAssignment = this.MarkingPeriodAssignmentRecords?.FirstOrDefault(x => x.IsCurrent);
                this.ShowAssignmentsMarkingPeriodAverage = assigmentResults.ShowAssignmentsMarkingPeriodAverage;

                if (assigmentResults.AssignmentCourses != null && assigmentResults.AssignmentCourses.Any())
                {
                    // Grouping also on GradeBookAverage carries the average onto each Course. Rows
                    // of one course with differing averages produce separate entries.
                    var courses = assigmentResults.AssignmentCourses.GroupBy(x => new { x.CourseID, x.CourseName, x.GradeBookAverage })
                        .Select(x => new Course { CourseID = x.Key.CourseID, CourseName = x.Key.CourseName, GradeBookAverage = x.Key.GradeBookAverage })
                                              .ToList();

                    if (courses != null)
                    {
                        var selectedCourse = courses.FirstOrDefault(x => x.CourseID == courseId);
                        if (selectedCourse != null)
                        {
                            courses.Remove(selectedCourse);
                        }
                        // Same dropdown rule as grades: the chosen course is removed and View all
                        // goes on top only when a specific course matched.
                        if (courseId != "-1" && selectedCourse != null)
                        {
                            courses.Insert(0, new Course { CourseName = LocalizationResourceManager.Current.GetValue("ViewAllLabel"), CourseID = "-1" });
                        }

                        // Falls back to View all when courseId is "-1" or matches no course, so
                        // the filter below always has a non-null selection.
                        this.SelectedAssignmentCourse = selectedCourse ?? new Course { CourseName = LocalizationResourceManager.Current.GetValue("ViewAllLabel"), CourseID = "-1" };
                        this.StudentAssignmentCourseList = new ObservableCollection<Course>(courses);

                        // A specific course keeps only its rows. View all passes the response's
                        // rows unsorted, unlike the grades list, which is ordered by name.
                        var assigmentCourses = (this.SelectedAssignmentCourse != null && this.SelectedAssignmentCourse.CourseID != "-1") ?
                                                     assigmentResults.AssignmentCourses.Where(x => x.CourseID == this.SelectedAssignmentCourse.CourseID.ToString()).ToList()
                                                    : assigmentResults.AssignmentCourses;
                        await this.InitializeAssignmentData(assigmentCourses);
                    }
                }
                else
                {
                    // No course rows: everything is cleared and the load-more label is hidden, so
                    // no stale assignments stay on screen.
                    this.SelectedAssignmentCourse = new Course { CourseName = LocalizationResourceManager.Current.GetValue("ViewAllLabel"), CourseID = "-1" };
                    this.StudentAssignmentCourseList = null;
                    this.Assignments = null;
                    this.AssignmentCourseItems = null;
                    this.IsLoadMoreLabelVisible = false;
                }
            }
        }

        /// <summary>
        /// Entry point for the assignments screen, mirroring the grades one. It clears the
        /// assignment state, hides load-more, selects the first enrollment entry and loads with no
        /// marking period. With no student or no enrollments the state stays cleared.
        /// </summary>
        public async Task GetStudentAssignmentsList(string courseId)
        {
            this.IsBusy = true;
            this.Assignments = null;
            this.AssignmentCourseItems = null;
            this.SelectedAssignmentCourse = null;
            this.MarkingPeriodAssignmentRecords = null;
            SelectedMarkingPeriodAssignment = null;
            this.IsLoadMoreLabelVisible = false;

            IsStudentSearchVisible = false;
            SearchClickedIconSource = FindImageSource;

            if (this.Student != null && this.Student.StudentBuildingSchoolLevelCycleDays != null && this.Student.StudentBuildingSchoolLevelCycleDays.Any())
            {
                var studentGuid = Student.StudentPersonGuid;
                IsShowStudentSelectionPanel = false;
                // Other students of the parent, excluding the current one.
                StudentList = ParentStudentRecords != null
                                    ? ParentStudentRecords.Where(x => x.StudentPersonGuid != studentGuid).ToList()
                                    : null;
                IsNeedToVisibleStudentSelection = UserData.IsParent && !UserData.ShowSearch
                                                  && StudentList != null && StudentList.Count > 0;
                // Alternates skip the first entry, which becomes the selected one on the next
                // line.
                StudentBuildingSchoolLevelCycleDaysForAssignment = new ObservableCollection<StudentBuildingSchoolLevelCycleDay>(Student.StudentBuildingSchoolLevelCycleDays.Skip(1));

                this.SelectedStudentBuildingSchoolLevelCycleDayForAssignment = this.Student.StudentBuildingSchoolLevelCycleDays.First();
                await GetStudentAssignmentsList(courseId, this.SelectedStudentBuildingSchoolLevelCycleDayForAssignment.Building_SchoolLevel_ID, null);
            }

            this.IsBusy = false;
        }
        #endregion
    }
}
