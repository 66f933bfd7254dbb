namespace JalraTro.Models
{
    /// <summary>
    /// A schedule semester has the shape of a marking period: Id, Name, and the current flag the
    /// app sets for the selected one.
    /// </summary>
    public class Semester : MarkingPeriod
    {
    }
}
