/*
 * Starts the app: when Android creates this launcher activity, it records itself in Instance,
 * initializes Xamarin.Forms and loads the shared App.
 */
using Android.App;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace JalraTro.Droid
{
    [Activity(Label = "JalraTro", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        // The running activity, for services that need one (permission requests).
        internal static MainActivity Instance { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Set before LoadApplication, so any service called while App starts up already finds
            // the activity.
            Instance = this;
            Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
