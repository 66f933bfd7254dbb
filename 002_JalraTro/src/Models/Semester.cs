using Newtonsoft.Json;

namespace JalraTro.Models
{
    public class Semester
    {
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Set by the app for the selected semester, never read from the server response.
        /// </summary>
        [JsonIgnore]
        public bool IsCurrent { get; set; }

        [JsonIgnore]
        public double Opacity
        {
            get
            {
                return IsCurrent ? 1 : 0.65;
            }
        }
    }
}
