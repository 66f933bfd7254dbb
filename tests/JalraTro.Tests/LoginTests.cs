/*
 * Checks what the login screen does on each path: which screen each kind of account lands on, a
 * wrong password, an address with no server, staying logged in across restarts, password reset,
 * language choice, logout, session timeout, help and the menu. Each test runs against a fresh
 * AppDriver. `SaveUrl` and `LogIn` both return the screen text that follows them. `Restart` and
 * the `Data` object let a test change what the server sends between two starts of the app.
 */
using Xunit;

namespace JalraTro.Tests
{
    [Collection("Phone")]
    public class LoginTests
    {
        /// <summary>
        /// Six accounts, one per row; the last account's role is refused, and the screen says so
        /// instead of showing a home.
        /// </summary>
        [Theory]
        [InlineData("alee", "ann123", "== Ann Lee ==")]
        [InlineData("blee", "bob123", "== My Students ==")]
        [InlineData("tsmith", "tom123", "== Student Search ==")]
        [InlineData("mgarcia", "maria123", "== HOME ==")]
        [InlineData("eford", "eve123", "== Forms ==")]
        [InlineData("pquinn", "pat123", "JALRATRO IS NOT AVAILABLE")]
        public void EachRoleLandsOnItsOwnScreen(string userName, string password, string expected)
        {
            using (var app = new AppDriver())
            {
                Assert.Contains(expected, app.LogIn(userName, password));
            }
        }

        [Fact]
        public void AWrongPasswordShowsTheServersMessage()
        {
            using (var app = new AppDriver())
            {
                string screen = app.LogIn("alee", "wrong");

                Assert.Contains("The user name or password is incorrect.", screen);
                // Dismissing the error returns to the login form with the user name still filled
                // in.
                Assert.Contains("[Username: alee]", app.Do("tap OK"));
            }
        }

        [Fact]
        public void AnAddressWhereNoServerAnswersShowsTheReasonUnderTheField()
        {
            using (var app = new AppDriver())
            {
                // Nothing listens on port 1, so the connection is refused before any login form
                // can appear.
                app.Do("type UserUrlEntry localhost:1");
                string screen = app.Do("tap SaveUrl");

                Assert.Contains("Connection refused", screen);
                // The form's user-name field is absent, which shows the app stayed on the address
                // step.
                Assert.DoesNotContain("[Username:", screen);
            }
        }

        [Fact]
        public void KeepMeLoggedInLogsInByItselfAtTheNextStart()
        {
            using (var app = new AppDriver())
            {
                app.SaveUrl();
                app.Do("type Username alee");
                app.Do("type Password ann123");
                // The switch must be on before Log In for the stored login to be used at the next
                // start.
                app.Do("toggle KeepLoggedInSwitch");
                app.Do("tap Log In");

                Assert.Contains("== Ann Lee ==", app.Restart());

                // A server older than the minimum keeps the saved login from going in.
                app.Data.Settings.VersioningInfo.CurrentSchoolToolVersion = "19.5.0-0";
                // The second start reports the server's minimum version, 20.0.0, instead of
                // logging in.
                Assert.Contains("20.0.0", app.Restart());
                Assert.Contains("== Login ==", app.Do("tap OK"));
            }
        }

        [Fact]
        public void ForgotPasswordShowsTheServersAnswer()
        {
            using (var app = new AppDriver())
            {
                app.SaveUrl();
                app.Do("tap Forgot Password?");
                app.Do("type UserEmailAddressEntry nobody@example.org");
                // An unknown e-mail gives an answer with a Retry button, and Retry returns to the
                // entry field for the second attempt.
                string unknown = app.Do("tap Submit");
                app.Do("tap Retry");
                app.Do("type UserEmailAddressEntry ann.lee@students.lincoln.example.org");
                string known = app.Do("tap Submit");

                Assert.Contains("<Retry>", unknown);
                Assert.Contains("<Go to Login>", known);
            }
        }

        [Fact]
        public void ChoosingSpanishShowsTheSpanishStrings()
        {
            using (var app = new AppDriver())
            {
                // Tapping the current language opens the list of languages to choose from.
                app.Do("tap ENGLISH");
                string screen = app.Do("tap Español");

                Assert.Contains("ESPAÑOL", screen);
                // The login button on the screen after the address is saved shows the Spanish
                // label.
                Assert.Contains("<Iniciar sesión>", app.SaveUrl());

                // The choice is applied again at the next start of the app.
                Assert.Contains("<Iniciar sesión>", app.Restart());
            }
        }

        [Fact]
        public void LogoutReturnsToTheLoginPage()
        {
            using (var app = new AppDriver())
            {
                app.LogIn("tsmith", "tom123");
                app.Do("flyout");

                Assert.Contains("== Login ==", app.Do("tap Log Out"));
            }
        }

        [Fact]
        public void ResumingAfterTheSessionTimeoutShowsTheLoginPage()
        {
            // DataWith edits the school data before the app starts; a Timeout of zero for the
            // first person means any pause outlasts the session.
            using (var app = new AppDriver(AppDriver.DataWith(school => school["People"][0]["Timeout"] = 0)))
            {
                app.LogIn("alee", "ann123");
                app.Do("sleep");

                // Sleep followed by resume is the app's background-then-foreground cycle, and the
                // expired session sends it back to login.
                Assert.Contains("== Login ==", app.Do("resume"));
            }
        }

        [Fact]
        public void HelpShowsTheHelpPageOfThisVersion()
        {
            using (var app = new AppDriver())
            {
                app.LogIn("tsmith", "tom123");
                app.Do("flyout");

                // The help link carries the app's own version number in its path.
                Assert.Contains("(web: https://help.example.com/jalratro/1.0.0/help)", app.Do("tap Help"));
            }
        }

        [Fact]
        public void TheMenuClosesFromItsHeader()
        {
            using (var app = new AppDriver())
            {
                app.LogIn("tsmith", "tom123");
                Assert.Contains("-- menu --", app.Do("flyout"));

                // Tapping the icon in the menu's header closes the menu, and its marker disappears
                // from the screen text.
                Assert.DoesNotContain("-- menu --", app.Do("tap icon"));
            }
        }
    }
}
