using System.Net;
using System.Threading.Tasks;
using JalraTro.Models;
using Xamarin.Essentials;
using Xunit;

namespace JalraTro.Tests
{
    [Collection("Phone")]
    public class RestServiceTests
    {
        [Fact]
        public async Task UnreachableServerGivesAResultCarryingTheFailure()
        {
            Preferences.Set("UserURL", "https://localhost:1/");

            ApplicationInfo result = await LoginModel.GetSchoolToolApplicationInfo();

            Assert.NotNull(result.ResponseMessage);
            Assert.Equal(HttpStatusCode.ServiceUnavailable, result.ResponseMessage.StatusCode);
            Assert.False(string.IsNullOrWhiteSpace(result.ResponseMessage.ReasonPhrase));
        }
    }
}
