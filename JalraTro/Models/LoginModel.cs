/*
 * Wraps the login-related server calls: credential or Google login, identity-server login,
 * fetching application info, and password reset. Each call serializes an anonymous object as the
 * request body. Login, GetSchoolToolApplicationInfo and ResetPassword use
 * RestService.PostAnonymousAsync, while IdentityServerLogin uses PostAsync. LoginResults mixes
 * server fields with client-only JsonIgnore state, and its discussion-count setter raises change
 * notifications for the values derived from it. ApplicationInfo and VersioningInfo describe the
 * allowed login options and version compatibility.
 */
using Newtonsoft.Json;
using Plugin.GoogleClient.Shared;
using JalraTro.Services;
using JalraTro.Shared;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JalraTro.Models
{
    public class LoginModel
    {
        public static async Task<LoginResults> Login(string userName, string password, bool googleLogIn, string googleToken)
        {
            // DeviceIdentifier is sent under the notificationHubToken key. OSType is "Android" on
            // Android and "Ios" on every other platform.
            var model = new
            {
                username = userName,
                password = password,
                notificationHubToken = DeviceModel.DeviceIdentifier,
                OSType = DeviceInfo.Platform == DevicePlatform.Android ? "Android" : "Ios",
                appVersion = AppInfo.VersionString,
                googleLogin = googleLogIn,
                googleToken = googleToken
            };
            // The whole model goes through the anonymous post, so googleLogIn, googleToken and the
            // username and password are sent together whatever the login kind.
            return await RestService.PostAnonymousAsync<LoginResults>("/WebAPI.mvc/Mobile/JalraTro/AppLogin", model);
        }

        public static async Task<LoginResults> IdentityServerLogin()
        {
            var model = new
            {
                notificationHubToken = DeviceModel.DeviceIdentifier,
                OSType = DeviceInfo.Platform == DevicePlatform.Android ? "Android" : "Ios",
                appVersion = AppInfo.VersionString,
            };
            // No credentials are in this body, only device and app data; the call goes through the
            // authenticated PostAsync instead of the anonymous variant.
            return await RestService.PostAsync<LoginResults>("/WebAPI.mvc/Mobile/JalraTro/Login", model);
        }

        public static async Task<ApplicationInfo> GetSchoolToolApplicationInfo()
        {
            var model = new
            {
                ExpectedSchoolToolApplicationGuid = "YOUR-APPLICATION-GUID"
            };
            // Sent anonymously. The reply's flags and identity-server fields describe which login
            // paths are offered.
            return await RestService.PostAnonymousAsync<ApplicationInfo>("/WebAPI.mvc/Mobile/JalraTro/GetSchoolToolApplicationInfo", model);
        }

        public static async Task<ForgotPasswordResults> ResetPassword(string userName)
        {
            var model = new
            {
                UserName = userName
            };
            // The reply reports through IsSent and Message whether the reset was sent.
            return await RestService.PostAnonymousAsync<ForgotPasswordResults>("/WebAPI.mvc/Mobile/JalraTro/ResetPassword", model);
        }
    }

    public class LoginResults : Base, IResponseMessage
    {
        public System.Net.Http.HttpResponseMessage ResponseMessage { get; set; }
        public bool LoggedIn {get;set;}
        public string Message {get;set;}
        public int Timeout {get;set;}
        public string Key {get;set;}
        public bool NewAccount {get;set;}
        public bool ShowDiscussions { get; set; }
        public bool PushNotifications { get; set; }
        public bool PushAssignmentGraded { get; set; }
        public bool PushMarkingPeriodGrades { get; set; }
        public bool PushDirectNotification { get; set; }
        public bool PushDailyAttendanceNotification { get; set; }
        public string PersonGuid { get; set; }
        public bool HasDiscussions { get; set; }
        public int MyNotificationDiscussionCount { get; set; }
        /// <summary>
        /// These JsonIgnore members are never filled from the server reply and keep their defaults
        /// until client code sets them.
        /// </summary>
        [JsonIgnore]
        public bool ShowForms { get; set; }
        [JsonIgnore]
        public bool ShowFormsOnStudentHome { get; set; }
        [JsonIgnore]
        public int TotalFormsDueCount { get; set; }
        [JsonIgnore]
        public bool HasFormsRequired { get; set; }
        [JsonIgnore]
        public int NotificationDiscussionCount
        {
            get { return MyNotificationDiscussionCount; }
            // Besides storing the value, the setter raises change notifications for itself,
            // HasDiscussionsCount and IsStudentDiscussionVisible so bound views refresh. Writing
            // MyNotificationDiscussionCount directly raises none of them.
            set
            {
                MyNotificationDiscussionCount = value;
                OnPropertyChanged(nameof(NotificationDiscussionCount));
                OnPropertyChanged(nameof(HasDiscussionsCount));
                OnPropertyChanged(nameof(IsStudentDiscussionVisible));
            }
        }

        [JsonIgnore]
        public bool HasDiscussionsCount
        {
            get
            {
                // A count of 3 gives true; 0 or a negative count gives false.
                return NotificationDiscussionCount > 0;
            }
        }

        [JsonIgnore]
        public bool HasFormsDueCount
        {
            get
            {
                // TotalFormsDueCount is JsonIgnore, so this stays false until the client assigns a
                // positive count.
                return TotalFormsDueCount > 0;
            }
        }
        [JsonIgnore]
        public string Name { get; set; }
        [JsonIgnore]
        public bool IsParent { get; set; }
        [JsonIgnore]
        public bool IsStudentDiscussionVisible
        {
            get
            {
                // True only when LoginPersonType is Student and the server set HasDiscussions.
                return (LoginPersonType == PersonType.Student && HasDiscussions);
            }
        }

        [JsonIgnore]
        public bool IsStudentFormsVisible
        {
            get
            {
                return (LoginPersonType == PersonType.Student && HasFormsDueCount);
            }
        }

        [JsonIgnore]
        public bool ShowSearch { get; set; }
    }

    public class ApplicationInfo : IResponseMessage
    {
        public System.Net.Http.HttpResponseMessage ResponseMessage { get; set; }
        public System.Net.HttpStatusCode Status { get; set; }
        public bool AllowGoogleLogin { get; set; }
        public bool AllowMicrosoftLogin { get; set; }
        public string IdentityServerUri { get; set; }
        public VersioningInfo VersioningInfo { get; set; }
        /// <summary>
        /// Nullable, so a reply without this field leaves it null rather than false.
        /// </summary>
        public bool? ShowForgotPassword { get; set; }
        public string IdentityServerAuthority { get; set; }
    }

    public class VersioningInfo
    {
        public string CurrentSchoolToolVersion { get; set; }
        public string LowestAppVersionCompatible { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public System.Version GetCurrentSchoolToolVersion
        {
            get
            {
                // Keeps the text before the first "-", so "21.1.0-abc" becomes Version 21.1.0. A
                // string with no "-" makes IndexOf return -1 and Substring throw, and a null
                // string throws as well.
                return new System.Version(CurrentSchoolToolVersion.Substring(0, CurrentSchoolToolVersion.IndexOf("-")));
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public System.Version GetLowestAppVersionCompatible
        {
            get
            {
                return new System.Version(LowestAppVersionCompatible);
            }
        }
    }

    public class ForgotPasswordResults : IResponseMessage
    {
        public System.Net.Http.HttpResponseMessage ResponseMessage { get; set; }
        public bool IsSent { get; set; }
        public string Message { get; set; }
    }
}
