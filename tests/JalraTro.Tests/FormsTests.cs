/*
 * Drives parents and students through forms: choosing the person a form is for, filling in and
 * validating fields, confirming the people the answers apply to, submitting, and reopening a form
 * with its saved answers. Some tests change the server's data before the run, through an edited
 * copy of school.json. Others change it while the form is open, through AppDriver.Data, to check
 * reloads and a refused submit. A user with a required form due lands on Forms at login, and after
 * submitting, Continue leads on to My Students.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JalraTro.Tests
{
    [Collection("Phone")]
    public class FormsTests
    {
        const string Required = "This field is required.";
        const string RequiredChoice = "This field is required. Please select an option.";
        const string Nurse = "May the nurse give over-the-counter medication?*";

        static void OpenForms(AppDriver app, string userName, string password)
        {
            // Logs in, answering Allow to a new account's push question, then opens Forms from the
            // side menu.
            app.LogIn(userName, password, "Allow");
            app.Do("flyout");
            app.Do("tap Forms");
        }

        // The screen's line that starts with the text, without its line end.
        static string Row(string screen, string start)
        {
            // First throws when no line matches, which fails the test.
            return screen.Replace("\r", "").Split('\n').First(line => line.StartsWith(start));
        }

        [Fact]
        public void AParentFillsAFormForBothChildrenAndARequiredFormLetsItsUserGoHome()
        {
            using (var app = new AppDriver())
            {
                OpenForms(app, "blee", "bob123");
                // The row ends with how many people the form is still due for: 2 here, Bob's two
                // children.
                Assert.EndsWith("| 2 | DUE", Row(app.Screen, "- EMERGENCY INFORMATION"));
                // Select One picks the person whose answers are being filled in.
                app.Do("tap Select One");
                app.Do("tap Ann Lee");
                app.Do("tap Select a blood type");
                app.Do("tap A+");
                app.Do("type Number of siblings at this school 2");
                app.Do("type Height in meters 1.55");
                // Typing 1.5.5 leaves 1.55 in the number field, so text that is not a number is
                // not taken.
                Assert.Contains("[Height in meters: 1.55]", app.Do("type Height in meters 1.5.5"));
                app.Do($"toggle {Nurse}");
                // The pick command sets a date field, given as MM/dd/yyyy.
                app.Do("pick Date of last physical exam 03/15/2026");
                // The save is refused while the required text field is empty. Once that field is
                // filled, the next page asks which people the answers apply to.
                Assert.Contains(Required, app.Do("tap Save and Continue"));
                app.Do("type Type here... Pollen");
                app.Do("tap Save and Continue");
                // Ann starts ticked as the chosen person, and ticking Carl applies the same
                // answers to him, so the confirmation lists both as ticked.
                app.Do("toggle Carl Lee");
                string confirmation = app.Do("tap Confirm");
                Assert.Contains("- [x] | Ann Lee", confirmation);
                Assert.Contains("- [x] | Carl Lee", confirmation);
                Assert.Contains("Your form has been submitted successfully.", app.Do("tap Submit"));

                // After submitting for both, the form is due for nobody, and reopening it for Carl
                // shows the answers that were entered with Ann chosen.
                Assert.EndsWith("| 0 | DUE", Row(app.Do("tap Return to Forms"), "- EMERGENCY INFORMATION"));
                app.Do("tap Select One");
                string reopened = app.Do("tap Carl Lee");
                Assert.Contains("[Type here...: Pollen]", reopened);
                // \r is removed so a label and its value can be matched across the line break. The
                // dropdown and the switch print their values below their labels, and the date is
                // printed in braces.
                Assert.Contains("Blood type\nA+", reopened.Replace("\r", ""));
                Assert.Contains("[Number of siblings at this school: 2]", reopened);
                Assert.Contains("[Height in meters: 1.55]", reopened);
                Assert.Contains(Nurse + "\n[x]", reopened.Replace("\r", ""));
                Assert.Contains("{Date of last physical exam: 03/15/2026}", reopened);
            }

            // A second driver gives a new phone and server, for a user whose required form is due
            // and opens at login.
            using (var app = new AppDriver())
            {
                Assert.Contains("== Forms ==", app.LogIn("eford", "eve123"));
                app.Do("tap Finn Ford");
                app.Do("type Type here... None");
                app.Do("tap Save and Continue");
                app.Do("tap Confirm");
                app.Do("tap Submit");

                Assert.Contains("== My Students ==", app.Do("tap Continue"));
            }
        }

        [Fact]
        public void ThePersonSelectionTogglesTheBoxOfTheNamedRowWhileTheHeaderNamesThePersonToo()
        {
            using (var app = new AppDriver())
            {
                OpenForms(app, "blee", "bob123");
                app.Do("tap Select One");
                app.Do("tap Carl Lee");
                app.Do("type Type here... None");
                app.Do("tap Save and Continue");
                // Toggling Carl Lee unticks Carl, who started ticked as the chosen person, and Ann
                // stays unticked, even though the form's header also shows Carl's name.
                string screen = app.Do("toggle Carl Lee");

                Assert.Contains("- [ ] | Ann Lee", screen);
                Assert.Contains("- [ ] | Carl Lee", screen);
            }
        }

        [Fact]
        public void ARequiredDateAnsweredWithTheDateItShowsSaves()
        {
            using (var app = new AppDriver())
            {
                OpenForms(app, "alee", "ann123");
                Assert.Contains("- TECHNOLOGY USE AGREEMENT | ANN LEE #2 |", app.Screen);
                app.Do("tap ANN LEE #2");
                app.Do("toggle I agree to the technology use policy*");
                app.Do("type Type here... Ann Lee");
                // Today's date is given in the invariant MM/dd/yyyy form that the date field
                // shows. The required date then counts as answered, and the confirmation page
                // follows.
                app.Do("pick Date signed* " + System.DateTime.Today.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture));

                Assert.Contains("<Confirm>", app.Do("tap Save and Continue"));
            }
        }

        [Fact]
        public void AFormTheServerChangedWhileOpenReloadsAndARefusedSaveShowsWhy()
        {
            using (var app = new AppDriver())
            {
                OpenForms(app, "blee", "bob123");
                app.Do("tap Select One");
                app.Do("tap Carl Lee");
                // While the form is open, the running server drops form 4's person entry for
                // student 1002. RefreshForm reloads the form, and the persons page then shows Ann
                // unticked.
                app.Data.Forms.First(f => f.ID == 4).Persons.RemoveAll(p => p.Student == "1002");
                string reloaded = app.Do("tap RefreshForm");
                app.Do("type Type here... Pollen");
                string persons = app.Do("tap Save and Continue");
                app.Do("toggle Ann Lee");
                app.Do("tap Back");
                // The whole form is then removed. The refresh, save and submit that follow must
                // never bring up the phone's "the app stopped" text, and the submit must show the
                // server's Not Found answer and no success text.
                app.Data.Forms.RemoveAll(f => f.ID == 4);
                string vanished = app.Do("tap RefreshForm");
                app.Do("tap Save and Continue");
                app.Do("tap Confirm");
                string refused = app.Do("tap Submit");

                Assert.DoesNotContain("the app stopped", reloaded + persons + vanished + refused);
                Assert.Contains("- [ ] | Ann Lee", persons);
                Assert.Contains("Not Found: no such form", refused);
                Assert.DoesNotContain("Your form has been submitted successfully.", refused);
            }
        }

        [Fact]
        public void ARequiredFieldLeftEmptyBlocksTheSave()
        {
            using (var app = new AppDriver())
            {
                app.LogIn("eford", "eve123");
                app.Do("tap Finn Ford");
                // Saving with nothing typed shows the required message and stays on the page,
                // since no Confirm button appears.
                string screen = app.Do("tap Save and Continue");

                Assert.Contains(Required, screen);
                Assert.DoesNotContain("<Confirm>", screen);
            }
        }

        [Fact]
        public void ADropdownLeftOnItsPlaceholderCountsAsEmpty()
        {
            string data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            JObject school = JObject.Parse(File.ReadAllText("school.json"));
            JObject form = school["Forms"].Cast<JObject>().First(f => (int)f["ID"] == 4);
            // Makes field 42 of form 4 required in a copy of the data file. The blood-type
            // dropdown's placeholder then counts as no answer and gets the choice message until O-
            // is picked.
            form["Fields"].Cast<JObject>().First(f => (int)f["ID"] == 42)["Required"] = true;
            File.WriteAllText(data, school.ToString());
            using (var app = new AppDriver(data))
            {
                app.LogIn("eford", "eve123");
                app.Do("tap Finn Ford");
                app.Do("type Type here... None");
                string placeholder = app.Do("tap Save and Continue");
                app.Do("tap Select a blood type");
                string chosen = app.Do("tap O-");

                Assert.Contains(RequiredChoice, placeholder);
                Assert.DoesNotContain("<Confirm>", placeholder);
                Assert.DoesNotContain(RequiredChoice, chosen);
                Assert.Contains("<Confirm>", app.Do("tap Save and Continue"));
            }
        }

        [Fact]
        public void AnswersSavedComeBackPreFilled()
        {
            using (var app = new AppDriver())
            {
                OpenForms(app, "mgarcia", "maria123");
                // This child already has answers saved on the server, and each kind of field comes
                // back filled in with them.
                string screen = app.Do("tap Dana Garcia").Replace("\r", "");

                Assert.Contains("[Type here...: Peanut allergy]", screen);
                Assert.Contains("Blood type\nO+", screen);
                Assert.Contains("[Number of siblings at this school: 0]", screen);
                Assert.Contains("[Height in meters: 1.62]", screen);
                Assert.Contains(Nurse + "\n[x]", screen);
                Assert.Contains(": 08/20/2024}", screen);

                // Saved again as loaded, the date comes back the same.
                app.Do("tap Save and Continue");
                app.Do("tap Confirm");
                app.Do("tap Submit");
                app.Do("tap Return to Forms");
                Assert.Contains("{Date of last physical exam: 08/20/2024}", app.Do("tap Dana Garcia"));
            }
        }
    }
}
