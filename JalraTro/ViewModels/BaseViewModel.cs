/*
 * Acts as the common view model behind the app's pages. It exposes bindable popup, search, busy
 * and sub-navigation properties, and commands for logout, email, phone calls, language and page
 * switching. After sign-in, LoadAfterLogin fetches the home detail and copies it into UserData,
 * LoginPersonType and the student collections, then calls LoadPage, which installs a fresh
 * AppShell and routes by person type. SetFlyoutMenu prunes that shell's root items and inserts
 * hidden per-student items, and GotoPage later navigates to their routes. Student, StudentRecords
 * and UserData are shared state these methods read and overwrite, so the order LoadAfterLogin,
 * LoadPage, SetFlyoutMenu, GotoPage matters.
 */
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using Plugin.AzurePushNotification;
using JalraTro.Models;
using JalraTro.Shared;
using JalraTro.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JalraTro.ViewModels
{
    /// <summary>
    /// Every property setter here raises OnPropertyChanged with its own name so bindings refresh.
    /// Most raise it on every assignment, even for an unchanged value; Title and
    /// StudentNameInitials skip empty and unchanged values instead.
    /// </summary>
    public class BaseViewModel : Base
    {
        // Private Fields
        private string title;
        /// <summary>
        /// Backing fields for the bindable properties below; in this class each is read and written
        /// only through its property, so the change notification always fires.
        /// </summary>
        private ImageSource photoPopupImageSource;
        private bool displayPhotoPopup;
        private string activityIndicatorMessage;
        private bool isPostBack;
        private bool isBusy;
        private bool displayDiscussionParticipants;
        private bool displayDiscriptorDetails;
        private string studentNameInitials;
        private bool isStudentSearchVisible;
        private bool isSearchRecordVisible;
        private FontImageSource searchClickedIconSource;
        private bool isShowSubNavigationSelectionPanel;
        private ObservableCollection<string> studentSubNavigationList;
        private string selectedStudentSubNavigation;

        /// <summary>
        /// Empty; every backing field starts at its default, null or false.
        /// </summary>
        public BaseViewModel()
        {

        }

        // Public Properties
        public OidcClient OidcClient
        {
            // Builds a new OidcClient on each read, so no client state is shared between calls.
            // The authority is IdentityServerAuthority when it is non-empty, otherwise
            // IdentityServerUri. The browser used for sign-in and sign-out flows is whatever
            // IBrowser implementation is registered with DependencyService.
            get
            {
                IBrowser browser = DependencyService.Get<IBrowser>();

                return new OidcClient(new OidcClientOptions
                {
                    Authority = !string.IsNullOrEmpty(IdentityServerAuthority) ? IdentityServerAuthority : IdentityServerUri,
                    ClientId = "YOUR_CLIENT_ID",
                    Scope = "openid profile",
                    RedirectUri = "jalratro://callback",
                    PostLogoutRedirectUri = "jalratro://callback",
                    Browser = browser
                });
            }
        }

        public string LoginHelpUrl
        {
            // Picks the HELP_VERSION_URL entry whose Version equals the running app's version
            // string. Single throws when no entry or more than one entry matches, so each shipped
            // version needs exactly one entry.
            get
            {
                return Constants.HELP_VERSION_URL.Single(o => o.Version == AppInfo.VersionString).LoginHelpUrl;
            }
        }

        public string HelpUrl
        {
            // Same version lookup as LoginHelpUrl, returning the general help link instead; the
            // same exactly-one-entry rule applies.
            get
            {
                return Constants.HELP_VERSION_URL.Single(o => o.Version == AppInfo.VersionString).HelpUrl;
            }
        }

        public string Title
        {
            // Falls back to the current shell item's title when no title has been set. Only the
            // exact text "Home" becomes "HOME"; other casings such as "home" pass through
            // unchanged.
            get
            {
                var titleText = string.IsNullOrEmpty(title) ? Shell.Current.CurrentItem.Title : title;

                return titleText == "Home" ? "HOME" : titleText;
            }
            set
            {
                // Empty or repeated values are ignored. Once a title is set it cannot be cleared
                // back to the shell fallback through this setter.
                if (!string.IsNullOrEmpty(value) && title != value)
                {
                    title = value;
                    OnPropertyChanged(nameof(Title));
                }
            }
        }

        public ImageSource PhotoPopupImageSource
        {
            get => photoPopupImageSource;
            set
            {
                photoPopupImageSource = value;
                OnPropertyChanged(nameof(PhotoPopupImageSource));
            }
        }

        public bool DisplayPhotoPopup
        {
            get => displayPhotoPopup;
            set
            {
                displayPhotoPopup = value;
                OnPropertyChanged(nameof(DisplayPhotoPopup));
            }
        }

        public ICommand ShowPhotoPopup
        {
            get
            {
                // The command parameter is the photo as a Base64 string. Decoding happens inside
                // the stream factory, so the bytes are converted when the image source opens its
                // stream, not when the command runs.
                return new Command<string>((string photo) =>
                {
                    PhotoPopupImageSource = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(photo)));
                    // The image is assigned before the popup is shown, so the popup opens with the
                    // new picture.
                    DisplayPhotoPopup = true;
                });
            }
        }

        public ICommand ClosePhotoPopup
        {
            get
            {
                // Only hides the popup; PhotoPopupImageSource keeps the last image until
                // ShowPhotoPopup replaces it.
                return new Command(() =>
                {
                    DisplayPhotoPopup = false;
                });
            }
        }

        public string ActivityIndicatorMessage
        {
            get => activityIndicatorMessage;
            set
            {
                activityIndicatorMessage = value;

                OnPropertyChanged(nameof(ActivityIndicatorMessage));
            }
        }

        /// <summary>
        /// Shows a localized error alert only when a response exists and reports a non-success
        /// status. For a null response, null == false evaluates to false, so nothing is shown. As
        /// an async void method it cannot be awaited, so callers continue while the alert is up.
        /// </summary>
        protected async void DisplayPostError(HttpResponseMessage responseMessage)
        {
            if (responseMessage?.IsSuccessStatusCode == false)
            {
                // Inside this branch the response is non-null, so the fixed fallback text appears
                // only when ReasonPhrase itself is null.
                await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("ErrorLabel"), responseMessage?.ReasonPhrase ?? "Response Message is null", LocalizationResourceManager.Current.GetValue("OkayLabel"));
            }
        }

        public bool IsPostBack
        {
            get => isPostBack;
            set
            {
                isPostBack = value;

                OnPropertyChanged(nameof(IsPostBack));
            }
        }

        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;

                OnPropertyChanged(nameof(IsBusy));
            }
        }

        public bool HasMessages
        {
            // The flag is stored in Preferences under the key "HasMessages", so it survives
            // restarts. The getter still reports false while UserData.HasFormsRequired is true,
            // whatever is stored. Setting it always writes the preference and raises the change,
            // even for the same value.
            get { return !UserData.HasFormsRequired && Preferences.Get(nameof(HasMessages), false); }
            set
            {
                Preferences.Set(nameof(HasMessages), value);
                OnPropertyChanged(nameof(HasMessages));
            }
        }

        public bool DisplayDiscussionParticipants
        {
            get => displayDiscussionParticipants;
            set
            {
                displayDiscussionParticipants = value;
                OnPropertyChanged(nameof(DisplayDiscussionParticipants));
            }
        }

        public bool DisplayDiscriptorDetails
        {
            get => displayDiscriptorDetails;
            set
            {
                displayDiscriptorDetails = value;
                OnPropertyChanged(nameof(DisplayDiscriptorDetails));
            }
        }

        /// <summary>
        /// As with Title, empty and unchanged values are ignored, so the initials cannot be cleared
        /// through this setter.
        /// </summary>
        public string StudentNameInitials
        {
            get => studentNameInitials;
            set
            {
                if (!string.IsNullOrEmpty(value) && studentNameInitials != value)
                {
                    studentNameInitials = value;
                    OnPropertyChanged(nameof(StudentNameInitials));
                }
            }
        }

        public bool IsStudentSearchVisible
        {
            get
            {
                return isStudentSearchVisible;
            }
            set
            {
                isStudentSearchVisible = value;
                OnPropertyChanged(nameof(IsStudentSearchVisible));
            }
        }

        public bool IsSearchRecordVisible
        {
            get
            {
                return isSearchRecordVisible;
            }
            set
            {
                isSearchRecordVisible = value;
                OnPropertyChanged(nameof(IsSearchRecordVisible));
            }
        }

        public FontImageSource SearchClickedIconSource
        {
            get
            {
                return searchClickedIconSource;
            }
            set
            {
                searchClickedIconSource = value;
                OnPropertyChanged(nameof(SearchClickedIconSource));
            }
        }

        public ICommand FacultySearchCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Toggles the search bar, then picks the icon from the new state: the
                    // selected-search icon while the bar is visible, the plain find icon when it
                    // is hidden.
                    IsStudentSearchVisible = !IsStudentSearchVisible;
                    SearchClickedIconSource = IsStudentSearchVisible ? SearchSelectedImageSource : FindImageSource;
                });
            }
        }

        public ICommand CloseMessagesCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Writes false to the stored preference, so the message banner stays closed
                    // until LoadAfterLogin sets HasMessages to true again.
                    HasMessages = false;
                });
            }
        }

        public ICommand LogoutCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Signs out of the identity server only when an identity token is held, then
                    // resets login state, clears the search text and replaces the main page with
                    // the login shell. Any exception, including one from the sign-out call, skips
                    // the remaining steps and shows its message in an alert.
                    try
                    {
                        if (!string.IsNullOrEmpty(IdentityToken))
                        {
                            // The token is copied into the request as IdTokenHint before the
                            // property is cleared, so the server still receives it even though the
                            // app no longer holds it.
                            LogoutRequest logout = new LogoutRequest
                            {
                                IdTokenHint = IdentityToken
                            };

                            //Sign out of Identity Server
                            IdentityToken = null;

                            // The fresh CancellationTokenSource is never cancelled, so this call
                            // runs until the sign-out flow completes or throws.
                            await OidcClient.LogoutAsync(logout, new CancellationTokenSource().Token);
                        }

                        SetLoggedInToFalse();    //Sets up IsLogged in to False
                        SearchStudentText = null;    //Clear the Search Bar
                        // Assigning a new AppShellLogin discards the current shell together with
                        // all the flyout items SetFlyoutMenu built.
                        Application.Current.MainPage = new AppShellLogin();
                    }
                    catch (Exception ex)
                    {
                        await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("ErrorLabel"), ex.Message, LocalizationResourceManager.Current.GetValue("OkayLabel"));
                    }
                });
            }
        }

        public ICommand BackToHomeCommand
        {
            get
            {
                // Performs the same local reset as LogoutCommand but never contacts the identity
                // server, so IdentityToken is left as it is.
                return new Command(() =>
                {
                    SetLoggedInToFalse();    //Sets up IsLogged in to False
                    SearchStudentText = null;    //Clear the Search Bar
                    Application.Current.MainPage = new AppShellLogin();
                });
            }
        }

        public ICommand CloseMenuCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Closes the flyout of whichever shell is current; no navigation happens.
                    Shell.Current.FlyoutIsPresented = false;
                });
            }
        }

        public ICommand GoToSearchCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // A new AppShell is installed before navigating, so the route is resolved
                    // against the freshly built shell rather than the old one.
                    Application.Current.MainPage = new AppShell();

                    // HasFlag with the combined value is true only when both the Parent and the
                    // Faculty bits are set, which sends such users to facultyparent. Everyone
                    // else, including pure faculty, goes to search.
                    if (LoginPersonType.HasFlag(PersonType.Parent | PersonType.Faculty))
                    {
                        await Shell.Current.GoToAsync("//facultyparent");
                    }
                    else
                    {
                        await Shell.Current.GoToAsync("//search");
                    }
                });
            }
        }

        public ICommand GoToParentCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Rebuilds the shell and prunes and fills its flyout for the parent view
                    // synchronously. The per-student items are therefore in place before the
                    // parent route is shown.
                    Application.Current.MainPage = new AppShell();

                    SetFlyoutMenu(LoadType.Parent);
                    await Shell.Current.GoToAsync("//parent");
                });
            }
        }

        public ICommand EmailCommand
        {
            get
            {
                return new Command<string>(async (string email) =>
                    {
                        // The parameter may hold several recipients separated by commas. Empty
                        // pieces are dropped, so "a,,b," yields two recipients, but pieces holding
                        // only spaces are kept as they are.
                        List<string> recepientEmails = email.Split(',').Where(o => !string.IsNullOrEmpty(o)).ToList();
                        try
                        {
                            await Email.ComposeAsync(new EmailMessage { To = recepientEmails });
                        }
                        catch
                        {
                            await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("UnsuccessfulLabel"), $"{LocalizationResourceManager.Current.GetValue("InvalidEmailFormatMsgLabel")}: {email}", LocalizationResourceManager.Current.GetValue("OkayLabel"));
                        }
                    });
            }
        }

        public ICommand PhoneNumberCommand
        {
            get
            {
                return new Command<string>((string phoneNumber) =>
                {
                    // The number is checked only for whether it forms an absolute tel: URI; when
                    // that fails, a localized invalid-format alert shows the raw input. Neither
                    // the launch nor the alert is awaited, so the command returns at once.
                    if (Uri.TryCreate($"tel:{phoneNumber}", UriKind.Absolute, out Uri result))
                    {
                        Launcher.OpenAsync(result);
                    }
                    else
                    {
                        Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("UnsuccessfulLabel"), $"{LocalizationResourceManager.Current.GetValue("InvalidPhoneFormatMsgLabel")}: {phoneNumber}", LocalizationResourceManager.Current.GetValue("OkayLabel"));
                    }
                });
            }
        }

        public ICommand GotoDiscussionCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The discussions root item exists only while SetFlyoutMenu has kept it. That
                    // needs UserData.ShowDiscussions to be true, and the Forms menu always removes
                    // it.
                    await Shell.Current.GoToAsync($"//discussions");
                });
            }
        }

        /// <summary>
        /// Fetches the discussions and stores the sum of their notification counts; for example,
        /// counts 2, 0 and 3 give 5. On a failed response or a null list the previous count is left
        /// unchanged. Being async void, callers cannot wait for the new count.
        /// </summary>
        public async void RefreshNotificationDiscussionsCount()
        {
            PeerDiscussionResults peerDiscussionResult = await DiscussionsModel.GetDiscussions();

            if (peerDiscussionResult.ResponseMessage.IsSuccessStatusCode && peerDiscussionResult.PeerDiscussions != null)
            {
                UserData.NotificationDiscussionCount = peerDiscussionResult.PeerDiscussions.Sum(o => o.NotificationCount);
            }
        }

        public ICommand GotoFormsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The forms root item is removed by SetFlyoutMenu when UserData.ShowForms is
                    // false, except in Forms mode, which keeps it.
                    await Shell.Current.GoToAsync($"//forms");
                });
            }
        }

        /// <summary>
        /// Re-reads the home detail and refreshes only the forms fields of UserData, using the same
        /// rules as LoadAfterLogin. A null ShowForms counts as false, the student-home flag also
        /// needs the Student person type, and a null due count becomes 0. On a failed response
        /// nothing changes.
        /// </summary>
        public async void RefreshFormsCount()
        {
            HomeResults homeResult = await HomeModel.GetHomeDetail();

            if (homeResult.ResponseMessage.IsSuccessStatusCode)
            {
                UserData.ShowForms = homeResult.ShowForms.HasValue && homeResult.ShowForms.Value;
                UserData.ShowFormsOnStudentHome = homeResult.PersonType == PersonType.Student && homeResult.ShowForms.HasValue && homeResult.ShowForms.Value;
                UserData.TotalFormsDueCount = homeResult.TotalFormsDueCount ?? 0;
                // UserData is changed through its members, so the change is announced for the
                // whole UserData property to make bindings on those members re-read.
                OnPropertyChanged(nameof(UserData));
            }
        }

        /// <summary>
        /// The prompt logic runs once per new account: SetNewAccountToFalse is called whether or
        /// not the dialog appeared. When the device is not registered, notifications are not
        /// allowed or push is disabled, answer stays false and that value goes to SetPushSettings.
        /// The final Register call runs on every invocation, new account or not, with the five push
        /// flags currently in UserData.
        /// </summary>
        public async void UpdateRegister()
        {
            //Only ask once when new app is updated. New Users have to log out and log in to update to the settings
            if (IsNewAccount())
            {
                bool answer = false;

                if (CrossAzurePushNotification.Current.IsRegistered && AllowNotifications() && DeviceModel.IsPushEnabled)
                {
                    // The second button is the decline choice, so DisplayAlert returns true only
                    // for Allow.
                    answer = await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("SchoolToolLikeSendToMsgLabel"), LocalizationResourceManager.Current.GetValue("NotificationConfigurationMsgLabel"), LocalizationResourceManager.Current.GetValue("AllowLabel"), LocalizationResourceManager.Current.GetValue("DontAllowLabel"));
                }

                SetNewAccountToFalse();
                SetPushSettings(answer);
            }

            await SettingsModel.Register(UserData.PushNotifications, UserData.PushAssignmentGraded, UserData.PushMarkingPeriodGrades, UserData.PushDirectNotification, UserData.PushDailyAttendanceNotification);
        }

        /// <summary>
        /// Loads the home detail after sign-in, copies it into shared session state and hands off
        /// to LoadPage for routing. updateRegister controls whether push registration may start.
        /// checkHasMessages controls whether server messages replace Messages and raise the banner.
        /// </summary>
        internal async Task LoadAfterLogin(bool updateRegister = true, bool checkHasMessages = true)
        {
            HomeResults loadResult = null;

            // Makes up to three attempts and stops at the first non-null result; for example, null
            // then a result means two calls. A non-null result with a failed status is not
            // retried.
            for (int attempt = 1; attempt <= 3 && loadResult == null; attempt++)
            {
                loadResult = await HomeModel.GetHomeDetail();
            }

            // All three attempts returned null. A synthetic 500 response reuses DisplayPostError
            // for the alert, and the indicator text and busy flag are cleared here because
            // LoadPage is not reached.
            if (loadResult == null)
            {
                DisplayPostError(new HttpResponseMessage { StatusCode = HttpStatusCode.InternalServerError, ReasonPhrase = "Object responseList is null" });
                ActivityIndicatorMessage = string.Empty;
                IsBusy = false;
            }
            else
            {
                // A failed status only triggers the alert; the code below still copies the
                // result's fields and routes with them.
                DisplayPostError(loadResult.ResponseMessage);
                LoginPersonType = loadResult.PersonType;
                UserData.Name = loadResult.FullName;
                UserData.ShowForms = loadResult.ShowForms.HasValue && loadResult.ShowForms.Value;
                UserData.ShowFormsOnStudentHome = loadResult.PersonType == PersonType.Student && loadResult.ShowForms.HasValue && loadResult.ShowForms.Value;
                UserData.TotalFormsDueCount = loadResult.TotalFormsDueCount ?? 0;
                UserData.HasFormsRequired = loadResult.HasFormsRequired;
                OnPropertyChanged(nameof(UserData));

                // Faculty-only logins keep their existing student collections. For others, two
                // separate collections are built over the same StudentRecord objects, so clearing
                // or adding to one list does not change the other.
                if (LoginPersonType != PersonType.Faculty && loadResult.Students != null && loadResult.Students.Count > 0)
                {
                    StudentRecords = new ObservableCollection<StudentRecord>(loadResult.Students);
                    ParentStudentRecords = new ObservableCollection<StudentRecord>(loadResult.Students);
                }

                if (updateRegister)
                {
                    // Registration starts when the user has students, is exactly Faculty, or has
                    // both the Parent and Faculty bits. UpdateRegister is async void, so it runs
                    // alongside the rest of this method rather than before it.
                    if ((loadResult.Students != null && loadResult.Students.Count > 0) || LoginPersonType == PersonType.Faculty || (LoginPersonType.HasFlag(PersonType.Parent | PersonType.Faculty)))
                    {
                        UpdateRegister();
                    }
                }

                // Cycle days are replaced only for faculty or parent-faculty logins and only when
                // the result has at least one; otherwise the previous collection stays.
                if (LoginPersonType == PersonType.Faculty || LoginPersonType.HasFlag(PersonType.Parent | PersonType.Faculty))
                {
                    if (loadResult.BuildingSchoolLevelCycleDays != null && loadResult.BuildingSchoolLevelCycleDays.Any())
                    {
                        BuildingSchoolLevelCycleDays = new ObservableCollection<BuildingSchoolLevelCycleDay>(loadResult.BuildingSchoolLevelCycleDays);
                    }
                }

                // With checkHasMessages false, or with no messages, the stored HasMessages
                // preference is left as it was.
                if (checkHasMessages && loadResult.Messages != null && loadResult.Messages.Any())
                {
                    Messages = new ObservableCollection<Message>(loadResult.Messages);
                    HasMessages = true;
                }

                // Routing happens last so that UserData, LoginPersonType and the student
                // collections are already filled when LoadPage reads them.
                await LoadPage();
            }
        }

        /// <summary>
        /// Chooses the landing shell from the state LoadAfterLogin filled. The branches are checked
        /// in order, so a required form outranks every person type. Each routed branch installs a
        /// new AppShell before touching Shell.Current, since Shell.Current follows
        /// Application.Current.MainPage and the flyout edits and navigation must target the new
        /// shell.
        /// </summary>
        internal async Task LoadPage()
        {
            //FORMS ONLY
            if (UserData.HasFormsRequired)
            {
                Application.Current.MainPage = new AppShell();

                // The flyout edit is queued on the main thread rather than run inline, so it may
                // take effect after the navigation below starts. Forms mode keeps the forms item
                // that this branch navigates to.
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetFlyoutMenu(LoadType.Forms);
                });

                await Shell.Current.GoToAsync("//forms");
            }
            //STUDENT ONLY but review in here for just in case they are parent
            else if (StudentRecords != null && StudentRecords.Count == 1 && LoginPersonType == PersonType.Student)
            {
                // A student with exactly one record becomes the current Student. Both record lists
                // are then set to null, leaving Student as the only student state.
                Student = StudentRecords.First();

                StudentRecords = null;
                ParentStudentRecords = null;

                Application.Current.MainPage = new AppShell();

                Device.BeginInvokeOnMainThread(() =>
                {
                    SetFlyoutMenu(LoadType.Student);
                });

                await Shell.Current.GoToAsync("//activity");
            }
            //PARENT ONLY and are not faculty
            else if (StudentRecords != null && StudentRecords.Count > 0 && LoginPersonType == PersonType.Parent)
            {
                // Only an exact Parent type with at least one record lands here. IsParent set to
                // true makes GotoPage use the per-student routes built by SetFlyoutMenu.
                UserData.IsParent = true;

                Application.Current.MainPage = new AppShell();

                // Unlike the forms and student branches, the parent flyout is built synchronously
                // before navigating.
                SetFlyoutMenu(LoadType.Parent);
                await Shell.Current.GoToAsync("//parent");
            }
            //Faculty ONLY
            else if (LoginPersonType == PersonType.Faculty)
            {
                // Pure faculty get the search view without any flyout pruning here.
                // ParentStudentRecords is cleared while StudentRecords keeps whatever an earlier
                // load left.
                UserData.ShowSearch = true;
                ParentStudentRecords = null;

                Application.Current.MainPage = new AppShell();

                await Shell.Current.GoToAsync("//search");
            }
            //PARENT FACULTY TOGETHER 
            else if (LoginPersonType.HasFlag(PersonType.Parent | PersonType.Faculty))
            {
                // Reached only when both the Parent and the Faculty bits are set; a pure Faculty
                // value was already taken by the branch above.
                UserData.IsParent = true;
                Application.Current.MainPage = new AppShell();

                SetFlyoutMenu(LoadType.FacultyParent);
                await Shell.Current.GoToAsync("//facultyparent");
            }
            else //Someone else trying to get into the app. For example someone from the public domain registers his email then the app might get in
            {
                // A login matching none of the branches above gets the no-access shell, with
                // KeepLoggedIn turned off and the busy flag cleared.
                KeepLoggedIn = false;
                Application.Current.MainPage = new AppShellNoAccess();
                IsBusy = false;
            }

            // Runs after every branch, including the no-access one.
            ActivityIndicatorMessage = string.Empty;
        }

        /// <summary>
        /// Edits Shell.Current.Items in place. It removes root items by route according to pageType
        /// and the UserData flags, then inserts hidden items for students so that routes such as
        /// grades or {StudentID}studentgrades exist for GotoPage. Each lookup calls FindIndex on a
        /// fresh ToList snapshot because every RemoveAt shifts later positions. A missing route
        /// just skips its removal, so removals do nothing on an already-pruned shell.
        /// </summary>
        public void SetFlyoutMenu(LoadType pageType, bool isStudentSearch = false)
        {
            // Holds the position found by the latest lookup; the insertion code later reuses it as
            // the place where new items go.
            int _flyItemIndex;

            // Forms mode strips the parent, facultyparent, search, discussions, studentmenu and
            // notifications items and returns before any UserData check, leaving forms and any
            // other items in place.
            if (pageType == LoadType.Forms)
            {
                //Remove parent
                if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "parent")) != -1)
                {
                    Shell.Current.Items.RemoveAt(_flyItemIndex);
                }

                //Remove facultyparent
                if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "facultyparent")) != -1)
                {
                    Shell.Current.Items.RemoveAt(_flyItemIndex);
                }

                //Remove search
                if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "search")) != -1)
                {
                    Shell.Current.Items.RemoveAt(_flyItemIndex);
                }

                //Remove discussions
                if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "discussions")) != -1)
                {
                    Shell.Current.Items.RemoveAt(_flyItemIndex);
                }

                //Remove studentmenu
                if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "studentmenu")) != -1)
                {
                    Shell.Current.Items.RemoveAt(_flyItemIndex);
                }

                //Remove notifications
                if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "notifications")) != -1)
                {
                    Shell.Current.Items.RemoveAt(_flyItemIndex);
                }

                return;
            }

            // The login flags are read from UserData for the discussions and forms checks below.
            LoginResults userResult = UserData;

            //Remove parent
            if (pageType == LoadType.Student || pageType == LoadType.Search || pageType == LoadType.FacultyParent)
            {
                // Each role keeps only its own landing item: parent survives only for Parent,
                // facultyparent only for FacultyParent and search only for Search, while Student
                // loses all three.
                if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "parent")) != -1)
                {
                    Shell.Current.Items.RemoveAt(_flyItemIndex);
                }
            }

            if (pageType == LoadType.Student || pageType == LoadType.Search || pageType == LoadType.Parent)
            {
                //Remove facultyparent
                if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "facultyparent")) != -1)
                {
                    Shell.Current.Items.RemoveAt(_flyItemIndex);
                }
            }

            if (pageType == LoadType.Student || pageType == LoadType.Parent || pageType == LoadType.FacultyParent)
            {
                //Remove search
                if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "search")) != -1)
                {
                    Shell.Current.Items.RemoveAt(_flyItemIndex);
                }
            }

            //verify the discussion
            if (!userResult.ShowDiscussions)
            {
                //Remove discussions
                if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "discussions")) != -1)
                {
                    Shell.Current.Items.RemoveAt(_flyItemIndex);
                }
            }

            //STUDENT 
            if (pageType != LoadType.Student)
            {
                //Remove notifications
                if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "notifications")) != -1)
                {
                    // Notifications stays only for the Student menu, and the student branch at the
                    // end may still remove it based on the student's permission.
                    Shell.Current.Items.RemoveAt(_flyItemIndex);
                }
            }

            //verify the forms
            if (!userResult.ShowForms)
            {
                //Remove forms
                if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "forms")) != -1)
                {
                    Shell.Current.Items.RemoveAt(_flyItemIndex);
                }
            }

            // The current Student decides which entry is hidden in the parent list and, in the
            // student branch, which pages are added; it may be null when no student is selected.
            StudentRecord _studentRecord = Student;

            if (pageType == LoadType.Parent || pageType == LoadType.FacultyParent)
            {
                //Remove studentmenu
                if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "studentmenu")) != -1)
                {
                    // The generated blocks go where studentmenu stood, which needs that item to
                    // exist: a FindIndex result of -1 would leave no valid insertion point for the
                    // Insert calls below.
                    Shell.Current.Items.RemoveAt(_flyItemIndex);
                }

                //Return List of Students if Parent
                ObservableCollection<StudentRecord> myStudents = StudentRecords;
                // myStudents refers to the same collection object as StudentRecords, so appending
                // a searched student below also adds it to StudentRecords.
                StudentRecord matchingStudent = null;

                // During a student search, a current Student not yet in the list is appended so it
                // gets its own block; matchingStudent then stays null.
                if (isStudentSearch && _studentRecord != null)
                {
                    matchingStudent = myStudents.Where(x => x.StudentPersonGuid == _studentRecord.StudentPersonGuid).FirstOrDefault();

                    if (matchingStudent == null)
                    {
                        myStudents.Add(_studentRecord);
                    }
                }

                foreach (StudentRecord studentRecord in myStudents)
                {
                    // The top entry for each student is visible unless it is the current Student,
                    // except that a current Student already in the list during a search stays
                    // visible. With isStudentSearch false, Student S's own entry is hidden. In a
                    // search where S was appended, matchingStudent is null and S is hidden too. In
                    // a search where S was already present, S stays visible.
                    FlyoutItem flyoutItem = new FlyoutItem
                    {
                        Title = studentRecord.FullName,
                        Route = studentRecord.StudentID,
                        FlyoutItemIsVisible = _studentRecord == null || studentRecord.StudentPersonGuid != _studentRecord.StudentPersonGuid || (matchingStudent != null && matchingStudent.StudentPersonGuid == _studentRecord.StudentPersonGuid)
                    };

                    // The Tab route "student" is shared by every student, while the ShellContent
                    // route {StudentID}activity is unique and is what GotoPage uses for a parent's
                    // home page.
                    Tab flyoutItemTab = new Tab
                    {
                        Title = studentRecord.FullName,
                        Icon = StudentImageSource,
                        FlyoutIcon = StudentImageSourceFlyout,
                        Route = "student"
                    };

                    flyoutItemTab.Items.Add(new ShellContent
                    {
                        Title = "ACTIVITY",
                        ContentTemplate = new DataTemplate(typeof(StudentPage)),
                        Route = $"{studentRecord.StudentID}activity"
                    });

                    flyoutItem.Items.Add(flyoutItemTab);
                    // The index advances after each insertion, so a student's items stay together
                    // in order. The visible entry comes first, then hidden items for each
                    // permission the student has.
                    Shell.Current.Items.Insert(_flyItemIndex, flyoutItem);
                    _flyItemIndex++;

                    if (studentRecord.ViewGrades)
                    {
                        // Each permitted page is a separate hidden FlyoutItem that reuses the
                        // student's ID as its route. It is reached through its ShellContent route,
                        // here {StudentID}studentgrades, which matches GotoPage.
                        flyoutItem = new FlyoutItem
                        {
                            Title = "Grades",
                            Route = studentRecord.StudentID,
                            FlyoutItemIsVisible = false
                        };

                        flyoutItemTab = new Tab { Title = "Grades", Icon = GradesImageSource, FlyoutIcon = GradesImageSourceFlyout, Route = "grades" };

                        flyoutItemTab.Items.Add(new ShellContent
                        {
                            ContentTemplate = new DataTemplate(typeof(StudentGradesPage)),
                            Route = $"{studentRecord.StudentID}studentgrades"
                        });

                        flyoutItem.Items.Add(flyoutItemTab);
                        Shell.Current.Items.Insert(_flyItemIndex, flyoutItem);
                        _flyItemIndex++;
                    }

                    if (studentRecord.ViewAssignments)
                    {
                        // Same pattern for assignments, reached as {StudentID}assignmentsPage.
                        flyoutItem = new FlyoutItem
                        {
                            Title = "Assignments",
                            Route = studentRecord.StudentID,
                            FlyoutItemIsVisible = false
                        };

                        flyoutItemTab = new Tab { Title = "Assignments", Icon = AssignmentsImageSource, FlyoutIcon = AssignmentsImageSourceFlyout, Route = "assignments" };

                        flyoutItemTab.Items.Add(new ShellContent
                        {
                            ContentTemplate = new DataTemplate(typeof(StudentAssignmentsPage)),
                            Route = $"{studentRecord.StudentID}assignmentsPage"
                        });

                        flyoutItem.Items.Add(flyoutItemTab);
                        Shell.Current.Items.Insert(_flyItemIndex, flyoutItem);
                        _flyItemIndex++;
                    }

                    if (studentRecord.ViewSchedule)
                    {
                        // Same pattern for the daily schedule, reached as
                        // {StudentID}todayschedule.
                        flyoutItem = new FlyoutItem
                        {
                            Title = "Schedule",
                            Route = studentRecord.StudentID,
                            FlyoutItemIsVisible = false
                        };

                        flyoutItemTab = new Tab { Title = "Schedule", Icon = ScheduleImageSource, FlyoutIcon = ScheduleImageSourceFlyout, Route = "schedule" };

                        flyoutItemTab.Items.Add(new ShellContent
                        {
                            Title = "SCHEDULE",
                            ContentTemplate = new DataTemplate(typeof(StudentDailySchedulePage)),
                            Route = $"{studentRecord.StudentID}todayschedule"
                        });

                        flyoutItem.Items.Add(flyoutItemTab);
                        Shell.Current.Items.Insert(_flyItemIndex, flyoutItem);
                        _flyItemIndex++;
                    }

                    if (studentRecord.ViewAttendance)
                    {
                        // Same pattern for attendance, reached as {StudentID}attendancePage.
                        flyoutItem = new FlyoutItem
                        {
                            Title = "Attendance",
                            Route = studentRecord.StudentID,
                            FlyoutItemIsVisible = false
                        };

                        flyoutItemTab = new Tab { Title = "Attendance", Icon = AttendanceImageSource, FlyoutIcon = AttendanceImageSourceFlyout, Route = "attendance" };

                        flyoutItemTab.Items.Add(new ShellContent
                        {
                            ContentTemplate = new DataTemplate(typeof(StudentAttendancePage)),
                            Route = $"{studentRecord.StudentID}attendancePage"
                        });

                        flyoutItem.Items.Add(flyoutItemTab);
                        Shell.Current.Items.Insert(_flyItemIndex, flyoutItem);
                        _flyItemIndex++;
                    }

                    if (studentRecord.ViewContact)
                    {
                        flyoutItem = new FlyoutItem
                        {
                            Title = "Contacts",
                            Route = studentRecord.StudentID,
                            FlyoutItemIsVisible = false
                        };

                        // Contacts uses the same icon for the tab and the flyout, unlike the other
                        // pages, and is reached as {StudentID}contactslist.
                        flyoutItemTab = new Tab { Title = "Contacts", Icon = ContactImageSource, FlyoutIcon = ContactImageSource, Route = "contacts" };

                        flyoutItemTab.Items.Add(new ShellContent
                        {
                            ContentTemplate = new DataTemplate(typeof(StudentContactsPage)),
                            Route = $"{studentRecord.StudentID}contactslist"
                        });

                        flyoutItem.Items.Add(flyoutItemTab);
                        Shell.Current.Items.Insert(_flyItemIndex, flyoutItem);
                        _flyItemIndex++;
                    }

                }
            }
            else
            {
                //Returning Student
                if (_studentRecord == null)
                {
                    // With no current Student, the studentmenu item is removed and nothing is
                    // inserted.
                    if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "studentmenu")) != -1)
                    {
                        Shell.Current.Items.RemoveAt(_flyItemIndex);
                    }

                    return;
                }

                // Without a studentmenu item there is no anchor for the page items, so the method
                // stops here and also skips the notifications check at the end.
                if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "studentmenu")) == -1)
                {
                    return;
                }

                if (pageType == LoadType.Search)
                {
                    // In Search mode, a studentmenu item containing a section routed student is
                    // retitled to the current student's name and hidden from the flyout.
                    ShellItem shellItem = Shell.Current.Items[_flyItemIndex];

                    if (shellItem.Items.Any(o => o.Route == "student"))
                    {
                        shellItem.Title = _studentRecord.FullName;
                        shellItem.FlyoutIcon = StudentImageSourceFlyout;
                        shellItem.Icon = StudentImageSource;
                        shellItem.FlyoutItemIsVisible = false;
                    }
                }

                // New items go directly after studentmenu in the fixed order grades, assignments,
                // schedule, attendance, contacts, each only when the student has that permission.
                _flyItemIndex++;

                if (_studentRecord.ViewGrades)
                {
                    FlyoutItem flyoutItem = new FlyoutItem
                    {
                        Title = "Grades",
                        Route = "studentgrades",
                        FlyoutItemIsVisible = false
                    };
                    // These items use short ShellContent routes (grades, assignments, schedule,
                    // attendance, contacts), which the non-parent path of GotoPage reaches with a
                    // leading //.
                    flyoutItem.Items.Add(new ShellContent
                    {
                        ContentTemplate = new DataTemplate(typeof(StudentGradesPage)),
                        Route = "grades"
                    });

                    Shell.Current.Items.Insert(_flyItemIndex, flyoutItem);
                    _flyItemIndex++;
                }

                if (_studentRecord.ViewAssignments)
                {
                    FlyoutItem flyoutItem = new FlyoutItem
                    {
                        Title = "Assignments",
                        Route = "studentassignments",
                        FlyoutItemIsVisible = false
                    };
                    flyoutItem.Items.Add(new ShellContent
                    {
                        ContentTemplate = new DataTemplate(typeof(StudentAssignmentsPage)),
                        Route = "assignments"
                    });

                    Shell.Current.Items.Insert(_flyItemIndex, flyoutItem);
                    _flyItemIndex++;
                }

                if (_studentRecord.ViewSchedule)
                {
                    FlyoutItem flyoutItem = new FlyoutItem
                    {
                        Title = "Schedule",
                        Route = "studentschedule",
                        FlyoutItemIsVisible = false
                    };
                    flyoutItem.Items.Add(new ShellContent
                    {
                        ContentTemplate = new DataTemplate(typeof(StudentDailySchedulePage)),
                        Route = "schedule"
                    });

                    Shell.Current.Items.Insert(_flyItemIndex, flyoutItem);
                    _flyItemIndex++;
                }

                if (_studentRecord.ViewAttendance)
                {
                    FlyoutItem flyoutItem = new FlyoutItem
                    {
                        Title = "Attendance",
                        Route = "studentattendance",
                        FlyoutItemIsVisible = false
                    };
                    flyoutItem.Items.Add(new ShellContent
                    {
                        ContentTemplate = new DataTemplate(typeof(StudentAttendancePage)),
                        Route = "attendance"
                    });

                    Shell.Current.Items.Insert(_flyItemIndex, flyoutItem);
                    _flyItemIndex++;
                }

                if (_studentRecord.ViewContact)
                {
                    FlyoutItem flyoutItem = new FlyoutItem
                    {
                        Title = "Contacts",
                        Route = "studentcontacts",
                        FlyoutItemIsVisible = false
                    };

                    flyoutItem.Items.Add(new ShellContent
                    {
                        ContentTemplate = new DataTemplate(typeof(StudentContactsPage)),
                        Route = "contacts"
                    });

                    Shell.Current.Items.Insert(_flyItemIndex, flyoutItem);
                    _flyItemIndex++;
                }

                // No insertion follows, so the notifications lookup reuses the index variable;
                // that item is dropped when the student may not see notifications.
                if (!_studentRecord.ViewNotifications)
                {
                    if ((_flyItemIndex = Shell.Current.Items.ToList().FindIndex(o => o.Route == "notifications")) != -1)
                    {
                        Shell.Current.Items.RemoveAt(_flyItemIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new list on each call, with the six sub-navigation resource keys resolved in
        /// the current culture and always in the order home, grades, assignments, schedule,
        /// attendance, contacts. The texts therefore follow a language switch.
        /// </summary>
        private List<string> GetStudentSubNavigationMenuList()
        {
            List<string> studentSubNavigationList = new List<string>
            {
                "StudentHomeLabel",
                "GradeLabel",
                "AssignmentsLabel",
                "ScheduleLabel",
                "AttendenceLabel",
                "ContactsLabel"
            };

            List<string> tempStudentSubNavigationList = new List<string>();

            foreach (string item in studentSubNavigationList)
            {
                tempStudentSubNavigationList.Add(LocalizationResourceManager.Current.GetValue(item));
            }

            return tempStudentSubNavigationList;
        }

        public bool IsShowSubNavigationSelectionPanel
        {
            get
            {
                return isShowSubNavigationSelectionPanel;
            }
            set
            {
                isShowSubNavigationSelectionPanel = value;
                OnPropertyChanged(nameof(IsShowSubNavigationSelectionPanel));
            }
        }

        /// <summary>
        /// ManageStudentNavigation replaces this collection wholesale and then removes entries from
        /// it in place; as an ObservableCollection, those removals reach the bound view directly.
        /// </summary>
        public ObservableCollection<string> StudentSubNavigationList
        {
            get
            {
                return studentSubNavigationList;
            }
            set
            {
                studentSubNavigationList = value;
                OnPropertyChanged(nameof(StudentSubNavigationList));
            }
        }

        public string SelectedStudentSubNavigation
        {
            get
            {
                return selectedStudentSubNavigation;
            }
            set
            {
                selectedStudentSubNavigation = value;
                OnPropertyChanged(nameof(SelectedStudentSubNavigation));
            }
        }

        public ICommand ShowHideStudentNavigationSelectionPanelCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Toggles the sub-navigation panel; ManageStudentNavigation closes it again
                    // whenever a page is chosen.
                    IsShowSubNavigationSelectionPanel = !IsShowSubNavigationSelectionPanel;
                });
            }
        }

        public ICommand StudentNavigationSelectionCommand
        {
            get
            {
                // Passes the tapped label on and asks for navigation. ManageStudentNavigation is
                // async void, so the command does not wait for it.
                return new Command<string>((selectedMenu) =>
                {
                    ManageStudentNavigation(selectedMenu, true);
                });
            }
        }

        /// <summary>
        /// selectedMenu is a localized label text, and matching is case-insensitive through ToLower
        /// on both sides. The chosen label becomes SelectedStudentSubNavigation, and the remaining
        /// labels form StudentSubNavigationList. Pages the current Student may not view are then
        /// removed from the list and cleared from the selection. For example, selecting the
        /// schedule label for a student without grades leaves home, assignments, attendance and
        /// contacts.
        /// </summary>
        public async void ManageStudentNavigation(string selectedMenu, bool isNavigate = false)
        {
            // IsBusy stays true across the awaited navigation and is reset at the end.
            IsBusy = true;

            IsShowSubNavigationSelectionPanel = false;
            // When no label matches, the selection stays null.
            SelectedStudentSubNavigation = GetStudentSubNavigationMenuList().FirstOrDefault(x => x.ToLower() == selectedMenu.ToLower());

            StudentSubNavigationList = new ObservableCollection<string>(GetStudentSubNavigationMenuList().Where(x => x.ToLower() != selectedMenu.ToLower()));

            // Without a current Student no permission filtering happens, so all other labels
            // remain in the list.
            if (Student != null)
            {
                if (!Student.ViewGrades)
                {
                    StudentSubNavigationList.Remove(LocalizationResourceManager.Current.GetValue("GradeLabel"));
                    if (SelectedStudentSubNavigation == LocalizationResourceManager.Current.GetValue("GradeLabel"))
                    {
                        SelectedStudentSubNavigation = null;
                    }
                }

                if (!Student.ViewAssignments)
                {
                    StudentSubNavigationList.Remove(LocalizationResourceManager.Current.GetValue("AssignmentsLabel"));
                    if (SelectedStudentSubNavigation == LocalizationResourceManager.Current.GetValue("AssignmentsLabel"))
                    {
                        SelectedStudentSubNavigation = null;
                    }
                }

                if (!Student.ViewSchedule)
                {
                    StudentSubNavigationList.Remove(LocalizationResourceManager.Current.GetValue("ScheduleLabel"));
                    if (SelectedStudentSubNavigation == LocalizationResourceManager.Current.GetValue("ScheduleLabel"))
                    {
                        SelectedStudentSubNavigation = null;
                    }
                }

                if (!Student.ViewAttendance)
                {
                    StudentSubNavigationList.Remove(LocalizationResourceManager.Current.GetValue("AttendenceLabel"));
                    if (SelectedStudentSubNavigation == LocalizationResourceManager.Current.GetValue("AttendenceLabel"))
                    {
                        SelectedStudentSubNavigation = null;
                    }
                }

                if (!Student.ViewContact)
                {
                    StudentSubNavigationList.Remove(LocalizationResourceManager.Current.GetValue("ContactsLabel"));
                    if (SelectedStudentSubNavigation == LocalizationResourceManager.Current.GetValue("ContactsLabel"))
                    {
                        SelectedStudentSubNavigation = null;
                    }
                }
            }

            if (SelectedStudentSubNavigation == null)
            {
                if (SelectedStudentSubNavigation == LocalizationResourceManager.Current.GetValue("ScheduleLabel"))
                {
                    SelectedStudentSubNavigation = StudentSubNavigationList.FirstOrDefault();
                }

                StudentSubNavigationList.Remove(SelectedStudentSubNavigation);
            }

            if (isNavigate)
            {
                // GotoPage receives the lowercased label, which is the form its comparisons
                // expect.
                await GotoPage(selectedMenu.ToLower());
            }

            IsBusy = false;
        }

        /// <summary>
        /// Maps a lowercased localized label to a route. Without UserData.IsParent it uses the root
        /// routes inserted by the student branch of SetFlyoutMenu; the home label goes to
        /// //activity, and a label matching nothing yields "//". For parents, routes are prefixed
        /// with the current Student's ID to reach that student's block; with no Student or an
        /// unmatched label, no navigation happens.
        /// </summary>
        public async Task GotoPage(string selectedMenu)
        {
            if (!UserData.IsParent)
            {
                string selectedRoute = string.Empty;

                if (LocalizationResourceManager.Current.GetValue("GradeLabel").ToLower() == selectedMenu)
                {
                    selectedRoute = "grades";
                }
                else if (LocalizationResourceManager.Current.GetValue("AssignmentsLabel").ToLower() == selectedMenu)
                {
                    selectedRoute = "assignments";
                }
                else if (LocalizationResourceManager.Current.GetValue("ScheduleLabel").ToLower() == selectedMenu)
                {
                    selectedRoute = "schedule";
                }
                else if (LocalizationResourceManager.Current.GetValue("AttendenceLabel").ToLower() == selectedMenu)
                {
                    selectedRoute = "attendance";
                }
                else if (LocalizationResourceManager.Current.GetValue("ContactsLabel").ToLower() == selectedMenu)
                {
                    selectedRoute = "contacts";
                }

                await Shell.Current.GoToAsync(LocalizationResourceManager.Current.GetValue("StudentHomeLabel").ToLower() == selectedMenu ? $"//activity" : $"//{selectedRoute}"); // activity = page after login
            }
            else
            {
                if (Student != null)
                {
                    if (LocalizationResourceManager.Current.GetValue("StudentHomeLabel").ToLower() == selectedMenu)
                    {
                        // A student whose ID is 123, for example, goes to //123activity, the
                        // ShellContent route SetFlyoutMenu gave that student's visible entry.
                        await Shell.Current.GoToAsync($"//{Student.StudentID}activity");
                    }
                    else if (LocalizationResourceManager.Current.GetValue("GradeLabel").ToLower() == selectedMenu)
                    {
                        await Shell.Current.GoToAsync($"//{Student.StudentID}studentgrades");
                    }
                    else if (LocalizationResourceManager.Current.GetValue("AssignmentsLabel").ToLower() == selectedMenu)
                    {
                        await Shell.Current.GoToAsync($"//{Student.StudentID}assignmentsPage");
                    }
                    else if (LocalizationResourceManager.Current.GetValue("ScheduleLabel").ToLower() == selectedMenu)
                    {
                        await Shell.Current.GoToAsync($"//{Student.StudentID}todayschedule");
                    }
                    else if (LocalizationResourceManager.Current.GetValue("AttendenceLabel").ToLower() == selectedMenu)
                    {
                        await Shell.Current.GoToAsync($"//{Student.StudentID}attendancePage");
                    }
                    else if (LocalizationResourceManager.Current.GetValue("ContactsLabel").ToLower() == selectedMenu)
                    {
                        await Shell.Current.GoToAsync($"//{Student.StudentID}contactslist");
                    }
                }
            }
        }

        public ICommand LanguageChangeCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Only opens the language dropdown; the culture itself changes through
                    // ChangeApplicationLanguageCommand.
                    IsVisibleLanguageChangeDropdown = true;
                });
            }
        }

        public ICommand ChangeApplicationLanguageCommand
        {
            get
            {
                return new Command<string>((culture) =>
                {
                    ChangeLanguage(culture);
                });
            }
        }

        /// <summary>
        /// Closes the dropdown, stores the culture name under SelectedLanguageCulture in
        /// Application.Current.Properties, makes it the localization culture and retitles shell
        /// items. CreateSpecificCulture throws for a name it does not recognise, before the culture
        /// is stored.
        /// </summary>
        private void ChangeLanguage(string culture)
        {
            IsVisibleLanguageChangeDropdown = false;
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CreateSpecificCulture(culture);
            Application.Current.Properties["SelectedLanguageCulture"] = culture;
            LocalizationResourceManager.Current.CurrentCulture = ci ?? System.Globalization.CultureInfo.CurrentCulture;
            SelectedLanguage = culture;

            // Only root items whose StyleId holds a resource key are retitled; items without one,
            // such as the per-student items SetFlyoutMenu creates, keep their text. The
            // sub-navigation strings keep the old culture's text until ManageStudentNavigation
            // runs again.
            foreach (ShellItem item in Shell.Current.Items.Where(x => !string.IsNullOrEmpty(x.StyleId)))
            {
                item.Title = LocalizationResourceManager.Current.GetValue(item.StyleId);
            }
        }

        public ICommand CloseApplicationLanguageDropdownCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Closes the dropdown without changing the culture.
                    IsVisibleLanguageChangeDropdown = false;
                });
            }
        }
    }
}
