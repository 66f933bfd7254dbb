namespace JalraTro.ViewModels
{
    /// <summary>
    /// What a MainViewModel loads, and which flyout layout a shell gets. RefreshCommand parses
    /// these names from strings.
    /// </summary>
    public enum LoadType
    {
        InitialLoad,
        Home,
        HomeNoCheckMessages,
        Student,
        Parent,
        FacultyParent,
        Search,
        Contacts,
        Schedule,
        Grades,
        Assignments,
        Attendance,
        Notification,
        Discussion,
        Forms,
        FullSchedule,
        AssignmentsByDate,
        AssignmentsByCourse,
        DailyAttendance,
        CourseAbsences
    }
}
