/*
 * Logs Ann in on a new phone and exercises discussions, the notifications page, the push settings
 * and how pushes arrive while the app is awake or asleep. Each test starts a fresh server and
 * phone through AppDriver, so a change from one test does not carry into the next. Helpers turn
 * the text screen into single lines, row counts and switch states, and the tests compare these
 * before and after each command. The phone's push and open commands deliver a notification as
 * "header|message", and sleep and resume move the app into and out of the background.
 */
using System;
using System.Linq;
using Xunit;

namespace JalraTro.Tests
{
    [Collection("Phone")]
    public class DiscussionsNotificationsSettingsTests
    {
        const string PushQuestion = "JalraTro Would Like to Send You Notifications";

        /// <summary>
        /// Logs Ann (a student with discussions and notifications) in on a new phone and answers the
        /// push question a new account gets.
        /// </summary>
        static string LogInAnn(AppDriver app, string answer = "Don't Allow")
        {
            // Passing null as the push answer makes LogIn leave the new account's question open,
            // so it can be checked here and then answered with the given button. The phone's own
            // permission question is still answered with Don't allow.
            Assert.Contains(PushQuestion, app.LogIn("alee", "ann123", null));
            return app.Do("tap " + answer);
        }

        static string Open(AppDriver app, string menuItem)
        {
            // The flyout command opens the side menu, from which the page is then tapped.
            app.Do("flyout");
            return app.Do("tap " + menuItem);
        }

        // The last screen line that starts with the given text.
        static string Line(string screen, string start)
        {
            // Lines are trimmed of \r and the last match is taken, so among several rows that
            // start alike, such as the messages of one sender, the one printed lowest wins. The
            // result is null when no line matches.
            return screen.Split('\n').Select(l => l.TrimEnd('\r')).LastOrDefault(l => l.StartsWith(start, StringComparison.Ordinal));
        }

        static int Rows(string screen)
        {
            // Counts every line that starts with "- ", whatever list it is in, so it is only
            // useful for comparing one screen with another.
            return screen.Split('\n').Count(l => l.StartsWith("- ", StringComparison.Ordinal));
        }

        // A switch is printed as [x] or [ ] on the line above its label.
        static string Switch(string screen, string label)
        {
            string[] lines = screen.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
            // IndexOf needs a whole line to equal the label. The check that at is greater than 0
            // also keeps lines[at - 1] inside the array when the label is the first line.
            int at = Array.IndexOf(lines, label);
            Assert.True(at > 0, "no switch labelled " + label);
            return lines[at - 1];
        }

        [Fact]
        public void OpeningADiscussionClearsItsUnreadCountAndAReplyShowsInIt()
        {
            using (var app = new AppDriver())
            {
                LogInAnn(app);
                string list = Open(app, "Discussions");
                // A discussion row ends with its unread count and NEW, here 2 unread messages.
                Assert.EndsWith("| 2 | NEW", Line(list, "- ALGEBRA II HELP"));

                string thread = app.Do("tap Algebra II help");
                Assert.Contains("ALGEBRA II HELP", thread);
                // Tom wrote two days ago at 14:05; before 14:05 that is under 48 hours, "yesterday".
                string posted = DateTime.Now.TimeOfDay < new TimeSpan(14, 5, 0) ? "yesterday" : "2 days ago";
                Assert.Contains("- Tom Smith: | " + posted + " | Yes, see you Thursday in room 112.", thread);

                app.Do("type DiscussionMessageEditor Thank you, I will be there.");
                string replied = app.Do("tap Send");
                // The reply adds exactly one row, Ann's own message, and the editor is left empty.
                Assert.Equal(Rows(thread) + 1, Rows(replied));
                Assert.EndsWith("| Thank you, I will be there.", Line(replied, "- Ann Lee: | "));
                Assert.Contains("[Type here...: ]", replied);

                app.Do("tap Back");
                // After Back, Refresh reloads the list: the opened thread has lost NEW, while the
                // other thread's unread count is unchanged.
                string reloaded = app.Do("tap Refresh");
                Assert.DoesNotContain("NEW", Line(reloaded, "- ALGEBRA II HELP"));
                Assert.EndsWith("| 1 | NEW", Line(reloaded, "- CHEMISTRY LAB PARTNERS"));
            }
        }

        [Fact]
        public void TheParticipantsPopupListsTheOtherMembers()
        {
            using (var app = new AppDriver())
            {
                LogInAnn(app);
                Open(app, "Discussions");
                app.Do("tap Algebra II help");
                string popup = app.Do("tap Participants");

                // \r is removed so the expected text can join lines with \n. The two names must
                // come directly before the Close button.
                Assert.Contains("- Tom Smith\n- Bob Lee\n<Close>", popup.Replace("\r", ""));
                Assert.DoesNotContain("<Close>", app.Do("tap Close"));
            }
        }

        [Fact]
        public void AnEmptyReplyIsNotSent()
        {
            using (var app = new AppDriver())
            {
                LogInAnn(app);
                Open(app, "Discussions");
                string thread = app.Do("tap Algebra II help");
                // Sending with an empty editor adds no row, and reopening the thread after Back
                // shows that nothing was stored either.
                string after = app.Do("tap Send");

                Assert.Equal(Rows(thread), Rows(after));
                app.Do("tap Back");
                Assert.Equal(Rows(thread), Rows(app.Do("tap Algebra II help")));
            }
        }

