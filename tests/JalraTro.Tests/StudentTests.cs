using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JalraTro.Tests
{
    [Collection("Phone")]
    public class StudentTests
    {
        // J17: the student's home shows the current location and today's attendance and assignments.
        [Fact]
        public void StudentHomeShowsLocationAndToday()
        {
            using var driver = new AppDriver();
            string screen = driver.LogIn("alee", "ann123");

            Assert.Contains("== Ann Lee ==", screen);
            Assert.Contains("Current Location", screen);
            Assert.Contains("Room 310 (Ms. Wong)", screen);
            // Ann arrives today at 8:20; before then the home says she will.
            string arrival = DateTime.Now < DateTime.Today.AddHours(8).AddMinutes(20) ? "Will arrive" : "Arrived";
            Assert.Contains(arrival + " at 8:20 AM", screen);
            Assert.Contains("Due Today: Homework set 12", screen);

            screen = driver.Do("tap Show Other Locations");
            Assert.Contains("Hide Other Locations", screen);
            Assert.Contains("County Career Center", screen);
        }

        // J18, J19: the sub-navigation leads to grades; another marking period, a course and a descriptor's details.
        [Fact]
        public void GradesFollowTheMarkingPeriodAndCourse()
        {
            using var driver = new AppDriver();
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            string screen = driver.Do("tap GRADES");
            Assert.Contains("- Q1", screen);
            Assert.Contains("- FINAL", screen);

            screen = driver.Do("tap Q1");
            Assert.Contains("- Algebra II | Marking Period Grade | 88%", screen);
            Assert.Contains("- Chemistry | Marking Period Grade #2 | 85%", screen);

            driver.Do("tap View All");
            screen = driver.Do("tap CHEMISTRY");
            Assert.Contains("- Chemistry #2 | Marking Period Grade | 85%", screen);
            Assert.DoesNotContain("- Algebra II |", screen);

            driver.Do("tap Chemistry");
            screen = driver.Do("tap VIEW ALL");
            Assert.Contains("- Algebra II | Marking Period Grade | 88%", screen);

            driver.Do("tap Q2");
            driver.Do("tap Studio Art");
            screen = driver.Do("tap Drawing");
            Assert.Contains("Descriptor Details", screen);
            screen = driver.Do("tap Close");
            Assert.DoesNotContain("Descriptor Details", screen);

            driver.Do("tap GRADES");
            screen = driver.Do("tap STUDENT HOME");
            Assert.Contains("Current Location", screen);
            Assert.Contains("\nSTUDENT HOME\n", screen);
        }

        // J17: back on the home while the server no longer finds the student, the app says why and keeps her.
        [Fact]
        public void StudentHomeKeepsTheStudentTheServerNoLongerSends()
        {
            using var driver = new AppDriver();
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            driver.Do("tap GRADES");
            driver.Data.Students.RemoveAll(s => s.StudentID == "1001");
            driver.Do("tap GRADES");
            string screen = driver.Do("tap STUDENT HOME");

            Assert.DoesNotContain("the app stopped", screen);
            Assert.Contains("Not Found: no such student", screen);
            Assert.Contains("Current Location", driver.Do("tap OK"));
        }

        // J20: a course's teacher page opens over the grades, reloads, and closes again; so does a second one,
        // and the grades page still answers.
        [Fact]
        public void TeacherPageOpensAndComesBack()
        {
            using var driver = new AppDriver();
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            driver.Do("tap GRADES");
            driver.Do("tap Q2");
            string screen = driver.Do("tap Algebra II");
            Assert.Contains("Great improvement on quizzes.", screen);

            screen = driver.Do("tap TeacherPage");
            Assert.Contains("== Teacher Page ==", screen);
            Assert.Contains("Quiz 8 moved to next Monday.", screen);

            screen = driver.Do("tap Refresh");
            Assert.Contains("Quiz 8 moved to next Monday.", screen);

            screen = driver.Do("tap Back");
            Assert.DoesNotContain("== Teacher Page ==", screen);
            Assert.Contains("GRADES", screen);

            // A second course's teacher page, then another course chosen on the grades page.
            driver.Do("tap View All");
            driver.Do("tap ENGLISH 10");
            driver.Do("tap English 10 #2");
            screen = driver.Do("tap TeacherPage");
            Assert.Contains("Reading list: To Kill a Mockingbird, Animal Farm.", screen);
            driver.Do("tap Back");
            driver.Do("tap English 10");
            screen = driver.Do("tap CHEMISTRY");
            Assert.Contains("- Chemistry #2 | Marking Period Grade | ", screen);
        }

        // J16: a parent switches between two children on the home and grades screens.
        [Fact]
        public void ParentSwitchesChildOnHomeAndGrades()
        {
            using var driver = new AppDriver();
            driver.LogIn("blee", "bob123");
            driver.Do("flyout");
            string screen = driver.Do("tap Ann Lee");
            Assert.Contains("== Ann Lee ==", screen);

            driver.Do("tap AL");
            screen = driver.Do("tap CARL LEE");
            Assert.Contains("== Carl Lee ==", screen);
            Assert.Contains("Lincoln Middle School 6-8", screen);

            driver.Do("tap STUDENT HOME");
            screen = driver.Do("tap GRADES");
            Assert.Contains("- T1", screen);

            driver.Do("tap CL");
            screen = driver.Do("tap ANN LEE");
            Assert.Contains("== Ann Lee ==", screen);
            Assert.Contains("- Q1", screen);
        }

        // A marking period in which the student has no courses shows the empty text.
        [Fact]
        public void MarkingPeriodWithoutGradesShowsTheEmptyText()
        {
            // Ann keeps only Physical Education, which meets in the second semester (Q3, Q4).
            string data = AppDriver.DataWith(school =>
                school["Students"].First(s => (string)s["StudentID"] == "1001")["Sections"] = new JArray(105));
            using var driver = new AppDriver(data);
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            driver.Do("tap GRADES");

            string screen = driver.Do("tap Q1");

            Assert.Contains("There are no grades to display for Q1", screen);
            Assert.DoesNotContain("- Physical Education |", screen);
        }

        // Final: with all courses the cards are hidden; a chosen course shows its whole-year card.
        [Fact]
        public void FinalShowsAChosenCoursesYear()
        {
            using var driver = new AppDriver();
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            driver.Do("tap GRADES");

            string screen = driver.Do("tap FINAL");
            Assert.DoesNotContain("- Algebra II |", screen);

            driver.Do("tap View All");
            screen = driver.Do("tap ALGEBRA II");
            Assert.Contains("- Algebra II #2 | Gradebook Average | ", screen);
            Assert.DoesNotContain("- Chemistry |", screen);
        }
    }
}
