// Stand-in for the school server's answer shapes: the app's model classes (JalraTro/Models), with only the members the server sends.
using System;
using System.Collections.Generic;
using System.Net;

namespace JalraTro.Server.Models
{
    public class ApplicationInfo
    {
        public HttpStatusCode Status { get; set; }
        public bool AllowGoogleLogin { get; set; }
        public bool AllowMicrosoftLogin { get; set; }
        public string IdentityServerUri { get; set; }
        public VersioningInfo VersioningInfo { get; set; }
        public bool? ShowForgotPassword { get; set; }
        public string IdentityServerAuthority { get; set; }
    }

    public class VersioningInfo
    {
        public string CurrentSchoolToolVersion { get; set; }
        public string LowestAppVersionCompatible { get; set; }
    }

    // The app's LoginResults derives from Shared.Base: none of Base's keys may appear here.
    public class LoginResults
    {
        public bool LoggedIn { get; set; }
        public string Message { get; set; }
        public int Timeout { get; set; }
        public string Key { get; set; }
        public bool NewAccount { get; set; }
        public bool ShowDiscussions { get; set; }
        public bool PushNotifications { get; set; }
        public bool PushAssignmentGraded { get; set; }
        public bool PushMarkingPeriodGrades { get; set; }
        public bool PushDirectNotification { get; set; }
        public bool PushDailyAttendanceNotification { get; set; }
        public string PersonGuid { get; set; }
        public bool HasDiscussions { get; set; }
        public int MyNotificationDiscussionCount { get; set; }
    }

    public class ForgotPasswordResults
    {
        public bool IsSent { get; set; }
        public string Message { get; set; }
    }

