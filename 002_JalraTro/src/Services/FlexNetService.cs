using System.Threading.Tasks;
using Plugin.LatestVersion;

namespace JalraTro.Services
{
    /// <summary>
    /// Asks the app store for the newest published version of the app.
    /// </summary>
    public static class FlexNetService
    {
        public static Task<string> GetLatestVersionNumber()
        {
            return CrossLatestVersion.Current.GetLatestVersionNumber();
        }
    }
}
