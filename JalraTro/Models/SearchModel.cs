/*
 * Posts the search text unchanged to the Search endpoint through RestService.PostAsync and returns
 * SearchResults. Its SearchStatus string and list of StudentRecord entries come straight from the
 * reply, with no local filtering or validation of the text.
 */
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalraTro.Services;
using Newtonsoft.Json;

namespace JalraTro.Models
{
    public class SearchRecordModel
    {
        public static async Task<SearchResults> Search(string searchText)
        {
            var model = new
            {
                search = searchText
            };

            return await RestService.PostAsync<SearchResults>("/WebAPI.mvc/Mobile/JalraTro/Search", model);
        }
    }

    public class SearchResults : IResponseMessage
    {
        public HttpResponseMessage ResponseMessage { get; set; }
        public string SearchStatus { get; set; }
        public IList<StudentRecord> Students { get; set; }
    }


}
