// Stand-in for the school server's credential checks: the app's password encoding and the Google id token check.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace JalraTro.Server
{
    public static class Credentials
    {
        // The two constants of the app's LoginViewModel.EncryptPassword.
        const string Constant1 = "ENCRYPTION_KEY_CONSTANT_1_PLACEHOLDER";
        const string Constant2 = "ENCRYPTION_KEY_CONSTANT_2_PLACEHOLDER";

        /// <summary>
        /// Encodes a password the way the app does before sending it (LoginViewModel.EncryptPassword),
        /// so a stored password can be compared with what the app sends. Null when the password is
        /// longer than the app can encode.
        /// </summary>
        public static string EncodePassword(string password)
        {
            if (password.Length > Constant1.Length)
            {
                return null;
            }
            var mixed = new StringBuilder();
            for (int i = 0; i < password.Length; i++)
            {
                mixed.Append(password[password.Length - 1 - i]).Append(Constant1[i]);
            }
            var hex = new StringBuilder();
            foreach (char c in mixed.ToString())
            {
                hex.Append(Convert.ToString((int)c, 16)).Append(Constant2);
            }
            return Convert.ToBase64String(Encoding.Latin1.GetBytes(hex.ToString()));
        }

        /// <summary>
        /// Checks a Google stand-in id token (JWT, HS256 under the shared key, aud "jalratro", not
        /// expired) and returns its e-mail, or null with the reason in error.
        /// </summary>
        public static string VerifyGoogleToken(string token, string key, out string error)
        {
            error = null;
            string[] parts = (token ?? string.Empty).Split('.');
            if (parts.Length != 3)
            {
                error = "the Google token is missing or malformed";
                return null;
            }
            try
            {
                JObject header = JObject.Parse(Encoding.UTF8.GetString(Base64UrlDecode(parts[0])));
                if ((string)header["alg"] != "HS256")
                {
                    error = "the Google token is not signed with HS256";
                    return null;
                }
                byte[] expected;
                using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
                {
                    expected = hmac.ComputeHash(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]));
                }
                if (!CryptographicOperations.FixedTimeEquals(expected, Base64UrlDecode(parts[2])))
                {
                    error = "the Google token's signature is not valid";
                    return null;
                }
                JObject payload = JObject.Parse(Encoding.UTF8.GetString(Base64UrlDecode(parts[1])));
                JToken audience = payload["aud"];
                bool audienceOk = audience is JArray list ? list.Values<string>().Contains("jalratro") : (string)audience == "jalratro";
                if (!audienceOk)
                {
                    error = "the Google token is not meant for this app";
                    return null;
                }
                if (payload["exp"] == null || (long)payload["exp"] <= DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                {
                    error = "the Google token has expired";
                    return null;
                }
                string email = (string)payload["email"];
                if (string.IsNullOrEmpty(email))
                {
                    error = "the Google token has no e-mail";
                    return null;
                }
                return email;
            }
            catch (Exception ex) when (ex is FormatException || ex is Newtonsoft.Json.JsonException || ex is ArgumentException || ex is InvalidCastException)
            {
                error = "the Google token is malformed";
                return null;
            }
        }

        public static byte[] Base64UrlDecode(string text)
        {
            string padded = text.Replace('-', '+').Replace('_', '/');
            padded += new string('=', (4 - padded.Length % 4) % 4);
            return Convert.FromBase64String(padded);
        }

        public static string Base64UrlEncode(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
