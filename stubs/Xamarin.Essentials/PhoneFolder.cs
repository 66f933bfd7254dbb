// Stand-in for the phone's storage (Xamarin.Essentials' app storage, and the system's device id and permission answers): small JSON files in the phone's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Android")]

namespace Xamarin.Essentials
{
    static class PhoneFolder
    {
        static readonly object gate = new object();

        public static string Path
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("JALRATRO_PHONE_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".jalratro", "phone");
                return dir;
            }
        }

        public static Dictionary<string, string> Read(string name)
        {
            lock (gate)
            {
                string file = System.IO.Path.Combine(Path, name);
                if (!File.Exists(file))
                    return new Dictionary<string, string>();
                return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? new Dictionary<string, string>();
            }
        }

        public static void Change(string name, Action<Dictionary<string, string>> change)
        {
            lock (gate)
            {
                Dictionary<string, string> values = Read(name);
                change(values);
                Directory.CreateDirectory(Path);
                // Values are written as plain, indented JSON, securestorage.json included, where
                // Xamarin.Essentials' SecureStorage encrypts them with a key from the Android
                // keystore.
                File.WriteAllText(System.IO.Path.Combine(Path, name), JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
            }
        }
    }
}
