/*
 * Keeps the app's shared state behind bindable properties and serves the icons its pages use.
 * Settings that must survive a restart are kept in Xamarin.Essentials Preferences. Secrets are
 * kept in SecureStorage, and any older plain Preferences copy is moved there on first read.
 * Session data such as the login result, the selected student and the search results live in
 * Application.Current.Properties, written through SetProperty. Static helpers read and write the
 * same keys as the instance properties, so code without an instance sees the same values, and most
 * accessors expect Application.Current to exist.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Essentials;
using JalraTro.Models;

namespace JalraTro.Shared
{
    /// <summary>
    /// Abstract base for bindable objects. Instance setters raise PropertyChanged for the property
    /// they change and for every property whose getter reads it, so bindings on dependent values
    /// refresh too.
    /// </summary>
    public abstract class Base : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by OnPropertyChanged. Static helpers in this class change the same stored values
        /// without raising it, so bindings learn of those changes only when something re-reads the
        /// property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called from inside a setter without an argument, the compiler passes the caller's
        /// member name. The setters here pass names explicitly so that one setter can also announce
        /// other properties. Renaming a property therefore means updating these strings as well.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Preferences

        public string UserUrl
        {
            get
            {
                return Preferences.Get("UserURL", "https://");
            }

            set
            {
                Preferences.Set("UserURL", value);
                OnPropertyChanged("UserUrl");
            }
        }

        public static string GetUserUrl()
        {
            return Preferences.Get("UserURL", string.Empty);
        }

        /// <summary>
        /// Persistent user name under "UserName", defaulting to an empty string. Unlike Password,
        /// it stays in plain Preferences.
        /// </summary>
        public string UserName
        {
            get
            {
                return Preferences.Get("UserName", string.Empty);
            }

            set
            {
                Preferences.Set("UserName", value);
                OnPropertyChanged("UserName");
            }
        }

        /// <summary>
        /// Goes through GetSecureValue and SetSecureValue. After any read or write, no copy of the
        /// value is left in plain Preferences under "Password".
        /// </summary>
        public string Password
        {
            get
            {
                return GetSecureValue("Password");
            }

            set
            {
                SetSecureValue("Password", value);
                OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// Persistent flag, false until first set. SetLoggedInToFalse clears it together with the
        /// stored credentials.
        /// </summary>
        public bool KeepLoggedIn
        {
            get
            {
                return Preferences.Get("KeepLoggedIn", false);
            }

            set
            {
                Preferences.Set("KeepLoggedIn", value);
                OnPropertyChanged("KeepLoggedIn");
            }
        }

        /// <summary>
        /// Static read of the same "KeepLoggedIn" key, for callers that have no instance.
        /// </summary>
        public static bool GetKeepLoggedIn()
        {
            return Preferences.Get("KeepLoggedIn", false);
        }

        /// <summary>
        /// Clears the stay-signed-in flag, the password and the Google token in one step.
        /// IdentityToken, UserName and the session values in Application.Current.Properties are
        /// left as they are. Being static, it raises no PropertyChanged, so bound views keep
        /// showing the old values until they read again.
        /// </summary>
        public static void SetLoggedInToFalse()
        {
            Preferences.Set("KeepLoggedIn", false);
            SetSecureValue("Password", string.Empty);
            SetSecureValue("GoogleToken", string.Empty);
        }

        /// <summary>
        /// Returns the secret for a key, or an empty string when neither store holds one. It also
        /// moves any value found only in Preferences into SecureStorage.
        /// </summary>
        private static string GetSecureValue(string key)
        {
            // GetAwaiter().GetResult() blocks the calling thread until the platform secure store
            // answers, which lets the property getters stay synchronous. A null result means the
            // secure store has no entry for this key.
            string value = SecureStorage.GetAsync(key).GetAwaiter().GetResult();
            if (value == null)
            {
                // Falls back to a plaintext copy kept in Preferences under the same key.
                value = Preferences.Get(key, string.Empty);
                if (!string.IsNullOrEmpty(value))
                {
                    // Moves the plaintext value into the secure store. SetSecureValue also deletes
                    // the Preferences entry. For example, if "Password" is only in Preferences as
                    // "abc", this call returns "abc", and from then on the value is read from
                    // SecureStorage and the plain copy is gone.
                    SetSecureValue(key, value);
                }
            }
            // Ensures callers receive an empty string rather than null when nothing is stored.
            return value ?? string.Empty;
        }

        /// <summary>
        /// Writes a secret, or deletes it when the value is null or empty.
        /// </summary>
        private static void SetSecureValue(string key, string value)
        {
            // Removing the plain copy first means every write, including a clear, leaves no
            // plaintext value behind.
            Preferences.Remove(key);
            if (string.IsNullOrEmpty(value))
            {
                // An empty value deletes the secure entry instead of storing "". GetSecureValue
                // then reads it as absent and returns an empty string.
                SecureStorage.Remove(key);
            }
            else
            {
                // Blocks until the secure store has saved the value, so a read made right after
                // this returns the new value.
                SecureStorage.SetAsync(key, value).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Saves the timeout as text produced by DateTime's ToString in the current culture. A null
        /// argument stores null, which GetTimeOut reads as "no timeout".
        /// </summary>
        public static void SetTimeOut(DateTime? timeout)
        {
            Preferences.Set("TimeOut", timeout.HasValue ? timeout.ToString() : null);
        }

        /// <summary>
        /// Returns null when no timeout text is stored or the stored text is empty.
        /// </summary>
        public static DateTime? GetTimeOut()
        {
            string value = Preferences.Get("TimeOut", null);
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            else
            {
                // Parses with the current culture, so it expects text written by SetTimeOut under
                // that same culture. Text that is not a valid date makes DateTime.Parse throw
                // FormatException.
                return DateTime.Parse(value);
            }
        }

        /// <summary>
        /// Gate for every login option. AllowLogin, AllowGoogleLogin, AllowMicrosoftLogin,
        /// AllowIdentityServerLogin and AllowForgotPassword each AND their own stored flag with
        /// this value, and AllowSsoLogin depends on it as well.
        /// </summary>
        public bool IsValidUrl
        {
            get
            {
                return Preferences.Get("IsValidUrl", false);
            }

            set
            {
                // The value is saved first, so the notifications that follow make bindings read
                // the dependent getters against the new value.
                Preferences.Set("IsValidUrl", value);
                OnPropertyChanged("IsValidUrl");
                // Every getter that reads IsValidUrl is announced here, because their results can
                // change even though their own stored flags did not.
                OnPropertyChanged("AllowLogin");
                OnPropertyChanged("AllowGoogleLogin");
                OnPropertyChanged("AllowMicrosoftLogin");
                OnPropertyChanged("AllowSsoLogin");
                OnPropertyChanged("AllowIdentityServerLogin");
                OnPropertyChanged("AllowForgotPassword");
            }
        }

        /// <summary>
        /// Effective value is the stored flag AND IsValidUrl. For example, with AllowLogin stored
        /// as true and IsValidUrl false, the getter returns false. Once IsValidUrl is set to true,
        /// it returns true without AllowLogin being written again.
        /// </summary>
        public bool AllowLogin
        {
            get
            {
                return IsValidUrl && Preferences.Get("AllowLogin", false);
            }

            // Stores the raw flag, which the getter still masks with IsValidUrl.
            set
            {
                Preferences.Set("AllowLogin", value);
                OnPropertyChanged("AllowLogin");
            }
        }

        /// <summary>
        /// Computed and read-only: true when the URL is valid and either Google or Microsoft login
        /// is allowed. The setters of IsValidUrl, AllowGoogleLogin and AllowMicrosoftLogin raise
        /// its change notification.
        /// </summary>
        public bool AllowSsoLogin
        {
            get
            {
                return IsValidUrl && (AllowGoogleLogin || AllowMicrosoftLogin);
            }
        }


        /// <summary>
        /// Stored flag masked by IsValidUrl. Its setter also announces AllowSsoLogin, which is
        /// derived from this value.
        /// </summary>
        public bool AllowGoogleLogin
        {
            get
            {
                return IsValidUrl && Preferences.Get("AllowGoogleLogin", false);
            }

            set
            {
                Preferences.Set("AllowGoogleLogin", value);
                OnPropertyChanged("AllowGoogleLogin");
                OnPropertyChanged("AllowSsoLogin");
            }
        }

        /// <summary>
        /// Google token kept in the secure store. The setter raises no change notification, and an
        /// empty value deletes the entry. SetLoggedInToFalse clears it.
        /// </summary>
        public string GoogleToken
        {
            get
            {
                return GetSecureValue("GoogleToken");
            }

            set
            {
                SetSecureValue("GoogleToken", value);
            }

        }

        /// <summary>
        /// Stored flag masked by IsValidUrl. Like AllowGoogleLogin, its setter also announces
        /// AllowSsoLogin.
        /// </summary>
        public bool AllowMicrosoftLogin
        {
            get
            {
                return IsValidUrl && Preferences.Get("AllowMicrosoftLogin", false);
            }

            set
            {
                Preferences.Set("AllowMicrosoftLogin", value);
                OnPropertyChanged("AllowMicrosoftLogin");
                OnPropertyChanged("AllowSsoLogin");
            }
        }

        /// <summary>
        /// Stored flag masked by IsValidUrl. No other property is derived from it, so its setter
        /// announces only itself.
        /// </summary>
        public bool AllowIdentityServerLogin
        {
            get
            {
                return IsValidUrl && Preferences.Get("AllowIdentityServerLogin", false);
            }

            set
            {
                Preferences.Set("AllowIdentityServerLogin", value);
                OnPropertyChanged("AllowIdentityServerLogin");
            }
        }

        /// <summary>
        /// Plain persistent string, empty by default. Changes are announced to bindings.
        /// </summary>
        public string IdentityServerAuthority
        {
            get
            {
                return Preferences.Get("IdentityServerAuthority", string.Empty);
            }

            set
            {
                Preferences.Set("IdentityServerAuthority", value);
                OnPropertyChanged("IdentityServerAuthority");
            }
        }

        /// <summary>
        /// Identity token kept in the secure store, with the same migration and clearing rules as
        /// Password. Its setter raises no change notification, and SetLoggedInToFalse leaves it
        /// untouched.
        /// </summary>
        public string IdentityToken
        {
            get
            {
                return GetSecureValue("IdentityToken");
            }

            set
            {
                SetSecureValue("IdentityToken", value);
            }
        }

        /// <summary>
        /// Plain persistent string, empty by default. The setter raises no PropertyChanged, so
        /// bindings will not see updates.
        /// </summary>
        public string IdentityServerUri
        {
            get
            {
                return Preferences.Get("IdentityServerUri", string.Empty);
            }

            set
            {
                Preferences.Set("IdentityServerUri", value);
            }
        }

        /// <summary>
        /// Stored flag masked by IsValidUrl. It is announced by its own setter and by the
        /// IsValidUrl setter.
        /// </summary>
        public bool AllowForgotPassword
        {
            get
            {
                return IsValidUrl && Preferences.Get("AllowForgotPassword", false);
            }

            set
            {
                Preferences.Set("AllowForgotPassword", value);
                OnPropertyChanged("AllowForgotPassword");
            }
        }

        /// <summary>
        /// Persistent flag, false by default. It does not depend on IsValidUrl.
        /// </summary>
        public bool IsVisibleLanguageChangeDropdown
        {
            get
            {
                return Preferences.Get("IsVisibleLanguageChangeDropdown", false);
            }

            set
            {
                Preferences.Set("IsVisibleLanguageChangeDropdown", value);
                OnPropertyChanged("IsVisibleLanguageChangeDropdown");
            }
        }

        /// <summary>
        /// The getter turns the culture code kept in Application.Current.Properties into an
        /// upper-case display name. The setter stores whatever it is given as that code, so it
        /// expects a code such as "en" or "es", not a display name.
        /// </summary>
        public string SelectedLanguage
        {
            get
            {
                // When no culture has been stored, the fallback at the end returns "ENGLISH".
                if (Application.Current.Properties.ContainsKey("SelectedLanguageCulture"))
                {
                    string languageName = string.Empty;
                    // "en" gives "ENGLISH" and "es" gives "ESPAÑOL". Any other code leaves
                    // languageName empty, so the getter returns an empty string.
                    switch (Application.Current.Properties["SelectedLanguageCulture"].ToString())
                    {
                        case "en":
                            languageName = "English";
                            break;

                        case "es":
                            languageName = "Español";
                            break;
                    }
                    return languageName.ToUpper();
                }
                return "ENGLISH";
            }

            set
            {
                // A null value removes the key through SetProperty, so the getter goes back to
                // returning "ENGLISH".
                SetProperty("SelectedLanguageCulture", value);
                OnPropertyChanged("SelectedLanguage");
            }
        }

        /// <summary>
        /// Session value with no change notification. A missing key, a null entry or a whitespace
        /// string all read as PersonType.None.
        /// </summary>
        public PersonType LoginPersonType
        {
            get
            {
                // Reading the indexer is safe here only because ContainsKey is checked first, and
                // the || stops evaluation at the first true test.
                if (!Application.Current.Properties.ContainsKey("LoginPersonType") || Application.Current.Properties["LoginPersonType"] == null || string.IsNullOrWhiteSpace(Application.Current.Properties["LoginPersonType"].ToString()))
                {
                    return PersonType.None;
                }
                else
                {
                    // Parses the stored value's string form. This works both for a boxed
                    // PersonType stored by the setter and for its name stored as text. A name that
                    // is not a PersonType member makes Enum.Parse throw ArgumentException.
                    return (PersonType)Enum.Parse(typeof(PersonType), Application.Current.Properties["LoginPersonType"].ToString());
                }
            }

            set
            {
                // Stores the enum value itself. IsPersonStudent compares it by its string form.
                SetProperty("LoginPersonType", value);
            }
        }

        /// <summary>
        /// Returns a new, empty LoginResults when none is stored. That instance is not saved, so
        /// changes made to it are lost. A stored value of another type reads as null because of the
        /// 'as' cast.
        /// </summary>
        public LoginResults UserData
        {
            get
            {
                if (!Application.Current.Properties.ContainsKey("UserData"))
                {
                    return new LoginResults();
                }
                else
                {
                    return Application.Current.Properties["UserData"] as LoginResults;
                }
            }

            set
            {
                // Null removes the stored login result. IsNewAccount then returns false, and the
                // getters return a fresh empty instance.
                SetProperty("UserData", value);
            }
        }

        /// <summary>
        /// Static twin of the UserData getter, with the same fallback to an unsaved empty instance.
        /// </summary>
        public static LoginResults GetUserData()
        {
            if (!Application.Current.Properties.ContainsKey("UserData"))
            {
                return new LoginResults();
            }
            else
            {
                return Application.Current.Properties["UserData"] as LoginResults;
            }
        }

        /// <summary>
        /// False when no login result is stored. Otherwise it returns that result's NewAccount
        /// flag.
        /// </summary>
        public static bool IsNewAccount()
        {
            if (!Application.Current.Properties.ContainsKey("UserData"))
            {
                return false;
            }
            else
            {
                // A stored value that is not a LoginResults would make the cast null and the
                // property access throw.
                return (Application.Current.Properties["UserData"] as LoginResults).NewAccount;
            }
        }


        /// <summary>
        /// True for a student login, or when any StudentRecords value has been stored. SetProperty
        /// removes the key on null, so a present key means a non-null value was set.
        /// </summary>
        public static bool AllowNotifications()
        {
            return IsPersonStudent() || Application.Current.Properties.ContainsKey("StudentRecords");
        }


        /// <summary>
        /// Clears the flag on the stored LoginResults object in place, without replacing it.
        /// UserData must have been stored first, because the indexer is read without a ContainsKey
        /// check.
        /// </summary>
        public static void SetNewAccountToFalse()
        {
            (Application.Current.Properties["UserData"] as LoginResults).NewAccount = false;
        }

        /// <summary>
        /// Sets all five push preferences on the stored login result to the same value, in place.
        /// Like SetNewAccountToFalse, it requires UserData to be stored already and raises no
        /// change notification.
        /// </summary>
        public static void SetPushSettings(bool push)
        {
            (Application.Current.Properties["UserData"] as LoginResults).PushNotifications = push;
            (Application.Current.Properties["UserData"] as LoginResults).PushAssignmentGraded = push;
            (Application.Current.Properties["UserData"] as LoginResults).PushDailyAttendanceNotification = push;
            (Application.Current.Properties["UserData"] as LoginResults).PushDirectNotification = push;
            (Application.Current.Properties["UserData"] as LoginResults).PushMarkingPeriodGrades = push;
        }

        /// <summary>
        /// Returns null when there is no current application or no stored header.
        /// </summary>
        public string AuthHeader
        {
            get
            {
                // Uses the static reader, which is the only accessor here that checks
                // Application.Current for null.
                return GetAuthHeader();
            }

            set
            {
                // Raises no PropertyChanged. Assigning null removes the header from the session.
                SetProperty("AuthHeader", value);
            }
        }

        /// <summary>
        /// Null when no search text is stored. Otherwise it returns the stored object's string
        /// form.
        /// </summary>
        public string SearchStudentText
        {
            get
            {
                if (!Application.Current.Properties.ContainsKey("SearchStudentText"))
                {
                    return null;
                }
                else
                {
                    return Application.Current.Properties["SearchStudentText"].ToString();
                }
            }

            set
            {
                SetProperty("SearchStudentText", value);
            }
        }

        /// <summary>
        /// Static reader used by the AuthHeader getter and by callers without an instance.
        /// </summary>
        public static string GetAuthHeader()
        {
            // TryGetValue does a single lookup. A stored null value also yields null through ?.,
            // so both the missing and the null cases return null.
            return Application.Current != null && Application.Current.Properties.TryGetValue("AuthHeader", out object authHeader) ? authHeader?.ToString() : null;
        }

        /// <summary>
        /// The selected student for the session, or null when none is stored. The setter raises no
        /// notification.
        /// </summary>
        public StudentRecord Student
        {
            get
            {
                if (!Application.Current.Properties.ContainsKey("StudentRecord"))
                {
                    return null;
                }
                else
                {
                    return Application.Current.Properties["StudentRecord"] as StudentRecord;
                }
            }

            set
            {
                SetProperty("StudentRecord", value);
            }
        }

        /// <summary>
        /// Static twin of the Student getter, returning null when no student is stored.
        /// </summary>
        public static StudentRecord GetStudent()
        {
            if (!Application.Current.Properties.ContainsKey("StudentRecord"))
            {
                return null;
            }
            else
            {
                return Application.Current.Properties["StudentRecord"] as StudentRecord;
            }
        }

        /// <summary>
        /// Compares string forms, so the check holds whether LoginPersonType was stored as the enum
        /// or as its name. It is false when the key is missing or holds null.
        /// </summary>
        public static bool IsPersonStudent()
        {
            if (Application.Current.Properties.ContainsKey("LoginPersonType") && Application.Current.Properties["LoginPersonType"] != null)
            {
                return Application.Current.Properties["LoginPersonType"].ToString() == PersonType.Student.ToString();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Null when no records are stored. Unlike the other collection setters, this one raises no
        /// PropertyChanged.
        /// </summary>
        public ObservableCollection<StudentRecord> StudentRecords
        {
            get
            {
                if (!Application.Current.Properties.ContainsKey("StudentRecords"))
                {
                    return null;
                }
                else
                {
                    return Application.Current.Properties["StudentRecords"] as ObservableCollection<StudentRecord>;
                }
            }

            set
            {
                SetProperty("StudentRecords", value);
            }
        }

        /// <summary>
        /// Null until set. The setter stores the collection and then announces the change.
        /// </summary>
        public ObservableCollection<StudentRecord> ParentStudentRecords
        {
            get
            {
                if (!Application.Current.Properties.ContainsKey("ParentStudentRecords"))
                {
                    return null;
                }
                else
                {
                    return Application.Current.Properties["ParentStudentRecords"] as ObservableCollection<StudentRecord>;
                }
            }

            set
            {
                SetProperty("ParentStudentRecords", value);
                OnPropertyChanged("ParentStudentRecords");
            }
        }

        /// <summary>
        /// Null until set. SearchRecordsCount is derived from it, so the setter announces both.
        /// </summary>
        public ObservableCollection<StudentLocatorDisplayDetails> SearchRecords
        {
            get
            {
                if (!Application.Current.Properties.ContainsKey("SearchRecords"))
                {
                    return null;
                }
                else
                {
                    return Application.Current.Properties["SearchRecords"] as ObservableCollection<StudentLocatorDisplayDetails>;
                }
            }

            set
            {
                SetProperty("SearchRecords", value);
                OnPropertyChanged("SearchRecords");
                OnPropertyChanged("SearchRecordsCount");
            }
        }

        /// <summary>
        /// Localized count label. More than one record uses the "StudentsFoundMsgLabel" text;
        /// exactly one or zero records use "StudentFoundMsgLabel". For example, 3 records give "3 "
        /// followed by the plural text, while an empty collection gives "0 " followed by the
        /// singular text.
        /// </summary>
        public string SearchRecordsCount
        {
            get
            {
                if (SearchRecords != null)
                {
                    if (SearchRecords.Count > 1)
                    {
                        return $"{SearchRecords.Count} {Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager.Current.GetValue("StudentsFoundMsgLabel")}";
                    }
                    else
                    {
                        return $"{SearchRecords.Count} {Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager.Current.GetValue("StudentFoundMsgLabel")}";
                    }

                }
                else
                {
                    // No stored search result reads as zero with the plural label, which differs
                    // from an empty collection.
                    return $"0 {Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager.Current.GetValue("StudentsFoundMsgLabel")}";
                }

            }
        }

        /// <summary>
        /// Null until set. The setter stores the collection and announces it.
        /// </summary>
        public ObservableCollection<BuildingSchoolLevelCycleDay> BuildingSchoolLevelCycleDays
        {
            get
            {
                if (!Application.Current.Properties.ContainsKey("BuildingSchoolLevelCycleDays"))
                {
                    return null;
                }
                else
                {
                    return Application.Current.Properties["BuildingSchoolLevelCycleDays"] as ObservableCollection<BuildingSchoolLevelCycleDay>;
                }
            }

            set
            {
                SetProperty("BuildingSchoolLevelCycleDays", value);
                OnPropertyChanged("BuildingSchoolLevelCycleDays");
            }
        }

        /// <summary>
        /// Returns a new empty collection when none is stored. That collection is not saved, so
        /// items added to it are not kept unless it is assigned back through the setter.
        /// </summary>
        public ObservableCollection<Message> Messages
        {
            get
            {
                if (!Application.Current.Properties.ContainsKey("Messages"))
                {
                    return new ObservableCollection<Message>();
                }
                else
                {
                    return Application.Current.Properties["Messages"] as ObservableCollection<Message>;
                }
            }

            set
            {
                SetProperty("Messages", value);
                OnPropertyChanged("Messages");
            }
        }

        #endregion

        #region Notification Information

        /// <summary>
        /// Returns a new empty list when none is stored. Like Messages, that list is not saved
        /// until it is passed to SetNotificationsList.
        /// </summary>
        public static List<Tuple<string, string>> GetNotificationsList()
        {
            if (!Application.Current.Properties.ContainsKey("NotificationsList"))
            {
                return new List<Tuple<string, string>>();
            }
            else
            {
                return Application.Current.Properties["NotificationsList"] as List<Tuple<string, string>>;
            }
        }

        /// <summary>
        /// Adds the key or replaces its value. Unlike SetProperty, a null list is stored as a null
        /// entry rather than removing the key, and GetNotificationsList then returns null.
        /// </summary>
        public static void SetNotificationsList(List<Tuple<string, string>> notifications)
        {
            if (Application.Current.Properties.ContainsKey("NotificationsList"))
            {
                Application.Current.Properties["NotificationsList"] = notifications;
            }
            else
            {
                Application.Current.Properties.Add("NotificationsList", notifications);
            }
        }

        /// <summary>
        /// Remove does nothing when the key is absent, so calling this twice is harmless.
        /// </summary>
        public static void ClearNotificationsList()
        {
            Application.Current.Properties.Remove("NotificationsList");
        }


        #endregion

        /// <summary>
        /// Shared writer for session values in Application.Current.Properties. It raises no
        /// PropertyChanged itself, so callers that need bindings to refresh announce the change
        /// after calling it.
        /// </summary>
        public void SetProperty(string key, object value)
        {
            //Need to set null to remove property.
            if (value is null)
            {
                Application.Current.Properties.Remove(key);
            }
            else
            {
                // Add throws for a key that is already present, so an existing key is overwritten
                // through the indexer instead.
                if (Application.Current.Properties.ContainsKey(key))
                {
                    Application.Current.Properties[key] = value;
                }
                else
                {
                    Application.Current.Properties.Add(key, value);
                }
            }
        }

        /// <summary>
        /// Each icon getter builds a new FontImageSource on every read, so changes to the app
        /// resources show up the next time it is read. The font family is an
        /// OnPlatform&lt;string&gt; resource, which is implicitly converted to the value for the
        /// running platform. A missing resource key makes the lookup throw.
        /// </summary>
        public FontImageSource MenuImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF0C9",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationSecondary"]
                };
            }
        }

        /// <summary>
        /// Same construction as MenuImageSource, using its own glyph and the "NavigationSecondary"
        /// colour resource.
        /// </summary>
        public FontImageSource BackImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF053",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationSecondary"]
                };
            }
        }

        /// <summary>
        /// Same pattern as the other navigation icons: size 24, colour from "NavigationSecondary".
        /// </summary>
        public FontImageSource RefreshImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF2F1",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationSecondary"]
                };
            }
        }

        /// <summary>
        /// Flyout variant of the find icon, coloured with "NavigationPrimary". FindImageSource
        /// below uses the same glyph with "NavigationSecondary".
        /// </summary>
        public FontImageSource FindImageSourceFlyout
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF002",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Same glyph as FindImageSourceFlyout, differing only in the colour resource.
        /// </summary>
        public FontImageSource FindImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF002",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationSecondary"]
                };
            }
        }

        /// <summary>
        /// Flyout variant coloured with "NavigationPrimary".
        /// </summary>
        public FontImageSource HomeImageSourceFlyout
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF015",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Sets no Color, so the icon keeps FontImageSource's default colour or whatever the view
        /// using it applies. The same holds for the other non-flyout tab icons below.
        /// </summary>
        public FontImageSource HomeImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF015",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24
                };
            }
        }

        /// <summary>
        /// Flyout variant with an explicit "NavigationPrimary" colour. StudentImageSource below
        /// shares the glyph but sets no colour.
        /// </summary>
        public FontImageSource StudentImageSourceFlyout
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF007",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Sets no colour, like HomeImageSource.
        /// </summary>
        public FontImageSource StudentImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF007",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24
                };
            }
        }

        /// <summary>
        /// Flyout variant coloured with "NavigationUnselectedPrimary", as are the grades,
        /// assignments and attendance flyout icons.
        /// </summary>
        public FontImageSource ScheduleImageSourceFlyout
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF073",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationUnselectedPrimary"]
                };
            }
        }

        /// <summary>
        /// Sets no colour, like the other tab icons.
        /// </summary>
        public FontImageSource ScheduleImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF073",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24
                };
            }
        }

        /// <summary>
        /// Uses the "CustomSchoolTool" font family resource instead of the FontAwesome one. The
        /// glyph must therefore exist in that custom font.
        /// </summary>
        public FontImageSource GradesImageSourceFlyout
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uE901",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["CustomSchoolTool"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationUnselectedPrimary"]
                };
            }
        }

        /// <summary>
        /// Same custom font and glyph as the flyout variant, with no colour set.
        /// </summary>
        public FontImageSource GradesImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uE901",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["CustomSchoolTool"],
                    Size = 24
                };
            }
        }

        /// <summary>
        /// Uses the "CustomSchoolTool" font, like GradesImageSourceFlyout.
        /// </summary>
        public FontImageSource AssignmentsImageSourceFlyout
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uE900",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["CustomSchoolTool"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationUnselectedPrimary"]
                };
            }
        }

        /// <summary>
        /// Custom-font icon with no colour set.
        /// </summary>
        public FontImageSource AssignmentsImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uE900",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["CustomSchoolTool"],
                    Size = 24
                };
            }
        }

        /// <summary>
        /// FontAwesome flyout icon coloured with "NavigationUnselectedPrimary".
        /// </summary>
        public FontImageSource AttendanceImageSourceFlyout
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF46C",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationUnselectedPrimary"]
                };
            }
        }

        /// <summary>
        /// Sets no colour, like the other tab icons.
        /// </summary>
        public FontImageSource AttendanceImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF46C",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24
                };
            }
        }

        /// <summary>
        /// Size 24, coloured with "NavigationPrimary".
        /// </summary>
        public FontImageSource DiscussionsImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF4B6",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Size 24, coloured with "NavigationPrimary".
        /// </summary>
        public FontImageSource SettingsImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF013",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Shares its glyph, size and colour with AlertImageSource and NotificationAlertSource.
        /// Each getter still returns its own new instance.
        /// </summary>
        public FontImageSource NotificationImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF0F3",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Uses a different glyph from NotificationImageSource and the "NavigationSecondary"
        /// colour.
        /// </summary>
        public FontImageSource NotificationSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF4A6",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationSecondary"]
                };
            }
        }

        /// <summary>
        /// Size 24, coloured with "NavigationPrimary".
        /// </summary>
        public FontImageSource HelpImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF059",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Size 24, coloured with "NavigationPrimary".
        /// </summary>
        public FontImageSource SignoutImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF2F5",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Size 24, coloured with "NavigationPrimary".
        /// </summary>
        public FontImageSource LoginImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF2F6",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Identical in glyph, size and colour to NotificationImageSource.
        /// </summary>
        public FontImageSource AlertImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF0F3",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Size 24, coloured with "NavigationPrimary".
        /// </summary>
        public FontImageSource EditUrlSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF044",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Same glyph as RightArrowImageSource, but size 24 with the "NavigationSecondary" colour.
        /// </summary>
        public FontImageSource SaveUrlSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF054",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationSecondary"]
                };
            }
        }

        /// <summary>
        /// Size 24, coloured with "NavigationPrimary".
        /// </summary>
        public FontImageSource SendMessageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF1D8",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Same glyph as ParticipantsSource, differing only in colour ("NavigationSecondary"
        /// instead of "NavigationPrimary").
        /// </summary>
        public FontImageSource MembersSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF500",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationSecondary"]
                };
            }
        }

        /// <summary>
        /// Student-contact icons use the "TextBlueSecondary" colour. This one is size 24; the rest
        /// of the group are size 32.
        /// </summary>
        public FontImageSource StudentContactPrimarySource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF015",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["TextBlueSecondary"]
                };
            }
        }

        /// <summary>
        /// Size 32, the common size for the student-contact icons below.
        /// </summary>
        public FontImageSource StudentContactReceivesEmailSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF0E0",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 32,
                    Color = (Color)Application.Current.Resources["TextBlueSecondary"]
                };
            }
        }

        /// <summary>
        /// Size 32, coloured with "TextBlueSecondary".
        /// </summary>
        public FontImageSource StudentContactPickupSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF357",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 32,
                    Color = (Color)Application.Current.Resources["TextBlueSecondary"]
                };
            }
        }

        /// <summary>
        /// Size 32, coloured with "TextBlueSecondary".
        /// </summary>
        public FontImageSource StudentContactCustodyAlertSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF456",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 32,
                    Color = (Color)Application.Current.Resources["TextBlueSecondary"]
                };
            }
        }

        /// <summary>
        /// Size 32, coloured with "TextBlueSecondary".
        /// </summary>
        public FontImageSource StudentContactParentPortalSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF108",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 32,
                    Color = (Color)Application.Current.Resources["TextBlueSecondary"]
                };
            }
        }

        /// <summary>
        /// Size 32, coloured with "TextBlueSecondary".
        /// </summary>
        public FontImageSource StudentContactRestrictedViewSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF30D",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 32,
                    Color = (Color)Application.Current.Resources["TextBlueSecondary"]
                };
            }
        }

        /// <summary>
        /// Same glyph as NotificationAlertSource, but with the "NavigationSecondary" colour.
        /// </summary>
        public FontImageSource NotificationAlertStudentSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF0F3",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationSecondary"]
                };
            }
        }

        /// <summary>
        /// Same glyph, size and colour as NotificationImageSource.
        /// </summary>
        public FontImageSource NotificationAlertSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF0F3",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Size 24, coloured with "NavigationPrimary".
        /// </summary>
        public FontImageSource NavigateTeacherPageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF51C",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Same glyph as EmailImageSource, but with the "NavigationPrimary" colour instead of
        /// "TextBlueSecondary".
        /// </summary>
        public FontImageSource FacultyEmailsSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF0E0",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// The largest icon here at size 64, coloured with the "LayoutPrimaryBackground" resource
        /// rather than a navigation colour.
        /// </summary>
        public FontImageSource PhotoBlankImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF007",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 64,
                    Color = (Color)Application.Current.Resources["LayoutPrimaryBackground"]
                };
            }
        }

        /// <summary>
        /// Size 18, coloured with "NavigationSecondary".
        /// </summary>
        public FontImageSource DownArrowImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF078",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 18,
                    Color = (Color)Application.Current.Resources["NavigationSecondary"]
                };
            }
        }

        /// <summary>
        /// Size 24, coloured with "NavigationSecondary".
        /// </summary>
        public FontImageSource InfoImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF05A",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationSecondary"]
                };
            }
        }

        /// <summary>
        /// Same glyph as TimesImageSource and AbsentImageSource, but size 24 with the navigation
        /// colour.
        /// </summary>
        public FontImageSource CloseImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF00D",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationSecondary"]
                };
            }
        }

        /// <summary>
        /// Size 24, coloured with "NavigationPrimary".
        /// </summary>
        public FontImageSource ContactImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF2B9",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Size 24, coloured with "NavigationSecondary".
        /// </summary>
        public FontImageSource TeacherImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF63D",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationSecondary"]
                };
            }
        }

        /// <summary>
        /// Left and right arrows share size 13 and the "NavigationPrimary" colour.
        /// </summary>
        public FontImageSource LeftArrowImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF053",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 13,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Mirror of LeftArrowImageSource with its own glyph.
        /// </summary>
        public FontImageSource RightArrowImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF054",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 13,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Same glyph and size as LeftArrowImageSource, coloured with
        /// "NavigationUnselectedSecondary" instead.
        /// </summary>
        public FontImageSource DisableLeftArrowImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF053",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 13,
                    Color = (Color)Application.Current.Resources["NavigationUnselectedSecondary"]
                };
            }
        }

        /// <summary>
        /// Check, clock and times icons share size 19, each coloured with its own resource
        /// ("CheckBg", "ClockBg", "TimesBg").
        /// </summary>
        public FontImageSource CheckImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF00C",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 19,
                    Color = (Color)Application.Current.Resources["CheckBg"]
                };
            }
        }

        /// <summary>
        /// Same glyph and colour resource as TardyImageSource, at size 19 instead of 24.
        /// </summary>
        public FontImageSource ClockImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF017",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 19,
                    Color = (Color)Application.Current.Resources["ClockBg"]
                };
            }
        }

        /// <summary>
        /// Same glyph and colour resource as AbsentImageSource, at size 19.
        /// </summary>
        public FontImageSource TimesImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF00D",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 19,
                    Color = (Color)Application.Current.Resources["TimesBg"]
                };
            }
        }

        /// <summary>
        /// Same glyph as FindImageSource, coloured with "NavigationPrimary".
        /// </summary>
        public FontImageSource SearchImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF002",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Same glyph as SearchImageSource, but coloured with "LayoutLightBlueBackground".
        /// </summary>
        public FontImageSource SearchSelectedImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF002",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["LayoutLightBlueBackground"]
                };
            }
        }

        /// <summary>
        /// Same glyph as InfoLocationImageSource, at size 24 with a resource colour.
        /// </summary>
        public FontImageSource LocationImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF3C5",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Same glyph as MembersSource, coloured with "NavigationPrimary".
        /// </summary>
        public FontImageSource ParticipantsSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF500",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["NavigationPrimary"]
                };
            }
        }

        /// <summary>
        /// Same glyph as StudentContactReceivesEmailSource, at size 24 instead of 32.
        /// </summary>
        public FontImageSource EmailImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF0E0",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["TextBlueSecondary"]
                };
            }
        }

        /// <summary>
        /// Same glyph and "TimesBg" colour as TimesImageSource, at size 24.
        /// </summary>
        public FontImageSource AbsentImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF00D",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["TimesBg"]
                };
            }
        }

        /// <summary>
        /// Same glyph and "ClockBg" colour as ClockImageSource, at size 24.
        /// </summary>
        public FontImageSource TardyImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF017",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["ClockBg"]
                };
            }
        }

        /// <summary>
        /// Size 24, coloured with the "TextBluePrimary" resource.
        /// </summary>
        public FontImageSource EarlyDismissalImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF5D5",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 24,
                    Color = (Color)Application.Current.Resources["TextBluePrimary"]
                };
            }
        }

        /// <summary>
        /// The smallest icon here at size 11, coloured with "TextBlueSecondary".
        /// </summary>
        public FontImageSource ViewMoreArrowImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF054",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 11,
                    Color = (Color)Application.Current.Resources["TextBlueSecondary"]
                };
            }
        }

        /// <summary>
        /// The only icon with a fixed colour, Color.White, instead of an app resource, so it does
        /// not follow resource changes.
        /// </summary>
        public FontImageSource InfoLocationImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF3C5",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 21,
                    Color = Color.White
                };
            }
        }

        /// <summary>
        /// Size 36, coloured with "TimesBg". CheckedImageSource below uses the same size with
        /// "CheckBg".
        /// </summary>
        public FontImageSource CrossImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF057",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 36,
                    Color = (Color)Application.Current.Resources["TimesBg"]
                };
            }
        }

        /// <summary>
        /// Size 36, paired with CrossImageSource, coloured with "CheckBg".
        /// </summary>
        public FontImageSource CheckedImageSource
        {
            get
            {
                return new FontImageSource()
                {
                    Glyph = "\uF058",
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
                    Size = 36,
                    Color = (Color)Application.Current.Resources["CheckBg"]
                };
            }
        }
    }
}
