/*
 * Drives the student search screen. SearchBarCommand runs Search for non-blank text; Search
 * queries SearchRecordModel and maps the results into SearchRecords through LoadStudents. Blank
 * text while student search is visible goes to RefreshSearchCommand instead, which clears the
 * results and restores the school-level cycle-day list. That list comes from
 * BuildingSchoolLevelCycleDays once, or else from a fresh home-details request. Choosing a result,
 * by command or by setting SearchRecord, calls SelectStudent. SelectStudent loads that student
 * and, when exactly one record returns, rebuilds the shell and opens the activity page.
 */
using JalraTro.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JalraTro.ViewModels
{
    public class SearchViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the cycle-day list that the reset path of RefreshSearchCommand shows in place of
        /// search results.
        /// </summary>
        ObservableCollection<BuildingSchoolLevelCycleDay> schoolLevelCycleDayList;
        string searchText;
        /// <summary>
        /// Backing field for SearchRecord. Setting it to a non-null record starts navigation to
        /// that student.
        /// </summary>
        StudentRecord searchRecord;

        public ObservableCollection<BuildingSchoolLevelCycleDay> SchoolLevelCycleDayList
        {
            get { return schoolLevelCycleDayList; }
            set
            {
                schoolLevelCycleDayList = value;
                OnPropertyChanged();
            }
        }

        public string SearchText
        {
            get { return searchText; }
            set
            {
                searchText = value;
                OnPropertyChanged();
            }
        }

        public StudentRecord SearchRecord
        {
            get
            {
                return searchRecord;
            }
            set
            {
                // No change notification is raised here. A null value only clears the field and
                // does not navigate.
                searchRecord = value;
                if (searchRecord != null)
                {
                    SelectStudent(searchRecord.StudentPersonGuid);
                }
            }
        }

        public ICommand SelectStudentByStudentIdCommand
        {
            get
            {
                // The command parameter must be the student's person Guid, the same key that
                // SelectStudent looks up.
                return new Command<Guid>((studentPersonGuid) =>
                {
                    SelectStudent(studentPersonGuid);
                });
            }
        }

        public ICommand SearchBarCommand
        {
            get
            {
                return new Command<string>((text) =>
                {
                    // Non-blank text marks a postback, clears Messages and starts the search.
                    // Search is async void, so this command returns before the results arrive.
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        IsPostBack = true;
                        Messages = new ObservableCollection<Message>();
                        Search(text);
                    }
                    else if (IsStudentSearchVisible)
                    {
                        // Passing the blank text makes RefreshSearchCommand take its reset branch.
                        // When student search is not visible, blank text does nothing.
                        RefreshSearchCommand.Execute(text);
                    }
                });
            }
        }

        public ICommand RefreshSearchCommand
        {
            get
            {
                return new Command<string>(async (text) =>
                {
                    // Existing results plus non-blank text rerun the search; any other case resets
                    // to the cycle-day list.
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

                        // BuildingSchoolLevelCycleDays is used once: it is moved into the list and
                        // cleared, so the next reset fetches from the server.
                        if (BuildingSchoolLevelCycleDays != null)
                        {
                            SchoolLevelCycleDayList = BuildingSchoolLevelCycleDays;
                            BuildingSchoolLevelCycleDays = null;
                        }
                        else
                        {
                            var responseList = await HomeModel.GetHomeDetail();

                            DisplayPostError(responseList.ResponseMessage);

                            UserData.Name = responseList.FullName;
                            UserData.ShowForms = responseList.ShowForms.HasValue && responseList.ShowForms.Value;
                            UserData.TotalFormsDueCount = responseList.TotalFormsDueCount.HasValue ? responseList.TotalFormsDueCount.Value : 0;

                            OnPropertyChanged(nameof(UserData));

                            // An empty or missing cycle-day list in the response leaves
                            // SchoolLevelCycleDayList as it was.
                            if (responseList.BuildingSchoolLevelCycleDays != null && responseList.BuildingSchoolLevelCycleDays.Any())
                            {
                                SchoolLevelCycleDayList = new ObservableCollection<BuildingSchoolLevelCycleDay>(responseList.BuildingSchoolLevelCycleDays);
                            }
                        }

                        IsBusy = false;
                    }

                    // Both branches leave IsStudentSearchVisible false by this point. Search
                    // clears it before its first await, so the find icon is chosen.
                    SearchClickedIconSource = IsStudentSearchVisible ? SearchSelectedImageSource : FindImageSource;
                    RefreshNotificationDiscussionsCount();
                });
            }
        }

        async void SelectStudent(Guid studentPersonGuid)
        {
            IsBusy = true;

            Messages = new ObservableCollection<Message>();
            var responseList = await StudentRecordModel.GetStudents(studentPersonGuid);
            DisplayPostError(responseList.ResponseMessage);

            // Navigation happens only for exactly one matching record; zero or several leave the
            // current page in place.
            if (responseList.StudentRecords.Count == 1)
            {
                // Saves the current search text into SearchStudentText before the page is
                // replaced.
                SearchStudentText = SearchText;
                Student = responseList.StudentRecords.First();
                // MainPage is replaced with a new AppShell before SetFlyoutMenu and GoToAsync run,
                // so the flyout setup and the "//activity" route apply to that new shell.
                Application.Current.MainPage = new AppShell();
                SetFlyoutMenu(LoadType.Search, false);
                await Shell.Current.GoToAsync("//activity");
            }

            IsBusy = false;
        }

        async void Search(string text)
        {
            IsBusy = true;
            // Cleared before the await, so callers see it false as soon as the search starts.
            IsStudentSearchVisible = false;

            var responseList = await SearchRecordModel.Search(text);
            DisplayPostError(responseList.ResponseMessage);
            LoadStudents(responseList.Students);
            // Set after the results are mapped; the reset path of RefreshSearchCommand sets it
            // back to true.
            IsSearchRecordVisible = false;
            SearchClickedIconSource = IsStudentSearchVisible ? SearchSelectedImageSource : FindImageSource;
            IsBusy = false;
        }

        /// <summary>
        /// Maps search results to display entries with the same rules as
        /// ParentViewModel.LoadStudents. It also copies StudentPersonGuid, which
        /// SelectStudentByStudentIdCommand needs to open a result. Null or empty input leaves
        /// SearchRecords null.
        /// </summary>
        void LoadStudents(IList<StudentRecord> students)
        {
            SearchRecords = null;
            if (students != null && students.Count > 0)
            {
                var studentRecords = new List<StudentLocatorDisplayDetails>();

                foreach (var studentRecord in students)
                {
                    var studentRecordSearch = new StudentLocatorDisplayDetails();
                    studentRecordSearch.StudentPersonGuid = studentRecord.StudentPersonGuid;
                    studentRecordSearch.StudentID = studentRecord.StudentID;
                    studentRecordSearch.FullNameWithStudentId = studentRecord.FullNameWithStudentId;
                    studentRecordSearch.Photo = studentRecord.Photo;

                    if (studentRecord.StudentBuildingSchoolLevelCycleDays != null && studentRecord.StudentBuildingSchoolLevelCycleDays.Count > 0)
                    {
                        // Uses the first entry with a primary locator text, or else the first
                        // entry. Only the former can fill the locator fields below.
                        var studentBuildingSchoolLevelCycleDay = studentRecord.StudentBuildingSchoolLevelCycleDays.FirstOrDefault(x => x.HasLocatorText && x.LocatorText.Any(y => y.IsPrimary));
                        if (studentBuildingSchoolLevelCycleDay == null)
                        {
                            studentBuildingSchoolLevelCycleDay = studentRecord.StudentBuildingSchoolLevelCycleDays.First();
                        }

                        studentRecordSearch.BuildingSchoolLevelText = studentBuildingSchoolLevelCycleDay.BuildingSchoolLevelText;
                        studentRecordSearch.CycleDay = studentBuildingSchoolLevelCycleDay.CycleDay;

                        if (studentBuildingSchoolLevelCycleDay.HasLocatorText && studentBuildingSchoolLevelCycleDay.LocatorText.Count(x => x.IsPrimary) > 0)
                        {
                            var primaryLocatorText = studentBuildingSchoolLevelCycleDay.LocatorText.First(x => x.IsPrimary);

                            studentRecordSearch.CycleDay = primaryLocatorText.CycleDay;
                            // Daily absence text is preferred, then period absence text, else
                            // null. Whitespace-only values count as missing.
                            studentRecordSearch.AbsenceLocatorText = !string.IsNullOrWhiteSpace(primaryLocatorText.DailyAbsenceLocatorText) 
                                ? primaryLocatorText.DailyAbsenceLocatorText : (!string.IsNullOrWhiteSpace(primaryLocatorText.PeriodAbsenceLocatorText) ? primaryLocatorText.PeriodAbsenceLocatorText : null);

                            if (string.IsNullOrWhiteSpace(studentRecordSearch.AbsenceLocatorText))
                            {
                                // For example, remote with course "Art" gives "Remote - Art", and
                                // remote with a blank course gives "Remote".
                                studentRecordSearch.CourseName = primaryLocatorText.IsRemote ?
                                    !string.IsNullOrWhiteSpace(primaryLocatorText.CourseName) ? $"Remote - {primaryLocatorText.CourseName}" : "Remote" : primaryLocatorText.CourseName;
                                studentRecordSearch.PeriodFormattedText = $"{primaryLocatorText.PeriodName} ({primaryLocatorText.PeriodTime})";
                                // A blank room falls back to the teacher names alone; otherwise,
                                // for example, "Room 4 (Kim)".
                                studentRecordSearch.RoomTeacherFormattedText = !string.IsNullOrWhiteSpace(primaryLocatorText.Room) ?
                                    $"Room {primaryLocatorText.Room} ({primaryLocatorText.TeacherNames})" : primaryLocatorText.TeacherNames;
                            }

                            studentRecordSearch.HasLocatorText = true;
                        }
                    }

                    studentRecords.Add(studentRecordSearch);
                }

                if (studentRecords.Count > 0)
                {
                    SearchRecords = new ObservableCollection<StudentLocatorDisplayDetails>(studentRecords);
                }
            }
        }
    }
}
