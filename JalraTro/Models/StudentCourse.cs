/*
 * Fetches and holds course-section details. GetStudentCourseInfo posts a section id to the
 * course-info endpoint through RestService and returns the result typed as CourseInfoRecord, which
 * carries the edit permission and a CourseInfo. CourseInfo and its TeacherPagesDailyPost entries
 * build display text from their dates, formatted with the current culture.
 */
using Newtonsoft.Json;
using JalraTro.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace JalraTro.Models
{
    public class StudentCourseModel
    {
        /// <summary>
        /// Passes an anonymous object whose only member, ClassSection_ID, carries the section id;
        /// the awaited result is returned without further checks.
        /// </summary>
        public static async Task<CourseInfoRecord> GetStudentCourseInfo(int classSectionId)
        {
            var request = new
            {
                ClassSection_ID = classSectionId
            };

            return await RestService.PostAsync<CourseInfoRecord>("/WebAPI.mvc/Mobile/mobile/GetCourseInfo", request);
        }
    }

    public class CourseInfoRecord: IResponseMessage
    {
        public HttpResponseMessage ResponseMessage { get; set; }
        public bool HasEditPermission { get; set; }
        public CourseInfo CourseInfo { get; set; }
    }

    public class CourseInfo
    {
        public int Sch_CourseSchedule_ID { get; set; }
        public int Sch_Course_ID { get; set; }
        public String TeacherNames { get; set; }
        public String Period { get; set; }
        public String LastPeriod { get; set; }
        public String SubPeriod { get; set; }
        public String OfferedCycleDays { get; set; }
        public int SectionNumber { get; set; }
        public String Room { get; set; }
        public String CourseName { get; set; }
        public String CourseID { get; set; }
        public String Semesters { get; set; }
        public String Notes { get; set; }
        public int? TeacherPages_ID { get; set; }
        public String PeriodDisplayText { get; set; }
        public string SchoolYearText { get; set; }
        public int SchoolYear_ID { get; set; }
        public int Department_ID { get; set; }
        public List<TeacherPagesDailyPost> Posts { get; set; }
        public string OnBehalfOfPersonName { get; set; }
        public int? OnBehalfOfPerson_ID { get; set; }
        public DateTime? UnlockExpirationDate { get; set; }
        /// <summary>
        /// Computed on each read; having no setter, Newtonsoft.Json writes it when serializing but
        /// cannot fill it from input.
        /// </summary>
        public string UnlockExpirationMessage
        {
            get
            {
                if (!UnlockExpirationDate.HasValue)
                    return string.Empty;

                // Compares against the local clock, so the same value reads "Expires" until that
                // moment passes and "Expired" after; an equal time counts as not yet passed. The
                // format gives month/day/year, 12-hour time and the AM/PM designator; with no date
                // the message is empty.
                return UnlockExpirationDate.Value < DateTime.Now 
                    ? $"Expired {UnlockExpirationDate:MM/dd/yyyy h:mm tt}" 
                    : $"Expires {UnlockExpirationDate:MM/dd/yyyy h:mm tt}";
            }
        }
    }

    public class TeacherPagesDailyPost
    {
        public int ID { get; set; }
        public string FacultyName { get; set; }
        public string OnBehalfOfPersonName { get; set; }
        public int TeacherPages_ID { get; set; }
        public string Note { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime? VisibilityDate { get; set; }
        [JsonIgnore]
        public string DateCreatedDisplay
        {
            get
            {
                // Null and empty names both take the shorter form ending at the faculty name;
                // otherwise " on behalf of " and that name are appended. The ddd pattern adds the
                // abbreviated weekday.
                if (string.IsNullOrEmpty(this.OnBehalfOfPersonName))
                {
                    return "Posted " + this.DateCreated.ToString("ddd, M/dd/yyyy h:mm tt") + " by " + this.FacultyName;
                }
                else
                {
                    return "Posted " + this.DateCreated.ToString("ddd, M/dd/yyyy h:mm tt") + " by " + this.FacultyName + " on behalf of " + this.OnBehalfOfPersonName;
                }
                
            }
        }
        public bool Visible { get; set; }
        public int ModifiedByPerson_ID { get; set; }
        public int? OnBehalfOfPerson_ID { get; set; }
        public bool AllowResponses { get; set; }
        public bool EnableModeration { get; set; }
    }
}
