/*
 * Holds one graded assignment as Newtonsoft.Json reads it, plus display properties that JsonIgnore
 * keeps out of serialization. ScoreMaxPointsAttributesFormatted builds on ScoreMaxPoints.
 * CourseFacultyNamesFormatted joins CourseName and FacultyNames, which are never read from JSON
 * and must be set on the object.
 */
using Newtonsoft.Json;
using System;
using System.Text;

namespace JalraTro.Models
{
    public class Assignment
    {
        public string AssignmentName {get;set;}
        public DateTime AssignmentDate {get;set;}
        public string Score {get;set;}
        public string MaxPoints {get;set;}
        public string Attributes { get; set; }
        public string Notes { get; set; }
        [JsonIgnore]
        public string ScoreMaxPoints
        {
            get
            {
                // A null Score or MaxPoints formats as empty text, so Score "8" with no MaxPoints
                // gives "8/".
                return string.Format("{0}/{1}", Score, MaxPoints);
            }
        }

        [JsonIgnore]
        public string CourseName { get; set; }
        [JsonIgnore]
        public string FacultyNames { get; set; }

        [JsonIgnore]
        public string CourseFacultyNamesFormatted
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(CourseName);
                // The faculty suffix is added only when it is not blank, giving for example
                // "Algebra | Smith"; otherwise the result is just the course name, or empty if
                // that is null.
                if (!String.IsNullOrWhiteSpace(FacultyNames))
                {
                    sb.Append(string.Format(" | {0}", FacultyNames));
                }
                return sb.ToString();
            }
        }

        [JsonIgnore]
        public string ScoreMaxPointsAttributesFormatted 
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(ScoreMaxPoints);
                if(!String.IsNullOrWhiteSpace(Attributes))
                {
                    // With Score "8", MaxPoints "10" and Attributes "Late" the result is "8/10
                    // [Late]".
                    sb.Append(string.Format(" [{0}]", Attributes));
                }
                return sb.ToString();
            }
        }
    }
}
