using System;

namespace JalraTro.Models
{
    /// <summary>
    /// Roles of the logged-in person; a parent who is also faculty has both flags.
    /// </summary>
    [Flags]
    public enum PersonType
    {
        None = 0,
        Student = 1,
        Parent = 2,
        Faculty = 4
    }
}
