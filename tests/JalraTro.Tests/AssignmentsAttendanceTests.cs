/*
 * Drives a logged-in student through the assignments and attendance pages and checks the rows,
 * counts and filters that the phone's text screen shows. Each test builds its own AppDriver, which
 * gives it a new phone folder and a server on a free port, and disposes of it when the method
 * ends. Two of the tests start the server from an edited copy of school.json made with
 * AppDriver.DataWith, so that the app loads known records. The helpers pick rows out of the screen
 * by their leading "- " and their " | " separators. The "Phone" collection makes xUnit run these
 * tests one after another with the other phone tests, because AppDriver sets a process-wide
 * environment variable.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JalraTro.Tests
{
    [Collection("Phone")]
    public class AssignmentsAttendanceTests
    {
        // The assignment rows on the screen: "- name | score/max | date".
        static string[] AssignmentRows(string screen)
        {
            // A line counts as an assignment row only if it starts with "- " and splits into
            // exactly three parts on " | ", so a one-part line such as "- Q2" is skipped.
            return screen.Split('\n').Where(line => line.StartsWith("- ") && line.Split(" | ").Length == 3).ToArray();
        }

        // The course card of the course view whose name starts the line.
        static string CourseCard(string screen, string course)
        {
            // Single throws if no line or more than one line starts with "- course |", so a
            // missing or doubled card fails the test. The trailing " |" stops a course name from
            // matching a longer name that begins with it.
            return screen.Split('\n').Single(line => line.StartsWith("- " + course + " |"));
        }

        // J21: the student's assignments load 25 at a time, follow the marking period and the course, and show an assignment's details.
        [Fact]
        public void AssignmentsFollowTheMarkingPeriodAndCourse()
        {
            // Using var disposes of the driver, which stops the phone and the server, even when an
            // assertion fails.
            using var driver = new AppDriver();
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            string screen = driver.Do("tap ASSIGNMENTS");
            Assert.Contains("- Q2", screen);
            // Only 25 rows show until View More is tapped. The first row's score part is "/100"
            // with nothing before the slash, so no score is shown for that assignment.
            Assert.Equal(25, AssignmentRows(screen).Length);
            Assert.StartsWith("- Chapter 7 test | /100 |", AssignmentRows(screen)[0]);

            // View More loads the rest, 27 rows in all here, after which the button is gone.
            screen = driver.Do("tap View More");
            Assert.Equal(27, AssignmentRows(screen).Length);
            Assert.DoesNotContain("View More", screen);

            // Choosing Q2 switches the marking period: the list now has Final exam and no longer
            // has the Chapter 7 test from the first list.
            screen = driver.Do("tap Q2");
            Assert.Contains("- Final exam | 96/100 |", screen);
            Assert.DoesNotContain("- Chapter 7 test |", screen);

            driver.Do("tap View All");
            // Choosing a course narrows the list to that course and adds its gradebook average.
            // Unit 2 test stays in the list, while Final exam, from another course, drops out.
            screen = driver.Do("tap CHEMISTRY");
            Assert.Contains("Gradebook Average: ", screen);
            Assert.Contains("- Unit 2 test | 81/100 |", screen);
            Assert.DoesNotContain("- Final exam |", screen);

            // Tapping an assignment opens its details, which name the course and the teacher.
            // Close takes them off the screen again.
            screen = driver.Do("tap Unit 2 test");
            Assert.Contains("Chemistry | Ms. Karen Wong", screen);
            screen = driver.Do("tap Close");
            Assert.DoesNotContain("Chemistry | Ms. Karen Wong", screen);
        }

        // J23: the daily view counts and lists the days; the course view shows each course, and all courses with the switch.
        [Fact]
        public void AttendanceShowsTheDaysAndTheCourses()
        {
            using var driver = new AppDriver();
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            string screen = driver.Do("tap ATTENDANCE");
            // The three counts are printed as a label and a number on separate lines in this
            // order: here 1 absence, 2 arrivals or late arrivals and 1 early leave.
            Assert.Contains("Absent\n1\nArrived / Late Arrival\n2\nLeft / Early Dismissal\n1\n", screen);
            // A daily row ends with its record type and its reason, joined by " - ".
            Assert.Contains("| Late Arrival - Bus was late", screen);

            driver.Do("tap Daily Attendance");
            screen = driver.Do("tap COURSE ATTENDANCE");
            // Course cards show the name, ABSENT, the number of period absences and then the
            // absences themselves. A course with none says "No period absences.".
            Assert.Contains("- ALGEBRA II | ABSENT | 2 |", screen);
            Assert.Contains("- STUDIO ART | ABSENT | 0 | No period absences.", screen);

            // The switch is printed as [x] once it is on.
            screen = driver.Do("toggle Show All Course Attendance");
            Assert.Contains("[x]", screen);

            driver.Do("tap All Courses");
            // Picking ALGEBRA II in place of All Courses leaves only that course's card.
            screen = driver.Do("tap ALGEBRA II");
            Assert.Contains("- ALGEBRA II |", screen);
            Assert.DoesNotContain("- ENGLISH 10 |", screen);
        }

        // A marking period in which the student has no assignments shows the empty text.
        [Fact]
        public void MarkingPeriodWithoutAssignmentsShowsTheEmptyText()
        {
            using var driver = new AppDriver();
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            driver.Do("tap ASSIGNMENTS");

            // Q4 has no assignments for this student, so only the empty text, with the period's
            // name, is shown, with no rows and no View More.
            string screen = driver.Do("tap Q4");

            Assert.Contains("There are no assignments to display for Q4", screen);
            Assert.Empty(AssignmentRows(screen));
            Assert.DoesNotContain("View More", screen);
        }

        // Each count takes only its record types, and each type of view lists only its own records.
        [Fact]
        public void AttendanceTypeFilterCountsAndListsOnlyThatType()
        {
            // Replaces every daily record of student 1001, whose counts show once alee logs in,
            // with five known ones that have no reason: two Absent, one Arrived, one Late Arrival
            // and one Left.
            string data = AppDriver.DataWith(school =>
            {
                var daily = (JArray)school["DailyAttendance"];
                foreach (JToken record in daily.Where(r => (string)r["StudentID"] == "1001").ToList())
                    record.Remove();
                foreach (var (type, when) in new[] { ("Absent", "-30"), ("Absent", "-25"), ("Arrived", "-12 09:05"), ("Late Arrival", "-3 09:10"), ("Left", "-5 13:15") })
                    daily.Add(new JObject { ["StudentID"] = "1001", ["RecordType"] = type, ["When"] = when, ["Reason"] = null });
            });
            using var driver = new AppDriver(data);
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            string screen = driver.Do("tap ATTENDANCE");

            // Absent counts only the two Absent records. Arrived / Late Arrival adds one Arrived
            // and one Late Arrival, giving 2. Left / Early Dismissal counts the one Left record.
            Assert.Contains("Absent\n2\nArrived / Late Arrival\n2\nLeft / Early Dismissal\n1\n", screen);
            // Exactly five rows are listed, one for each daily record, and no course record shows
            // among them.
            Assert.Equal(5, screen.Split('\n').Count(line => line.StartsWith("- ") && line.Contains(" | ")));
            // World History's absence is a course record only.
            Assert.DoesNotContain("Unexcused", screen);

            driver.Do("tap Daily Attendance");
            screen = driver.Do("tap COURSE ATTENDANCE");
            // The course view keeps only course records, so it shows no arrival counts or arrival
            // rows, but it does show World History's one unexcused absence.
            Assert.DoesNotContain("Arrived / Late Arrival", screen);
            Assert.DoesNotContain("| Arrived", screen);
            Assert.Contains("- WORLD HISTORY | ABSENT | 1 |", screen);
            Assert.Contains("Unexcused", screen);
        }

        // The "all courses" switch adds to each course the absences a daily absence caused.
        [Fact]
        public void AllCoursesAddsTheDailyCausedAbsences()
        {
            // This is the date 30 days back in MM/dd, the form the cards print dates in. With the
            // default data, the student has a daily absence for Sick on that day.
            string absentDay = DateTime.Today.AddDays(-30).ToString("MM/dd");
            using var driver = new AppDriver();
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            driver.Do("tap ATTENDANCE");
            driver.Do("tap Daily Attendance");

            string screen = driver.Do("tap COURSE ATTENDANCE");
            // Without the switch, the cards hold only period absences, so the daily absence's date
            // is missing from ALGEBRA II, and ENGLISH 10 has none.
            Assert.DoesNotContain(absentDay, CourseCard(screen, "ALGEBRA II"));
            Assert.Equal("- ENGLISH 10 | ABSENT | 0 | No period absences.", CourseCard(screen, "ENGLISH 10"));

            // Once the switch is on, the daily absence is added to each of the courses shown.
            // ALGEBRA II still lists its Doctor appointment, and ENGLISH 10's card becomes just
            // that day and Sick, without the ABSENT count part.
            screen = driver.Do("toggle Show All Course Attendance");
            Assert.Contains("| " + absentDay + " | Sick", CourseCard(screen, "ALGEBRA II"));
            Assert.Contains("| Doctor appointment", CourseCard(screen, "ALGEBRA II"));
            Assert.Equal("- ENGLISH 10 | " + absentDay + " | Sick", CourseCard(screen, "ENGLISH 10"));
        }
    }
}
