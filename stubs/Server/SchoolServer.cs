// Stand-in for the school's web server: builds the HTTPS host that serves the mobile Web API and the sign-in services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JalraTro.Server
{
    /// <summary>
    /// Everything the server holds while it runs: the school's records and the sign-in sessions.
    /// </summary>
    public class SchoolState
    {
        public SchoolState(SchoolData data)
        {
            Data = data;
        }

        public SchoolData Data { get; }

        // Authorization header value of a user name/password or Google login → person.
        public Dictionary<string, Guid> Sessions { get; } = new Dictionary<string, Guid>();

        // Access tokens issued by the identity server.
        public Dictionary<string, AccessGrant> AccessTokens { get; } = new Dictionary<string, AccessGrant>();

        // Password reset e-mails "sent" (address and text).
        public List<string> SentMail { get; } = new List<string>();

        public string GoogleKey { get; set; }
    }

    public class AccessGrant
    {
        public Guid PersonGuid { get; set; }
        public string SessionId { get; set; }
        public DateTime Expires { get; set; }
    }

    /// <summary>
    /// An error answer: a status code and its reason phrase.
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException(int status, string reason) : base(reason)
        {
            Status = status;
        }

        public int Status { get; }
    }

    public static class SchoolServer
    {
        public static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() },
            DateFormatString = "yyyy-MM-dd'T'HH:mm:ss"
        };

        /// <summary>
        /// Builds the server (not started). dataPath defaults to JALRATRO_SCHOOL_DATA, else
        /// school.json beside this assembly; port defaults to JALRATRO_SERVER_PORT, else 5443
        /// (0 picks a free port, see app.Urls after start).
        /// </summary>
        public static WebApplication Create(string dataPath = null, int? port = null)
        {
            string assemblyFolder = Path.GetDirectoryName(typeof(SchoolServer).Assembly.Location);
            dataPath = dataPath ?? Setting("JALRATRO_SCHOOL_DATA", Path.Combine(assemblyFolder, "school.json"));
            int listenPort = port ?? int.Parse(Setting("JALRATRO_SERVER_PORT", "5443"));
            string serverFolder = Setting("JALRATRO_SERVER_DIR", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".jalratro", "server"));

            X509Certificate2 certificate = Certificate.LoadOrCreate(serverFolder);
            Dates.Today = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);
            var state = new SchoolState(SchoolData.Load(dataPath))
            {
                GoogleKey = Setting("JALRATRO_GOOGLE_KEY", "google-stand-in-key")
            };

            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = assemblyFolder });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.AddSingleton(state);
            builder.WebHost.ConfigureKestrel(kestrel =>
            {
                Action<ListenOptions> https = listen =>
                {
                    // HTTP/1.1 only: HTTP/2 answers carry no reason phrase, which the app shows.
                    listen.Protocols = HttpProtocols.Http1;
                    listen.UseHttps(certificate);
                };
                if (listenPort == 0)
                {
                    kestrel.Listen(IPAddress.Loopback, 0, https);
                }
                else
                {
                    kestrel.ListenLocalhost(listenPort, https);
                }
            });

            WebApplication app = builder.Build();
            var api = new MobileApi(state);
            var identity = new IdentityServer(state);
            app.Run(async context =>
            {
                string path = context.Request.Path.Value ?? string.Empty;
                const string apiPrefix = "/WebAPI.mvc/Mobile/JalraTro/";
                int apiIndex = path.IndexOf(apiPrefix, StringComparison.OrdinalIgnoreCase);
                if (path.StartsWith("/identity/", StringComparison.OrdinalIgnoreCase))
                {
                    await identity.Handle(context, path.Substring("/identity".Length));
                }
                else if (apiIndex >= 0)
                {
                    await api.Handle(context, path.Substring(apiIndex + apiPrefix.Length).Trim('/'));
                }
                else
                {
                    await Fail(context, 404, "Not Found");
                }
            });
            return app;
        }

        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        /// <summary>
        /// A non-2xx answer whose reason phrase (and body) tells what went wrong.
        /// </summary>
        public static Task Fail(HttpContext context, int status, string reason)
        {
            context.Response.StatusCode = status;
            context.Features.Get<IHttpResponseFeature>().ReasonPhrase = reason.Replace("\r", " ").Replace("\n", " ");
            context.Response.ContentType = "text/plain; charset=utf-8";
            return context.Response.WriteAsync(reason);
        }

        public static Task WriteJson(HttpContext context, object value, int status = 200)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            return context.Response.WriteAsync(JsonConvert.SerializeObject(value, JsonSettings), Encoding.UTF8);
        }
    }
}
