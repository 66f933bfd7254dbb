/*
 * Checks that, without a login, the home request sent to a real local SchoolServer returns a
 * result that carries the server's Unauthorized answer and its reason phrase.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using JalraTro.Models;
using JalraTro.Server;
using Xamarin.Essentials;
using Xunit;

namespace JalraTro.Tests
{
    [Collection("Phone")]
    public class RestServiceTests
    {
        [Fact]
        public async Task AnErrorAnswerGivesAResultCarryingIt()
        {
            // Port 0 lets the operating system pick a free port, which is then read back from the
            // server's first URL.
            var server = SchoolServer.Create(port: 0);
            await server.StartAsync();
            try
            {
                // The app reads the server address from the UserURL preference, so the test points
                // that preference at the running server.
                Preferences.Set("UserURL", $"https://localhost:{new Uri(server.Urls.First()).Port}/");

                HomeResults result = await HomeModel.GetHomeDetail();

                Assert.Equal(HttpStatusCode.Unauthorized, result.ResponseMessage.StatusCode);
                Assert.False(string.IsNullOrWhiteSpace(result.ResponseMessage.ReasonPhrase));
            }
            finally
            {
                // Stopping the server in the finally block releases the port even if an assertion
                // fails.
                await server.StopAsync();
            }
        }
    }
}
