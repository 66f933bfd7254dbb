using System.Net.Http;

namespace JalraTro.Models
{
    /// <summary>
    /// Every server result carries the HTTP answer it came from, so callers can check the status
    /// and show its reason phrase.
    /// </summary>
    public interface IResponseMessage
    {
        HttpResponseMessage ResponseMessage { get; set; }
    }
}
