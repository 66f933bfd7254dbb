/*
 * Reads device and push-notification state from platform services resolved through
 * DependencyService and from the Azure push plugin.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.AzurePushNotification;

namespace JalraTro.Models;

public static class DeviceModel
{
    public static string DeviceIdentifier
    {
        get { return  DependencyService.Get<IDevice>().GetIdentifier().ToLower().Trim(); }
    }

    public static bool IsPushEnabled
    {
        get
        {
            try
            {
                return DependencyService.Get<INotificationsInterface>().registeredForNotifications();
            }
            catch
            {
                // Any failure while checking registration is reported as enabled.
                return true;
            }
        }
    }

    /// <summary>
    /// Uses the device identifier only when the plugin is unregistered and has no token; otherwise
    /// uses the plugin token, or the iOS token when the plugin token is empty.
    /// </summary>
    public static string NotificationHubToken => (!CrossAzurePushNotification.Current.IsRegistered && string.IsNullOrEmpty(CrossAzurePushNotification.Current.Token)) ? DeviceIdentifier : (string.IsNullOrEmpty(CrossAzurePushNotification.Current.Token) ? DependencyService.Get<IDevice>().GetIosToken() : CrossAzurePushNotification.Current.Token);
}
