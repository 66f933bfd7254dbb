using JalraTro.Phone;
using Xunit;

namespace JalraTro.Tests
{
    [Collection("Phone")]
    public class AppStartTests
    {
        [Fact]
        public void TheAppStartsOnTheLoginPage()
        {
            var phone = new PhoneSession();
            try
            {
                string screen = phone.Start();

                Assert.Contains("== Login ==", screen);
                Assert.Contains("[UserUrlEntry: ", screen);
            }
            finally
            {
                // In finally, so a failing assertion still stops the phone.
                phone.Stop();
            }
        }
    }
}
