/*
 * Every request goes through Post, which sends a JSON POST to the saved server URL, adds the
 * stored Authorization header when asked, and returns the answer with its body text as a pair.
 * PostAsync and PostAnonymousAsync pass the pair to Read, which builds one object; PostListAsync
 * parses a JSON array into a ResponseList. Bodies are parsed only on a success status, so an error
 * yields an empty result that still carries the HTTP answer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using JalraTro.Models;
using JalraTro.Shared;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace JalraTro.Services
{
    /// <summary>
    /// Posts JSON to the school's server at the saved URL. Every result is non-null and carries
    /// the HTTP answer in ResponseMessage; a failed connection gives a 503 answer whose reason
    /// phrase tells what went wrong.
    /// </summary>
    public static class RestService
    {
        /// <summary>
        /// One client serves every call; headers go on each request, never on the client.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Sends the stored Authorization header, when there is one.
        /// </summary>
        public static async Task<T> PostAsync<T>(string relativeUrl, object body) where T : IResponseMessage, new()
        {
            return Read<T>(await Post(relativeUrl, body, true));
        }

        public static async Task<T> PostAnonymousAsync<T>(string relativeUrl, object body) where T : IResponseMessage, new()
        {
            return Read<T>(await Post(relativeUrl, body, false));
        }

        /// <summary>
        /// For calls whose answer is a JSON array.
        /// </summary>
        public static async Task<ResponseList<T>> PostListAsync<T>(string relativeUrl, object body)
        {
            var response = await Post(relativeUrl, body, true);
            var result = new ResponseList<T> { ResponseMessage = response.Item1 };
            // On an error status List stays null, and it is also null when a successful body is
            // the JSON literal null.
            if (response.Item1.IsSuccessStatusCode)
            {
                result.List = JsonConvert.DeserializeObject<List<T>>(response.Item2);
            }
            return result;
        }

        private static T Read<T>(Tuple<HttpResponseMessage, string> response) where T : IResponseMessage, new()
        {
            T result = default(T);
            if (response.Item1.IsSuccessStatusCode)
            {
                result = JsonConvert.DeserializeObject<T>(response.Item2);
            }
            // DeserializeObject gives null for an empty body or the JSON null, so a fresh T is
            // made here and ResponseMessage can always be set.
            if (result == null)
            {
                result = new T();
            }
            result.ResponseMessage = response.Item1;
            return result;
        }

        private static async Task<Tuple<HttpResponseMessage, string>> Post(string relativeUrl, object body, bool authorized)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, Base.GetUserUrl().TrimEnd('/') + relativeUrl)
                {
                    Content = new StringContent(body is string text ? text : JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
                };
                // Anonymous calls never send the header; authorized calls also send none when
                // GetAuthHeader gives null.
                string authHeader = authorized ? Base.GetAuthHeader() : null;
                if (authHeader != null)
                {
                    request.Headers.TryAddWithoutValidation("Authorization", authHeader);
                }
                // An error status does not throw; only failures to get an answer reach the catch.
                HttpResponseMessage response = await client.SendAsync(request);
                string content = await response.Content.ReadAsStringAsync();
                return Tuple.Create(response, content);
            }
            catch (Exception ex)
            {
                // The inner exception's message is used when there is one, and line breaks become
                // spaces because a reason phrase must be a single line.
                string reason = (ex.InnerException ?? ex).Message.Replace("\r", " ").Replace("\n", " ");
                return Tuple.Create(new HttpResponseMessage(HttpStatusCode.ServiceUnavailable) { ReasonPhrase = reason }, string.Empty);
            }
        }
    }

    public class ResponseList<T> : IResponseMessage
    {
        public HttpResponseMessage ResponseMessage { get; set; }

        public IList List { get; set; }

        /// <summary>
        /// Copies List and ResponseMessage into a subclass of ResponseList&lt;T&gt;; the list
        /// itself is shared, not copied.
        /// </summary>
        public TList Cast<TList>() where TList : ResponseList<T>, new()
        {
            return new TList { List = List, ResponseMessage = ResponseMessage };
        }
    }
}
