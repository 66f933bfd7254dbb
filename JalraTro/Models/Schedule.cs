/*
 * Shapes schedule data for display. ScheduleRecordList takes the ScheduleRecord items from its
 * base list and returns fresh copies in which a building name appears only where it changes, and
 * only when the records span more than one building. Each ScheduleRecord holds one semester's
 * courses, and StudentCourseRecord holds one course with a joined start and end time string.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using JalraTro.Services;

namespace JalraTro.Models
{
    public class ScheduleRecordList<T> : ResponseList<T>
    {
        public IList<ScheduleRecord> ScheduleRecords
        {
            get
            {
                // Rebuilt on every read; items in List that are not ScheduleRecord are dropped by
                // OfType.
                var items = List.OfType<ScheduleRecord>().ToList();
                // With one distinct building value, every copy gets an empty Building.
                var hasMultipleBuildings = items.Select(o => o.Building).Distinct().Count() > 1;
                // Tracks the last building shown. The query assigns it as a side effect while
                // ToList walks the items in order, so a name is emitted only at the start of each
                // run. Example: A, A, B, B, A gives A, empty, B, empty, A.
                var building = string.Empty;

                // ShowCollapsiblePanel takes IsCurrentSemester, which is not copied itself and
                // stays false in the results; Courses refers to the same list instance as the
                // source record.
                return (from period in items.ToList()
                        select new ScheduleRecord
                        {
                            Semester = period.Semester,
                            Building = hasMultipleBuildings ? (building == string.Empty || building != period.Building ? building = period.Building : string.Empty) : string.Empty,
                            SchoolLevel = period.SchoolLevel,
                            ShowCollapsiblePanel = period.IsCurrentSemester,
                            IsOnlyBuilding = period.IsOnlyBuilding,
                            SemesterStartDate = period.SemesterStartDate,
                            AllowTeacherPages = period.AllowTeacherPages,
                            Courses = period.Courses
                        }).ToList();
            }
        }
    }

    public class ScheduleRecord: BaseCollapsiblePanelModel, IResponseMessage
    {
        [JsonIgnore]
        public HttpResponseMessage ResponseMessage { get; set; }
        public string Building { get; set; }
        public string SchoolLevel { get; set; }
        public string Semester { get; set; }
        public bool IsCurrentSemester { get; set; }
        public bool IsOnlyBuilding { get; set; }
        public List<StudentCourseRecord> Courses { get; set; }
        public DateTime SemesterStartDate { get; set; }
        public bool AllowTeacherPages { get; set; }
        [JsonIgnore]
        public bool HasCourses => Courses != null && Courses.Any();
        [JsonIgnore]
        public string CycleDay => !HasCourses ? string.Empty : Courses.First().DaysMet;
    }

    public class StudentCourseRecord
    {
        public string Period { get; set; }
        public string LastPeriod { get; set; }
        public string EnrollmentBuilding { get; set; }
        public string Building { get; set; }
        public string SchoolLevel { get; set; }
        public string Semester { get; set; }
        public string SemesterShortName { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        /// <summary>
        /// Empty when StartTime is null or empty; otherwise both are joined, e.g. 8:00 and 8:45
        /// give "8:00 - 8:45".
        /// </summary>
        [JsonIgnore]
        public string StartEndTimes => string.IsNullOrEmpty(StartTime) ? string.Empty : $"{StartTime} - {EndTime}";
        public string RoomNumber { get; set; }
        public string CourseID { get; set; }
        public string CourseName { get; set; }
        public string SectionNumber { get; set; }
        public string Instructor { get; set; }
        public string DaysMet { get; set; }
        public int Building_SchoolLevel_ID { get; set; }
        public DateTime SemesterStartDate { get; set; }
        public int CycleDayInt { get; set; }
        public int Sch_StudentSchedule_ID { get; set; }
        public int Sch_Course_ID { get; set; }
        public string PeriodDisplayText { get; set; }
        public int ClassSection_ID { get; set; }
        public bool TeacherPageHasContent { get; set; }
        public bool IsCourseCurrent { get; set; }
        public string FacultyEmails { get; set; }
    }
}
