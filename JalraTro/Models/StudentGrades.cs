/*
 * Reshapes grade data for display. StudentGradesList picks the MobileGrades entries from its base
 * list, puts main enrollments first, and copies each into a new MobileGrades whose grades run from
 * the latest marking period end date back. Each copied MobileGrade gets its marking period id by
 * matching names against the enrollment's marking periods, and that id sets its
 * ShowCollapsiblePanel; course grades inside are sorted by course name.
 */
using Newtonsoft.Json;
using JalraTro.Services;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace JalraTro.Models
{
    public class StudentGradesList<T> : ResponseList<T>
    {
        [JsonIgnore]
        public IList<MobileGrades> StudentGrades
        {
            get
            {
                // Rebuilt on every read. Sorting the bool descending puts true first, and
                // OrderByDescending is stable, so enrollments with equal flags keep their list
                // order. Each entry's Grades must be non-null, since it is ordered without a null
                // check.
                return (from b in List.OfType<MobileGrades>().ToList().OrderByDescending(z => z.MainEnrollment).ToList()
                        select new MobileGrades
                        {
                            // List.Count counts every item, not only MobileGrades. When it exceeds
                            // one, the first marking period's BuildingName is used, so
                            // MarkingPeriods must then be non-null and non-empty or First throws.
                            BuildingName = List.Count > 1 ? b.MarkingPeriods.First().BuildingName : string.Empty,
                            BuildingSchoolLevel_ID = b.BuildingSchoolLevel_ID,
                            MainEnrollment = b.MainEnrollment,
                            HasAlternateEnrollment = b.HasAlternateEnrollment,
                            DefaultMarkingPeriod_ID = b.DefaultMarkingPeriod_ID,
                            Grades = (from a in b.Grades.OrderByDescending(y => y.MarkingPeriodEndDate).ToList()
                                      select new MobileGrade
                                      {
                                          // Takes the Id of the first marking period whose Name
                                          // equals the grade's MarkingPeriodName, or 0 when none
                                          // matches or MarkingPeriods is null; the panel flag is
                                          // that id equalling DefaultMarkingPeriod_ID. Example:
                                          // default 7, periods Q1=5 and Q2=7: grade Q2 gets id 7
                                          // and true, grade Q3 gets 0 and false. Descriptor and
                                          // traditional lists stay null when null, otherwise they
                                          // are copied sorted by course name, and each traditional
                                          // grade's IsFinal comes from its parent grade.
                                          ShowCollapsiblePanel = (b.DefaultMarkingPeriod_ID == (b.MarkingPeriods != null && b.MarkingPeriods.Any(z => z.Name == a.MarkingPeriodName) ? b.MarkingPeriods.First(z => z.Name == a.MarkingPeriodName).Id : 0)),
                                          MarkingPeriodId = b.MarkingPeriods != null && b.MarkingPeriods.Any(z => z.Name == a.MarkingPeriodName) ? b.MarkingPeriods.First(z => z.Name == a.MarkingPeriodName).Id : 0,
                                          MarkingPeriodName = a.MarkingPeriodName,
                                          MarkingPeriodEndDate = a.MarkingPeriodEndDate,
                                          IsFinal = a.IsFinal,
                                          Rank = a.Rank,
                                          DescriptorGrades = a.DescriptorGrades?.OrderBy(w => w.CourseName).Select(descriptor => new DescriptorGrade
                                          {
                                              CourseName = descriptor.CourseName,
                                              Faculty = descriptor.Faculty,
                                              Descriptors = descriptor.Descriptors
                                          }).ToList(),
                                          TraditionalGrades = a.TraditionalGrades?.OrderBy(w => w.CourseName).Select(traditional => new TraditionalGrade
                                          {
                                              CourseName = traditional.CourseName,
                                              CourseID = traditional.CourseID,
                                              CourseSection = traditional.CourseSection,
                                              Semesters = traditional.Semesters,
                                              Faculty = traditional.Faculty,
                                              Grade = traditional.Grade,
                                              Comments = traditional.Comments,
                                              HasNote = traditional.HasNote,
                                              IsFinal = a.IsFinal
                                          }).ToList()
                                      }).ToList()
                        }).ToList();
            }
        }
    }

    public class MobileGrades
    {
        public int? DefaultMarkingPeriod_ID { get; set; }
        public int BuildingSchoolLevel_ID { get; set; }
        public string BuildingName { get; set; }
        public bool MainEnrollment { get; set; }
        public bool HasAlternateEnrollment { get; set; }
        public List<MarkingPeriod> MarkingPeriods { get; set; }
        public List<MobileGrade> Grades { get; set; }
    }

    public class MobileGrade : BaseCollapsiblePanelModel
    {
        /// <summary>
        /// Not read from JSON; StudentGradesList fills it from the marking period name lookup.
        /// </summary>
        [JsonIgnore]
        public int? MarkingPeriodId { get; set; }
        public string MarkingPeriodName { get; set; }
        public DateTime MarkingPeriodEndDate { get; set; }
        public bool IsFinal { get; set; }
        public int Rank { get; set; }
        public List<TraditionalGrade> TraditionalGrades { get; set; }
        public List<DescriptorGrade> DescriptorGrades { get; set; }
    }
}
