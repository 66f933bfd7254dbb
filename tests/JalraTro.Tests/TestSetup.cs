using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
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
        [DllImport("libc")]
        static extern int setenv(string name, string value, int overwrite);

        /// <summary>
        /// The phone's folder lives in a fresh temporary directory for each test run.
        /// </summary>
        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("JALRATRO_PHONE_DIR", Path.Combine(Path.GetTempPath(), "jalratro-tests", Guid.NewGuid().ToString("N")));
            // The tests talk only to the server stand-in, so they trust its certificate, even where the
            // machine sets SSL_CERT_FILE to its own bundle. OpenSSL reads the native environment, which
            // Environment.SetEnvironmentVariable does not change on Linux.
            string server = Environment.GetEnvironmentVariable("JALRATRO_SERVER_DIR");
            if (string.IsNullOrEmpty(server))
                server = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".jalratro", "server");
            string pem = Path.Combine(server, "localhost.pem");
            setenv("SSL_CERT_FILE", pem, 1);
            Environment.SetEnvironmentVariable("SSL_CERT_FILE", pem);
        }
    }
}
