/*
 * Drives the app through its screens for the three kinds of home a signed-in account can land on:
 * a parent's list of children, a faculty member's student search, and a faculty member who is also
 * a parent. Each test builds a fresh AppDriver, logs in, and reads back the screen text that each
 * `Do` call returns. The last test also fetches the live Android renderer of the search bar to
 * check its drawing.
 */
using Xunit;

namespace JalraTro.Tests
{
    /// <summary>
    /// Test classes in the same xUnit collection never run in parallel with each other, so each
    /// test has the app and its process-wide state to itself.
    /// </summary>
    [Collection("Phone")]
    public class HomeAndSearchTests
    {
        [Fact]
        public void AParentSeesBothChildrenAndOpensOne()
        {
            using (var app = new AppDriver())
            {

                string home = app.LogIn("blee", "bob123");

                Assert.Contains("== My Students ==", home);
                // Each child's line combines name, ID, school and today's cycle day, and the line
                // after it shows the child's current class, so the text is matched exactly.
                Assert.Contains("ANN LEE (1001) | Lincoln High School 9-12 | Today: B", home);
                Assert.Contains("Chemistry | Period 3-4 (10:00 AM-11:40 AM) | Room 310 (Ms. Wong)", home);
                Assert.Contains("CARL LEE (1002) | Lincoln Middle School 6-8 | Today: A", home);
                Assert.Contains("Absent today (Sick)", home);
                // Tapping a child's upper-case name opens that child's own page, whose heading
                // uses title case.
                Assert.Contains("== Carl Lee ==", app.Do("tap CARL LEE"));
            }
        }

        [Fact]
        public void FacultySearchesByNameAndById()
        {
            using (var app = new AppDriver())
            {
                string home = app.LogIn("tsmith", "tom123");
                Assert.Contains("== Student Search ==", home);
                // A faculty home shows a grade-range and cycle-day line, not a list of children.
                Assert.Contains("- 9-12 | B", home);

                app.Do("tap Search");
                app.Do("type StudentSearchBar lee");
                string found = app.Do("search StudentSearchBar");
                // The name search "lee" matches two students, so the count is plural.
                Assert.Contains("2 students found", found);
                Assert.Contains("ANN LEE (1001)", found);
                Assert.Contains("CARL LEE (1002)", found);

                app.Do("tap Search");
                // Typing an ID finds by ID; with one match the count text switches to the singular
                // form.
                app.Do("type StudentSearchBar 1004");
                found = app.Do("search StudentSearchBar");
                Assert.Contains("1 student found", found);
                Assert.Contains("== Finn Ford ==", app.Do("tap FINN FORD"));
            }
        }

        [Fact]
        public void ASearchWithNoMatchShowsTheNoStudentText()
        {
            using (var app = new AppDriver())
            {
                app.LogIn("tsmith", "tom123");

                app.Do("tap Search");
                app.Do("type StudentSearchBar zzz");
                string found = app.Do("search StudentSearchBar");

                // An empty result still shows a count of zero alongside the separate no-students
                // text.
                Assert.Contains("0 students found", found);
                Assert.Contains("No students found.", found);
            }
        }

        [Fact]
        public void AFacultyParentSeesOwnChildAndSearches()
        {
            using (var app = new AppDriver())
            {
                string home = app.LogIn("mgarcia", "maria123");
                Assert.Contains("My Students", home);
                Assert.Contains("DANA GARCIA (1003)", home);
                // This account's home carries both the children list and the faculty grade-range
                // line, and search is still reachable from it.
                Assert.Contains("- 9-12 | B", home);

                app.Do("tap Search");
                app.Do("type StudentSearchBar park");
                string found = app.Do("search StudentSearchBar");
                Assert.Contains("1 student found", found);
                Assert.Contains("== Gina Park ==", app.Do("tap GINA PARK"));
            }
        }

        [Fact]
        public void TheSearchBarRendererRemovesTheSearchPlatesUnderline()
        {
            using (var app = new AppDriver())
            {
                app.LogIn("tsmith", "tom123");
                // FindByName looks up the x:Name on the page that Shell is currently showing.
                var searchBar = (Xamarin.Forms.SearchBar)Xamarin.Forms.Shell.Current.CurrentPage.FindByName("StudentSearchBar");

                var renderer = (JalraTro.Droid.SearchBarRenderer)Xamarin.Forms.Platform.Android.Platform.GetRenderer(searchBar);
                // Passing the fully qualified "android:id/..." name with null type and package
                // makes GetIdentifier resolve the platform's own search-plate view.
                var plate = renderer.Control.FindViewById(renderer.Resources.GetIdentifier("android:id/search_plate", null, null));

                // An alpha of 0 means the plate's background colour is fully transparent, so the
                // underline it would draw is not visible.
                Assert.Equal(0, ((Android.Graphics.Drawables.ColorDrawable)plate.Background).Color.A);
            }
        }
    }
}
