/*
 * Covers Google and identity-server sign-in and the version checks made when the server address is
 * saved. Environment variables stand in for the phone's Google account, the identity-server
 * account and the store version. Each test that sets one clears it in a finally block, and the
 * shared "Phone" collection keeps these tests from running in parallel with one another.
 */
using System;
using Xunit;

namespace JalraTro.Tests
{
    [Collection("Phone")]
    public class SignInAndVersionTests
    {
        [Fact]
        public void GoogleSignsInThePhonesAccount()
        {
            // With this variable set, the Google sign-in finds a signed-in account on the phone;
            // the account's e-mail leads to the parent's home.
            Environment.SetEnvironmentVariable("JALRATRO_GOOGLE_ACCOUNT", "bob.lee@example.org");
            try
            {
                using (var app = new AppDriver())
                {
                    app.SaveUrl();

                    Assert.Contains("== My Students ==", app.Do("tap Sign in with Google"));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("JALRATRO_GOOGLE_ACCOUNT", null);
            }
        }

        [Fact]
        public void GoogleWithNoAccountOnThePhoneShowsWhy()
        {
            using (var app = new AppDriver())
            {
                app.SaveUrl();

                // Without the variable, Google sign-in has no account to use, and the screen gives
                // the reason.
                Assert.Contains("No Google account is signed in on this phone.", app.Do("tap Sign in with Google"));
            }
        }

        [Fact]
        public void TheIdentityServerSignsInAndLogoutEndsItsSession()
        {
            Environment.SetEnvironmentVariable("JALRATRO_IDENTITY_ACCOUNT", "alee");
            try
            {
                using (var app = new AppDriver())
                {
                    app.SaveUrl();
                    Assert.Contains("== Ann Lee ==", app.Do("tap Sign in with Microsoft"));
                    // A prompt appears after sign-in and must be dismissed before the flyout can
                    // be opened.
                    app.Do("tap Don't Allow");
                    app.Do("flyout");

                    string screen = app.Do("tap Log Out");

                    // Logging out sends the identity server's end-session request carrying the ID
                    // token hint, then returns to the login page.
                    Assert.Contains("identity/endsession?id_token_hint=", screen);
                    Assert.Contains("== Login ==", screen);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("JALRATRO_IDENTITY_ACCOUNT", null);
            }
        }

        [Fact]
        public void AServerOlderThanTheMinimumDisablesLogin()
        {
            using (var app = new AppDriver(AppDriver.DataWith(school => school["Settings"]["VersioningInfo"]["CurrentSchoolToolVersion"] = "19.5.0-0")))
            {
                string screen = app.SaveUrl();

                // The message names the minimum server version, and after OK the Log In button is
                // gone, so login stays disabled.
                Assert.Contains("20.0.0", screen);
                Assert.DoesNotContain("<Log In>", app.Do("tap OK"));
            }
        }

        [Fact]
        public void ANewerVersionInTheStoreOffersTheUpdate()
        {
            Environment.SetEnvironmentVariable("JALRATRO_STORE_VERSION", "1.1.0");
            try
            {
                using (var app = new AppDriver())
                {
                    // A store version above the app's own brings up the update prompt, which can
                    // be ignored.
                    Assert.Contains("<Ignore>", app.SaveUrl());

                    Assert.Contains("[store] opening the app's store page", app.Do("tap Update Now"));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("JALRATRO_STORE_VERSION", null);
            }
        }

        [Fact]
        public void AnAppOlderThanTheLowestCompatibleVersionMustUpdate()
        {
            // Raising the lowest compatible app version to 2.0.0 puts the installed app below it.
            using (var app = new AppDriver(AppDriver.DataWith(school => school["Settings"]["VersioningInfo"]["LowestAppVersionCompatible"] = "2.0.0")))
            {
                string screen = app.SaveUrl();

                Assert.Contains("<No Thanks>", screen);
                // Declining the update still leaves the login form usable.
                Assert.Contains("<Log In>", app.Do("tap No Thanks"));
            }
        }
    }
}
