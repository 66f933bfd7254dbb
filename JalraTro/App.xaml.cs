/*
 * Sets up the application: it applies a saved UI language, starts on the login shell, and handles
 * push notifications and the session timeout across lifecycle events. A notification that arrives
 * while the app is in the foreground is shown at once as an alert. One received in the background,
 * or opened from the system, is stored through Base as a header/message pair, with duplicates
 * skipped, and is shown on start or resume. OnSleep stores an expiry time, and OnResume compares
 * it with the clock to choose between returning to login and showing stored notifications. The
 * static IsInForeground flag steers both paths.
 */
using Plugin.AzurePushNotification;
using Plugin.GoogleClient;
using JalraTro.Models;
using JalraTro.Resources;
using JalraTro.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            SetLanguage();
            MainPage = new AppShellLogin();
        }
        private void SetLanguage()
        {
            // Subscribing before the saved culture is assigned below means that assignment raises
            // PropertyChanged, so AppResources follows the restored language too.
            LocalizationResourceManager.Current.PropertyChanged += Current_PropertyChanged;
            LocalizationResourceManager.Current.Init(AppResources.ResourceManager);
            // A language chosen in an earlier run of the app is applied again.
            if (Properties.TryGetValue("SelectedLanguageCulture", out object culture))
                LocalizationResourceManager.Current.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(culture.ToString());
        }
        private void Current_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Keeps the static resource culture in step, so generated resource lookups return text
            // in the selected language.
            AppResources.Culture = LocalizationResourceManager.Current.CurrentCulture;
        }
        public static bool IsInForeground { get; set; }
        protected override void OnStart()
        {
            //Azure Implementation of Notifications
            IsInForeground = true;
            CrossAzurePushNotification.Current.OnNotificationReceived += (s, p) =>
            {
                // The first data key containing "header" anywhere in its name supplies the title,
                // and the first containing "message" supplies the body; a missing key gives an
                // empty string.
                string header = p.Data.Any(o => o.Key.Contains("header")) ? p.Data.First(o => o.Key.Contains("header")).Value.ToString() : string.Empty;
                string message = p.Data.Any(o => o.Key.Contains("message")) ? p.Data.First(o => o.Key.Contains("message")).Value.ToString() : string.Empty;
                if (IsInForeground)
                {
                    Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(header, message, "OK"));
                }
                else
                {
                    // An identical header/message pair already in the stored list is not added
                    // again, so a repeated push is kept once.
                    List<Tuple<string, string>> notifications = Base.GetNotificationsList();
                    if (!notifications.Any(o => o.Item1 == header && o.Item2 == message))
                        notifications.Add(new Tuple<string, string>(header, message));
                    Base.SetNotificationsList(notifications);
                }
            };
            // Opened notifications are stored whether or not the app is in the foreground;
            // DisplayNotifications on start or resume shows them.
            CrossAzurePushNotification.Current.OnNotificationOpened += (s, p) =>
            {
                List<Tuple<string, string>> notifications = Base.GetNotificationsList();
                string header = p.Data.Any(o => o.Key.Contains("header")) ? p.Data.First(o => o.Key.Contains("header")).Value.ToString() : string.Empty;
                string message = p.Data.Any(o => o.Key.Contains("message")) ? p.Data.First(o => o.Key.Contains("message")).Value.ToString() : string.Empty;
                if (!notifications.Any(o => o.Item1 == header && o.Item2 == message))
                    notifications.Add(new Tuple<string, string>(header, message));
                Base.SetNotificationsList(notifications);
            };
            DisplayNotifications();
        }

        protected override void OnSleep()
        {
            IsInForeground = false;
            //Al app en background se crea un timeout para volver a Login al iniciar de nuevo
            LoginResults userData = Base.GetUserData();
            // For example, a Timeout of 15 at 10:00 stores 10:15; with no user data, null is
            // stored, meaning no expiry.
            Base.SetTimeOut(userData == null ? (DateTime?)null : DateTime.Now.AddMinutes(userData.Timeout));
        }

        protected override void OnResume()
        {
            IsInForeground = true;
            //Al app en foreground se delega la creación del timeout para el login
            DateTime? timeOut = Base.GetTimeOut();
            // Clearing the stored value means an old expiry is not checked again on a later
            // resume.
            Base.SetTimeOut(null);
            // Once the expiry has passed, the login shell replaces the main page and stored
            // notifications stay saved.
            if (timeOut != null && timeOut <= DateTime.Now) Application.Current.MainPage = new AppShellLogin();
            //De lo contrario se muestran las notificaciones
            else DisplayNotifications();
        }

        private void DisplayNotifications()
        {
            if (IsInForeground)
            {
                List<Tuple<string, string>> notifications = Base.GetNotificationsList();
                // Reversing the stored list puts the most recently added pair first when the
                // alerts are queued.
                notifications.Reverse();
                foreach (Tuple<string, string> notification in notifications)
                    Device.BeginInvokeOnMainThread(async () => { if (!string.IsNullOrWhiteSpace(notification.Item1) && !string.IsNullOrWhiteSpace(notification.Item2)) { await Application.Current.MainPage.DisplayAlert(notification.Item1, notification.Item2, "OK"); } });
                // The list is cleared as soon as the alerts are queued, without waiting for them
                // to be dismissed.
                Base.ClearNotificationsList();
            }
        }
    }
}
