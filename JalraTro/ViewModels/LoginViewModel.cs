/*
 * Drives the login screen. It cleans and checks a server address, then fetches that server's
 * application info to decide which sign-in options to show and whether the installed app must be
 * updated. It signs users in with a user name and password, a Google account, or OpenID Connect
 * single sign-on, and it runs the forgot-password flow. Each command's handler updates bindable
 * properties held here or in BaseViewModel. The URL check is followed by the application-info
 * check, and a successful application-info check can start an automatic login. Every successful
 * sign-in path ends in LoadAfterLogin.
 */
using Plugin.GoogleClient;
using Plugin.GoogleClient.Shared;
using JalraTro.Models;
using JalraTro.Services;
using JalraTro.Views;
using System;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using System.Net.Http.Headers;
using System.Text;
using System.Windows.Input;
using Plugin.LatestVersion;
using JalraTro.Shared;
using IdentityModel.Client;
using IdentityModel.OidcClient;
using System.Text.RegularExpressions;

namespace JalraTro.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Pass true only for the first load. That resets the stored session data and starts the
        /// application-info check, which is fire-and-forget because the method is async void.
        /// </summary>
        public LoginViewModel(bool isFirstTimeLoading = false)
        {
            if (isFirstTimeLoading)
            {
                AuthHeader = null;
                Student = null;
                StudentRecords = null;
                ParentStudentRecords = null;
                SearchRecords = null;
                BuildingSchoolLevelCycleDays = null;
                Messages = null;
                // Hiding the language dropdown here keeps it closed until something later turns it
                // on.
                IsVisibleLanguageChangeDropdown = false;

                // It may end in an automatic login when KeepLoggedIn and stored credentials are
                // present.
                CheckSchoolToolApplicationInfo();
            }
        }

        #region Internal Variables
        public bool isForgotPassword = false;
        public string userEmailAddress = null;
        /// <summary>
        /// Starts on the retry label, and ResetPasswordCommand swaps it for the go-to-login label
        /// after a successful send.
        /// </summary>
        public string messageButtonText = LocalizationResourceManager.Current.GetValue("RetryLabel");
        public string forgotMessageText = string.Empty;
        public bool isShowForgotMessageModal = false;
        public bool isSentEmail = false;
        #endregion

        #region Properties
        public string MessageButtonText
        {
            get { return messageButtonText; }
            set
            {
                messageButtonText = value;
                OnPropertyChanged(nameof(MessageButtonText));
            }
        }
        public string ForgotMessageText
        {
            get { return forgotMessageText; }
            set
            {
                forgotMessageText = value;
                OnPropertyChanged(nameof(ForgotMessageText));
            }
        }
        public bool IsForgotPassword
        {
            get { return isForgotPassword; }
            set
            {
                isForgotPassword = value;
                OnPropertyChanged(nameof(IsForgotPassword));
            }
        }
        public string UserEmailAddress
        {
            get { return userEmailAddress; }
            set
            {
                userEmailAddress = value;
                OnPropertyChanged(nameof(UserEmailAddress));
            }
        }
        public bool IsShowForgotMessageModal
        {
            get { return isShowForgotMessageModal; }
            set
            {
                isShowForgotMessageModal = value;
                OnPropertyChanged(nameof(IsShowForgotMessageModal));
            }
        }
        public bool IsSentEmail
        {
            get { return isSentEmail; }
            set
            {
                isSentEmail = value;
                OnPropertyChanged(nameof(IsSentEmail));
            }
        }

        #endregion

        #region Commands
        /// <summary>
        /// Raises no change notification itself, so the URL checks call OnPropertyChanged by name
        /// after each assignment.
        /// </summary>
        public string SaveUrlErrorMessage { get; set; }

        /// <summary>
        /// Each getter builds a new Command on every access. Setting IsValidUrl to false lets the
        /// next save ask the server again.
        /// </summary>
        public ICommand EditUrlCommand
        {
            get
            {
                return new Command(() =>
                {
                    IsValidUrl = false;
                });
            }
        }

        public ICommand SaveUrlCommand
        {
            get
            {
                return new Command(() =>
                {
                    // The call is not awaited because CheckSchoolToolURL is async void, so the
                    // command returns before the check finishes.
                    CheckSchoolToolURL();
                });
            }
        }

        public ICommand LoginHelpCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Shell.Current.GoToAsync("//help");
                });
            }
        }

        public ICommand LoginCommand
        {
            get
            {
                return new Command(() =>
                {
                    Login();
                });
            }
        }

        public ICommand GoogleLoginCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The handler is attached before LoginAsync starts, because the result comes
                    // back through the OnLogin event. OnLoginCompleted then detaches itself.
                    CrossGoogleClient.Current.OnLogin += OnLoginCompleted;

                    try
                    {
                        await CrossGoogleClient.Current.LoginAsync();
                    }
                    catch (System.Exception ex)
                    {
                        await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("ErrorLabel"), ex.Message, LocalizationResourceManager.Current.GetValue("OkayLabel"));
                    }
                });
            }
        }

        public ICommand SSOLoginCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        var frontChannelParameters = new Parameters();

                        // The acr_values parameter is sent only when the server reported an
                        // Identity Server authority. It asks that provider to handle the sign-in.
                        if (AllowIdentityServerLogin)
                        {
                            frontChannelParameters.Add("acr_values", "idp:IdentityServer", ParameterReplaceBehavior.None);
                        }

                        // Login request
                        var request = new LoginRequest()
                        {
                            FrontChannelExtraParameters = frontChannelParameters,
                        };

                        LoginResult result = await OidcClient.LoginAsync(request);

                        // A missing access token or an error result ends the attempt without any
                        // message, for example when the user closes the browser.
                        if (string.IsNullOrEmpty(result?.AccessToken) || result.IsError)
                        {
                            return;
                        }

                        // AuthenticationHeaderValue.ToString gives the scheme and token separated
                        // by a space, for example "Bearer abc".
                        AuthHeader = new AuthenticationHeaderValue("Bearer", result?.AccessToken ?? "").ToString();
                        IdentityToken = result?.IdentityToken;
                        IdentityServerLogin();
                    }
                    catch (Exception)
                    {
                        // Any exception during the OIDC exchange shows a provider-specific
                        // message. The text depends on whether Identity Server or Microsoft
                        // sign-in was the active option.
                        await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("ErrorLabel"), (AllowIdentityServerLogin ? LocalizationResourceManager.Current.GetValue("IdentityServerAuthenticationUnavailableMsgLabel") : LocalizationResourceManager.Current.GetValue("MicrosoftAuthenticationUnavailableMsgLabel")), LocalizationResourceManager.Current.GetValue("OkayLabel"));
                    }
                      
                });
            }
        }

        /// <summary>
        /// Toggles between the login form and the forgot-password form and clears the address each
        /// time, so no earlier address is carried over.
        /// </summary>
        public ICommand ForgotPasswordCommand
        {
            get
            {
                return new Command(() =>
                {
                    UserEmailAddress = string.Empty;
                    IsForgotPassword = !IsForgotPassword;
                });
            }
        }

        public ICommand ForgotPasswordMessageCommand
        {
            get
            {
                return new Command(() =>
                {
                    // After a successful send, closing the dialog also returns to the login form.
                    // After a failure, the user stays on the form to retry.
                    IsShowForgotMessageModal = false;

                    if (IsSentEmail)
                    {
                        IsForgotPassword = !IsForgotPassword;
                        UserEmailAddress = string.Empty;
                    }
                });
            }
        }

        public ICommand ResetPasswordCommand
        {
            get
            {
                // Both outcomes show the same dialog. The message falls back to the valid-address
                // prompt when the server gave none. Only the button label differs, and IsSentEmail
                // decides what closing the dialog does.
                return new Command(async () =>
                {
                    IsBusy = true;

                    ForgotPasswordResults results = await LoginModel.ResetPassword(UserEmailAddress);
                    IsSentEmail = results.IsSent;

                    if (results.IsSent)
                    {
                        ForgotMessageText = string.IsNullOrEmpty(results.Message) ? LocalizationResourceManager.Current.GetValue("PleaseEnterValidEmailAddressMsgLabel") : results.Message;
                        IsShowForgotMessageModal = true;
                        MessageButtonText = LocalizationResourceManager.Current.GetValue("GoToLoginLabel");
                    }
                    else
                    {
                        ForgotMessageText = string.IsNullOrEmpty(results.Message) ? LocalizationResourceManager.Current.GetValue("PleaseEnterValidEmailAddressMsgLabel") : results.Message;
                        IsShowForgotMessageModal = true;
                        MessageButtonText = LocalizationResourceManager.Current.GetValue("RetryLabel");
                    }

                    IsBusy = false;
                });
            }
        }
        #endregion

        #region Private Methods
        private async void CheckSchoolToolURL()
        {
            IsBusy = true;

            SaveUrlErrorMessage = string.Empty;
            OnPropertyChanged("SaveUrlErrorMessage");

            string cleanUrl = UserUrl;

            // Turns backslashes into forward slashes so that typed paths like host\mobile are read
            // as URL paths.
            cleanUrl = Regex.Replace(cleanUrl, @"\\", "/", RegexOptions.IgnoreCase);

            Regex schemeRegex = new Regex(@"^(http|https)://.*$", RegexOptions.IgnoreCase);

            cleanUrl = (!schemeRegex.IsMatch(cleanUrl)) ? $"https://{cleanUrl}" : cleanUrl;

            // Upgrades any http: to https:. The pattern cannot match inside "https:" because the
            // character after "http" there is "s", not ":".
            cleanUrl = Regex.Replace(cleanUrl, @"http:", "https:", RegexOptions.IgnoreCase);
            // Alternatives are tried left to right at each position, so "mobile/default.aspx" is
            // removed in one piece before the shorter suffixes are tried.
            cleanUrl = Regex.Replace(cleanUrl, @"(mobile/default.aspx|mobile/|mobile|default.aspx)$", string.Empty, RegexOptions.IgnoreCase);

            // UserUrl is written back before the application-info request, so the request and the
            // bound field both use the cleaned value.
            UserUrl = cleanUrl;

            // The server is queried here only when the address is not already marked valid. The
            // check that follows repeats the request either way to load the login options.
            if (!IsValidUrl && UserUrl != "https://")
            {
                ApplicationInfo applicationInfo = await LoginModel.GetSchoolToolApplicationInfo();
                IsValidUrl = applicationInfo.ResponseMessage.IsSuccessStatusCode;

                if (!IsValidUrl)
                {
                    SaveUrlErrorMessage = applicationInfo.ResponseMessage.ReasonPhrase;
                    OnPropertyChanged("SaveUrlErrorMessage");
                }
            }

            CheckSchoolToolApplicationInfo();
        }

        /// <summary>
        /// Queries the server and copies its login capabilities into the flags the view binds to.
        /// It then compares versions in two directions: the server against the app's minimum, and
        /// the installed app against the store and the server's lowest compatible version.
        /// </summary>
        private async void CheckSchoolToolApplicationInfo()
        {
            if (UserUrl != "https://")
            {
                IsBusy = true;

                SaveUrlErrorMessage = string.Empty;
                OnPropertyChanged("SaveUrlErrorMessage");

                ApplicationInfo applicationInfo = await LoginModel.GetSchoolToolApplicationInfo();
                bool isValidUrl = applicationInfo.ResponseMessage.IsSuccessStatusCode;

                if (isValidUrl)
                {
                    AllowLogin = true;
                    AllowGoogleLogin = applicationInfo.AllowGoogleLogin;
                    AllowMicrosoftLogin = applicationInfo.AllowMicrosoftLogin;
                    // ShowForgotPassword is compared with true, so a missing value counts as
                    // false.
                    AllowForgotPassword = applicationInfo.ShowForgotPassword == true;
                    IdentityServerUri = applicationInfo.IdentityServerUri;
                    // Identity Server sign-in is enabled only when an authority is present. This
                    // flag also decides whether SSOLoginCommand sends acr_values.
                    AllowIdentityServerLogin = !string.IsNullOrWhiteSpace(applicationInfo.IdentityServerAuthority);
                    IdentityServerAuthority = applicationInfo.IdentityServerAuthority;

                    // A positive CompareTo means the server reports a version older than the app's
                    // minimum. In that case every login option is switched off, and the alert
                    // fills the minimum version and a line break into the localized format string.
                    if (Constants.MIN_SCHOOLTOOL_VERSION.CompareTo(applicationInfo.VersioningInfo.GetCurrentSchoolToolVersion ) > 0)
                    {
                        AllowGoogleLogin = AllowLogin = false;
                        AllowMicrosoftLogin = AllowLogin = false;
                        string alertMessage = string.Format(LocalizationResourceManager.Current.GetValue("VersionDiscrepancyMsgLabel"), Constants.MIN_SCHOOLTOOL_VERSION.ToString(), Environment.NewLine);
                        await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("VersionDiscrepancyLabel"), alertMessage, LocalizationResourceManager.Current.GetValue("OkayLabel"));
                    }
                    else
                    {
                        try
                        {
                            string latestVersionNumber = await CrossLatestVersion.Current.GetLatestVersionNumber();

                            // An empty store version becomes 0.0, which is never newer than the
                            // installed version, so no update prompt appears.
                            Version latestVer = !String.IsNullOrEmpty(latestVersionNumber) ? new Version(latestVersionNumber) : new Version();
                            // A malformed version string makes the Version constructor throw, and
                            // the outer catch shows the exception message.
                            Version currentVer = new Version(CrossLatestVersion.Current.InstalledVersionNumber);

                            bool isNewVersionAvailable = latestVer.CompareTo(currentVer) > 0;
                            // The update is critical only when the server names a lowest
                            // compatible version and the installed one is below it. For example,
                            // installed 2.1 against lowest 2.3 is critical, so the required-update
                            // prompt is shown instead of the optional one.
                            bool isCriticalUpdateAvailable = (String.IsNullOrEmpty(applicationInfo.VersioningInfo.LowestAppVersionCompatible)) ? false : currentVer.CompareTo(applicationInfo.VersioningInfo.GetLowestAppVersionCompatible) < 0;

                            if (isNewVersionAvailable && !isCriticalUpdateAvailable)
                            {
                                if (await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("NewUpdateAvailableLabel"), LocalizationResourceManager.Current.GetValue("NewUpdateAvailableMsgLabel"), LocalizationResourceManager.Current.GetValue("UpdateNowLabel"), LocalizationResourceManager.Current.GetValue("IgnoreLabel")))
                                {
                                    await CrossLatestVersion.Current.OpenAppInStore();
                                }
                            }
                            else if (isCriticalUpdateAvailable)
                            {
                                if (await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("UpdateRequiredLabel"), LocalizationResourceManager.Current.GetValue("UpdateRequiredMsgLabel"), LocalizationResourceManager.Current.GetValue("UpdateNowLabel"), LocalizationResourceManager.Current.GetValue("NoThanksLabel")))
                                {
                                    try
                                    {
                                        await CrossLatestVersion.Current.OpenAppInStore();
                                    }
                                    catch
                                    {
                                        // The store failure message is chosen by platform: the App
                                        // Store text on iOS and the Google Play text otherwise.
                                        await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("ErrorLabel"), Device.RuntimePlatform == "iOS" ? LocalizationResourceManager.Current.GetValue("CouldNotOpenAppStoreMsgLabel") : LocalizationResourceManager.Current.GetValue("CouldNotOpenGooglePlayStoreMsgLebel"), LocalizationResourceManager.Current.GetValue("OkayLabel"));
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("ErrorLabel"), ex.Message, LocalizationResourceManager.Current.GetValue("OkayLabel"));
                        }
                    }
                }
                else
                {
                    SaveUrlErrorMessage = applicationInfo.ResponseMessage.ReasonPhrase;
                    OnPropertyChanged("SaveUrlErrorMessage");
                }

                IsBusy = false;

                // Automatic login runs only after a valid check with login allowed and
                // KeepLoggedIn set. Stored password credentials are tried before a stored Google
                // token.
                if (isValidUrl && AllowLogin && KeepLoggedIn && !string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password))
                {
                    Login();
                }
                else if (isValidUrl && AllowLogin && KeepLoggedIn && !string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(GoogleToken))
                {
                    Login(true, GoogleToken);
                }
                else
                {
                    // Without an automatic login, the stored password is cleared so it does not
                    // stay in the form.
                    Password = string.Empty;
                }
            }
            else
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Completes single sign-on after SSOLoginCommand has stored the bearer AuthHeader and
        /// IdentityToken. That is why it passes no credentials to LoginModel.
        /// </summary>
        private async void IdentityServerLogin()
        {
            IsBusy = true;
            ActivityIndicatorMessage = LocalizationResourceManager.Current.GetValue("LoggingProcessLabel");

            LoginResults loginResults = await LoginModel.IdentityServerLogin();
            UserData = loginResults;

            if (loginResults.LoggedIn)
            {
                // User name and password are cleared so the credential-based automatic login at
                // startup does not fire for an SSO session.
                UserName = string.Empty;
                Password = string.Empty;
                await LoadAfterLogin(true, true);
            }
            else
            {
                // When the HTTP call succeeded but login was refused, the server message is shown
                // with each "||" turned into a line break. Otherwise the HTTP reason phrase is
                // shown.
                await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("LoginUnsuccessfullMsgLabel"), loginResults.ResponseMessage.IsSuccessStatusCode ? loginResults.Message.Replace("||", Environment.NewLine) : loginResults.ResponseMessage.ReasonPhrase, LocalizationResourceManager.Current.GetValue("OkayLabel"));
                ActivityIndicatorMessage = string.Empty;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Serves both password and Google sign-in. For Google, Password is empty, so the encoded
        /// password is an empty string and the token carries the credential.
        /// </summary>
        private async void Login(bool googleLogIn = false, string googleToken = "")
        {
            IsBusy = true;
            ActivityIndicatorMessage = LocalizationResourceManager.Current.GetValue("LoggingProcessLabel");

            string encryptedPassword = EncryptPassword(Password);
            LoginResults loginResults = await LoginModel.Login(UserName, encryptedPassword, googleLogIn, googleToken);
            UserData = loginResults;

            if (loginResults.LoggedIn)
            {
                // The header takes the form "<Key> <PersonGuid>:<encoded password>", built from
                // the login response and the same encoded password that was sent to
                // LoginModel.Login.
                AuthHeader = loginResults.Key + " " + loginResults.PersonGuid + ":" + encryptedPassword;
                await LoadAfterLogin(true, true);
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("LoginUnsuccessfullMsgLabel"), loginResults.ResponseMessage.IsSuccessStatusCode ? loginResults.Message.Replace("||", Environment.NewLine) : loginResults.ResponseMessage.ReasonPhrase, LocalizationResourceManager.Current.GetValue("OkayLabel"));
                ActivityIndicatorMessage = string.Empty;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Encodes a password in three steps. It reverses the characters and puts the matching
        /// character of constant1 after each one. It writes each resulting character as lowercase
        /// hex followed by constant2. It Base64-encodes the Latin-1 bytes of that text. For "ab"
        /// the first step gives "b", constant1[0], "a", constant1[1], and "b" becomes "62" followed
        /// by constant2. The password must not be longer than constant1, and an empty password
        /// returns an empty string.
        /// </summary>
        public static string EncryptPassword(string password)
        {
            string constant1 = "ENCRYPTION_KEY_CONSTANT_1_PLACEHOLDER";
            string constant2 = "ENCRYPTION_KEY_CONSTANT_2_PLACEHOLDER";
            string tempPassword = "";
            string tempPasswordString = "";

            for (int i = 0; i < password.Length; i++)
            {
                // Both branches append the same pair, so the first pass behaves like every later
                // one.
                if (string.IsNullOrEmpty(tempPassword))
                {
                    tempPassword = password[password.Length - 1 - i].ToString() + constant1[i].ToString();
                }
                else
                {
                    tempPassword = tempPassword + password[password.Length - 1 - i].ToString() + constant1[i].ToString();
                }
            }

            for (int i = 0; i < tempPassword.Length; i++)
            {
                // Convert.ToString with base 16 does not pad, so characters below 0x10 give a
                // single hex digit.
                tempPasswordString = tempPasswordString + Convert.ToString((int)tempPassword[i], 16) + constant2;
            }

            // Code page 28591 is ISO-8859-1, which maps each hex digit and each Latin-1 constant
            // character to one byte before Base64.
            var encoding = Encoding.GetEncoding(28591);
            return Convert.ToBase64String(encoding.GetBytes(tempPasswordString));
        }

        /// <summary>
        /// Handles the result of a Google sign-in started by GoogleLoginCommand. It keeps the
        /// Google email as UserName and the ID token in GoogleToken, which is the state the startup
        /// check uses for automatic Google login. It signs out of the Google client before calling
        /// Login with the token.
        /// </summary>
        void OnLoginCompleted(object sender, GoogleClientResultEventArgs<GoogleUser> loginEventArgs)
        {
            if (loginEventArgs.Data != null)
            {
                GoogleUser googleUser = loginEventArgs.Data;
                UserName = googleUser.Email;
                Password = string.Empty;
                GoogleToken = CrossGoogleClient.Current.IdToken;
                CrossGoogleClient.Current.Logout();
                Login(true, GoogleToken);
            }
            else
            {
                // This alert is not awaited, so the handler detaches before the user dismisses the
                // message.
                Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("ErrorLabel"), loginEventArgs.Message, LocalizationResourceManager.Current.GetValue("OkayLabel"));
            }

            // Detaching here stops a later Google sign-in from calling this handler once more for
            // each earlier attempt.
            CrossGoogleClient.Current.OnLogin -= OnLoginCompleted;
        }
        #endregion
    }
}
