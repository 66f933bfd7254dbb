using System;
using System.IO;
using System.Linq;
using JalraTro.Phone;
using JalraTro.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;

namespace JalraTro.Tests
{
    /// <summary>
    /// Starts the school server stand-in and the app on the phone stand-in, and drives the app
    /// through the phone's commands, as a user would.
    /// </summary>
    public sealed class AppDriver : IDisposable
    {
        private readonly WebApplication server;
        private PhoneSession phone = new PhoneSession();

        public AppDriver(string dataPath = null)
        {
            // Each run of the app starts on a new phone.
            Environment.SetEnvironmentVariable("JALRATRO_PHONE_DIR", Path.Combine(Path.GetTempPath(), "jalratro-tests", Guid.NewGuid().ToString("N")));
            server = SchoolServer.Create(dataPath, 0);
            server.StartAsync().GetAwaiter().GetResult();
            Port = new Uri(server.Urls.First()).Port;
            Screen = phone.Start();
        }

        public int Port { get; }

        /// <summary>
        /// The running server's records, for a change made on the server while the app runs.
        /// </summary>
        public SchoolData Data => server.Services.GetRequiredService<SchoolState>().Data;

        /// <summary>
        /// A copy of the server's data file with a change, for a server set up another way.
        /// </summary>
        public static string DataWith(Action<JObject> change)
        {
            JObject school = JObject.Parse(File.ReadAllText("school.json"));
            change(school);
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(path, school.ToString());
            return path;
        }

        public string Screen { get; private set; }

        public string Do(string command)
        {
            return Screen = phone.Do(command);
        }

        /// <summary>
        /// Enters the server's address on the login page and saves it.
        /// </summary>
        public string SaveUrl()
        {
            Do($"type UserUrlEntry localhost:{Port}");
            return Do("tap SaveUrl");
        }

        /// <summary>
        /// Logs in, answers the phone's notification permission question with "Don't allow" and
        /// a new account's push question with the given answer (none leaves it open).
        /// </summary>
        public string LogIn(string userName, string password, string pushAnswer = "Don't Allow")
        {
            SaveUrl();
            Do($"type Username {userName}");
            Do($"type Password {password}");
            Do("tap Log In");
            if (Screen.Contains("<Don't allow>"))
                Do("tap Don't allow");
            return pushAnswer != null && Screen.Contains("<" + pushAnswer + ">") ? Do("tap " + pushAnswer) : Screen;
        }

        /// <summary>
        /// Quits the app and starts it again on the same phone.
        /// </summary>
        public string Restart()
        {
            phone.Stop();
            phone = new PhoneSession();
            return Screen = phone.Start();
        }

        public void Dispose()
        {
            phone.Stop();
            server.StopAsync().GetAwaiter().GetResult();
        }
    }
}
