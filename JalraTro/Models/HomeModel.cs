/*
 * Fetches the home screen data by posting to the Home endpoint through RestService.PostAsync and
 * deserializing the reply into HomeResults. HomeResults carries the user's name, person type,
 * messages, per-building cycle days, student records and form flags. Message and
 * BuildingSchoolLevelCycleDay are the element shapes of its lists.
 */
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalraTro.Services;
using JalraTro.Shared;
using Newtonsoft.Json;

namespace JalraTro.Models
{
    public class HomeModel
    {
        public static async Task<HomeResults> GetHomeDetail()
        {
            // The request body is string.Empty, so the reply depends only on whatever identity
            // RestService attaches to the call.
            return await RestService.PostAsync<HomeResults>("/WebAPI.mvc/Mobile/JalraTro/Home", string.Empty);
        }
    }

    public class HomeResults : IResponseMessage
    {
        public HttpResponseMessage ResponseMessage { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        [JsonIgnore]
        public string FullName { get { return string.Format("{0} {1}", FirstName, LastName); } }
        public PersonType PersonType { get; set; }
        public IList<Message> Messages { get; set; }
        public IList<BuildingSchoolLevelCycleDay> BuildingSchoolLevelCycleDays { get; set; }
        public IList<StudentRecord> Students { get; set; }
        /// <summary>
        /// These two are nullable, so a reply that omits them stays null instead of becoming false
        /// or 0.
        /// </summary>
        public bool? ShowForms { get; set; }
        public int? TotalFormsDueCount { get; set; }
        public bool HasFormsRequired { get; set; }
    }

    public class Message
    {
        public int ID { get; set; }
        public string MessageText { get; set; }
    }

    public class BuildingSchoolLevelCycleDay
    {
        public string Building { get; set; }
        public string SchoolLevel { get; set; }
        public string CycleDay { get; set; }
        public int Building_SchoolLevel_ID { get; set; }
    }

}
