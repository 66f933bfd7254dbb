/*
 * Attendance categories, with All as a value beside the three kinds.
 */
namespace JalraTro.Models
{
    public enum AttendanceType
    {
        All,
        Absent,
        ArrivedLateArrival,
        LeftEarlyDismissal
    }
}
