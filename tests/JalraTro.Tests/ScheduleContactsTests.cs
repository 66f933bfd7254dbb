using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JalraTro.Tests
{
    [Collection("Phone")]
    public class ScheduleContactsTests
    {
        // J24: the schedule opens on today's cycle day; another semester and another day change the courses.
        [Fact]
        public void ScheduleFollowsTheSemesterAndCycleDay()
        {
            using var driver = new AppDriver();
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            string screen = driver.Do("tap SCHEDULE");
            Assert.Contains("\nSCHEDULE\n", screen);
            Assert.Contains("- SEMESTER 1", screen);
            Assert.Contains("- SEMESTER 2", screen);
            Assert.Contains("- ALGEBRA II | Room 112 | Mr. Tom Smith | tom.smith@lincoln.example.org | Period 1 | Days A, B, C, D | 8:00 AM - 8:50 AM", screen);
            Assert.Contains("- PHYSICAL EDUCATION |", screen);

            screen = driver.Do("tap Semester 1");
            Assert.Contains("- STUDIO ART |", screen);
            Assert.DoesNotContain("- PHYSICAL EDUCATION |", screen);

            driver.Do("tap B");
            screen = driver.Do("tap All Days");
            Assert.Contains("\nALL DAYS\n", screen);
            Assert.Contains("- CHEMISTRY |", screen);
            Assert.Contains("- WORLD HISTORY |", screen);

            screen = driver.Do("tap tom.smith@lincoln.example.org");
            Assert.Contains("[phone] e-mail to tom.smith@lincoln.example.org", screen);
        }

        // A cycle day shows only the courses offered that day.
        [Fact]
        public void CycleDayShowsOnlyItsCourses()
        {
            using var driver = new AppDriver();
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            string screen = driver.Do("tap SCHEDULE");
            // Today is day B: World History (B, D) meets, Chemistry (A, C) does not.
            Assert.Contains("\nB\n", screen);
            Assert.Contains("- WORLD HISTORY | Room 118 |", screen);
            Assert.DoesNotContain("- CHEMISTRY |", screen);

            driver.Do("tap B");
            screen = driver.Do("tap A");
            Assert.Contains("- CHEMISTRY | Room 310 |", screen);
            Assert.DoesNotContain("- WORLD HISTORY |", screen);
            Assert.Contains("- ALGEBRA II |", screen);
        }

        // A semester without courses names itself, and the chosen cycle day, after the no-schedule text.
        [Fact]
        public void EmptySemesterNamesItselfAfterTheNoScheduleText()
        {
            string data = AppDriver.DataWith(school =>
            {
                foreach (JToken course in school["Courses"])
                    course["Semesters"] = new JArray(1);
            });
            using var driver = new AppDriver(data);
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            string screen = driver.Do("tap SCHEDULE");
            Assert.Contains("\nThere is no schedule to display for Semester 2 B\n", screen);

            driver.Do("tap B");
            screen = driver.Do("tap All Days");
            Assert.Contains("\nThere is no schedule to display for Semester 2\n", screen);
        }

        // J26, J27: contacts, call order and student info; an e-mail, a phone number and the icon definitions.
        [Fact]
        public void ContactsCallOrderAndStudentInfo()
        {
            using var driver = new AppDriver();
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            string screen = driver.Do("tap CONTACTS");
            Assert.Contains("- SUE LEE | MOTHER | sue.lee@example.org | Cell: (217) 555-0177 | Work: (217) 555-0101 | Custody Type: Joint | Call after 3 PM. | 7 Oak Avenue | Unit #: 2B | Springfield, IL 62704", screen);
            Assert.Contains("- ROSE LEE | GRANDMOTHER | Home: (217) 555-0133", screen);

            screen = driver.Do("tap sue.lee@example.org");
            Assert.Contains("[phone] e-mail to sue.lee@example.org", screen);
            screen = driver.Do("tap Cell: (217) 555-0177");
            Assert.Contains("[phone] open tel:2175550177", screen);

            // The house glyph of Bob Lee, a primary contact, opens the definitions of his icons.
            screen = driver.Do("tap \uf015");
            Assert.Contains("Icon Definitions", screen);
            Assert.Contains("Parent Portal", screen);
            Assert.DoesNotContain("Custody Alert", screen);
            screen = driver.Do("tap Close");
            Assert.DoesNotContain("Icon Definitions", screen);

            screen = driver.Do("tap CALL ORDER");
            Assert.Contains("- 1 | BOB LEE | FATHER | Cell: (217) 555-0142", screen);
            Assert.Contains("- 2 | SUE LEE | MOTHER | Work: (217) 555-0101", screen);
            Assert.DoesNotContain("sue.lee@example.org", screen);
            screen = driver.Do("tap Work: (217) 555-0101");
            Assert.Contains("[phone] open tel:2175550101", screen);

            screen = driver.Do("tap STUDENT INFO");
            Assert.Contains("ANN LEE\nann.lee@students.lincoln.example.org\n42 Maple Street\nSpringfield, IL 62704\n- Home: (217) 555-0140", screen);
            screen = driver.Do("tap ann.lee@students.lincoln.example.org");
            Assert.Contains("[phone] e-mail to ann.lee@students.lincoln.example.org", screen);
        }

        // A student without an address or phones of their own shows the first primary contact's.
        [Fact]
        public void StudentInfoFallsBackToTheFirstPrimaryContact()
        {
            string data = AppDriver.DataWith(school =>
            {
                JToken ann = school["Students"].First(s => (string)s["StudentID"] == "1001");
                ann["Address"] = null;
                ann["PhoneNumbers"] = new JArray();
                // Bob is not primary any more, so the first primary contact is Sue.
                ann["Contacts"].First(c => (string)c["FullName"] == "Bob Lee")["IsPrimary"] = false;
            });
            using var driver = new AppDriver(data);
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");
            driver.Do("tap CONTACTS");

            string screen = driver.Do("tap STUDENT INFO");

            Assert.Contains("ANN LEE\nann.lee@students.lincoln.example.org\n7 Oak Avenue\nUnit #: 2B\nSpringfield, IL 62704\n- Cell: (217) 555-0177\n- Work: (217) 555-0101", screen);
            Assert.DoesNotContain("42 Maple Street", screen);
            Assert.DoesNotContain("(217) 555-0140", screen);
        }

        // A student with no contacts and no call order sees the empty texts.
        [Fact]
        public void NoContactsShowTheEmptyTexts()
        {
            string data = AppDriver.DataWith(school =>
            {
                JToken ann = school["Students"].First(s => (string)s["StudentID"] == "1001");
                ann["Contacts"] = new JArray();
                ann["CallOrder"] = new JArray();
            });
            using var driver = new AppDriver(data);
            driver.LogIn("alee", "ann123");
            driver.Do("tap STUDENT HOME");

            string screen = driver.Do("tap CONTACTS");
            Assert.Contains("No contact records found.", screen);
            screen = driver.Do("tap CALL ORDER");
            Assert.Contains("No call order available.", screen);
        }

        // J27: a parent taps a child's photo, sees it in the popup and closes it.
        [Fact]
        public void PhotoOpensInThePopupAndCloses()
        {
            using var driver = new AppDriver();
            driver.LogIn("blee", "bob123");
            // The school's messages have their own Close button; they go first.
            string screen = driver.Do("tap Close");
            Assert.DoesNotContain("<Close>", screen);

            screen = driver.Do("tap image");
            Assert.Contains("<Close>", screen);

            screen = driver.Do("tap Close");
            Assert.DoesNotContain("<Close>", screen);
            Assert.Contains("ANN LEE (1001)", screen);
        }
    }
}
