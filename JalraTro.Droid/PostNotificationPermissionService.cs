/*
 * On Android 13 and later, asks the user through the running MainActivity for the notification
 * permission unless it is already granted; the activity's OnRequestPermissionsResult receives the
 * answer under RequestCode.
 */
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using JalraTro.Models;
using Xamarin.Forms;

[assembly: Dependency(typeof(JalraTro.Droid.PostNotificationPermissionService))]
namespace JalraTro.Droid
{
    public class PostNotificationPermissionService : IPostNotificationPermissionService
    {
        const int RequestCode = 1001;

        // Android 13 (API 33) asks the user before an app may post notifications.
        public void CheckAndRequestPermissions()
        {
            MainActivity activity = MainActivity.Instance;
            // Older versions need no runtime permission, and without an activity there is nothing
            // to show the prompt on, so both cases return at once.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu || activity == null)
                return;
            if (ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.PostNotifications) != Permission.Granted)
                ActivityCompat.RequestPermissions(activity, new[] { Android.Manifest.Permission.PostNotifications }, RequestCode);
        }
    }
}
