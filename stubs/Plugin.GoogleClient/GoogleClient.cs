// Stand-in for the Plugin.GoogleClient package: signs in the Google account set on the phone and hands an id token the server stand-in accepts.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Plugin.GoogleClient.Shared;

namespace Plugin.GoogleClient
{
    /// <summary>
    /// Unlike the real plugin, sign-in shows no Google prompt: LoginAsync takes the account from
    /// JALRATRO_GOOGLE_ACCOUNT and builds an HS256 id token under a shared key, where real Google
    /// id tokens are RS256-signed by Google.
    /// </summary>
    public static class CrossGoogleClient
    {
        public static GoogleClientManager Current { get; } = new GoogleClientManager();
    }

    public class GoogleClientManager
    {
        public event EventHandler<GoogleClientResultEventArgs<GoogleUser>> OnLogin;

        public string IdToken { get; private set; }

        public Task LoginAsync()
        {
            string account = Environment.GetEnvironmentVariable("JALRATRO_GOOGLE_ACCOUNT");
            if (string.IsNullOrEmpty(account))
            {
                IdToken = null;
                OnLogin?.Invoke(this, new GoogleClientResultEventArgs<GoogleUser>(null, "No Google account is signed in on this phone."));
            }
            else
            {
                IdToken = CreateIdToken(account);
                OnLogin?.Invoke(this, new GoogleClientResultEventArgs<GoogleUser>(new GoogleUser { Email = account }, "Login succeeded."));
            }
            return Task.CompletedTask;
        }

        public void Logout()
        {
            IdToken = null;
        }

        // A JWT signed with HS256 under the key shared with the server stand-in.
        static string CreateIdToken(string email)
        {
            string key = Environment.GetEnvironmentVariable("JALRATRO_GOOGLE_KEY");
            if (string.IsNullOrEmpty(key))
                key = "google-stand-in-key";
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            string header = "{\"alg\":\"HS256\",\"typ\":\"JWT\"}";
            string payload = "{\"email\":\"" + email.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",\"aud\":\"jalratro\",\"iat\":" + now + ",\"exp\":" + (now + 3600) + "}";
            string content = Base64Url(Encoding.UTF8.GetBytes(header)) + "." + Base64Url(Encoding.UTF8.GetBytes(payload));
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                return content + "." + Base64Url(hmac.ComputeHash(Encoding.ASCII.GetBytes(content)));
            }
        }

        static string Base64Url(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}

namespace Plugin.GoogleClient.Shared
{
    public class GoogleUser
    {
        public string Email { get; set; }
    }

    public class GoogleClientResultEventArgs<T> : EventArgs
    {
        public GoogleClientResultEventArgs(T data, string message)
        {
            Data = data;
            Message = message;
        }

        public T Data { get; }

        public string Message { get; }
    }
}
