// Stand-in for the Plugin.LatestVersion package: the app store, reporting the installed and the latest version and "opening" by printing.
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        public static LatestVersionImplementation Current { get; } = new LatestVersionImplementation();
    }

    public class LatestVersionImplementation
    {
        public string InstalledVersionNumber => AppInfo.VersionString;

        public Task<string> GetLatestVersionNumber()
        {
            string version = Environment.GetEnvironmentVariable("JALRATRO_STORE_VERSION");
            return Task.FromResult(string.IsNullOrEmpty(version) ? InstalledVersionNumber : version);
        }

        public Task OpenAppInStore()
        {
            Console.WriteLine("[store] opening the app's store page");
            return Task.CompletedTask;
        }
    }
}
