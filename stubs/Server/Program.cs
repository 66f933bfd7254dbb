// Stand-in for the school's web server: starts the server on https://localhost:{JALRATRO_SERVER_PORT}.
using System;
using JalraTro.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;

WebApplication app = SchoolServer.Create();
app.Start();
Console.WriteLine("School server stand-in listening on " + string.Join(", ", app.Urls) + " (Ctrl+C stops it)");
app.WaitForShutdown();
