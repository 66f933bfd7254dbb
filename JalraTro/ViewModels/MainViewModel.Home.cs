/*
 * Manages the home screen's student switcher and today lists. StudentList holds the parent's other
 * students, IsShowStudentSelectionPanel opens the picker, and IsNeedToVisibleStudentSelection
 * decides whether the switcher area is shown. Choosing a student rebuilds StudentList without that
 * student, clears Messages and navigates through Shell to that student's activity route.
 * GetStudentHomePageDetail does the same list refresh for the current Student, but matches
 * students by person GUID instead of student ID. The visibility setter can override the value it
 * is given, so every assignment passes through its parent and search checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using JalraTro.Models;
using JalraTro.Views;
using Xamarin.Forms;

namespace JalraTro.ViewModels
{
    public partial class MainViewModel
    {
        private bool isNeedToVisibleStudentSelection;
        public bool IsNeedToVisibleStudentSelection
        {
            get { return isNeedToVisibleStudentSelection; }
            set
            {
                // When a parent has a pending search, more than one student record and the current
                // Student among them, the given value is ignored: the flag becomes true and
                // ShowSearch is cleared, so the override fires once per setting of ShowSearch. For
                // example, a parent with three students and ShowSearch true gets true even from an
                // assignment of false.
                if (UserData.IsParent && UserData.ShowSearch && Student != null && ParentStudentRecords != null && ParentStudentRecords.Count > 1 && ParentStudentRecords.Where(x => x.StudentPersonGuid == Student.StudentPersonGuid).Any())
                {
                    UserData.ShowSearch = false;
                    isNeedToVisibleStudentSelection = true;
                }
                else
                {
                    isNeedToVisibleStudentSelection = value;
                }

                OnPropertyChanged(nameof(IsNeedToVisibleStudentSelection));
            }
        }

        private bool isNeedToVisibleTodaySection;
        public bool IsNeedToVisibleTodaySection
        {
            get { return isNeedToVisibleTodaySection; }
            set
            {
                isNeedToVisibleTodaySection = value;
                OnPropertyChanged(nameof(IsNeedToVisibleTodaySection));
            }
        }

        private bool isShowStudentSelectionPanel;
        public bool IsShowStudentSelectionPanel
        {
            get { return isShowStudentSelectionPanel; }
            set
            {
                isShowStudentSelectionPanel = value;
                OnPropertyChanged(nameof(IsShowStudentSelectionPanel));
            }
        }

        private List<StudentRecord> studentList = null;
        public List<StudentRecord> StudentList
        {
            get { return studentList; }
            set
            {
                studentList = value;
                OnPropertyChanged(nameof(StudentList));
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<TodayAbsence> studentTodayAttendance;

        public System.Collections.ObjectModel.ObservableCollection<TodayAbsence> StudentTodayAttendance
        {
            get
            {
                return studentTodayAttendance;
            }
            set
            {
                studentTodayAttendance = value;
                OnPropertyChanged(nameof(StudentTodayAttendance));
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<StudentAssignmentHome> studentTodayAssignments;

        public System.Collections.ObjectModel.ObservableCollection<StudentAssignmentHome> StudentTodayAssignments
        {
            get
            {
                return studentTodayAssignments;
            }
            set
            {
                studentTodayAssignments = value;
                OnPropertyChanged(nameof(StudentTodayAssignments));
            }
        }

        public ICommand ShowHideStudentSelectionCommand
        {
            get
            {
                return new Command(() =>
                {
                    IsShowStudentSelectionPanel = !IsShowStudentSelectionPanel;
                    // Opening or closing the student picker also closes every other picker on the
                    // grade, assignment, schedule and attendance screens.
                    IsShowSubNavigationSelectionPanel = IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForGrade = IsShowGradeCourseSelectionPanel = IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForAssignment = IsShowAssignmentCourseSelectionPanel = IsShowStudentBuildingSchoolLevelCycleDaySelectionPanelForSchedule = IsShowScheduleCycleDaySelectionPanel = IsShowAttedanceCourseSelectionPanel = IsShowAttedanceTypeSelectionPanel = false;
                    // The switcher area shows only for a parent with no pending search, a closed
                    // picker and at least one other student.
                    IsNeedToVisibleStudentSelection = UserData.IsParent && !UserData.ShowSearch && !IsShowStudentSelectionPanel && StudentList != null && StudentList.Count > 0;
                });
            }
        }

        public ICommand StudentSelectionCommand
        {
            get
            {
                return new Command<string>(async (string studentId) =>
                {
                    IsBusy = true;
                    IsShowStudentSelectionPanel = !IsShowStudentSelectionPanel;
                    // Other students are found by StudentID, leaving out the chosen one.
                    StudentList = ParentStudentRecords != null ? ParentStudentRecords.Where(x => x.StudentID != studentId).ToList() : null;
                    IsNeedToVisibleStudentSelection = true;
                    // Messages is emptied before navigating, so the previous student's messages
                    // are not kept.
                    Messages = new System.Collections.ObjectModel.ObservableCollection<Message>();
                    // The route repeats the ID; for example, 7 gives //7/student/7activity.
                    await Shell.Current.GoToAsync($"//{studentId}/student/{studentId}activity");
                });
            }
        }

        /// <summary>
        /// Only toggles IsBusy when Student is null. Otherwise it runs StudentInfoCommand with
        /// isExecuted, closes the picker and lists the parent's other students, matched by
        /// StudentPersonGuid.
        /// </summary>
        public void GetStudentHomePageDetail(bool isExecuted)
        {
            IsBusy = true;
            if (Student != null)
            {
                StudentInfoCommand.Execute(isExecuted);
                var studentGuid = Student.StudentPersonGuid;
                IsShowStudentSelectionPanel = false;
                StudentList = ParentStudentRecords != null ? ParentStudentRecords.Where(x => x.StudentPersonGuid != studentGuid).ToList() : null;
                IsNeedToVisibleStudentSelection = UserData.IsParent && !UserData.ShowSearch && StudentList != null && StudentList.Count > 0;
            }
            IsBusy = false;
        }

        public ICommand GotoPageCommand
        {
            get
            {
                return new Command<string>(async (string selectedMenu) =>                {
                    // The menu name is lowercased before GotoPage, so selectedMenu must not be
                    // null.
                    await GotoPage(selectedMenu.ToLower());
                });
            }
        }
  }
}