    public class HomeResults
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public PersonType PersonType { get; set; }
        public IList<Message> Messages { get; set; }
        public IList<BuildingSchoolLevelCycleDay> BuildingSchoolLevelCycleDays { get; set; }
        public IList<StudentRecord> Students { get; set; }
        public bool? ShowForms { get; set; }
        public int? TotalFormsDueCount { get; set; }
        public bool HasFormsRequired { get; set; }
    }

    public class Message
    {
        public int ID { get; set; }
        public string MessageText { get; set; }
    }

    public class BuildingSchoolLevelCycleDay
    {
        public string Building { get; set; }
        public string SchoolLevel { get; set; }
        public string CycleDay { get; set; }
        public int Building_SchoolLevel_ID { get; set; }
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
        public bool ViewPhoto { get; set; }
        public bool ViewSchedule { get; set; }
        public bool ViewAssignments { get; set; }
        public bool ViewAttendance { get; set; }
        public bool ViewGrades { get; set; }
        public bool ViewNotifications { get; set; }
        public bool ViewContact { get; set; }
        public string Photo { get; set; }
        public string Email { get; set; }
        public Address StudentAddress { get; set; }
        public List<PhoneNumber> StudentPhoneNumbers { get; set; }
        public IList<Contact> StudentContacts { get; set; }
        public IList<CallOrder> StudentCallOrder { get; set; }
        public IList<AssignmentCourse> AssignmentCourses { get; set; }
        public IList<DailyAttendance> DailyAttendance { get; set; }
        public IList<AttendanceCourse> AttendanceCourses { get; set; }
    }

    public class StudentBuildingSchoolLevelCycleDay
    {
        public string BuildingSchoolLevelText { get; set; }
        public int Building_SchoolLevel_ID { get; set; }
        public string CycleDay { get; set; }
        public IList<StudentLocatorText> LocatorText { get; set; }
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

    public class Contact
    {
        public string FullName { get; set; }
        public string Relationship { get; set; }
        public string Email { get; set; }
        public string CustodyType { get; set; }
        public string Note { get; set; }
        public bool IsPrimary { get; set; }
        public bool ReceivesMail { get; set; }
        public bool IsPickup { get; set; }
        public bool IsCustodyAlert { get; set; }
        public bool ParentPortal { get; set; }
        public bool RestrictedView { get; set; }
        public Address Address { get; set; }
        public List<PhoneNumber> PhoneNumbers { get; set; } = new List<PhoneNumber>();
    }

    public class Address
    {
        public string StreetNumber { get; set; }
        public string StreetName { get; set; }
        public string UnitNumber { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
    }

    public class CallOrder
    {
        public string ContactFullName { get; set; }
        public string Relationship { get; set; }
        public PhoneNumber PhoneNumber { get; set; }
    }

    public class PhoneNumber
    {
        public string PhoneType { get; set; }
        public string PhoneNumberFormatted { get; set; }
        public string PhoneNumberUnformatted { get; set; }
    }

    public class SearchResults
    {
        public string SearchStatus { get; set; }
        public IList<StudentRecord> Students { get; set; }
    }

    public class MarkingPeriod
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class Semester
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class Faculty
    {
        public string Salutation { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
    }

    public class GradesResults
    {
        public int? SelectedMarkingPeriod_ID { get; set; }
        public List<MarkingPeriod> MarkingPeriods { get; set; }
        public List<GradeCourse> GradeCourses { get; set; }
    }

    // The app's GradeCourse derives from Shared.Base: none of Base's keys may appear here.
    public class GradeCourse
    {
        public string CourseID { get; set; }
        public string CourseName { get; set; }
        public string Period { get; set; }
        public string LastPeriod { get; set; }
        public int SectionNumber { get; set; }
        public string Room { get; set; }
        public IList<string> OfferedCycleDays { get; set; }
        public IList<Faculty> Faculty { get; set; }
        public bool AllowTeacherPages { get; set; }
        public string TeacherPageNote { get; set; }
        public IList<TeacherPageDailyPost> TeacherPageDailyPosts { get; set; }
        public TraditionalGrade TraditionalGrade { get; set; }
        public DescriptorGrade DescriptorGrade { get; set; }
    }

    public class TraditionalGrade
    {
        public string Grade { get; set; }
        public string GradeBookAverage { get; set; }
        public IList<string> Comments { get; set; }
        public bool HasNote { get; set; }
    }

    public class DescriptorGrade
    {
        public IList<CourseTopicGradeData> Descriptors { get; set; }
    }

    public class TeacherPageDailyPost
    {
        public DateTime DateCreated { get; set; }
        public string Note { get; set; }
        public Faculty ModifiedByPerson { get; set; }
        public Faculty OnBehalfOfPerson { get; set; }
    }

    public class AssignmentResults
    {
        public int? SelectedMarkingPeriod_ID { get; set; }
        public List<MarkingPeriod> MarkingPeriods { get; set; }
        public List<AssignmentCourse> AssignmentCourses { get; set; }
        public bool ShowAssignmentsMarkingPeriodAverage { get; set; }
    }

    public class AssignmentCourse
    {
        public IList<Assignment> Assignments { get; set; }
        public string CourseID { get; set; }
        public string CourseName { get; set; }
        public string Period { get; set; }
        public string LastPeriod { get; set; }
        public int SectionNumber { get; set; }
        public string Room { get; set; }
        public IList<string> OfferedCycleDays { get; set; }
        public IList<Faculty> Faculty { get; set; }
        public string GradeBookAverage { get; set; }
    }

    public class Assignment
    {
        public string AssignmentName { get; set; }
        public DateTime AssignmentDate { get; set; }
        public string Score { get; set; }
        public string MaxPoints { get; set; }
        public string Attributes { get; set; }
        public string Notes { get; set; }
    }

    public class ScheduleResults
    {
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
    }

    public class AttendanceResults
    {
        public List<DailyAttendance> DailyAttendance { get; set; }
        public List<AttendanceCourse> AttendanceCourses { get; set; }
    }

    public class DailyAttendance
    {
        public string RecordType { get; set; }
        public string DateAbsent { get; set; }
        public string Reason { get; set; }
    }

    public class AttendanceCourse
    {
        public IList<Absence> Absences { get; set; }
        public string CourseName { get; set; }
        public string Period { get; set; }
    }

    public class Absence
    {
        public string DateAbsent { get; set; }
        public bool IsDaily { get; set; }
        public string Reason { get; set; }
    }

    public class NotificationResults
    {
        public IList<Notification> Notifications { get; set; }
    }

    public class Notification
    {
        public string NotificationDate { get; set; }
        public string Subject { get; set; }
        public string From { get; set; }
        public string StudentName { get; set; }
        public string Message { get; set; }
        public string NotificationType { get; set; }
    }

    public class PeerDiscussionResults
    {
        public List<PeerDiscussion> PeerDiscussions { get; set; }
    }

    // The app's PeerDiscussion derives from Shared.Base: none of Base's keys may appear here.
    public class PeerDiscussion
    {
        public int ID { get; set; }
        public DateTime LastMessage { get; set; }
        public DateTime DateCreated { get; set; }
        public string Title { get; set; }
        public int NotificationCount { get; set; }
        public IList<PeerDiscussionMember> PeerDiscussionMembers { get; set; }
        public IList<PeerDiscussionMessage> PeerDiscussionMessages { get; set; }
    }

    public class PeerDiscussionMember
    {
        public Guid PersonGuid { get; set; }
        public string PersonName { get; set; }
    }

    public class PeerDiscussionMessage
    {
        public DateTime DateTime { get; set; }
        public string Text { get; set; }
        public string PersonName { get; set; }
    }

    public class UserDefinedFormResults
    {
        public List<UserDefinedForm> Forms { get; set; }
    }

    public class UserDefinedForm
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public List<UserDefinedFormPerson> Persons { get; set; }
        public List<UserDefinedFormField> Fields { get; set; }
        public int? FormsDueCount { get; set; }
    }

    public class UserDefinedFormPerson
    {
        public int ID { get; set; }
        public Guid PersonGuid { get; set; }
        public string PersonName { get; set; }
        public DateTime? Available { get; set; }
        public DateTime? LastSubmitted { get; set; }
        public List<FormAnswerData> PersonFields { get; set; }
    }

    public class UserDefinedFormField
    {
        public int ID { get; set; }
        public string Description { get; set; }
        public FormFieldType Type { get; set; }
        public bool Required { get; set; }
        public int? Limit { get; set; }
        public List<DropDownItemData> DropDownItems { get; set; }
    }
}