        [Fact]
        public void AStudentSeesTheNotificationsSentToHer()
        {
            using (var app = new AppDriver())
            {
                LogInAnn(app);
                string screen = Open(app, "Notifications");

                Assert.Contains("== Notifications ==", screen);
                // Each notification row holds the title, the recipient's name and the text.
                Assert.Contains("| MS. WONG: Bring goggles | Ann Lee | Bring your safety goggles to the lab today.", screen);
                Assert.DoesNotContain("You do not have", screen);
            }
        }

        [Fact]
        public void TheFirstLoginAsksAboutPushAndTheAnswerIsSavedInEverySetting()
        {
            using (var app = new AppDriver())
            {
                // Answering Allow to the new account's question turns on the main switch and all
                // four kinds.
                LogInAnn(app, "Allow");
                string settings = Open(app, "Settings");
                foreach (string label in new[] { "Notifications", "Assignment Graded", "Marking Period Grade", "Direct Notification", "Daily Attendance" })
                {
                    Assert.Equal("[x]", Switch(settings, label));
                }

                // The account is no longer new: the next login does not ask again.
                app.Restart();
                // Only the name and password are typed here, relying on the server address saved
                // before Restart, which keeps the same phone folder.
                app.Do("type Username alee");
                app.Do("type Password ann123");
                Assert.DoesNotContain(PushQuestion, app.Do("tap Log In"));
            }
        }

        [Fact]
        public void ASettingsChangeIsHeldByTheServerAtTheNextLogin()
        {
            using (var app = new AppDriver())
            {
                LogInAnn(app, "Allow");
                Open(app, "Settings");
                // Turns off Direct Notification. After Restart and a new login it is still off,
                // while the other switches stay on.
                app.Do("toggle PushDirectNotificationSwitch");

                app.Restart();
                app.Do("type Username alee");
                app.Do("type Password ann123");
                app.Do("tap Log In");
                string settings = Open(app, "Settings");

                Assert.Equal("[ ]", Switch(settings, "Direct Notification"));
                Assert.Equal("[x]", Switch(settings, "Assignment Graded"));
                Assert.Equal("[x]", Switch(settings, "Notifications"));
            }
        }

        [Fact]
        public void TurningEveryKindOffTurnsAllOff()
        {
            using (var app = new AppDriver())
            {
                LogInAnn(app, "Allow");
                Open(app, "Settings");
                app.Do("toggle PushAssignmentGradedSwitch");
                app.Do("toggle PushMarkingPeriodGradesSwitch");
                // With three of the four kinds off, the main switch stays on. Turning off the last
                // kind turns it off as well.
                string three = app.Do("toggle PushDirectNotificationSwitch");
                Assert.Equal("[x]", Switch(three, "Notifications"));

                string all = app.Do("toggle PushDailyAttendanceNotificationSwitch");
                Assert.Equal("[ ]", Switch(all, "Notifications"));
            }
        }

        [Fact]
        public void APushInTheForegroundShowsAsAnAlert()
        {
            using (var app = new AppDriver())
            {
                LogInAnn(app);
                // A push that arrives while the app is in the foreground shows at once as a dialog
                // with its header, its message and an OK button.
                string screen = app.Do("push Snow day|School is closed tomorrow.");

                Assert.Contains("-- dialog --\nSnow day\nSchool is closed tomorrow.\n<OK>", screen.Replace("\r", ""));
                Assert.DoesNotContain("-- dialog --", app.Do("tap OK"));
            }
        }

        [Fact]
        public void APushReceivedWhileAsleepShowsOnceOnResume()
        {
            using (var app = new AppDriver())
            {
                LogInAnn(app);
                app.Do("sleep");
                // While the app is asleep a push shows nothing. The same push is sent twice, yet
                // resume shows a single dialog. After OK, a second sleep and resume shows nothing,
                // so a shown push is not kept for later.
                Assert.DoesNotContain("-- dialog --", app.Do("push Snow day|School is closed tomorrow."));
                app.Do("push Snow day|School is closed tomorrow.");

                string resumed = app.Do("resume");
                Assert.Contains("-- dialog --\nSnow day\nSchool is closed tomorrow.\n<OK>", resumed.Replace("\r", ""));
                Assert.DoesNotContain("-- dialog --", app.Do("tap OK"));

                app.Do("sleep");
                Assert.DoesNotContain("-- dialog --", app.Do("resume"));
            }
        }

        [Fact]
        public void ANotificationTheUserOpensShowsWhenTheAppComesBack()
        {
            using (var app = new AppDriver())
            {
                LogInAnn(app);
                app.Do("sleep");
                // The open command stands for the user opening the notification while the app
                // sleeps, and the app comes back showing it as a dialog.
                string screen = app.Do("open Grades posted|Marking period Q2 grades are available.");

                Assert.Contains("-- dialog --\nGrades posted\nMarking period Q2 grades are available.\n<OK>", screen.Replace("\r", ""));
            }
        }

        [Fact]
        public void APushWithABlankHeaderOrMessageIsDropped()
        {
            using (var app = new AppDriver())
            {
                LogInAnn(app);
                app.Do("sleep");
                // The text before | is the header and the text after it is the message. With
                // either part blank the push is dropped, so resume shows no dialog.
                app.Do("push |No header here.");
                app.Do("push No message|");

                Assert.DoesNotContain("-- dialog --", app.Do("resume"));
            }
        }
    }
}
