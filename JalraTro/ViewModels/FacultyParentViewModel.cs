/*
 * Drives the faculty/parent home screen: it loads home details, turns student records into display
 * rows, runs student searches and moves to a chosen student's activity page. The constructor runs
 * the refresh command. That command either reuses the cycle days and student records already held
 * in BaseViewModel state, or fetches home details, and then LoadStudents fills StudentLocations.
 * Non-blank search text goes through Search, and the LoadStudents overload turns the results into
 * SearchRecords. Picking a search result fetches that student by person Guid, replaces the main
 * page with a new AppShell and navigates. IsBusy, StudentRecords, SearchRecords, Messages and
 * UserData are not declared here and are shared through BaseViewModel.
 */
using JalraTro.Models;
using JalraTro.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace JalraTro.ViewModels
{
    public class FacultyParentViewModel : BaseViewModel
    {
        #region Private Data Members

        /// <summary>
        /// Rows built from StudentRecords by LoadStudents(); this is null when there are no
        /// records.
        /// </summary>
        private ObservableCollection<StudentLocatorDisplayDetails> studentLocations;
        /// <summary>
        /// Cycle-day list shown on the screen; it is replaced only when a refresh has a non-empty
        /// list.
        /// </summary>
        private ObservableCollection<BuildingSchoolLevelCycleDay> schoolLevelCycleDayList;
        private string searchText;
        /// <summary>
        /// Last search result picked; assigning it through the property starts loading and
        /// navigation for that student.
        /// </summary>
        private StudentRecord searchRecord;

        #endregion

        /// <summary>
        /// Null text sends the refresh into its load branch, never a search; the command's lambda
        /// is async, so the constructor returns before the home fetch completes.
        /// </summary>
        public FacultyParentViewModel()
        {
            RefreshFacultyParentCommand.Execute(null);
        }

        #region Public Properties

        public ObservableCollection<StudentLocatorDisplayDetails> StudentLocations
        {
            get { return studentLocations; }
            set
            {
                studentLocations = value;
                OnPropertyChanged(nameof(StudentLocations));
            }
        }

        public ObservableCollection<BuildingSchoolLevelCycleDay> SchoolLevelCycleDayList
        {
            get { return schoolLevelCycleDayList; }
            set
            {
                schoolLevelCycleDayList = value;
                OnPropertyChanged(nameof(SchoolLevelCycleDayList));
            }
        }

        public string SearchText
        {
            get { return searchText; }
            set
            {
                searchText = value;
                OnPropertyChanged(nameof(SearchText));
            }
        }

        /// <summary>
        /// Raises no change notification; the setter reads StudentPersonGuid at once, so the value
        /// must be non-null.
        /// </summary>
        public StudentRecord SearchRecord
        {
            get { return searchRecord; }
            set
            {
                searchRecord = value;
                SelectSearchStudent(searchRecord.StudentPersonGuid);
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read builds a new Command instance.
        /// </summary>
        public ICommand RefreshFacultyParentCommand
        {
            get
            {
                return new Command<string>(async text =>
                {
                    // Non-blank text with search results already present reruns the search instead
                    // of reloading the home data.
                    if (SearchRecords != null && !string.IsNullOrWhiteSpace(text))
                    {
                        Search(text);
                    }
                    else
                    {
                        IsBusy = true;
                        IsStudentSearchVisible = false;
                        IsSearchRecordVisible = true;
                        SearchRecords = null;
                        SearchText = string.Empty;
                        // Cached path: the cycle days are moved into SchoolLevelCycleDayList and
                        // the base property is cleared, so the next refresh takes the fetch
                        // branch.
                        if (BuildingSchoolLevelCycleDays != null && StudentRecords != null)
                        {
                            SchoolLevelCycleDayList = BuildingSchoolLevelCycleDays;
                            BuildingSchoolLevelCycleDays = null;
                            LoadStudents();
                        }
                        else
                        {
                            var homeResults = await HomeModel.GetHomeDetail();
                            DisplayPostError(homeResults.ResponseMessage);
                            UserData.Name = homeResults.FullName;
                            // A null ShowForms counts as false.
                            UserData.ShowForms = homeResults.ShowForms.HasValue && homeResults.ShowForms.Value;
                            // A null forms-due count becomes 0.
                            UserData.TotalFormsDueCount = homeResults.TotalFormsDueCount.HasValue ? homeResults.TotalFormsDueCount.Value : 0;
                            OnPropertyChanged(nameof(UserData));
                            // An empty or null list from the server keeps the list already on
                            // screen.
                            if (homeResults.BuildingSchoolLevelCycleDays != null && homeResults.BuildingSchoolLevelCycleDays.Any())
                                SchoolLevelCycleDayList = new ObservableCollection<BuildingSchoolLevelCycleDay>(homeResults.BuildingSchoolLevelCycleDays);
                            // StudentRecords and ParentStudentRecords get separate collections
                            // over the same student objects; with no students, both keep their old
                            // values.
                            if (homeResults.Students != null && homeResults.Students.Count > 0)
                            {
                                StudentRecords = new ObservableCollection<StudentRecord>(homeResults.Students);
                                ParentStudentRecords = new ObservableCollection<StudentRecord>(homeResults.Students);
                            }
                            // Runs even when no students came back, and then StudentLocations ends
                            // up null.
                            LoadStudents();
                        }
                        // On the fetch path this runs only after the awaited home call has
                        // returned.
                        IsBusy = false;
                    }
                    // In the reload branch IsStudentSearchVisible was just set false, so this
                    // picks FindImageSource; Search also sets it false before its first await.
                    SearchClickedIconSource = IsStudentSearchVisible ? SearchSelectedImageSource : FindImageSource;
                    RefreshNotificationDiscussionsCount();
                });
            }
        }

        public ICommand SelectStudentByStudentIdCommand
        {
            get
            {
                return new Command<string>(studentId =>
                {
                    SelectStudent(studentId);
                });
            }
        }
        public ICommand SelectSearchStudentByStudentIdCommand
        {
            get
            {
                return new Command<Guid>(studentPersonGuid =>
                {
                    SelectSearchStudent(studentPersonGuid);
                });
            }
        }

        public ICommand SearchBarCommand
        {
            get
            {
                return new Command<string>(text =>
                {
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        // A new, empty Messages collection replaces the old one before results
                        // arrive.
                        IsPostBack = true;
                        Messages = new ObservableCollection<Message>();
                        Search(text);
                    }
                    else
                    {
                        // Blank text reloads only while the student search panel is visible, and
                        // the blank text makes the refresh take its load branch.
                        if (IsStudentSearchVisible)
                        {
                            RefreshFacultyParentCommand.Execute(text);
                        }
                    }
                });
            }
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Builds the Shell route by plain joining, e.g. studentId "123" gives "//123activity".
        /// </summary>
        public async void SelectStudent(string studentId)
        {
            Messages = new ObservableCollection<Message>();
            UserData.ShowSearch = false;
            await Shell.Current.GoToAsync("//" + studentId + "activity");
        }
        /// <summary>
        /// Fetches the student by person Guid and navigates only when exactly one record comes
        /// back; with zero or several, only the busy flag is reset.
        /// </summary>
        private async void SelectSearchStudent(Guid studentPersonGuid)
        {
            IsBusy = true;
            Messages = new ObservableCollection<Message>();
            UserData.ShowSearch = true;
            var studentsResults = await StudentRecordModel.GetStudents(studentPersonGuid);
            DisplayPostError(studentsResults.ResponseMessage);
            if (studentsResults.StudentRecords.Count == 1)
            {
                SearchStudentText = SearchText;
                Student = studentsResults.StudentRecords.First();
                // A fresh AppShell replaces the main page before the flyout is set and GoToAsync
                // runs, so navigation starts from the new shell.
                Application.Current.MainPage = new AppShell();
                SetFlyoutMenu(LoadType.FacultyParent, true);

                await Shell.Current.GoToAsync("//" + Student.StudentID + "activity");
            }
            IsBusy = false;
        }

        /// <summary>
        /// Clears StudentLocations first; with no records it stays null rather than empty.
        /// </summary>
        public void LoadStudents()
        {
            StudentLocations = null;
            if (StudentRecords != null && StudentRecords.Count > 0)
            {
                List<StudentLocatorDisplayDetails> list = new List<StudentLocatorDisplayDetails>();
                foreach (StudentRecord record in StudentRecords)
                {
                    StudentLocatorDisplayDetails student = new StudentLocatorDisplayDetails();
                    student.StudentID = record.StudentID;
                    student.FullNameWithStudentId = record.FullNameWithStudentId;
                    student.Photo = record.Photo;
                    if (record.StudentBuildingSchoolLevelCycleDays != null && record.StudentBuildingSchoolLevelCycleDays.Count > 0)
                    {
                        // Prefers the first cycle day with a primary locator entry, e.g. days [A
                        // without locator text, B with a primary entry] picks B; if none has one,
                        // the first day is used.
                        var studentBuildingSchoolLevelCycleDay = record.StudentBuildingSchoolLevelCycleDays.FirstOrDefault(x => x.HasLocatorText && x.LocatorText.Any(y => y.IsPrimary));
                        if (studentBuildingSchoolLevelCycleDay == null)
                            studentBuildingSchoolLevelCycleDay = record.StudentBuildingSchoolLevelCycleDays.First();
                        student.BuildingSchoolLevelText = studentBuildingSchoolLevelCycleDay.BuildingSchoolLevelText;
                        student.CycleDay = studentBuildingSchoolLevelCycleDay.CycleDay;
                        if (studentBuildingSchoolLevelCycleDay.HasLocatorText)
                        {
                            // Needed because the first-day fallback can pick a day that has
                            // locator text but no primary entry.
                            if (studentBuildingSchoolLevelCycleDay.LocatorText.Count(x => x.IsPrimary) > 0)
                            {
                                var primaryLocatorText = studentBuildingSchoolLevelCycleDay.LocatorText.First(x => x.IsPrimary);
                                // The primary entry's cycle day overrides the one copied from the
                                // day record.
                                student.CycleDay = primaryLocatorText.CycleDay;
                                // Daily absence text wins over period absence text; if both are
                                // blank the result is null.
                                student.AbsenceLocatorText = !string.IsNullOrWhiteSpace(primaryLocatorText.DailyAbsenceLocatorText) ? primaryLocatorText.DailyAbsenceLocatorText : !string.IsNullOrWhiteSpace(primaryLocatorText.PeriodAbsenceLocatorText) ? primaryLocatorText.PeriodAbsenceLocatorText : null;
                                // Course, period and room are filled only when there is no absence
                                // text.
                                if (string.IsNullOrWhiteSpace(student.AbsenceLocatorText))
                                {
                                    // Remote with course "Math" gives "Remote - Math", and remote
                                    // with a blank course gives "Remote"; a non-remote entry keeps
                                    // the course name as it is.
                                    student.CourseName = primaryLocatorText.IsRemote ? !string.IsNullOrWhiteSpace(primaryLocatorText.CourseName) ? $"Remote - {primaryLocatorText.CourseName}" : "Remote" : primaryLocatorText.CourseName;
                                    // E.g. name "P1" and time "8:00" give "P1 (8:00)".
                                    student.PeriodFormattedText = $"{primaryLocatorText.PeriodName} ({primaryLocatorText.PeriodTime})";
                                    // Room "12" gives "Room 12 (" + teacher names + ")"; a blank
                                    // room shows only the teacher names.
                                    student.RoomTeacherFormattedText = !string.IsNullOrWhiteSpace(primaryLocatorText.Room)
                                                                        ? $"Room {primaryLocatorText.Room} ({primaryLocatorText.TeacherNames})" :
                                                                        primaryLocatorText.TeacherNames;
                                }
                                // Set whenever a primary entry exists, including when absence text
                                // is shown instead of course details.
                                student.HasLocatorText = true;
                            }
                        }
                    }
                    list.Add(student);
                }
                if (list.Count > 0)
                    StudentLocations = new ObservableCollection<StudentLocatorDisplayDetails>(list);
            }
        }

        /// <summary>
        /// Callers do not await this async void method, so their code after the call runs while the
        /// search request is still pending.
        /// </summary>
        private async void Search(String text)
        {
            IsBusy = true;
            IsStudentSearchVisible = false;
            var searchResults = await SearchRecordModel.Search(text);
            DisplayPostError(searchResults.ResponseMessage);
            LoadStudents(searchResults.Students);
            // The search-record panel is hidden only after the results have been loaded.
            IsSearchRecordVisible = false;
            SearchClickedIconSource = IsStudentSearchVisible ? SearchSelectedImageSource : FindImageSource;
            IsBusy = false;
        }
        /// <summary>
        /// Builds the same rows as LoadStudents() from search results, but into SearchRecords, and
        /// it also copies StudentPersonGuid.
        /// </summary>
        private void LoadStudents(IList<StudentRecord> students)
        {
            SearchRecords = null;
            if (students != null && students.Count > 0)
            {
                List<StudentLocatorDisplayDetails> list = new List<StudentLocatorDisplayDetails>();
                foreach (StudentRecord record in students)
                {
                    StudentLocatorDisplayDetails student = new StudentLocatorDisplayDetails();
                    // The person Guid is what SelectSearchStudentByStudentIdCommand needs to fetch
                    // the chosen student.
                    student.StudentPersonGuid = record.StudentPersonGuid;
                    student.StudentID = record.StudentID;
                    student.FullNameWithStudentId = record.FullNameWithStudentId;
                    student.Photo = record.Photo;
                    if (record.StudentBuildingSchoolLevelCycleDays != null && record.StudentBuildingSchoolLevelCycleDays.Count > 0)
                    {
                        var studentBuildingSchoolLevelCycleDay = record.StudentBuildingSchoolLevelCycleDays.FirstOrDefault(x => x.HasLocatorText && x.LocatorText.Any(y => y.IsPrimary));
                        if (studentBuildingSchoolLevelCycleDay == null)
                            studentBuildingSchoolLevelCycleDay = record.StudentBuildingSchoolLevelCycleDays.First();
                        student.BuildingSchoolLevelText = studentBuildingSchoolLevelCycleDay.BuildingSchoolLevelText;
                        student.CycleDay = studentBuildingSchoolLevelCycleDay.CycleDay;
                        if (studentBuildingSchoolLevelCycleDay.HasLocatorText)
                        {
                            if (studentBuildingSchoolLevelCycleDay.LocatorText.Count(x => x.IsPrimary) > 0)
                            {
                                var primaryLocatorText = studentBuildingSchoolLevelCycleDay.LocatorText.First(x => x.IsPrimary);
                                student.CycleDay = primaryLocatorText.CycleDay;
                                student.AbsenceLocatorText = !string.IsNullOrWhiteSpace(primaryLocatorText.DailyAbsenceLocatorText) ? primaryLocatorText.DailyAbsenceLocatorText : !string.IsNullOrWhiteSpace(primaryLocatorText.PeriodAbsenceLocatorText) ? primaryLocatorText.PeriodAbsenceLocatorText : null;
                                if (string.IsNullOrWhiteSpace(student.AbsenceLocatorText))
                                {
                                    student.CourseName = primaryLocatorText.IsRemote ? !string.IsNullOrWhiteSpace(primaryLocatorText.CourseName) ? $"Remote - {primaryLocatorText.CourseName}" : "Remote" : primaryLocatorText.CourseName;
                                    student.PeriodFormattedText = $"{primaryLocatorText.PeriodName} ({primaryLocatorText.PeriodTime})";
                                    student.RoomTeacherFormattedText = !string.IsNullOrWhiteSpace(primaryLocatorText.Room)
                                                                        ? $"Room {primaryLocatorText.Room} ({primaryLocatorText.TeacherNames})" :
                                                                        primaryLocatorText.TeacherNames;
                                }
                                student.HasLocatorText = true;
                            }
                        }
                    }
                    list.Add(student);
                }
                // With no usable results SearchRecords stays null rather than an empty collection.
                if (list.Count > 0)
                    SearchRecords = new ObservableCollection<StudentLocatorDisplayDetails>(list);
            }
        }
        #endregion
    }
}
