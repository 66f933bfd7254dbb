using Android.Provider;
using JalraTro.Models;
using Xamarin.Forms;

[assembly: Dependency(typeof(JalraTro.Droid.DeviceService))]
namespace JalraTro.Droid
{
    public class DeviceService : IDevice
    {
        // ANDROID_ID: unique per device (and app signing key), kept across reinstalls.
        public string GetIdentifier()
        {
            return Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Settings.Secure.AndroidId);
        }

        // Only iOS has an APNs token.
        public string GetIosToken()
        {
            return null;
        }
    }
}
