// Stand-in for the Android API (Mono.Android and AndroidX.Core): only the types and members the Android head uses.
using System;
using Xamarin.Essentials;
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes
    {
        R = 30,
        S = 31,
        SV2 = 32,
        Tiramisu = 33,
    }

    public static class Build
    {
        /// <summary>
        /// On a device SdkInt reports that device's API level; here it never changes, so checks for
        /// versions below 33 never pass.
        /// </summary>
        public static class VERSION
        {
            // The stand-in phone runs Android 13.
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public Resources Resources { get; } = new Resources();

        public ContentResolver ContentResolver { get; } = new ContentResolver();
    }

    public class ContentResolver
    {
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        // The framework ids the stand-in views use, by "package:type/name".
        static readonly Dictionary<string, int> systemIds = new Dictionary<string, int>
        {
            { "android:id/search_plate", SearchView.SearchPlateId },
        };

        /// <summary>
        /// Android resolves any resource name to its id; this stub knows only
        /// android:id/search_plate and gives 0, Android's not-found value, for every other name.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            string package = defPackage, type = defType;
            int colon = name.IndexOf(':');
            if (colon >= 0)
            {
                package = name.Substring(0, colon);
                name = name.Substring(colon + 1);
            }
            int slash = name.IndexOf('/');
            if (slash >= 0)
            {
                type = name.Substring(0, slash);
                name = name.Substring(slash + 1);
            }
            return systemIds.TryGetValue(package + ":" + type + "/" + name, out int id) ? id : 0;
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }

        public string Theme { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    // The lifecycle callbacks; the stand-in OS (stubs/Phone) drives them through the Perform methods.
    public class Activity : Context
    {
        public string Label => GetType().GetCustomAttribute<ActivityAttribute>()?.Label;

        protected virtual void OnCreate(OS.Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public void PerformCreate(OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);

        public void PerformStart() => OnStart();

        public void PerformRestart() => OnRestart();

        public void PerformResume() => OnResume();

        public void PerformPause() => OnPause();

        public void PerformStop() => OnStop();

        public void PerformDestroy() => OnDestroy();
    }
}

namespace Android.Graphics
{
    public readonly struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public static Color Transparent => new Color(0, 0, 0, 0);

        public static Color Black => new Color(0, 0, 0, 255);

        public static Color White => new Color(255, 255, 255, 255);

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Resources Resources => Context.Resources;

        public int Id { get; set; }

        public Graphics.Drawables.Drawable Background { get; set; }

        public void SetBackgroundColor(Graphics.Color color)
        {
            Background = new Graphics.Drawables.ColorDrawable(color);
        }

        public View FindViewById(int id)
        {
            return id == 0 ? null : FindViewTraversal(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return FindViewById(id) as T;
        }

        protected virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context)
            : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => children[index];

        public void AddView(View child) => children.Add(child);

        protected override View FindViewTraversal(int id)
        {
            if (Id == id)
                return this;
            foreach (View child in children)
            {
                View found = child.FindViewById(id);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context)
            : base(context)
        {
        }
    }

    // Android's SearchView: its query field sits in the "search_plate" frame, whose background draws the underline.
    public class SearchView : LinearLayout
    {
        internal const int SearchPlateId = 0x01020400;

        public SearchView(Context context)
            : base(context)
        {
            // Only an empty plate with a black ColorDrawable is built; on a device the plate holds
            // the query text field and its background comes from the theme.
            var plate = new LinearLayout(context) { Id = SearchPlateId };
            plate.SetBackgroundColor(new Graphics.Color(0, 0, 0, 255));
            AddView(plate);
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // On a device this copies the final resource ids into the designer classes; the stand-in's ids are final as compiled.
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            // ANDROID_ID: made once per phone (64 random bits in hex) and kept in device.json.
            public static string GetString(ContentResolver resolver, string name)
            {
                string value = null;
                PhoneFolder.Change("device.json", values =>
                {
                    if (!values.TryGetValue(name, out value) && name == AndroidId)
                    {
                        value = Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
                        values[name] = value;
                    }
                });
                return value;
            }
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return PhoneFolder.Read("permissions.json").TryGetValue(permission, out string answer) && answer == "granted" ? Permission.Granted : Permission.Denied;
        }
    }
}

namespace AndroidX.Core.App
{
    public class NotificationManagerCompat
    {
        NotificationManagerCompat()
        {
        }

        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        // Notifications are on unless the user refused the permission.
        public bool AreNotificationsEnabled()
        {
            return !(PhoneFolder.Read("permissions.json").TryGetValue(Android.Manifest.Permission.PostNotifications, out string answer) && answer == "denied");
        }
    }

    public static class ActivityCompat
    {
        // The system asks once per permission; later requests get the stored answer.
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            // Android answers one request with a single OnRequestPermissionsResult call listing
            // every permission, after its prompt closes; here each permission is asked and
            // answered on its own, and one answered before is delivered at once, inside this call.
            foreach (string permission in permissions)
            {
                string p = permission;
                if (PhoneFolder.Read("permissions.json").TryGetValue(p, out string answer))
                {
                    Deliver(activity, requestCode, p, answer);
                    continue;
                }
                string app = activity.Label ?? "the app";
                string question = p == Android.Manifest.Permission.PostNotifications ? $"Allow {app} to send you notifications?" : $"Allow {app} to use {p}?";
                Xamarin.Forms.Platform.Android.Dialogs.Show(new Xamarin.Forms.Platform.Android.Dialog(null, question, new[] { "Allow", "Don't allow" }, "Don't allow", button =>
                {
                    string given = button == "Allow" ? "granted" : "denied";
                    PhoneFolder.Change("permissions.json", values => values[p] = given);
                    Deliver(activity, requestCode, p, given);
                }));
            }
        }

        static void Deliver(Activity activity, int requestCode, string permission, string answer)
        {
            activity.OnRequestPermissionsResult(requestCode, new[] { permission }, new[] { answer == "granted" ? Permission.Granted : Permission.Denied });
        }
    }
}
