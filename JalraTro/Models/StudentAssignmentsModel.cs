/*
 * Requests a student's assignments for one building and school level, optionally narrowed by
 * marking period and as-of date, and deserializes the reply into AssignmentResults. That reply
 * holds the marking periods, the selected one and the AssignmentCourse entries. Each course
 * carries its assignments, faculty and offered cycle days, plus comma-joined display strings built
 * from the days and faculty.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JalraTro.Services;

namespace JalraTro.Models
{
    public class StudentAssignmentsModel
    {
        /// <summary>
        /// markingPeriodId and asOfDate may be null and are passed through as is.
        /// </summary>
        public static async Task<AssignmentResults> GetStudentAssigmentsList(Guid studentGuid, int buildingSchoolLevelId, int? markingPeriodId, DateTime? asOfDate = null)
        {
            var model = new
            {
                studentGuid = studentGuid,
                buildingSchoolLevelId = buildingSchoolLevelId,
                markingPeriodId = markingPeriodId,
                asOfDate = asOfDate
            };
            return await RestService.PostAsync<AssignmentResults>("/WebAPI.mvc/Mobile/JalraTro/Assignments", model);
        }
    }

    public class AssignmentResults : IResponseMessage
    {
        public HttpResponseMessage ResponseMessage { get; set; }
        public int? SelectedMarkingPeriod_ID { get; set; }
        public List<MarkingPeriod> MarkingPeriods { get; set; }
        public List<AssignmentCourse> AssignmentCourses { get; set; }
        public bool ShowAssignmentsMarkingPeriodAverage { get; set; }
    }

    public class AssignmentCourse
    {
        /// <summary>
        /// Assignments is a public field rather than a property; Newtonsoft.Json still fills public
        /// fields during deserialization.
        /// </summary>
        public IList<Assignment> Assignments;
        public string CourseID { get; set; }
        public string CourseName { get; set; }
        public string Period { get; set; }
        public string LastPeriod { get; set; }
        public int SectionNumber { get; set; }
        public string Room { get; set; }
        public IList<string> OfferedCycleDays { get; set; }
        public IList<Faculty> Faculty { get; set; }
        public string GradeBookAverage { get; set; }
        [JsonIgnore]
        public string OfferedCycleDaysFormatted
        {
            get
            {
                if (OfferedCycleDays == null || !OfferedCycleDays.Any())
                    return null;

                // Blank entries are dropped, so ["A", "", "C"] gives "A, C". A list holding only
                // blanks gives an empty string rather than null.
                return String.Join(", ", OfferedCycleDays.Where(p => !String.IsNullOrWhiteSpace(p)));
            }
        }
        [JsonIgnore]
        public string FacultyNamesFormatted
        {
            get
            {
                if (Faculty == null || !Faculty.Any())
                    return null;

                // Each faculty contributes its FacultyNameFormatted text. A null or empty list
                // gives null.
                return String.Join(", ", Faculty.Select(p => p.FacultyNameFormatted));
            }
        }
    }
}
