using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalraTro.Tests
{
    /// <summary>
    /// Forms and the phone are process-wide, so every test runs in one collection, one at a time.
    /// </summary>
    [CollectionDefinition("Phone")]
    public class PhoneCollection
    {
    }

    internal static class TestSetup
    {
        /// <summary>
        /// The phone's and the server's folders live in a fresh temporary directory for each test
        /// run, and the phone trusts the server before anything in the process uses TLS.
        /// </summary>
        [ModuleInitializer]
        internal static void Init()
        {
            string folder = Path.Combine(Path.GetTempPath(), "jalratro-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("JALRATRO_PHONE_DIR", Path.Combine(folder, "phone"));
            Environment.SetEnvironmentVariable("JALRATRO_SERVER_DIR", Path.Combine(folder, "server"));
            JalraTro.Phone.PhoneSession.TrustServerCertificate();
        }
    }
}
