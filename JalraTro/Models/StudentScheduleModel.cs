/*
 * Fetches a student's class schedule by posting the student guid, building school level and an
 * optional semester and date to the Schedule endpoint through RestService. The awaited
 * ScheduleResults carries the HTTP response, the selected semester, the semester list, cycle days
 * and the courses. Each ScheduleCourse keeps raw strings for period, room, times and cycle days
 * and turns them into display text in JsonIgnore properties. Those properties return empty text or
 * null when data is missing, so a bound label can show nothing.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks; 
using JalraTro.Services;

namespace JalraTro.Models
{
    public class StudentScheduleModel
	{		
		/// <summary>
		/// Null semesterId and asOfDate are sent as-is, leaving the server to choose the semester
		/// and date.
		/// </summary>
		public async static Task<ScheduleResults> GetStudentScheduleList(Guid studentGuid, int buildingSchoolLevelId, int? semesterId, DateTime? asOfDate = null)
        {   
			var parameters = new
			{
				StudentGuid = studentGuid,
				BuildingSchoolLevelId = buildingSchoolLevelId,
				SemesterId = semesterId,
				AsOfDate = asOfDate
			};
			string webRequestURL = "/WebAPI.mvc/Mobile/JalraTro/Schedule";
			// Awaited here so callers receive ScheduleResults directly; any exception from
			// PostAsync passes through unchanged.
			return await RestService.PostAsync<ScheduleResults>(webRequestURL, parameters);
		}

    }

    public class ScheduleResults : IResponseMessage
    {

		public System.Net.Http.HttpResponseMessage ResponseMessage { get; set; }

        public int? SelectedSemester_ID { get; set; }

        public List<Semester> Semesters { get; set; }

        public IList<string> CycleDays { get; set; }

        public List<ScheduleCourse> ScheduleCourses { get; set; }

    }

    public class ScheduleCourse
    {

        public string CourseID { get; set; }

        public string CourseName { get; set; }

        public string StartTime { get; set; }

        public string EndTime { get; set; }

        public string Period { get; set; }

        public string LastPeriod { get; set; }

        public int SectionNumber { get; set; }

        public string Room { get; set; }

        public IList<string> OfferedCycleDays { get; set; }

        public IList<Faculty> Faculty { get; set; }

        [JsonIgnore]
        public string PeriodFormatted
        {
            get
            {
                // Blank counts as missing for either end, and each branch falls back to whichever
                // value is present, e.g. Period "" with LastPeriod "5" gives "Period 5", and both
                // blank give "".
                if (!string.IsNullOrWhiteSpace(Period) && !string.IsNullOrWhiteSpace(LastPeriod))
                {
                    // A single-period course shows one number, e.g. "Period 3"; a span shows
                    // "Period 3 - 4".
                    if (Period == LastPeriod)
                    {
                        return string.Format("Period {0}", Period);
                    }
                    return string.Format("Period {0} - {1}", Period, LastPeriod);
                }
                else if (!string.IsNullOrWhiteSpace(Period) && string.IsNullOrWhiteSpace(LastPeriod))
                {
                    return string.Format("Period {0}", Period);
                }
                else if (string.IsNullOrWhiteSpace(Period) && !string.IsNullOrWhiteSpace(LastPeriod))
                {
                    return string.Format("Period {0}", LastPeriod);
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        [JsonIgnore]
        public string RoomNumberFormatted
        {
            get
            {
                // Returns null rather than empty text, e.g. "  " gives null and "214" gives "Room
                // 214".
                if (string.IsNullOrWhiteSpace(Room))
                {
                    return null;
                }
                return string.Format("Room {0}", Room);
            }
        }

        /// <summary>
        /// Uses IsNullOrEmpty rather than IsNullOrWhiteSpace, so a whitespace-only time still
        /// counts as present, e.g. " " and "9:00 AM" give "  - 9:00 AM".
        /// </summary>
        [JsonIgnore]
        public string StartEndTimes
        {
            get
            {
                // Both times are required, so a course never shows a half range such as "8:00 AM -
                // ".
                if (string.IsNullOrEmpty(StartTime) || string.IsNullOrEmpty(EndTime))
                {
                    return string.Empty;
                }
                else
                {
                    return string.Format("{0} - {1}", StartTime, EndTime);
                }
            }
        }

        [JsonIgnore]
        public string OfferedCycleDaysFormatted
        {
            get
            {
                // Returns null so a bound label can be hidden when no cycle days exist.
                if (OfferedCycleDays == null || !OfferedCycleDays.Any())
                {
                    return null;
                }

                // Blank entries are skipped, e.g. ["A", "", "C"] gives "Days A, C"; if every entry
                // is blank the result is "Days " with nothing after it.
                return string.Format("Days {0}", string.Join(", ", OfferedCycleDays
                    .Where(p => !string.IsNullOrWhiteSpace(p))));

            }
        }

        /// <summary>
        /// False for a null or empty Faculty list, the same test as GradeCourse.HasFaculty.
        /// </summary>
        [JsonIgnore]
        public bool HasFaculty
        {
            get
            {
                return Faculty != null && Faculty.Count > 0;
            }
        }
    }
}
