using System;
using System.IO;
using System.Linq;
using JalraTro.Phone;
using JalraTro.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;

namespace JalraTro.Tests
{
    /// <summary>
    /// A new user's phone with the app, against the school's server stand-in started in this
    /// process on a free port.
    /// </summary>
    internal sealed class AppDriver : IDisposable
    {
        WebApplication server;
        PhoneSession phone;
        int port;

        public string Start()
        {
            Environment.SetEnvironmentVariable("JALRATRO_PHONE_DIR", Path.Combine(Path.GetTempPath(), "jalratro-tests", Guid.NewGuid().ToString("N")));
            server = SchoolServer.Create(port: 0);
            server.Start();
            port = new Uri(server.Urls.First()).Port;
            phone = new PhoneSession();
            return phone.Start();
        }

        // Enters the school's URL and the user's credentials, then answers the notification question.
        public string LogIn(string user, string password)
        {
            Do("type UserUrlEntry localhost:" + port);
            Do("tap SaveUrl");
            Do("type UserNameEntry " + user);
            Do("type PasswordEntry " + password);
            string screen = Do("tap Log In");
            return screen.Contains("<Allow>") ? Do("tap Allow") : screen;
        }

        public string Do(string command) => phone.Do(command);

        public void Dispose()
        {
            phone?.Stop();
            server?.StopAsync().Wait();
            server?.DisposeAsync().AsTask().Wait();
        }
    }
}
