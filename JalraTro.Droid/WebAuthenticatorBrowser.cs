/*
 * Lets OidcClient sign in through Xamarin.Essentials' WebAuthenticator and turns its result back
 * into the callback URL that OidcClient parses.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient.Browser;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(JalraTro.Droid.WebAuthenticatorBrowser))]
namespace JalraTro.Droid
{
    // OidcClient's browser: the sign-in pages open in the system browser until they redirect to jalratro://callback.
    public class WebAuthenticatorBrowser : IBrowser
    {
        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            try
            {
                WebAuthenticatorResult result = await WebAuthenticator.AuthenticateAsync(new Uri(options.StartUrl), new Uri(options.EndUrl));
                // WebAuthenticator returns the callback's parameters as a dictionary, so they are
                // rebuilt as an escaped query: code abc and state "x y" give
                // EndUrl?code=abc&state=x%20y.
                string query = string.Join("&", result.Properties.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
                return new BrowserResult
                {
                    ResultType = BrowserResultType.Success,
                    Response = options.EndUrl + "?" + query,
                };
            }
            catch (TaskCanceledException)
            {
                // WebAuthenticator cancels its task when the user closes the browser; any other
                // exception is not caught and reaches OidcClient.
                return new BrowserResult
                {
                    ResultType = BrowserResultType.UserCancel,
                    Error = "User canceled the sign-in.",
                };
            }
        }
    }
}
