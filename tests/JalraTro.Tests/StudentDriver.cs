using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using JalraTro.Phone;
using JalraTro.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;

namespace JalraTro.Tests
{
    /// <summary>
    /// Starts the school server stand-in in this process and the app on the phone stand-in, and
    /// logs a user in through the login screen.
    /// </summary>
    internal sealed class StudentDriver : IDisposable
    {
        private readonly WebApplication server;

        public PhoneSession Phone { get; } = new PhoneSession();

        /// <summary>What the screen showed after the last step.</summary>
        public string Screen { get; private set; }

        public StudentDriver(string dataPath = null)
        {
            string serverFolder = Environment.GetEnvironmentVariable("JALRATRO_SERVER_DIR");
            if (string.IsNullOrEmpty(serverFolder))
            {
                serverFolder = Path.Combine(Path.GetTempPath(), "jalratro-tests", "server");
                Environment.SetEnvironmentVariable("JALRATRO_SERVER_DIR", serverFolder);
            }
            // The server's self-signed certificate is the only one the app has to trust here.
            // OpenSSL reads the process's native environment, which Environment.SetEnvironmentVariable
            // does not change on Linux, hence setenv.
            string certificate = Path.Combine(serverFolder, "localhost.pem");
            Environment.SetEnvironmentVariable("SSL_CERT_FILE", certificate);
            setenv("SSL_CERT_FILE", certificate, 1);

            // A new phone for each driver, so no URL or login is left from an earlier test.
            Environment.SetEnvironmentVariable("JALRATRO_PHONE_DIR", Path.Combine(Path.GetTempPath(), "jalratro-tests", Guid.NewGuid().ToString("N")));

            server = SchoolServer.Create(dataPath, 0);
            server.Start();
            Port = new Uri(server.Urls.First()).Port;
        }

        public int Port { get; }

        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        /// <summary>
        /// Starts the app, saves the server's URL and logs in; a parent's push prompt is declined.
        /// </summary>
        public string LogIn(string userName, string password)
        {
            Screen = Phone.Start();
            Do("type UserUrlEntry localhost:" + Port);
            Do("tap SaveUrl");
            Do("type UserNameEntry " + userName);
            Do("type PasswordEntry " + password);
            Do("tap Log In");
            if (Screen.Contains("<Don't allow>"))
                Do("tap Don't allow");
            return Screen;
        }

        public string Do(string command)
        {
            Screen = Phone.Do(command);
            return Screen;
        }

        /// <summary>A copy of the server's data file changed by the given edit.</summary>
        public static string ChangedData(Action<System.Text.Json.Nodes.JsonNode> edit)
        {
            string original = Path.Combine(Path.GetDirectoryName(typeof(SchoolServer).Assembly.Location), "school.json");
            var data = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(original));
            edit(data);
            string path = Path.Combine(Path.GetTempPath(), "jalratro-tests", Guid.NewGuid().ToString("N") + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, data.ToJsonString());
            return path;
        }

        public void Dispose()
        {
            Phone.Stop();
            server.StopAsync().Wait();
            ((IDisposable)server).Dispose();
        }
    }
}
