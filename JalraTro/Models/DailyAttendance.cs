/*
 * Models attendance data read from JSON with Newtonsoft.Json and builds display text from it.
 * DailyAttendance stores a raw record type, a date string and a reason, and its computed getters
 * are marked JsonIgnore so they stay out of the payload. Each of those getters re-parses
 * DateAbsent on every read and branches on exact record-type strings. AttendanceCourse and Absence
 * describe absences per course, and DailyAttendanceRecord groups daily records with counts.
 */
using Newtonsoft.Json;
using System;

namespace JalraTro.Models
{
    public class DailyAttendance
    {

        public string RecordType { get; set; }
        public string DateAbsent { get; set; }
        public string Reason { get; set; }

        /// <summary>
        /// The match is exact and case-sensitive, so "absent" counts as some other record type.
        /// </summary>
        [JsonIgnore]
        public bool IsAbsentRecordType => RecordType == "Absent";

        /// <summary>
        /// DateTime.Parse uses the current culture. Null or unparseable text makes this getter
        /// throw, and so does every getter below that reads it.
        /// </summary>
        [JsonIgnore]
        public DateTime DateAbsentAsDateTime => DateTime.Parse(DateAbsent);

        [JsonIgnore]
        public string DateTimeAbsent
        {
            get
            {
                // Arrivals and dismissals carry a time of day, so they show it, e.g. "09/14 8:45
                // AM". An absence covers the whole day and shows only "09/14".
                if (!IsAbsentRecordType)
                {
                    return DateAbsentAsDateTime.ToString("MM/dd h:mm tt");
                }
                else
                {
                    return DateAbsentAsDateTime.ToString("MM/dd");
                }
            }
        }

        [JsonIgnore]
        public string ShowReasonText
        {
            get
            {
                // A record of type "Absent" with reason "Sick" gives "Absent - Sick". A blank
                // reason leaves just "Absent".
                var showReason = new System.Text.StringBuilder();
                showReason.Append(RecordType);

                if (!string.IsNullOrWhiteSpace(Reason))
                {
                    showReason.Append(string.Format(" - {0}", Reason));
                }

                return showReason.ToString();
            }
        }

        [JsonIgnore]
        public AttendanceType AttendanceType
        {
            get
            {
                // Collapses the five known strings into three groups, so "Arrived" and "Late
                // Arrival" both give ArrivedLateArrival. Null or any other value gives All.
                switch (RecordType)
                {
                    case "Absent":
                        return AttendanceType.Absent;
                    case "Arrived":
                        return AttendanceType.ArrivedLateArrival;
                    case "Late Arrival":
                        return AttendanceType.ArrivedLateArrival;
                    case "Left":
                        return AttendanceType.LeftEarlyDismissal;
                    case "Early Dismissal":
                        return AttendanceType.LeftEarlyDismissal;
                    default:
                        return AttendanceType.All;
                }
            }
        }

        [JsonIgnore]
        public string RecordTypeBold
        {
            get
            {
                switch (RecordType)
                {
                    case "Absent":
                        return "Absent";
                    case "Late Arrival":
                    case "Arrived":
                        // Compared with local current time: a "Left" record for 2:00 PM read at
                        // 10:00 AM gives "Will leave", and gives "Left" once that time has passed.
                        if (DateAbsentAsDateTime > DateTime.Now)
                        {
                            return "Will arrive";
                        }
                        else
                        {
                            return "Arrived";
                        }
                    case "Left":
                    case "Early Dismissal":
                        if (DateAbsentAsDateTime > DateTime.Now)
                        {
                            return "Will leave";
                        }
                        else
                        {
                            return "Left";
                        }
                    default:
                        return string.Empty;
                }
            }
        }

        [JsonIgnore]
        public string AbsenceTextForHome
        {
            get
            {
                switch (RecordType)
                {
                    case "Absent":
                        // The leading space lets this follow another word directly: reason "Sick"
                        // gives " today (Sick)", and no reason gives " today".
                        var reasonText = string.IsNullOrWhiteSpace(Reason) ? string.Empty : " (" + Reason + ")";
                        return " today" + reasonText;
                    case "Late Arrival":
                    case "Arrived":
                    case "Left":
                    case "Early Dismissal":
                        // Only the time of day is shown, e.g. " at 8:45 AM".
                        return string.Format(" at {0}", DateAbsentAsDateTime.ToString("h:mm tt"));
                    default:
                        return string.Empty;
                }
            }
        }
    }

    public class AttendanceCourse
    {

        /// <summary>
        /// This is a public field rather than a property, and Newtonsoft.Json maps public fields by
        /// default.
        /// </summary>
        public System.Collections.Generic.IList<Absence> Absences;

        public string CourseName { get; set; }

        public string Period { get; set; }

        /// <summary>
        /// Excluded from JSON, so after deserialization this is null and AbsentCount is zero until
        /// assigned.
        /// </summary>
        [JsonIgnore]
        public System.Collections.ObjectModel.ObservableCollection<Absence> AbsenceList { get; set; }

        [JsonIgnore]
        public int AbsentCount { get; set; }
    }

    public class Absence
    {

        public string DateAbsent { get; set; }

        public bool IsDaily { get; set; }

        public string Reason { get; set; }

        [JsonIgnore]
        public string ReasonText
        {
            get
            {
                // A blank or whitespace reason is replaced with a fixed message.
                if (string.IsNullOrWhiteSpace(Reason))
                {
                    return "No reason found";
                }
                return Reason;
            }
        }

        [JsonIgnore]
        public string DateTimeAbsent
        {
            get
            {
                // Shows month and day only, and throws on text the current culture cannot parse.
                return DateTime.Parse(DateAbsent).ToString("MM/dd");
            }
        }
    }

    public class DailyAttendanceRecord
    {

        public int AbsentCount { get; set; }

        public int ArrivedLateArrivalCount { get; set; }

        public int LeftEarlyDismissalCount { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<DailyAttendance> AbsenceList{ get; set; }
    }

    public class TodayAbsence
    {

        public string RecordTypeBold { get; set; }

        public string AbsenceTextForHome { get; set; }
    }
}
