// Stand-in for the Android OS on a phone: starts the app's launcher activity on the main loop, passes the user's commands to the screen and shows the screen once the app is idle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Plugin.AzurePushNotification;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace JalraTro.Phone
{
    // One app run; Forms is static, so one session at a time per process. Stop() ends the run as if the app's process died.
    public sealed class PhoneSession
    {
        static readonly CultureInfo deviceCulture = CultureInfo.CurrentUICulture;
        readonly Assembly head;
        MainLoop loop;
        FormsAppCompatActivity activity;
        TextWriter originalOut;
        StringWriter output;
        TextWriter capture;
        VisualElement focused;
        bool background;

        // head: the assembly with the [Activity(MainLauncher = true)] activity; null finds it beside this program.
        public PhoneSession(Assembly head = null)
        {
            this.head = head;
        }

        public TimeSpan IdleTimeout { get; set; } = TimeSpan.FromSeconds(60);

        [System.Runtime.InteropServices.DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        /// <summary>
        /// The phone trusts the server stand-in's certificate. OpenSSL reads the process
        /// environment, which Environment.SetEnvironmentVariable does not change on Linux, and
        /// only before its first use in the process.
        /// </summary>
        public static void TrustServerCertificate()
        {
            string server = Environment.GetEnvironmentVariable("JALRATRO_SERVER_DIR");
            if (string.IsNullOrEmpty(server))
                server = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".jalratro", "server");
            setenv("SSL_CERT_FILE", Path.Combine(server, "localhost.pem"), 1);
            Environment.SetEnvironmentVariable("SSL_CERT_FILE", Path.Combine(server, "localhost.pem"));
        }

        // Starts the app and returns what the screen shows once it is idle.
        public string Start()
        {
            if (loop != null)
                throw new InvalidOperationException("The app is running already.");
            TrustServerCertificate();
            Type launcher = FindLauncher(head) ?? throw new InvalidOperationException("No [Activity(MainLauncher = true)] activity found.");
            originalOut = Console.Out;
            output = new StringWriter();
            capture = TextWriter.Synchronized(output);
            Console.SetOut(capture);
            background = false;
            focused = null;
            loop = new MainLoop();
            loop.Crashed += e =>
            {
                Console.WriteLine("[phone] the app stopped: " + e.GetType().Name + ": " + e.Message);
                Console.Error.WriteLine(e);
            };
            loop.Send(_ =>
            {
                activity = (FormsAppCompatActivity)Activator.CreateInstance(launcher);
                activity.PerformCreate(null);
                activity.PerformStart();
                activity.PerformResume();
            }, null);
            return Shown();
        }

        // Does one user command and returns what the phone printed and the screen once the app is idle.
        public string Do(string command)
        {
            if (loop == null)
                throw new InvalidOperationException("The app is not running.");
            command = command.Trim();
            int space = command.IndexOf(' ');
            string verb = space < 0 ? command : command.Substring(0, space);
            string argument = space < 0 ? "" : command.Substring(space + 1).Trim();
            try
            {
                switch (verb)
                {
                    case "push":
                    case "open":
                        Notify(verb, argument);
                        break;
                    case "sleep":
                        OnMain(() => GoBackground());
                        break;
                    case "resume":
                        OnMain(() => Resume());
                        break;
                    case "quit":
                        Stop();
                        return "";
                    default:
                        OnMain(() =>
                        {
                            if (background)
                                throw new PhoneException("The app is in the background; resume it first.");
                            Command(verb, argument);
                        });
                        break;
                }
            }
            catch (PhoneException e)
            {
                Console.WriteLine("[phone] " + e.Message);
            }
            catch (Exception e)
            {
                // The app threw while handling the user's action.
                Console.WriteLine("[phone] the app stopped: " + e.GetType().Name + ": " + e.Message);
                Console.Error.WriteLine(e);
            }
            return Shown();
        }

        // The screen as it is now (no waiting).
        public string Screen()
        {
            if (loop == null)
                throw new InvalidOperationException("The app is not running.");
            string text = null;
            OnMain(() => text = ReadScreen());
            return text;
        }

        // The app's process ends: the activity is paused, stopped and destroyed, and what the process held goes with it.
        public void Stop()
        {
            if (loop == null)
                return;
            OnMain(() =>
            {
                if (!background)
                {
                    activity.PerformPause();
                    activity.PerformStop();
                }
                activity.PerformDestroy();
            });
            loop.WaitIdle(TimeSpan.FromSeconds(5));
            loop.Stop();
            loop = null;
            activity = null;
            Xamarin.Forms.Application.Current = null;
            ClearEvents(CrossAzurePushNotification.Current);
            ClearEvents(Plugin.GoogleClient.CrossGoogleClient.Current);
            ClearEvents(Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager.Current);
            Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager.Current.CurrentCulture = deviceCulture;
            Console.SetOut(originalOut);
        }

        static void ClearEvents(object target)
        {
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
                field.SetValue(target, null);
        }

        static Type FindLauncher(Assembly head)
        {
            IEnumerable<Assembly> candidates = head != null ? new[] { head } : Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Where(ReferencesAndroid).Select(f => Assembly.Load(AssemblyName.GetAssemblyName(f)));
            return candidates.SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => typeof(FormsAppCompatActivity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        }

        static bool ReferencesAndroid(string file)
        {
            string android = typeof(Activity).Assembly.GetName().Name;
            using (var pe = new PEReader(File.OpenRead(file)))
            {
                if (!pe.HasMetadata)
                    return false;
                MetadataReader metadata = pe.GetMetadataReader();
                return metadata.IsAssembly && metadata.AssemblyReferences.Any(r => metadata.GetString(metadata.GetAssemblyReference(r).Name) == android);
            }
        }

        void OnMain(Action action)
        {
            loop.Send(_ => action(), null);
        }

        string Shown()
        {
            if (!loop.WaitIdle(IdleTimeout))
                Console.WriteLine("[phone] the app is still busy");
            string screen = Screen();
            string printed;
            lock (capture)
            {
                printed = output.ToString();
                output.GetStringBuilder().Clear();
            }
            return printed + screen;
        }

        string ReadScreen()
        {
            if (background)
                return "== home screen (" + activity.Label + " in the background) ==" + Environment.NewLine;
            return JalraTro.Phone.Screen.Read(activity.VisiblePage).ToString();
        }

        void GoBackground()
        {
            if (background)
                return;
            Unfocus();
            activity.PerformPause();
            activity.PerformStop();
            background = true;
        }

        void Resume()
        {
            if (!background)
                return;
            background = false;
            activity.PerformRestart();
            activity.PerformStart();
            activity.PerformResume();
        }

        // A push arrives (on the push service's thread), or the user opens one from the notification shade, which brings the app to the front.
        void Notify(string verb, string argument)
        {
            int bar = argument.IndexOf('|');
            var data = new Dictionary<string, object>
            {
                { "header", bar < 0 ? argument : argument.Substring(0, bar) },
                { "message", bar < 0 ? "" : argument.Substring(bar + 1) },
            };
            if (verb == "push")
            {
                Task.Run(() => AzurePushNotificationManager.Receive(data)).Wait();
                return;
            }
            OnMain(() =>
            {
                AzurePushNotificationManager.Open(data);
                Resume();
            });
        }

        void Command(string verb, string argument)
        {
            Screen screen = JalraTro.Phone.Screen.Read(activity.VisiblePage);
            Shell shell = Shell.Current;
            if (verb != "type")
                Unfocus();
            switch (verb)
            {
                case "tap":
                    if (screen.Dialog != null)
                    {
                        string button = screen.Dialog.Buttons.FirstOrDefault(b => Same(b, argument)) ?? throw new PhoneException($"No button '{argument}' in the dialog.");
                        Dialogs.Answer(screen.Dialog, button);
                        return;
                    }
                    Shown target = Find(screen.Flyout, argument) ?? Find(screen.Items, argument) ?? throw new PhoneException($"Nothing '{argument}' on the screen.");
                    Tap(target, argument);
                    return;
                case "type":
                    NoDialog(screen);
                    Type(screen, argument);
                    return;
                case "search":
                    NoDialog(screen);
                    Shown field = Find(screen.Items.Where(s => s.Element is SearchBar || s.Element is Entry).ToList(), argument) ?? throw new PhoneException($"No search bar or entry '{argument}'.");
                    if (field.Element is SearchBar searchBar)
                        ((ISearchBarController)searchBar).OnSearchButtonPressed();
                    else
                        ((IEntryController)field.Element).SendCompleted();
                    return;
                case "toggle":
                    NoDialog(screen);
                    Toggle(screen, argument);
                    return;
                case "pick":
                    NoDialog(screen);
                    Pick(screen, argument);
                    return;
                case "flyout":
                    NoDialog(screen);
                    if (shell == null || shell.FlyoutBehavior != FlyoutBehavior.Flyout)
                        throw new PhoneException("There is no menu to open.");
                    shell.FlyoutIsPresented = true;
                    return;
                case "back":
                    Back(screen);
                    return;
                default:
                    throw new PhoneException($"Unknown command '{verb}'. Commands: tap, type, search, toggle, pick, flyout, back, push, open, sleep, resume, quit.");
            }
        }

        static void NoDialog(Screen screen)
        {
            if (screen.Dialog != null)
                throw new PhoneException("A dialog is open; tap one of its buttons or go back.");
        }

        static bool Same(string a, string b) => a != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);

        // "TEXT #N": the text and N; 0 without a number.
        static string Numbered(string text, out int number)
        {
            Match match = Regex.Match(text, @"^(.*\S)\s+#(\d+)$");
            number = match.Success ? int.Parse(match.Groups[2].Value) : 0;
            return match.Success ? match.Groups[1].Value : text;
        }

        // "TEXT #N": the Nth of the things going by that name. Else an exact name, one a command acts on first, else the first whose name contains the text.
        static Shown Find(List<Shown> items, string text)
        {
            if (items == null || text.Length == 0)
                return null;
            string name = Numbered(text, out int number);
            return items.FirstOrDefault(s => number > 0 && s.Number == number && Same(s.Names.FirstOrDefault(), name))
                ?? items.FirstOrDefault(s => s.Number > 0 && s.Names.Any(n => Same(n, text)))
                ?? items.FirstOrDefault(s => s.Names.Any(n => Same(n, text)))
                ?? items.FirstOrDefault(s => s.Names.Any(n => n.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0));
        }

        // "NAME [#N] REST": the one whose name (the longest that fits) starts the argument, the Nth of that name if #N follows, and the rest.
        static Shown Named(IEnumerable<Shown> items, string argument, out string rest)
        {
            var fits = items.SelectMany(s => s.Names.Select(n => (shown: s, name: n.Trim())))
                .Where(c => Same(c.name, argument) || argument.StartsWith(c.name + " ", StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(c => c.name.Length)
                .ToList();
            rest = "";
            if (fits.Count == 0)
                return null;
            string name = fits[0].name;
            rest = argument.Length > name.Length ? argument.Substring(name.Length + 1) : "";
            Match number = Regex.Match(rest, @"^#(\d+)(\s|$)");
            if (!number.Success)
                return fits[0].shown;
            rest = rest.Substring(number.Length);
            return fits.FirstOrDefault(c => Same(c.name, name) && c.shown.Number == int.Parse(number.Groups[1].Value)).shown;
        }

        // The tap goes to the innermost element that takes taps, within its list row if it is in one; on a label, to the span holding the tapped text if that span takes taps.
        static void Tap(Shown target, string text)
        {
            text = Numbered(text, out _);
            if (target.Element is Label label && label.FormattedText != null)
            {
                Span span = label.FormattedText.Spans.FirstOrDefault(s => !string.IsNullOrEmpty(s.Text) && s.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0
                    && s.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
                if (span != null)
                {
                    foreach (TapGestureRecognizer tap in span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(label);
                    return;
                }
            }
            for (Element element = target.Element; element != null && !(element is Page) && !(element is Cell) && !(element is ItemsView) && !(element is ListView); element = element.Parent)
            {
                if (element is VisualElement visual && !visual.IsEnabled)
                    return;
                switch (element)
                {
                    case IButtonController button:
                        button.SendClicked();
                        return;
                    case Switch toggle:
                        toggle.IsToggled = !toggle.IsToggled;
                        return;
                    case CheckBox checkBox:
                        checkBox.IsChecked = !checkBox.IsChecked;
                        return;
                    case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                        foreach (TapGestureRecognizer tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                            tap.SendTapped(view);
                        return;
                }
            }
            target.Tap?.Invoke();
        }

        // "type NAME [#N] TEXT": NAME is the field's placeholder, x:Name or the label above it (the longest that fits).
        void Type(Screen screen, string argument)
        {
            Shown field = Named(screen.Items.Where(s => s.Element is InputView), argument, out string text) ?? throw new PhoneException($"No field for '{argument}'.");
            var input = (InputView)field.Element;
            if (!input.IsEnabled || input.IsReadOnly)
                throw new PhoneException("That field cannot be edited.");
            Focus(input);
            input.Text = text;
        }

        void Focus(VisualElement element)
        {
            if (focused == element)
                return;
            Unfocus();
            focused = element;
            element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        }

        void Unfocus()
        {
            focused?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            focused = null;
        }

        // "toggle NAME [#N]": a switch or check box by x:Name or AutomationId, or the one of the label with that text (its own row's, or beside it).
        static void Toggle(Screen screen, string argument)
        {
            string name = Numbered(argument, out int number);
            List<Shown> items = screen.Items;
            int index = items.FindIndex(s => (s.Element is Switch || s.Element is CheckBox || s.Element is SwitchCell) && s.Names.Any(n => Same(n, name)) && (number == 0 || s.Number == number));
            for (int label = 0; index < 0 && label < items.Count; label++)
            {
                if (Same(items[label].Text, name) && (number == 0 || items[label].Number == number))
                    index = JalraTro.Phone.Screen.OwnToggle(items, label);
            }
            if (index < 0)
                throw new PhoneException($"No switch or check box '{argument}'.");
            Element element = items[index].Element;
            if (element is VisualElement visual && !visual.IsEnabled)
                return;
            if (element is Switch toggle)
                toggle.IsToggled = !toggle.IsToggled;
            else if (element is CheckBox checkBox)
                checkBox.IsChecked = !checkBox.IsChecked;
            else if (element is SwitchCell cell)
                cell.On = !cell.On;
        }

        // "pick NAME [#N] ITEM": a picker by its title, x:Name or the label above it, then the item shown as ITEM; a date picker takes the date as the user's choice in its dialog does.
        void Pick(Screen screen, string argument)
        {
            Shown shown = Named(screen.Items.Where(s => s.Element is DatePicker || s.Element is Picker), argument, out string item) ?? throw new PhoneException($"No picker for '{argument}'.");
            if (shown.Element is DatePicker datePicker)
            {
                if (!DateTime.TryParse(item, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime value))
                    throw new PhoneException($"'{item}' is no date; type it like 12/31/2026.");
                if (!datePicker.IsEnabled)
                    return;
                Focus(datePicker);
                datePicker.SetValueFromRenderer(DatePicker.DateProperty, value);
                Unfocus();
                return;
            }
            var picker = (Picker)shown.Element;
            int index = picker.Items.ToList().FindIndex(i => Same(i, item));
            if (index < 0)
                throw new PhoneException($"No item '{item}' in {picker.Title}; it has: {string.Join(", ", picker.Items)}.");
            if (picker.IsEnabled)
                picker.SelectedIndex = index;
        }

        // Back: closes a dialog or the menu, else the page handles it, else a modal page closes, else the app goes to the background.
        void Back(Screen screen)
        {
            if (screen.Dialog != null)
            {
                Dialogs.Answer(screen.Dialog, screen.Dialog.Dismiss);
                return;
            }
            Page root = Xamarin.Forms.Application.Current?.MainPage;
            if (root is Shell shell && shell.FlyoutIsPresented && shell.FlyoutBehavior == FlyoutBehavior.Flyout)
            {
                shell.FlyoutIsPresented = false;
                return;
            }
            if (root == null || root.SendBackButtonPressed())
                return;
            if (root.Navigation.ModalStack.Count > 0)
            {
                root.Navigation.PopModalAsync();
                return;
            }
            GoBackground();
        }
    }

    // A command the screen cannot carry out (nothing by that name, a dialog in the way...).
    public class PhoneException : Exception
    {
        public PhoneException(string message)
            : base(message)
        {
        }
    }
}
