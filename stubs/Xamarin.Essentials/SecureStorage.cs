// Stand-in for Xamarin.Essentials.SecureStorage: the phone's keystore, kept in securestorage.json in the phone's folder.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        const string File = "securestorage.json";

        // Completes at once: the app blocks on these calls on its main thread.
        public static Task<string> GetAsync(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException(nameof(key));
            return Task.FromResult(PhoneFolder.Read(File).TryGetValue(key, out string value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException(nameof(key));
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            PhoneFolder.Change(File, values => values[key] = value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            bool removed = false;
            PhoneFolder.Change(File, values => removed = values.Remove(key));
            return removed;
        }
    }
}
