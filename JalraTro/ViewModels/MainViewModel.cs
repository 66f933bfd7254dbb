/*
 * Loads and rebuilds the data behind the student pages of the main view model. The constructor and
 * RefreshCommand pass a LoadType to Load. For parent logins, Load first resolves the student named
 * by the current Shell route, then runs the loader for that page type, setting the navigation
 * label before each one. The Student property keeps base.Student and a local field in step, and it
 * refreshes Title and StudentNameInitials on every read and write. StudentInfoCommand turns the
 * selected student's locator cycle days, attendance and assignments into the current and alternate
 * location lists and the "today" collections, then closes the selection panels. Load and
 * RefreshStudent are async void, so callers cannot await them or see when they finish.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using JalraTro.Models;
using JalraTro.Shared;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JalraTro.ViewModels
{
    public partial class MainViewModel : BaseViewModel
    {
        #region General
        /// <summary>
        /// With the default InitialLoad nothing is fetched here, so the page must start loading
        /// itself later. Any other type starts Load, which is async void, so the constructor
        /// returns before the data arrives.
        /// </summary>
        public MainViewModel(LoadType pageType = LoadType.InitialLoad)
        {
            if (pageType != LoadType.InitialLoad)
            {
                Load(pageType);
            }
        }

        /// <summary>
        /// The parameter is a LoadType name such as "Grades". Enum.Parse throws for a name that
        /// does not match an enum member. "Student" re-fetches the current student through
        /// RefreshStudent; every other type goes through Load. Each read of the property creates a
        /// new Command.
        /// </summary>
        public ICommand RefreshCommand => new Command<string>(type =>
        {
            IsBusy = true;
            IsStudentSearchVisible = false;
            SearchClickedIconSource = FindImageSource;
            LoadType result = (LoadType)Enum.Parse(typeof(LoadType), type);
            if (result == LoadType.Student)
            {
                RefreshStudent();
            }
            else
            {
                Load(result);
            }
        });

        /// <summary>
        /// Reloading does not wait for the page to finish; the busy indicator is simply held for a
        /// fixed 500 ms and then cleared.
        /// </summary>
        public ICommand HelpRefreshCommand => new Command<WebView>(async webView =>
        {
            IsBusy = true;
            webView.Reload();
            await Task.Delay(500);
            IsBusy = false;
        });

        /// <summary>
        /// pageType matches at most one of the branches below. The student is resolved first so
        /// those loaders see the student from the route. courseId is used only by the Grades
        /// branch, and "-1" is passed through unchanged.
        /// </summary>
        public async void Load(LoadType pageType, string courseId = "-1")
        {
            // True for an exact Parent login, or when both the Parent and Faculty flags are set
            // together.
            if (LoginPersonType == PersonType.Parent || LoginPersonType.HasFlag(PersonType.Parent | PersonType.Faculty))
            {
                await LoadStudent();
            }

            if (pageType == LoadType.Student)
            {
                // The home detail gets the same parent test as a bool, so it can tell a parent
                // view from a student's own view.
                ManageStudentNavigation(LocalizationResourceManager.Current.GetValue("StudentHomeLabel"));
                GetStudentHomePageDetail(
                    LoginPersonType == PersonType.Parent || LoginPersonType.HasFlag(PersonType.Parent | PersonType.Faculty));
            }

            if (pageType == LoadType.Contacts)
            {
                ManageStudentNavigation(LocalizationResourceManager.Current.GetValue("ContactsLabel"));
                await GetStudentContacts(1);
            }

            if (pageType == LoadType.Schedule)
            {
                ManageStudentNavigation(LocalizationResourceManager.Current.GetValue("ScheduleLabel"));
                await GetStudentScheduleList(LocalizationResourceManager.Current.GetValue("AllDaysLabel"));
            }

            if (pageType == LoadType.Grades)
            {
                ManageStudentNavigation(LocalizationResourceManager.Current.GetValue("GradeLabel"));
                await GetStudentGradesList(courseId);
            }

            if (pageType == LoadType.Assignments)
            {
                ManageStudentNavigation(LocalizationResourceManager.Current.GetValue("AssignmentsLabel"));
                await GetStudentAssignmentsList("-1");
            }

            if (pageType == LoadType.Attendance)
            {
                ManageStudentNavigation(LocalizationResourceManager.Current.GetValue("AttendenceLabel"));
                await GetStudentAttendanceList(LocalizationResourceManager.Current.GetValue("AllCoursesLabel"));
            }

            if (pageType == LoadType.Notification)
            {
                await GetNotificationList();
            }

            if (pageType == LoadType.Discussion)
            {
                // Reuses the ID of the first discussion whose collapsible panel is open, so that
                // one stays open after the reload. It falls back to 0 when the list is null or
                // nothing is expanded.
                int id = Discussions == null || !Discussions.Any(o => o.ShowCollapsiblePanel) ? 0 : Discussions.First(o => o.ShowCollapsiblePanel).ID;
                await GetDiscussionRecord(id);
            }

            if(pageType == LoadType.Forms)
            {
                await GetForms();
            }

            if (pageType == LoadType.Home)
            {
                // Home and HomeNoCheckMessages differ only in the second argument: true here,
                // false below.
                await LoadAfterLogin(false, true);
            }
            if (pageType == LoadType.HomeNoCheckMessages)
            {
                await LoadAfterLogin(false, false);
            }
        }
        #endregion

        #region Student
        /// <summary>
        /// Reads the current Shell item's route as an integer student ID. It fetches only when the
        /// route parses, the ID differs from base.Student's StudentID, and StudentRecords exists.
        /// Example: route "1234" while the loaded StudentID is "987" finds the record whose ID
        /// parses to 1234, fetches by its person GUID, and keeps the first record returned. Any
        /// exception, including one from int.Parse on a record ID, is written to the console, and
        /// IsBusy is still cleared.
        /// </summary>
        public async Task LoadStudent()
        {
            IsBusy = true;
            try
            {
                bool hasRouteStudentId = int.TryParse(Shell.Current.CurrentItem.Route, out var id);
                if (hasRouteStudentId && (base.Student == null || base.Student.StudentID != id.ToString()) && StudentRecords != null)
                {
                    StudentRecord student = StudentRecords.FirstOrDefault(x => int.Parse(x.StudentID) == id);
                    if (student != null)
                    {
                        StudentRecordList<StudentRecord> result = await StudentRecordModel.GetStudents(student.StudentPersonGuid);
                        DisplayPostError(result?.ResponseMessage);

                        // The property pattern requires a non-null result with non-null
                        // StudentRecords; only the first record is kept.
                        if (result is { StudentRecords: not null } && result.StudentRecords.Any())
                        {
                            Student = result.StudentRecords.First();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Re-fetches the current student by GUID and, on success, rebuilds the home detail and the
        /// selection state. When Student is null it only toggles IsBusy.
        /// </summary>
        public async void RefreshStudent()
        {
            IsBusy = true;

            if (Student != null)
            {
                // The GUID is captured before Student is replaced, so the filter below excludes
                // the student the fetch was made for.
                Guid studentGuid = Student.StudentPersonGuid;
                StudentRecordList<StudentRecord> result = await StudentRecordModel.GetStudents(studentGuid);
                DisplayPostError(result?.ResponseMessage);
                if (result is { StudentRecords: not null } && result.StudentRecords.Any())
                {
                    Student = result.StudentRecords.First();

                    // Passing true skips the command's own fetch, so its async body reaches no
                    // await and finishes inside Execute. The lines below therefore run after it
                    // and overwrite the panel flag and StudentList it set.
                    StudentInfoCommand.Execute(true);
                    IsShowStudentSelectionPanel = false;
                    StudentList = ParentStudentRecords?.Where(x => x.StudentPersonGuid != studentGuid).ToList();

                    // The student switcher shows only for parents with search off and at least one
                    // other student to pick.
                    IsNeedToVisibleStudentSelection = UserData.IsParent && !UserData.ShowSearch && StudentList != null
                                                               && StudentList.Count > 0;
                    // Forms and notification/discussion counts are refreshed only when the
                    // logged-in person is a student.
                    if (Shared.Base.IsPersonStudent())
                    {
                        RefreshFormsCount();
                        RefreshNotificationDiscussionsCount();
                    }
                }
            }
            IsBusy = false;
        }
        #endregion

        #region Notification
        /// <summary>
        /// Stays null, not empty, when the last fetch failed or returned nothing.
        /// </summary>
        private ObservableCollection<Notification> notifications;
        public ObservableCollection<Notification> Notifications
        {
            get => notifications;
            set
            {
                notifications = value;
                OnPropertyChanged(nameof(Notifications));
            }
        }

        /// <summary>
        /// Notifications is cleared before the request so the old list disappears while the fetch
        /// runs; it is filled only on a success status with at least one item.
        /// </summary>
        public async Task GetNotificationList()
        {
            IsBusy = true;
            Notifications = null;
            NotificationResults result = await NotificationsModel.GetNotificationList();
            DisplayPostError(result.ResponseMessage);

            if (result.ResponseMessage.IsSuccessStatusCode && result.Notifications != null && result.Notifications.Any())
            {
                Notifications = new ObservableCollection<Notification>(result.Notifications);
            }
            IsBusy = false;
        }
        #endregion

        #region Home

        /// <summary>
        /// Local copy of the selected student; the getter falls back to base.Student while this
        /// field is null.
        /// </summary>
        private StudentRecord studentRecord;
        public StudentRecord Student
        {
            // Every read also resets Title and StudentNameInitials, so binding to Student keeps
            // them current. Initials are the first characters of the first and last names, e.g.
            // "Ana" and "Lee" give "AL"; with no student the null-conditional gives an empty
            // string.
            get
            {
                var item = studentRecord ?? base.Student;
                Title = item?.FullName;
                StudentNameInitials = $"{item?.FirstName[0]}{item?.LastName[0]}";
                return item;
            }
            set
            {
                // Writes both stores so base.Student and this property agree after a change.
                base.Student = studentRecord = value;
                Title = value?.FullName;
                StudentNameInitials = $"{value?.FirstName[0]}{value?.LastName[0]}";
                OnPropertyChanged(nameof(Student));
            }
        }

        #region StudentHomePageDetail StudentLocator
        private bool isShowStudentOtherLocationView;
        public bool IsShowStudentOtherLocationView
        {
            get => isShowStudentOtherLocationView;
            set
            {
                isShowStudentOtherLocationView = value;
                OnPropertyChanged(nameof(IsShowStudentOtherLocationView));
            }
        }

        private bool isNeedToVisibleStudentOtherLocationSelection;
        public bool IsNeedToVisibleStudentOtherLocationSelection
        {
            get => isNeedToVisibleStudentOtherLocationSelection;
            set
            {
                isNeedToVisibleStudentOtherLocationSelection = value;
                OnPropertyChanged(nameof(IsNeedToVisibleStudentOtherLocationSelection));
            }
        }

        private StudentLocatorDisplayDetails studentCurrentLocation;
        public StudentLocatorDisplayDetails StudentCurrentLocation  
        {
            get => studentCurrentLocation;
            set
            {
                studentCurrentLocation = value;
                OnPropertyChanged(nameof(StudentCurrentLocation));
            }
        }

        private ObservableCollection<StudentLocatorDisplayDetails> studentAlternateLocations;
        public ObservableCollection<StudentLocatorDisplayDetails> StudentAlternateLocations
        {
            get => studentAlternateLocations;
            set
            {
                studentAlternateLocations = value;
                OnPropertyChanged(nameof(StudentAlternateLocations));
            }
        }
        public ICommand ShowHideStudentOtherLocationCommand => new Command(() =>
        {
            IsShowStudentOtherLocationView = !IsShowStudentOtherLocationView;
        });

        /// <summary>
        /// Rebuilds the home page detail for Student: locator entries are split into a current and
        /// alternate locations, then the today attendance and assignment lists are built. The
        /// visibility resets at the end run even when Student is null.
        /// </summary>
        public ICommand StudentInfoCommand => new Command<bool>(async isExecuted =>
        {
            if (Student != null)
            {
                // false means fetch the student again before rebuilding; when no records come back,
                // the student already loaded is kept.
                if (!isExecuted)
                {
                    StudentRecordList<StudentRecord> result = await StudentRecordModel.GetStudents(Student.StudentPersonGuid);
                    DisplayPostError(result.ResponseMessage);
                    Student = result.StudentRecords?.FirstOrDefault() ?? Student;
                }
                // Cleared before rebuilding, so a student with no cycle days ends with no
                // locations.
                StudentCurrentLocation = null;
                StudentAlternateLocations = null;
                if (Student.StudentBuildingSchoolLevelCycleDays != null && Student.StudentBuildingSchoolLevelCycleDays.Count > 0)
                {
                    IList<StudentBuildingSchoolLevelCycleDay> studLocator = Student.StudentBuildingSchoolLevelCycleDays;

                    var itemsSort = new List<StudentLocatorDisplayDetails>();
                    foreach (StudentBuildingSchoolLevelCycleDay element in studLocator)
                    {
                        // A cycle day with locator text yields one entry per text item; one
                        // without yields a single entry with only the building level and cycle
                        // day.
                        if (element.HasLocatorText)
                        {
                            foreach (StudentLocatorText textItem in element.LocatorText)
                            {
                                // The text item's cycle day wins over the element's. Absence text
                                // prefers the daily text, then the period text, else null.
                                var tempMappedDetails = new StudentLocatorDisplayDetails()
                                {
                                    BuildingSchoolLevelText = element.BuildingSchoolLevelText,
                                    CycleDay = !String.IsNullOrWhiteSpace(textItem.CycleDay) ? textItem.CycleDay : element.CycleDay,
                                    AbsenceLocatorText = !String.IsNullOrWhiteSpace(textItem.DailyAbsenceLocatorText) ? textItem.DailyAbsenceLocatorText : !String.IsNullOrWhiteSpace(textItem.PeriodAbsenceLocatorText) ? textItem.PeriodAbsenceLocatorText : null,
                                };
                                // Course, period and room fields are filled only when there is no
                                // absence text. Examples: remote with course "Math" gives "Remote
                                // - Math", remote with no course gives "Remote", and room "12"
                                // gives "Room 12 (teacher names)".
                                if (String.IsNullOrWhiteSpace(tempMappedDetails.AbsenceLocatorText))
                                {
                                    tempMappedDetails.CourseName = textItem.IsRemote ? !String.IsNullOrWhiteSpace(textItem.CourseName) ? $"Remote - {textItem.CourseName}" : "Remote" : textItem.CourseName;
                                    tempMappedDetails.PeriodFormattedText = $"{textItem.PeriodName} ({textItem.PeriodTime})";
                                    tempMappedDetails.RoomTeacherFormattedText = !String.IsNullOrWhiteSpace(textItem.Room) ? $"Room {textItem.Room} ({textItem.TeacherNames})" : textItem.TeacherNames;
                                }
                                tempMappedDetails.IsPrimary = textItem.IsPrimary;
                                tempMappedDetails.HasLocatorText = true;
                                itemsSort.Add(tempMappedDetails);
                            }
                        }
                        else
                        {
                            StudentLocatorDisplayDetails tempMappedDetails = new StudentLocatorDisplayDetails()
                            {
                                BuildingSchoolLevelText = element.BuildingSchoolLevelText,
                                CycleDay = element.CycleDay,
                            };
                            itemsSort.Add(tempMappedDetails);
                        }
                        // Re-sorted after each cycle day inside the loop. OrderByDescending is
                        // stable, so primary entries move to the front and the rest keep their
                        // insertion order, the same result as sorting once at the end.
                        itemsSort = itemsSort.OrderByDescending(x => x.IsPrimary).ToList();

                    }
                    // The first sorted entry becomes the current location and is removed. Any
                    // remaining entries become alternates, e.g. three entries with one primary
                    // give the primary as current and two alternates. Alternates stay null when
                    // only one entry exists.
                    if (itemsSort.Count > 0)
                    {
                        StudentCurrentLocation = itemsSort.First();
                        itemsSort.Remove(StudentCurrentLocation);
                        if (itemsSort.Count > 0)
                        {
                            StudentAlternateLocations = new ObservableCollection<StudentLocatorDisplayDetails>(itemsSort);
                        }
                    }
                }
                // The switcher list excludes this student by StudentID; RefreshStudent later
                // overwrites it with a GUID-based filter.
                StudentList = ParentStudentRecords?.Where(x => x.StudentID != Student.StudentID).ToList();

                #region Today Section
                // Reset to null; each list is set only when it has items, and null drives
                // IsNeedToVisibleTodaySection below.
                StudentTodayAttendance = null;
                StudentTodayAssignments = null;
                List<TodayAbsence> todayAbsences = new List<TodayAbsence>();
                if (Student.DailyAttendance != null && Student.DailyAttendance.Any())
                {
                    // Daily absences are ordered by date and kept only when both the bold record
                    // type and the home text are non-blank.
                    todayAbsences.AddRange(Student.DailyAttendance.OrderBy(x => x.DateAbsentAsDateTime).Where(
                            x => !string.IsNullOrWhiteSpace(x.RecordTypeBold)
                                && !string.IsNullOrWhiteSpace(x.AbsenceTextForHome)).Select(
                        x =>
                             new TodayAbsence()
                             {
                                 RecordTypeBold = x.RecordTypeBold,
                                 AbsenceTextForHome = x.AbsenceTextForHome
                             }));
                }

                if (Student.AttendanceCourses != null && Student.AttendanceCourses.Any())
                {
                    // Each attendance course adds a "Missed" entry after the daily records, with
                    // the course name prefixed by a space.
                    todayAbsences.AddRange(Student.AttendanceCourses.Select(
                        x =>
                             new TodayAbsence()
                             {
                                 RecordTypeBold = "Missed",
                                 AbsenceTextForHome = $" {x.CourseName}"
                             }));
                }

                if (todayAbsences.Any())
                {
                    StudentTodayAttendance = new ObservableCollection<TodayAbsence>(todayAbsences);
                }

                List<StudentAssignmentHome> studentAssignmentHome = new List<StudentAssignmentHome>();
                if (Student.AssignmentCourses != null && Student.AssignmentCourses.Any())
                {
                    foreach (AssignmentCourse item in Student.AssignmentCourses)
                    {
                        // Courses without a name or without assignments are skipped.
                        if (!string.IsNullOrWhiteSpace(item.CourseName) && item.Assignments != null && item.Assignments.Any())
                        {
                            foreach (Assignment assignment in item.Assignments)
                            {
                                // A scored assignment shows ScoreMaxPoints followed by the name.
                                // An unscored one shows ": " plus the name and is flagged due
                                // today.
                                studentAssignmentHome.Add(new StudentAssignmentHome()
                                {
                                    AssignmentText = !String.IsNullOrWhiteSpace(assignment.Score) ? string.Format("{0} {1}", assignment.ScoreMaxPoints, assignment.AssignmentName) : string.Format(": {0}", assignment.AssignmentName),
                                    Course = item.CourseName,
                                    Notes = assignment.Notes,
                                    IsDueToday = String.IsNullOrWhiteSpace(assignment.Score)
                                });
                            }
                        }
                    }
                }

                if (studentAssignmentHome.Any())
                {
                    StudentTodayAssignments = new ObservableCollection<StudentAssignmentHome>(studentAssignmentHome);
                }

                IsNeedToVisibleTodaySection = StudentTodayAttendance != null || StudentTodayAssignments != null;
                #endregion Today Section
            }

            // These resets sit outside the Student check. With no student the alternate-location
            // flag follows whatever StudentAlternateLocations already holds, and every panel is
            // closed.
            IsNeedToVisibleStudentOtherLocationSelection = StudentAlternateLocations != null;
            IsStudentSearchVisible = false;
            SearchClickedIconSource = FindImageSource;

            IsShowStudentSelectionPanel = false;

            // Uses the StudentList built above, or the existing one when Student is null.
            IsNeedToVisibleStudentSelection = UserData.IsParent && !UserData.ShowSearch && StudentList != null
                                                       && StudentList.Count > 0;

            IsShowStudentOtherLocationView = false;
            IsShowSubNavigationSelectionPanel = false;

            IsShowGradeCourseSelectionPanel = false;
        });

        /// <summary>
        /// Toggles the sub-navigation panel and, in either direction, closes every grade,
        /// assignment, schedule and attendance selection panel.
        /// </summary>
        public ICommand ShowHideStudentSubNavigationSelectionPanelCommand => new Command(() =>
        {
            IsShowSubNavigationSelectionPanel = !IsShowSubNavigationSelectionPanel;
            IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForGrade = false;
            IsShowGradeCourseSelectionPanel = false;

            IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForAssignment = false;
            IsShowAssignmentCourseSelectionPanel = false;

            IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForSchedule = false;
            IsShowScheduleCycleDaySelectionPanel = false;

            IsShowAttedanceCourseSelectionPanel = false;
            IsShowAttedanceTypeSelectionPanel = false;
        });
        #endregion

        #region Discussions
        /// <summary>
        /// Load reads ShowCollapsiblePanel from these items to choose which discussion to reload.
        /// </summary>
        private ObservableCollection<PeerDiscussion> discussions;
        public ObservableCollection<PeerDiscussion> Discussions
        {
            get => discussions;
            set
            {
                discussions = value;
                OnPropertyChanged(nameof(Discussions));
            }
        }

        private string discussionMessage;
        public string DiscussionMessage
        {
            get => discussionMessage;
            set
            {
                discussionMessage = value;
                OnPropertyChanged(nameof(DiscussionMessage));
            }
        }

        private bool discussionTitleVisibility;
        public bool DiscussionTitleVisibility
        {
            get => discussionTitleVisibility;
            set
            {
                discussionTitleVisibility = value;
                OnPropertyChanged(nameof(DiscussionTitleVisibility));
            }
        }

        private string discussionTitle;
        public string DiscussionTitle
        {
            get => discussionTitle;
            set
            {
                discussionTitle = value;
                OnPropertyChanged(nameof(DiscussionTitle));
            }
        }

        private PeerDiscussion discussion;
        public PeerDiscussion Discussion
        {
            get => discussion;
            set
            {
                discussion = value;
                OnPropertyChanged(nameof(Discussion));
            }
        }
        #endregion
        #endregion
    }
}
