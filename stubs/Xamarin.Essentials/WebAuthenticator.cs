// Stand-in for Xamarin.Essentials.WebAuthenticator: the phone's browser follows the sign-in pages' redirects until one goes to the callback URL.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class WebAuthenticator
    {
        public static async Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            Console.WriteLine("[phone] browser opens " + url);
            var handler = new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() };
            using (var client = new HttpClient(handler))
            {
                Uri current = url;
                // Follows at most 20 HTTP redirects itself, with a client that keeps cookies,
                // where Xamarin.Essentials opens a real browser and waits for the app to be called
                // back.
                for (int i = 0; i < 20; i++)
                {
                    using (HttpResponseMessage response = await client.GetAsync(current))
                    {
                        Uri location = response.Headers.Location;
                        if ((int)response.StatusCode < 300 || (int)response.StatusCode >= 400 || location == null)
                            break;
                        if (!location.IsAbsoluteUri)
                            location = new Uri(current, location);
                        if (location.OriginalString.StartsWith(callbackUrl.OriginalString, StringComparison.OrdinalIgnoreCase))
                            return new WebAuthenticatorResult(location);
                        current = location;
                    }
                }
            }
            // The page stays open and the user closes the browser.
            Console.WriteLine("[phone] browser closed");
            throw new TaskCanceledException("User canceled authentication");
        }
    }

    public class WebAuthenticatorResult
    {
        public WebAuthenticatorResult()
        {
        }

        public WebAuthenticatorResult(Uri uri)
        {
            foreach (string part in new[] { uri.Query, uri.Fragment })
            {
                foreach (string pair in part.TrimStart('?', '#').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    Properties[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : string.Empty;
                }
            }
        }

        public WebAuthenticatorResult(IDictionary<string, string> properties)
        {
            foreach (KeyValuePair<string, string> property in properties)
                Properties[property.Key] = property.Value;
        }

        public DateTimeOffset Timestamp { get; set; } = new DateTimeOffset(DateTime.UtcNow);

        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();

        public void Put(string key, string value) => Properties[key] = value;

        public string Get(string key) => Properties.TryGetValue(key, out string value) ? value : null;

        public string AccessToken => Get("access_token");

        public string RefreshToken => Get("refresh_token");

        public string IdToken => Get("id_token");
    }
}
