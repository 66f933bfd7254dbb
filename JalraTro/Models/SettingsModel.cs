/*
 * Registers the device and its push-notification preferences with the server through the Register
 * endpoint. The request carries the hub token, device identifier, platform, device make and model,
 * app and OS versions, and the five nullable preference flags, passed as given. RegisterResults
 * carries only the HTTP response.
 */
using System.Net.Http;
using System.Threading.Tasks;
using JalraTro.Services;
using Xamarin.Essentials;
using JalraTro.Shared;

namespace JalraTro.Models
{
    public class SettingsModel
    {
        public static async Task<RegisterResults> Register(bool? pushNotifications,
                                                            bool? pushAssignmentGraded,
                                                            bool? pushMarkingPeriodGrades,
                                                            bool? pushDirectNotifications,
                                                            bool? pushDailyAttendanceNotification)
        {
            var model = new
            {
                notificationHubToken = DeviceModel.NotificationHubToken,
                osType = DeviceInfo.Platform == DevicePlatform.Android ? "Android" : "Ios",
                deviceIdentifier = DeviceModel.DeviceIdentifier,
                deviceBrandingAndModel = DeviceInfo.Manufacturer + " " + DeviceInfo.Model,
                appVersion = AppInfo.VersionString.Substring(0, 3) == "7.0" ? "7.0" : AppInfo.VersionString,
                osPlatformVersion = DeviceInfo.VersionString,
                PushNotifications = pushNotifications,
                PushAssignmentGraded = pushAssignmentGraded,
                PushDirectNotification= pushDirectNotifications,
                PushDailyAttendanceNotification = pushDailyAttendanceNotification,
                PushMarkingPeriodGrades = pushMarkingPeriodGrades
            };

            return await RestService.PostAsync<RegisterResults>("/WebAPI.mvc/Mobile/JalraTro/Register", model);
        }
    }

    public class RegisterResults : IResponseMessage
    {
        public HttpResponseMessage ResponseMessage { get; set; }
    }
}
