/*
 * Fetches a student's grades from the server and models the JSON that comes back.
 * GetStudentGradesList packs its arguments into an anonymous object and posts it to a fixed
 * relative URL through RestService.PostAsync, returning marking periods and per-course grades.
 * GradeCourse and CourseTopicGrade add JsonIgnore getters that turn raw fields into labels, flags
 * and a Xamarin.Forms label style. GradeTitle and GradeFormatted apply the same test to
 * TraditionalGrade, so the title matches the value shown.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks; 
using JalraTro.Services;
using Xamarin.CommunityToolkit.Helpers;

namespace JalraTro.Models
{
    public class StudentGradesModel
	{
		public static async Task<GradesResults> GetStudentGradesList(Guid studentGuid, int buildingSchoolLevelId, int? markingPeriodId, DateTime? asOfDate = null)
		{
			// The nullable markingPeriodId and asOfDate go into the request object as given, nulls
			// included.
			var parameters = new
			{
				StudentGuid = studentGuid,
				BuildingSchoolLevelId = buildingSchoolLevelId,
				MarkingPeriodId = markingPeriodId,
				AsOfDate = asOfDate
			};
			string webRequestURL = "/WebAPI.mvc/Mobile/JalraTro/Grades";
			return await RestService.PostAsync<GradesResults>(webRequestURL, parameters);
		}
	}

    public class GradesResults : IResponseMessage
    {

        public System.Net.Http.HttpResponseMessage ResponseMessage { get; set; }

        public int? SelectedMarkingPeriod_ID { get; set; }

        public List<MarkingPeriod> MarkingPeriods { get; set; }

        public List<GradeCourse> GradeCourses { get; set; }
    }

    public class MarkingPeriod
    {

        public int Id { get; set; }

        public string Name { get; set; }

        [JsonIgnore]
        public bool IsCurrent { get; set; }

        /// <summary>
        /// The current marking period shows at full opacity and the others at 0.65, the same as
        /// ContactMenu.
        /// </summary>
        [JsonIgnore]
        public double Opacity
        {
            get
            {
                return IsCurrent ? 1 : 0.65;
            }
        }

    }

    public class GradeCourse : BaseCollapsiblePanelModel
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

        [JsonIgnore]
        public string PeriodSectionFormatted
        {
            get
            {
                // Period is optional but the section is always shown. Period "3" with
                // SectionNumber 2 gives "Period 3 | Section 2", and a blank Period gives "Section
                // 2".
                var formatPeriodSection = new System.Text.StringBuilder();
                if (!string.IsNullOrWhiteSpace(Period))
                {
                    formatPeriodSection.Append(string.Format("Period {0} | ", Period));
                }

                formatPeriodSection.Append(string.Format("Section {0}", SectionNumber));

                return formatPeriodSection.ToString();
            }
        }

        [JsonIgnore]
        public string RoomFormatted
        {
            get
            {
                // Returns null rather than empty text when no room is set.
                if (string.IsNullOrWhiteSpace(Room))
                {
                    return null;
                }
                return string.Format("Room {0}", Room);
            }
        }

        [JsonIgnore]
        public bool HasComment
        {
            get
            {
                // False when TraditionalGrade or its Comments list is missing or has no entries.
                return TraditionalGrade != null
                    && TraditionalGrade.Comments != null
                    && TraditionalGrade.Comments.Count > 0;
            }
        }

        [JsonIgnore]
        public bool HasDescriptorGrade
        {
            get
            {
                return DescriptorGrade != null
                    && DescriptorGrade.Descriptors != null
                    && DescriptorGrade.Descriptors.Any();
            }
        }

        [JsonIgnore]
        public bool HasFaculty
        {
            get
            {
                return Faculty != null && Faculty.Count > 0;
            }
        }

        [JsonIgnore]
        public bool IsAllowTeacherPages
        {
            get
            {
                // True only when teacher pages are allowed and there is something to show: a
                // non-blank note or at least one daily post.
                return AllowTeacherPages && (!string.IsNullOrWhiteSpace(TeacherPageNote) || (TeacherPageDailyPosts != null && TeacherPageDailyPosts.Any()));
            }
        }

        [JsonIgnore]
        public string GradeTitle
        {
            get
            {
                // The marking-period title is used unless Grade is blank and GradeBookAverage is
                // present. When TraditionalGrade is null, both ?. checks see null, so it also gets
                // the marking-period title.
                return
                    (!string.IsNullOrWhiteSpace(TraditionalGrade?.Grade) || string.IsNullOrEmpty(TraditionalGrade?.GradeBookAverage)) ?
                        Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager.Current.GetValue("MarkingPeriodGradeTitleLabel") : Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager.Current.GetValue("GradeBookAverageTitleLabel");
            }
        }

        [JsonIgnore]
        public string GradeFormatted
        {
            get
            {
                double result = 0;
                // TryParse runs only on a non-blank Grade and uses the current culture. For
                // example, Grade "92.5" gives "92.5%", and Grade "A" is not numeric so it is
                // returned as is. A blank Grade with GradeBookAverage "88.1" returns "88.1"
                // unchanged, and a null TraditionalGrade returns null.
                bool isGradeNumeric = !string.IsNullOrWhiteSpace(TraditionalGrade?.Grade) && double.TryParse(TraditionalGrade.Grade, out result);

                if (isGradeNumeric)
                {
                    return string.Format("{0}%", result);
                }
                if (string.IsNullOrWhiteSpace(TraditionalGrade?.Grade) && !string.IsNullOrEmpty(TraditionalGrade?.GradeBookAverage))
                {
                    return TraditionalGrade.GradeBookAverage;
                }
                return TraditionalGrade?.Grade;
            }
        }
    }

    public class TraditionalGrade
    {

        public string Grade { get; set; }

        public string GradeBookAverage { get; set; }
        public IList<string> Comments { get; set; }

        public bool HasNote { get; set; }
    }

    public class Faculty
    {

        public string Salutation { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        [JsonIgnore]
        public string FacultyNameEmailFormatted
        {
            get
            {
                // The trailing " | " is added only when an email exists. TrimStart removes the
                // leading space left by a null or empty Salutation, but an empty LastName still
                // leaves a trailing space.
                return string.Format(!string.IsNullOrWhiteSpace(Email) ? "{0} {1} {2} | " : "{0} {1} {2}", Salutation, FirstName, LastName).TrimStart();
            }
        }

        [JsonIgnore]
        public string FacultyNameFormatted
        {
            get
            {
                return string.Format("{0} {1} {2}", Salutation, FirstName, LastName).TrimStart();
            }
        }
    }

    public class DescriptorGrade
    {

        public IList<CourseTopicGrade> Descriptors { get; set; }
    }

    public class CourseTopicGrade
    {

        public int CourseTopic_ID { get; set; }

        public string Topic { get; set; }

        public int? ParentCourseTopic_ID { get; set; }

        public int? TopLevelCourseTopic_ID { get; set; }

        public int TreeRank { get; set; }

        public int TopicRank { get; set; }

        public int Depth { get; set; }

        public string Score { get; set; }

        public string AlphaKey { get; set; }

        public int? AlphaGradingScaleScore_ID { get; set; }

        public bool IsGraded { get; set; }

        public bool Bold { get; set; }

        public bool Underline { get; set; }

        public bool Italic { get; set; }

        public bool? IsComment { get; set; }

        public bool? ShowCommentLabel { get; set; }

        [JsonIgnore]
        public Xamarin.Forms.Style TopicStyle
        {
            get
            {
                // A new Style is built on every read. Each conditional yields either a real setter
                // or an empty Setter. Exactly one of the four font conditions is true, so one font
                // family always applies. A Depth above 1 indents by Depth * 5, e.g. Depth 3 gives
                // a left margin of 15, while Depth 0 and 1 get no margin.
                return new Xamarin.Forms.Style(typeof(Label))
                {
                    Setters ={
                        Bold && Italic? new Setter{Property = Label.FontFamilyProperty, Value = "Roboto-MediumItalic"}:new Setter(), 
                        Bold && !Italic? new Setter{Property = Label.FontFamilyProperty, Value = "Roboto-Medium"}:new Setter(),
                        Italic && !Bold? new Setter{Property = Label.FontFamilyProperty, Value = "Roboto-Italic"} : new Setter(),
                        !Italic && !Bold? new Setter{Property = Label.FontFamilyProperty , Value = "Roboto-Light"} : new Setter(),
                        Underline? new Setter{Property = Label.TextDecorationsProperty, Value = TextDecorations.Underline}:new Setter(),
                        Depth > 1? new Setter{Property = View.MarginProperty, Value = new Thickness(Depth * 5, 0, 0, 0)} : new Setter()
                    }
                };
            }
        }

        [JsonIgnore]
        public bool IsCommentAsBool
        {
            get
            {
                // A missing value counts as false.
                if (IsComment != null)
                {
                    return (bool)IsComment;
                }
                return false;
            }
        }

        [JsonIgnore]
        public bool ShowCommentLabelAsBool
        {
            get
            {
                if (ShowCommentLabel != null)
                {
                    return (bool)ShowCommentLabel;
                }

                return false;
            }
        }

        [JsonIgnore]
        public string CommentLabel
        {
            get
            {
                // Ids of zero or below get the course-level label.
                if (CourseTopic_ID <= 0)
                {
                    return "Course Comments:";
                }
                return "Comments:";
            }
        }

        [JsonIgnore]
        public bool HasTopBorder
        {
            get
            {
                // When both flags are absent, a topic at Depth 0 or 1 gets a border. Otherwise the
                // border follows ShowCommentLabel, with null meaning false, so IsComment true with
                // ShowCommentLabel null gives no border.
                if (ShowCommentLabel == null && IsComment == null && Depth <= 1)
                {
                    return true;
                }
                else
                {
                    return ShowCommentLabelAsBool;
                }
            }
        }
    }

    public class TeacherPageDailyPost
    {

        public DateTime DateCreated { get; set; }

        public string Note { get; set; }

        public Faculty ModifiedByPerson { get; set; }

        public Faculty OnBehalfOfPerson { get; set; }
    }

    public class Course
    {

        public string CourseID { get; set; }

        public string CourseName { get; set; }

        public string GradeBookAverage { get; set; }
    }
}
