/*
 * Tells shared code whether the user allows this app's notifications, asking
 * NotificationManagerCompat with the application context.
 */
using AndroidX.Core.App;
using JalraTro.Models;
using Xamarin.Forms;

[assembly: Dependency(typeof(JalraTro.Droid.NotificationsService))]
namespace JalraTro.Droid
{
    public class NotificationsService : INotificationsInterface
    {
        public bool registeredForNotifications()
        {
            return NotificationManagerCompat.From(Android.App.Application.Context).AreNotificationsEnabled();
        }
    }
}
