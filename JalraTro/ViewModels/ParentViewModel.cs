/*
 * Builds the parent's view of their students. RefreshParentCommand fetches the home details and
 * updates UserData's name, forms flag and due-forms count. It copies the students into
 * StudentRecords and ParentStudentRecords, then calls LoadStudents to turn StudentRecords into
 * StudentLocations display entries. LoadStudents picks one cycle-day entry per student and formats
 * its primary locator text into course, period and room lines unless an absence text takes their
 * place. SelectStudent clears Messages and navigates to a shell route built from the student id.
 */
using JalraTro.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace JalraTro.ViewModels
{
    public class ParentViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for the display list that LoadStudents rebuilds. It is null whenever there
        /// are no student records.
        /// </summary>
        ObservableCollection<StudentLocatorDisplayDetails> studentLocations;
        public ObservableCollection<StudentLocatorDisplayDetails> StudentLocations
        {
            get { return studentLocations; }
            set
            {
                studentLocations = value;
                OnPropertyChanged();
            }
        }

        public ICommand RefreshParentCommand
        {
            get
            {
                // A new Command is created on every read of this property.
                return new Command(async () =>
                {
                    IsBusy = true;

                    var responseList = await HomeModel.GetHomeDetail();

                    // A null response is turned into a synthetic 500 response, so DisplayPostError
                    // still shows the user an error.
                    if (responseList != null)
                    {
                        DisplayPostError(responseList.ResponseMessage);

                        UserData.Name = responseList.FullName;
                        // A missing ShowForms maps to false, and a missing due count maps to 0.
                        UserData.ShowForms = responseList.ShowForms.HasValue && responseList.ShowForms.Value;
                        UserData.TotalFormsDueCount = responseList.TotalFormsDueCount.HasValue ? responseList.TotalFormsDueCount.Value : 0;

                        OnPropertyChanged(nameof(UserData));

                        // When the response has no students, the earlier StudentRecords are kept,
                        // and LoadStudents rebuilds from them.
                        if (responseList.Students != null && responseList.Students.Count > 0)
                        {
                            StudentRecords = new ObservableCollection<StudentRecord>(responseList.Students);
                            ParentStudentRecords = new ObservableCollection<StudentRecord>(responseList.Students);
                        }

                        // This runs after StudentRecords is replaced, so StudentLocations reflects
                        // the newly fetched students.
                        LoadStudents();
                        RefreshNotificationDiscussionsCount();
                    }
                    else
                    {
                        DisplayPostError(new HttpResponseMessage
                        {
                            StatusCode = HttpStatusCode.InternalServerError,
                            ReasonPhrase = "Object responseList is null"
                        });
                    }

                    IsBusy = false;
                });
            }
        }

        public ICommand SelectStudentByStudentIdCommand
        {
            get
            {
                return new Command<string>((studentId) =>
                {
                    SelectStudent(studentId);
                });
            }
        }

        public async void SelectStudent(string studentId)
        {
            Messages = new ObservableCollection<Message>();
            // The route is the id followed by "activity". For example, id "123" goes to
            // "//123activity".
            await Shell.Current.GoToAsync($"//{studentId}activity");
        }

        public void LoadStudents()
        {
            // Reset first, so an empty StudentRecords yields null instead of a stale list.
            StudentLocations = null;

            if (StudentRecords != null && StudentRecords.Count > 0)
            {
                var studentRecords = new List<StudentLocatorDisplayDetails>();

                foreach (var studentRecord in StudentRecords)
                {
                    var studentRecordSearch = new StudentLocatorDisplayDetails();
                    studentRecordSearch.StudentID = studentRecord.StudentID;
                    studentRecordSearch.FullNameWithStudentId = studentRecord.FullNameWithStudentId;
                    studentRecordSearch.Photo = studentRecord.Photo;

                    if (studentRecord.StudentBuildingSchoolLevelCycleDays != null && studentRecord.StudentBuildingSchoolLevelCycleDays.Count > 0)
                    {
                        // Prefers the first cycle-day entry that has a primary locator text and
                        // falls back to the first entry. With the fallback, the block below may
                        // not run, so only the building text and cycle day get set, and
                        // HasLocatorText stays false.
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

                            // The primary locator's cycle day replaces the one copied from the
                            // entry above.
                            studentRecordSearch.CycleDay = primaryLocatorText.CycleDay;
                            // Daily absence text wins, then period absence text; blank or
                            // whitespace values become null. For example, daily "" and period
                            // "Absent P2" gives "Absent P2".
                            studentRecordSearch.AbsenceLocatorText = !string.IsNullOrWhiteSpace(primaryLocatorText.DailyAbsenceLocatorText)
                                ? primaryLocatorText.DailyAbsenceLocatorText : (!string.IsNullOrWhiteSpace(primaryLocatorText.PeriodAbsenceLocatorText) ? primaryLocatorText.PeriodAbsenceLocatorText : null);

                            // Course, period and room lines are filled only when there is no
                            // absence text to show instead.
                            if (string.IsNullOrWhiteSpace(studentRecordSearch.AbsenceLocatorText))
                            {
                                // Remote with course "Math" gives "Remote - Math", remote without
                                // a course gives "Remote", and a non-remote entry keeps CourseName
                                // as is.
                                studentRecordSearch.CourseName = primaryLocatorText.IsRemote ?
                                    !string.IsNullOrWhiteSpace(primaryLocatorText.CourseName) ? $"Remote - {primaryLocatorText.CourseName}" : "Remote" : primaryLocatorText.CourseName;
                                // For example, PeriodName "P1" and PeriodTime "8:00" give "P1
                                // (8:00)".
                                studentRecordSearch.PeriodFormattedText = $"{primaryLocatorText.PeriodName} ({primaryLocatorText.PeriodTime})";
                                // Room "12" with teachers "Lee" gives "Room 12 (Lee)"; a blank
                                // room shows the teacher names alone.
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
                    StudentLocations = new ObservableCollection<StudentLocatorDisplayDetails>(studentRecords);
                }
            }
        }
    }
}
