// Stand-in for the school's database: the records of school.json, loaded at start and kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace JalraTro.Server
{
    [Flags]
    public enum PersonType
    {
        None = 0,
        Student = 1,
        Parent = 2,
        Faculty = 4
    }

    public enum FormFieldType
    {
        Text,
        Dropdown,
        Integer,
        Float,
        Checkbox,
        Date
    }

    /// <summary>
    /// Dates in the data file are either absolute ("2024-09-05T08:00") or counted in days from
    /// the day the server started, with an optional time: "-3", "0 09:05", "+2 14:00".
    /// </summary>
    public static class Dates
    {
        static readonly Regex relative = new Regex(@"^([+-]?\d+)(?:\s+(\d{1,2}):(\d{2}))?$");

        public static DateTime Today { get; set; } = DateTime.Today;

        public static DateTime? Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            Match match = relative.Match(text.Trim());
            if (match.Success)
            {
                DateTime date = Today.AddDays(int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture));
                if (match.Groups[2].Success)
                {
                    date = date.AddHours(int.Parse(match.Groups[2].Value)).AddMinutes(int.Parse(match.Groups[3].Value));
                }
                return date;
            }
            return DateTime.Parse(text, CultureInfo.InvariantCulture);
        }

        public static DateTime At(string text)
        {
            return Parse(text) ?? Today;
        }

        public static string Write(DateTime date)
        {
            return date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    public class SchoolData
    {
        public Settings Settings { get; set; }
        public List<Person> People { get; set; } = new List<Person>();
        public List<BuildingData> Buildings { get; set; } = new List<BuildingData>();
        public List<MarkingPeriodData> MarkingPeriods { get; set; } = new List<MarkingPeriodData>();
        public List<SemesterData> Semesters { get; set; } = new List<SemesterData>();
        public List<Section> Courses { get; set; } = new List<Section>();
        public List<Student> Students { get; set; } = new List<Student>();
        public List<GradeData> Grades { get; set; } = new List<GradeData>();
        public List<AssignmentData> Assignments { get; set; } = new List<AssignmentData>();
        public List<DailyAttendanceData> DailyAttendance { get; set; } = new List<DailyAttendanceData>();
        public List<CourseAbsenceData> CourseAbsences { get; set; } = new List<CourseAbsenceData>();
        public List<DiscussionData> Discussions { get; set; } = new List<DiscussionData>();
        public List<FormData> Forms { get; set; } = new List<FormData>();
        public List<NotificationData> Notifications { get; set; } = new List<NotificationData>();
        public List<DeviceData> Devices { get; set; } = new List<DeviceData>();

        public static SchoolData Load(string path)
        {
            return JsonConvert.DeserializeObject<SchoolData>(File.ReadAllText(path));
        }

        public Person FindPerson(string userName)
        {
            return People.FirstOrDefault(p => string.Equals(p.UserName, userName, StringComparison.OrdinalIgnoreCase));
        }

        public Person FindPerson(Guid personGuid)
        {
            return People.FirstOrDefault(p => p.PersonGuid == personGuid);
        }

        public Student FindStudent(string studentId)
        {
            return Students.FirstOrDefault(s => s.StudentID == studentId);
        }

        public Student FindStudent(Guid studentGuid)
        {
            return Students.FirstOrDefault(s => s.StudentPersonGuid == studentGuid);
        }

        public Section FindSection(int id)
        {
            return Courses.FirstOrDefault(c => c.ID == id);
        }

        public BuildingData FindBuilding(int id)
        {
            return Buildings.FirstOrDefault(b => b.Building_SchoolLevel_ID == id);
        }
    }

    public class Settings
    {
        public string ApplicationGuid { get; set; }
        public string Key { get; set; }
        public bool AllowGoogleLogin { get; set; }
        public bool AllowMicrosoftLogin { get; set; }
        public bool ShowForgotPassword { get; set; }
        public bool IdentityServer { get; set; }
        public string ClientId { get; set; }
        public string RedirectUri { get; set; }
        public VersioningData VersioningInfo { get; set; }
    }

    public class VersioningData
    {
        public string CurrentSchoolToolVersion { get; set; }
        public string LowestAppVersionCompatible { get; set; }
    }

    public class MessageData
    {
        public int ID { get; set; }
        public string MessageText { get; set; }
    }

    public class Person
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public Guid PersonGuid { get; set; }
        public string Salutation { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public PersonType PersonType { get; set; }
        public int Timeout { get; set; }
        public List<MessageData> Messages { get; set; } = new List<MessageData>();
        // StudentIDs of the person's children (parents).
        public List<string> Children { get; set; } = new List<string>();
        // StudentIDs the person may look up (faculty).
        public List<string> FacultyStudents { get; set; } = new List<string>();

        [JsonIgnore]
        public string FullName => FirstName + " " + LastName;
    }

    public class BuildingData
    {
        public int Building_SchoolLevel_ID { get; set; }
        public string Building { get; set; }
        public string SchoolLevel { get; set; }
        public string ShortName { get; set; }
        public List<string> CycleDays { get; set; } = new List<string>();
        // Today's cycle day.
        public string CycleDay { get; set; }
        public bool ShowAssignmentsMarkingPeriodAverage { get; set; }
    }

    public class MarkingPeriodData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<int> Buildings { get; set; } = new List<int>();
        public string Start { get; set; }
        public string End { get; set; }
    }

    public class SemesterData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<int> Buildings { get; set; } = new List<int>();
        public string Start { get; set; }
        public string End { get; set; }
    }

    public class TeacherPagePostData
    {
        public string When { get; set; }
        public string Note { get; set; }
        public string By { get; set; }
        public string OnBehalfOf { get; set; }
    }

    /// <summary>
    /// A course section: one class of a course, its meeting time and its teachers.
    /// </summary>
    public class Section
    {
        public int ID { get; set; }
        public string CourseID { get; set; }
        public string CourseName { get; set; }
        public int SectionNumber { get; set; }
        public int Building_SchoolLevel_ID { get; set; }
        public string Period { get; set; }
        public string LastPeriod { get; set; }
        public string Room { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public List<string> OfferedCycleDays { get; set; } = new List<string>();
        public List<int> Semesters { get; set; } = new List<int>();
        // User names of the teachers.
        public List<string> Faculty { get; set; } = new List<string>();
        public bool AllowTeacherPages { get; set; }
        public string TeacherPageNote { get; set; }
        public List<TeacherPagePostData> TeacherPagePosts { get; set; } = new List<TeacherPagePostData>();
    }

    public class LocationData
    {
        public int Section { get; set; }
        public byte LocationType { get; set; }
        public bool IsPrimary { get; set; }
        public bool IsRemote { get; set; }
    }

    public class CallOrderData
    {
        // FullName of one of the student's contacts and the type of the number to call.
        public string Contact { get; set; }
        public string PhoneType { get; set; }
    }

    public class Student
    {
        public Guid StudentPersonGuid { get; set; }
        public string StudentID { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        // Base64 image, or empty.
        public string Photo { get; set; }
        // Building_SchoolLevel_IDs the student is enrolled in; the first is the default.
        public List<int> Buildings { get; set; } = new List<int>();
        // Section IDs the student is enrolled in.
        public List<int> Sections { get; set; } = new List<int>();
        public List<LocationData> Locations { get; set; } = new List<LocationData>();
        public bool ViewPhoto { get; set; } = true;
        public bool ViewSchedule { get; set; } = true;
        public bool ViewAssignments { get; set; } = true;
        public bool ViewAttendance { get; set; } = true;
        public bool ViewGrades { get; set; } = true;
        public bool ViewNotifications { get; set; } = true;
        public bool ViewContact { get; set; } = true;
        public Models.Address Address { get; set; }
        public List<Models.PhoneNumber> PhoneNumbers { get; set; } = new List<Models.PhoneNumber>();
        public List<Models.Contact> Contacts { get; set; } = new List<Models.Contact>();
        public List<CallOrderData> CallOrder { get; set; } = new List<CallOrderData>();

        [JsonIgnore]
        public string FullName => FirstName + " " + LastName;
    }

    public class CourseTopicGradeData
    {
        public int CourseTopic_ID { get; set; }
        public string Topic { get; set; }
        public int? ParentCourseTopic_ID { get; set; }
        public int? TopLevelCourseTopic_ID { get; set; }
        public int TreeRank { get; set; }
        public int TopicRank { get; set; }
        public int Depth { get; set; }
        public string Score { get; set; }
        public string AlphaKey { get; set; }
        public int? AlphaGradingScaleScore_ID { get; set; }
        public bool IsGraded { get; set; }
        public bool Bold { get; set; }
        public bool Underline { get; set; }
        public bool Italic { get; set; }
        public bool? IsComment { get; set; }
        public bool? ShowCommentLabel { get; set; }
    }

    public class GradeData
    {
        public string StudentID { get; set; }
        public int Section { get; set; }
        // -1 = final grade.
        public int MarkingPeriod { get; set; }
        public string Grade { get; set; }
        public List<string> Comments { get; set; } = new List<string>();
        public bool HasNote { get; set; }
        public List<CourseTopicGradeData> Descriptors { get; set; } = new List<CourseTopicGradeData>();
    }

    public class AssignmentData
    {
        public string StudentID { get; set; }
        public int Section { get; set; }
        public string Name { get; set; }
        public string When { get; set; }
        public string Score { get; set; }
        public string MaxPoints { get; set; }
        public string Attributes { get; set; }
        public string Notes { get; set; }
    }

    public class DailyAttendanceData
    {
        public string StudentID { get; set; }
        // Absent, Arrived, Late Arrival, Left or Early Dismissal.
        public string RecordType { get; set; }
        public string When { get; set; }
        public string Reason { get; set; }
    }

    public class CourseAbsenceData
    {
        public string StudentID { get; set; }
        public int Section { get; set; }
        public string When { get; set; }
        public string Reason { get; set; }
    }

    public class DiscussionMessageData
    {
        public string When { get; set; }
        public string From { get; set; }
        public string Text { get; set; }
    }

    public class DiscussionData
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string Created { get; set; }
        // User names of the members.
        public List<string> Members { get; set; } = new List<string>();
        public List<DiscussionMessageData> Messages { get; set; } = new List<DiscussionMessageData>();
        // When each member last read the discussion (user name → date).
        public Dictionary<string, string> LastRead { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    public class DropDownItemData
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class FormFieldData
    {
        public int ID { get; set; }
        public string Description { get; set; }
        public FormFieldType Type { get; set; }
        public bool Required { get; set; }
        public int? Limit { get; set; }
        public List<DropDownItemData> DropDownItems { get; set; } = new List<DropDownItemData>();
    }

    public class FormAnswerData
    {
        public int FormFieldID { get; set; }
        public string Value { get; set; }
        public int? DropDownItemID { get; set; }
    }

    /// <summary>
    /// One person a form is due for: a user (User) or a student (Student = StudentID), whose
    /// parents fill it in.
    /// </summary>
    public class FormPersonData
    {
        public int ID { get; set; }
        public string User { get; set; }
        public string Student { get; set; }
        public string Available { get; set; }
        // A required form must be done before the app shows anything else.
        public bool Required { get; set; }
        public string LastSubmitted { get; set; }
        public List<FormAnswerData> Answers { get; set; } = new List<FormAnswerData>();
    }

    public class FormData
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public List<FormFieldData> Fields { get; set; } = new List<FormFieldData>();
        public List<FormPersonData> Persons { get; set; } = new List<FormPersonData>();
    }

    public class NotificationData
    {
        public string To { get; set; }
        public string Student { get; set; }
        public string When { get; set; }
        public string Subject { get; set; }
        public string From { get; set; }
        public string Message { get; set; }
        public string NotificationType { get; set; }
    }

    public class DeviceData
    {
        public string UserName { get; set; }
        public string DeviceIdentifier { get; set; }
        public string NotificationHubToken { get; set; }
        public string OSType { get; set; }
        public string DeviceBrandingAndModel { get; set; }
        public string AppVersion { get; set; }
        public string OSPlatformVersion { get; set; }
        public bool PushNotifications { get; set; }
        public bool PushAssignmentGraded { get; set; }
        public bool PushMarkingPeriodGrades { get; set; }
        public bool PushDirectNotification { get; set; }
        public bool PushDailyAttendanceNotification { get; set; }
        public string Registered { get; set; }
    }
}
