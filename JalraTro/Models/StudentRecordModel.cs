/*
 * Fetches student records for one student guid through RestService and defines the shapes the
 * response deserializes into, plus flat holders of display values. GetStudents posts an anonymous
 * object to the Students endpoint and casts the list result to StudentRecordList, whose
 * StudentRecords property exposes the inherited List as IList<T>. Newtonsoft.Json fills
 * StudentRecord with identity fields, View permission flags, contact data and nested assignment
 * and attendance collections. Its JsonIgnore properties then compute names, initials and a photo
 * ImageSource from those fields.
 */
using ImageSource = Xamarin.Forms.ImageSource;
using System;
using Xamarin.Forms;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks; 
using JalraTro.Services;

namespace JalraTro.Models
{
    public class StudentRecordModel
	{		
		/// <summary>
		/// The anonymous object carries only StudentGuid, unlike the grades and schedule calls,
		/// which also send a building school level and optional period and date.
		/// </summary>
		public async static Task<StudentRecordList<StudentRecord>> GetStudents(Guid studentGuid)
        {   
			var parameters = new
			{
				StudentGuid = studentGuid,
			};
			string webRequestURL = "/WebAPI.mvc/Mobile/JalraTro/Students";
            // The list result is cast to StudentRecordList so callers can read StudentRecords.
            return (await RestService.PostListAsync<StudentRecord>(webRequestURL, parameters)).Cast<StudentRecordList<StudentRecord>>();
		}

	}

    public class StudentRecordList<T> : ResponseList<T>
    {

        /// <summary>
        /// Computed on each read from the inherited List and stores nothing of its own, so it
        /// reflects whatever List holds at that moment.
        /// </summary>
        public IList<T> StudentRecords
        {
            // Null when List does not hold an IList<T>.
            get { return List as IList<T>; }
        }
    }

    public class StudentRecord
    {

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public Guid StudentPersonGuid { get; set; }

        public string StudentID { get; set; }

        public string SchoolYear { get; set; }

        public IList<StudentBuildingSchoolLevelCycleDay> StudentBuildingSchoolLevelCycleDays { get; set; }

        /// <summary>
        /// The View flags are plain booleans from the response and nothing in this class checks
        /// them; for example, PhotoImageSource decodes Photo whatever ViewPhoto holds.
        /// </summary>
        public bool ViewPhoto { get; set; }

        public bool ViewSchedule { get; set; }

        public bool ViewAssignments { get; set; }

        public bool ViewAttendance { get; set; }

        public bool ViewGrades { get; set; }

        public bool ViewNotifications { get; set; }

        public bool ViewContact { get; set; }

        /// <summary>
        /// Base64 image text, read only when PhotoImageSource's stream is requested.
        /// </summary>
        public string Photo { get; set; }
        public string Email { get; set; }

        public Address StudentAddress { get; set; }

        public List<PhoneNumber> StudentPhoneNumbers { get; set; }

        public IList<Contact> StudentContacts { get; set; }

        public IList<CallOrder> StudentCallOrder { get; set; }

        public IList<AssignmentCourse> AssignmentCourses { get; set; }

        public IList<DailyAttendance> DailyAttendance { get; set; }

        public IList<AttendanceCourse> AttendanceCourses { get; set; }

        [JsonIgnore]
        public ImageSource PhotoImageSource
        {
            get
            {
                // Decoding is deferred until the stream is requested; a null or invalid base64
                // Photo throws then, not here.
                return ImageSource.FromStream(
                    () => new MemoryStream(Convert.FromBase64String(Photo))
                );
            }
        }

        /// <summary>
        /// A null name formats as empty text, so FirstName "Jane" with a null LastName gives "Jane
        /// " with a trailing space; MiddleName is never used.
        /// </summary>
        [JsonIgnore]
        public string FullName
        {
            get
            {
                return string.Format("{0} {1}", FirstName, LastName);
            }
        }

        /// <summary>
        /// For example, "Jane", "Doe" and "12345" give "Jane Doe (12345)"; a null StudentID leaves
        /// empty parentheses.
        /// </summary>
        [JsonIgnore]
        public string FullNameWithStudentId
        {
            get
            {
                return string.Format("{0} {1} ({2})", FirstName, LastName, StudentID);
            }
        }

        [JsonIgnore]
        public string NameInitial
        {
            get
            {
                // Both names are required because the first character of each is taken, e.g.
                // "Jane" and "Doe" give "JD".
                if (string.IsNullOrWhiteSpace(FirstName) || string.IsNullOrWhiteSpace(LastName))
                {
                    return string.Empty;
                }

                // Characters are taken as they stand, so case is not changed, and a name with a
                // leading space such as " Jane" passes the whitespace check and contributes that
                // space.
                return string.Format("{0}{1}", FirstName[0], LastName[0]);
            }
        }
    }

    public class StudentBuildingSchoolLevelCycleDay
    {

        public string BuildingSchoolLevelText { get; set; }

        public int Building_SchoolLevel_ID { get; set; }

        public string CycleDay { get; set; }

        public IList<StudentLocatorText> LocatorText { get; set; }

        /// <summary>
        /// False both when LocatorText is null and when it is an empty list, so callers need no
        /// separate null check.
        /// </summary>
        [JsonIgnore]
        public bool HasLocatorText
        {
            get
            {
                return LocatorText != null && LocatorText.Count > 0;
            }
        }

    }

    public class StudentLocatorText
    {

        public byte LocationType { get; set; }

        public string DailyAbsenceLocatorText { get; set; }

        public string PeriodAbsenceLocatorText { get; set; }

        public string BuildingText { get; set; }

        public string CourseName { get; set; }

        public string PeriodName { get; set; }

        public string PeriodTime { get; set; }

        public string CycleDay { get; set; }

        public string Room { get; set; }

        public string TeacherNames { get; set; }

        public bool IsPrimary { get; set; }

        public bool IsRemote { get; set; }

        public int Building_SchoolLevel_ID { get; set; }
    }

    /// <summary>
    /// Holds strings already formatted for display; apart from PhotoImageSource it computes nothing
    /// from its fields.
    /// </summary>
    public class StudentLocatorDisplayDetails
    {
        public Guid StudentPersonGuid { get; set; }

        public string StudentID { get; set; }

        public string FullNameWithStudentId { get; set; }

        public string BuildingSchoolLevelText { get; set; }

        public string CycleDay { get; set; }

        public string CourseName { get; set; }

        public string PeriodFormattedText { get; set; }

        public string RoomTeacherFormattedText { get; set; }

        public string AbsenceLocatorText { get; set; }

        public bool HasLocatorText { get; set; }

        public bool IsPrimary { get; set; }

        public string Photo { get; set; }

        public ImageSource PhotoImageSource
        {
            get
            {
                // Same deferred decoding as StudentRecord.PhotoImageSource; a new stream is made
                // on each request.
                return ImageSource.FromStream(
                    () => new MemoryStream(Convert.FromBase64String(Photo))
                );
            }
        }
    }

    /// <summary>
    /// Plain data holder with no server call or derived members; IsDueToday is stored as given, not
    /// computed from a date.
    /// </summary>
    public class StudentAssignmentHome
    {

        public string Course { get; set; }

        public string AssignmentText { get; set; }

        public string Notes { get; set; }

        public bool IsDueToday { get; set; }

    }

}
