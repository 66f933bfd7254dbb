// Stand-in for Xamarin.Essentials.Preferences: the app's shared preferences, kept in preferences.json in the phone's folder.
namespace Xamarin.Essentials
{
    public static class Preferences
    {
        const string File = "preferences.json";

        public static string Get(string key, string defaultValue)
        {
            return PhoneFolder.Read(File).TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static bool Get(string key, bool defaultValue)
        {
            return PhoneFolder.Read(File).TryGetValue(key, out string value) && bool.TryParse(value, out bool result) ? result : defaultValue;
        }

        public static void Set(string key, string value)
        {
            // As on Android, setting null removes the key.
            PhoneFolder.Change(File, values =>
            {
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
            });
        }

        public static void Set(string key, bool value)
        {
            PhoneFolder.Change(File, values => values[key] = value ? "true" : "false");
        }

        public static void Remove(string key)
        {
            PhoneFolder.Change(File, values => values.Remove(key));
        }
    }
}
