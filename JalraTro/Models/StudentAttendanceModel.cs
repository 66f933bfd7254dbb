/*
 * Fetches a student's attendance by guid into AttendanceResults, which holds daily entries and
 * per-course records. GetDailyAttendance turns the daily list into a DailyAttendanceRecord. That
 * record counts three attendance types and lists every entry newest first.
 */
using System.Net.Http;
using JalraTro.Services;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace JalraTro.Models
{
    public class StudentAttendanceModel
    {
        public static async Task<AttendanceResults> GetStudentAttendance(Guid studentGuid)
        {
            var model = new
            {
                studentGuid = studentGuid
            };

            return await RestService.PostAsync<AttendanceResults>("/WebAPI.mvc/Mobile/JalraTro/Attendance", model);
        }
    }

    public class AttendanceResults : IResponseMessage
    {
        public HttpResponseMessage ResponseMessage { get; set; }
        /// <summary>
        /// These lists are public fields, which Newtonsoft.Json fills the same way as properties.
        /// </summary>
        public List<DailyAttendance> DailyAttendance;
        public List<AttendanceCourse> AttendanceCourses;

        public DailyAttendanceRecord GetDailyAttendance()
        {
            // The result stays null when DailyAttendance is null or empty, so callers must handle
            // a null record.
            DailyAttendanceRecord dailyAttendanceRecord = null;

            if(DailyAttendance != null && DailyAttendance.Any())
            {
                // Each count totals the entries in one AttendanceType group. Two Absent entries
                // and one ArrivedLateArrival give counts of 2, 1 and 0. Entries of other types are
                // not counted but still appear in AbsenceList.
                var dailyAttendance = DailyAttendance.GroupBy(item => item.AttendanceType);

                dailyAttendanceRecord = new DailyAttendanceRecord
                {
                    AbsentCount = dailyAttendance.Where(x => x.Key == AttendanceType.Absent).SelectMany(x => x).Count(),
                    ArrivedLateArrivalCount = dailyAttendance.Where(x => x.Key == AttendanceType.ArrivedLateArrival).SelectMany(x => x).Count(),
                    LeftEarlyDismissalCount = dailyAttendance.Where(x => x.Key == AttendanceType.LeftEarlyDismissal).SelectMany(x => x).Count(),
                    AbsenceList = new System.Collections.ObjectModel.ObservableCollection<DailyAttendance>(dailyAttendance.SelectMany(group => group.ToList()).OrderByDescending(x => x.DateAbsentAsDateTime).ToList())
                };
            }

            return dailyAttendanceRecord;
        }

    }
}
