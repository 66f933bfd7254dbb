/*
 * A named cycle day; NameFormatted returns Name unchanged.
 */
namespace JalraTro.Models
{
    public class CycleDay
    {
        public string Name { get; set; }

        public string NameFormatted
        {
            get
            {
                return Name;
            }
        }
    }
}
