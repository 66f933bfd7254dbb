// Stand-in for the school's OpenID Connect identity server (under /identity): signs in the account JALRATRO_IDENTITY_ACCOUNT names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalraTro.Server
{
    /// <summary>
    /// Unlike a real OpenID Connect provider, it shows no login page: authorize signs in the person
    /// JALRATRO_IDENTITY_ACCOUNT names, found with FindPerson or else by e-mail. Authorization
    /// codes and the RSA signing key exist only in this instance's memory, and each new instance
    /// makes a fresh key.
    /// </summary>
    public class IdentityServer
    {
        class AuthorizationCode
        {
            public Guid PersonGuid;
            public string ClientId;
            public string RedirectUri;
            public string Nonce;
            public string Scope;
            public string CodeChallenge;
            public string CodeChallengeMethod;
            public DateTime Expires;
        }

        const int TokenLifetimeSeconds = 3600;

        readonly SchoolState state;
        readonly RSA signingKey = RSA.Create(2048);
        readonly string keyId;
        readonly Dictionary<string, AuthorizationCode> codes = new Dictionary<string, AuthorizationCode>();

        public IdentityServer(SchoolState state)
        {
            this.state = state;
            keyId = Convert.ToHexString(SHA256.HashData(signingKey.ExportParameters(false).Modulus)).Substring(0, 16).ToLowerInvariant();
        }

        /// <summary>
        /// The issuer: https://{host the app used}/identity.
        /// </summary>
        public static string Authority(HttpContext context)
        {
            return "https://" + context.Request.Host + "/identity";
        }

        public Task Handle(HttpContext context, string path)
        {
            switch (path.TrimEnd('/').ToLowerInvariant())
            {
                case "/.well-known/openid-configuration":
                    return Discovery(context);
                case "/jwks":
                    return Keys(context);
                case "/authorize":
                    return Authorize(context);
                case "/token":
                    return Token(context);
                case "/userinfo":
                    return UserInfo(context);
                case "/endsession":
                    return EndSession(context);
                default:
                    return SchoolServer.Fail(context, 404, "Not Found");
            }
        }

        Task Discovery(HttpContext context)
        {
            string authority = Authority(context);
            var document = new JObject
            {
                ["issuer"] = authority,
                ["authorization_endpoint"] = authority + "/authorize",
                ["token_endpoint"] = authority + "/token",
                ["userinfo_endpoint"] = authority + "/userinfo",
                ["end_session_endpoint"] = authority + "/endsession",
                ["jwks_uri"] = authority + "/jwks",
                ["response_types_supported"] = new JArray("code"),
                ["response_modes_supported"] = new JArray("query"),
                ["grant_types_supported"] = new JArray("authorization_code"),
                ["subject_types_supported"] = new JArray("public"),
                ["id_token_signing_alg_values_supported"] = new JArray("RS256"),
                ["scopes_supported"] = new JArray("openid", "profile"),
                ["claims_supported"] = new JArray("sub", "name", "given_name", "family_name", "preferred_username", "email"),
                ["code_challenge_methods_supported"] = new JArray("S256", "plain"),
                ["token_endpoint_auth_methods_supported"] = new JArray("none", "client_secret_post", "client_secret_basic")
            };
            return SchoolServer.WriteJson(context, document);
        }

        Task Keys(HttpContext context)
        {
            RSAParameters parameters = signingKey.ExportParameters(false);
            var key = new JObject
            {
                ["kty"] = "RSA",
                ["use"] = "sig",
                ["alg"] = "RS256",
                ["kid"] = keyId,
                ["n"] = Credentials.Base64UrlEncode(parameters.Modulus),
                ["e"] = Credentials.Base64UrlEncode(parameters.Exponent)
            };
            return SchoolServer.WriteJson(context, new JObject { ["keys"] = new JArray(key) });
        }

        Task Authorize(HttpContext context)
        {
            IQueryCollection query = context.Request.Query;
            Settings settings = state.Data.Settings;
            string redirectUri = query["redirect_uri"];
            if (query["client_id"] != settings.ClientId)
            {
                return SchoolServer.Fail(context, 400, "Bad Request: unknown client_id");
            }
            if (redirectUri != settings.RedirectUri)
            {
                return SchoolServer.Fail(context, 400, "Bad Request: redirect_uri is not registered for this client");
            }
            var answer = new Dictionary<string, string>();
            if (query["response_type"] != "code")
            {
                answer["error"] = "unsupported_response_type";
            }
            else
            {
                string account = Environment.GetEnvironmentVariable("JALRATRO_IDENTITY_ACCOUNT");
                Person person;
                lock (state)
                {
                    person = string.IsNullOrEmpty(account) ? null
                        : state.Data.FindPerson(account) ?? state.Data.People.FirstOrDefault(p => string.Equals(p.Email, account, StringComparison.OrdinalIgnoreCase));
                }
                if (person == null)
                {
                    answer["error"] = "access_denied";
                    answer["error_description"] = string.IsNullOrEmpty(account) ? "No account signed in" : "Unknown account " + account;
                }
                else
                {
                    string code = RandomText();
                    lock (codes)
                    {
                        codes[code] = new AuthorizationCode
                        {
                            PersonGuid = person.PersonGuid,
                            ClientId = settings.ClientId,
                            RedirectUri = redirectUri,
                            Nonce = query["nonce"],
                            Scope = query["scope"],
                            CodeChallenge = query["code_challenge"],
                            CodeChallengeMethod = query["code_challenge_method"],
                            Expires = DateTime.Now.AddMinutes(5)
                        };
                    }
                    answer["code"] = code;
                    answer["scope"] = query["scope"];
                }
            }
            if (!string.IsNullOrEmpty(query["state"]))
            {
                answer["state"] = query["state"];
            }
            return Redirect(context, redirectUri, answer);
        }

        async Task Token(HttpContext context)
        {
            if (!HttpMethods.IsPost(context.Request.Method) || !context.Request.HasFormContentType)
            {
                await TokenError(context, "invalid_request", "use a form POST");
                return;
            }
            IFormCollection form = await context.Request.ReadFormAsync();
            // Only the client id is read, from the form or else from a Basic header. A client
            // secret sent either way is never compared, although the discovery document lists
            // client_secret_post and client_secret_basic.
            string clientId = form["client_id"];
            string basic = context.Request.Headers.Authorization.ToString();
            if (string.IsNullOrEmpty(clientId) && basic.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                clientId = Uri.UnescapeDataString(Encoding.UTF8.GetString(Convert.FromBase64String(basic.Substring(6).Trim())).Split(':')[0]);
            }
            if (form["grant_type"] != "authorization_code")
            {
                await TokenError(context, "unsupported_grant_type", "only authorization_code is supported");
                return;
            }
            AuthorizationCode code;
            lock (codes)
            {
                string value = form["code"];
                if (value != null && codes.TryGetValue(value, out code))
                {
                    codes.Remove(value);
                }
                else
                {
                    code = null;
                }
            }
            if (code == null || code.Expires < DateTime.Now)
            {
                await TokenError(context, "invalid_grant", "the code is unknown or expired");
                return;
            }
            if (clientId != code.ClientId || form["redirect_uri"] != code.RedirectUri)
            {
                await TokenError(context, "invalid_grant", "client_id or redirect_uri does not match the code");
                return;
            }
            if (!string.IsNullOrEmpty(code.CodeChallenge))
            {
                string verifier = form["code_verifier"];
                string expected = string.IsNullOrEmpty(verifier) ? null
                    : code.CodeChallengeMethod == "S256" ? Credentials.Base64UrlEncode(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)))
                    : verifier;
                if (expected != code.CodeChallenge)
                {
                    await TokenError(context, "invalid_grant", "the code_verifier does not match the code_challenge");
                    return;
                }
            }

            Person person;
            string accessToken = RandomText();
            string sessionId = RandomText();
            lock (state)
            {
                person = state.Data.FindPerson(code.PersonGuid);
                state.AccessTokens[accessToken] = new AccessGrant { PersonGuid = code.PersonGuid, SessionId = sessionId, Expires = DateTime.Now.AddSeconds(TokenLifetimeSeconds) };
            }
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            byte[] accessHash = SHA256.HashData(Encoding.ASCII.GetBytes(accessToken));
            var claims = new JObject
            {
                ["iss"] = Authority(context),
                ["aud"] = code.ClientId,
                ["sub"] = code.PersonGuid.ToString(),
                ["iat"] = now,
                ["nbf"] = now,
                ["exp"] = now + TokenLifetimeSeconds,
                ["auth_time"] = now,
                ["sid"] = sessionId,
                ["at_hash"] = Credentials.Base64UrlEncode(accessHash.Take(accessHash.Length / 2).ToArray()),
                ["name"] = person.FullName,
                ["preferred_username"] = person.UserName
            };
            if (!string.IsNullOrEmpty(code.Nonce))
            {
                claims["nonce"] = code.Nonce;
            }
            context.Response.Headers.CacheControl = "no-store";
            await SchoolServer.WriteJson(context, new JObject
            {
                ["access_token"] = accessToken,
                ["id_token"] = SignJwt(claims),
                ["token_type"] = "Bearer",
                ["expires_in"] = TokenLifetimeSeconds,
                ["scope"] = code.Scope
            });
        }

        static Task TokenError(HttpContext context, string error, string description)
        {
            context.Response.StatusCode = 400;
            context.Features.Get<Microsoft.AspNetCore.Http.Features.IHttpResponseFeature>().ReasonPhrase = "Bad Request: " + description;
            return SchoolServer.WriteJson(context, new JObject { ["error"] = error, ["error_description"] = description }, 400);
        }

        Task UserInfo(HttpContext context)
        {
            string header = context.Request.Headers.Authorization.ToString();
            Person person = null;
            if (header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                lock (state)
                {
                    if (state.AccessTokens.TryGetValue(header.Substring(7).Trim(), out AccessGrant grant) && grant.Expires > DateTime.Now)
                    {
                        person = state.Data.FindPerson(grant.PersonGuid);
                    }
                }
            }
            if (person == null)
            {
                context.Response.Headers.WWWAuthenticate = "Bearer error=\"invalid_token\"";
                return SchoolServer.Fail(context, 401, "Unauthorized: invalid access token");
            }
            return SchoolServer.WriteJson(context, new JObject
            {
                ["sub"] = person.PersonGuid.ToString(),
                ["name"] = person.FullName,
                ["given_name"] = person.FirstName,
                ["family_name"] = person.LastName,
                ["preferred_username"] = person.UserName,
                ["email"] = person.Email
            });
        }

        /// <summary>
        /// Ends the sign-in session the id token names (its access tokens stop working) and
        /// returns to the app.
        /// </summary>
        Task EndSession(HttpContext context)
        {
            IQueryCollection query = context.Request.Query;
            JObject claims = ReadJwt(query["id_token_hint"]);
            string sessionId = (string)claims?["sid"];
            if (sessionId != null)
            {
                lock (state)
                {
                    foreach (string token in state.AccessTokens.Where(t => t.Value.SessionId == sessionId).Select(t => t.Key).ToList())
                    {
                        state.AccessTokens.Remove(token);
                    }
                }
            }
            string returnUri = query["post_logout_redirect_uri"];
            if (returnUri != state.Data.Settings.RedirectUri)
            {
                context.Response.ContentType = "text/html; charset=utf-8";
                return context.Response.WriteAsync("<html><body><p>You are signed out.</p></body></html>");
            }
            var answer = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(query["state"]))
            {
                answer["state"] = query["state"];
            }
            return Redirect(context, returnUri, answer);
        }

        static Task Redirect(HttpContext context, string uri, Dictionary<string, string> parameters)
        {
            string query = string.Join("&", parameters.Where(p => p.Value != null).Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value)));
            context.Response.StatusCode = (int)HttpStatusCode.Found;
            context.Response.Headers.Location = query.Length == 0 ? uri : uri + (uri.Contains('?') ? "&" : "?") + query;
            return Task.CompletedTask;
        }

        string SignJwt(JObject claims)
        {
            var header = new JObject { ["alg"] = "RS256", ["typ"] = "JWT", ["kid"] = keyId };
            string content = Credentials.Base64UrlEncode(Encoding.UTF8.GetBytes(header.ToString(Formatting.None)))
                + "." + Credentials.Base64UrlEncode(Encoding.UTF8.GetBytes(claims.ToString(Formatting.None)));
            byte[] signature = signingKey.SignData(Encoding.ASCII.GetBytes(content), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return content + "." + Credentials.Base64UrlEncode(signature);
        }

        // The claims of an id token this server signed, or null.
        JObject ReadJwt(string token)
        {
            string[] parts = (token ?? string.Empty).Split('.');
            if (parts.Length != 3)
            {
                return null;
            }
            try
            {
                bool valid = signingKey.VerifyData(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]), Credentials.Base64UrlDecode(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                return valid ? JObject.Parse(Encoding.UTF8.GetString(Credentials.Base64UrlDecode(parts[1]))) : null;
            }
            catch (Exception ex) when (ex is FormatException || ex is JsonException || ex is CryptographicException)
            {
                return null;
            }
        }

        static string RandomText()
        {
            return Credentials.Base64UrlEncode(RandomNumberGenerator.GetBytes(32));
        }
    }
}
