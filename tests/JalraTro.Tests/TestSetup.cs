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
        /// The phone's folder lives in a fresh temporary directory for each test run.
        /// </summary>
        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("JALRATRO_PHONE_DIR", Path.Combine(Path.GetTempPath(), "jalratro-tests", Guid.NewGuid().ToString("N")));
        }
    }
}
