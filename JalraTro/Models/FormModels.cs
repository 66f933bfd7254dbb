/*
 * Wraps two POST calls to the server's user-defined form endpoints and defines the JSON shapes
 * they exchange: a result holding the HTTP response and a list of forms, each with its due people
 * and its fields. Members marked JsonIgnore are skipped by Newtonsoft.Json, so they either derive
 * from Persons or hold view state such as selection and typed answers. Answers reach the server
 * only as UserDefinedFormPersonField entries passed to SaveUserDefinedForm.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalraTro.Services;
using Newtonsoft.Json;
using System.Linq;

namespace JalraTro.Models
{
    public class FormModel
    {
        /// <summary>
        /// Empty body; the server returns the forms due for the signed-in user.
        /// </summary>
        public static async Task<UserDefinedFormResults> GetForms()
        {
            return await RestService.PostAsync<UserDefinedFormResults>("/WebAPI.mvc/Mobile/JalraTro/GetUserDefinedForms", string.Empty);
        }

        /// <summary>
        /// The payload is an anonymous object, so its member names are the keys sent for the form
        /// ID, the answers and the screen IDs. Fetch and save both return UserDefinedFormResults,
        /// so a save answers with the same Forms shape as a fetch.
        /// </summary>
        public static async Task<UserDefinedFormResults> SaveUserDefinedForm(int userDefinedFormID, List<UserDefinedFormPersonField> personFormFields, List<int> personUserDefinedScreenIds)
        {
            var model = new
            {
                userDefinedFormID = userDefinedFormID,
                personFormFields = personFormFields,
                personUserDefinedScreenIds = personUserDefinedScreenIds
            };

            return await RestService.PostAsync<UserDefinedFormResults>("/WebAPI.mvc/Mobile/JalraTro/SaveUserDefinedForm", model);
        }
    }

    public class UserDefinedFormResults : IResponseMessage
    {
        public HttpResponseMessage ResponseMessage { get; set; }
        public List<UserDefinedForm> Forms { get; set; }
    }

    public class UserDefinedForm
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public List<UserDefinedFormPerson> Persons { get; set; }
        public List<UserDefinedFormField> Fields { get; set; }
        public int? FormsDueCount { get; set; }
        [JsonIgnore]
        public bool HasFormDue
        {
            get
            {
                // A form counts as due only while the server lists at least one person for it;
                // FormsDueCount plays no part here.
                return Persons != null && Persons.Any();
            }
        }
        [JsonIgnore]
        public bool HasFormDueForSinglePerson
        {
            get
            {
                // HasFormDue is checked first, so Persons is known to be non-null before Count is
                // read.
                return HasFormDue && Persons.Count == 1;
            }
        }

        [JsonIgnore]
        public bool HasFormDueForMultiplePerson
        {
            get
            {
                // This and the single-person check cannot both be true. A null or empty Persons
                // list makes both false. For example, one person gives single and two give
                // multiple.
                return HasFormDue && Persons.Count > 1;
            }
        }

        [JsonIgnore]
        public UserDefinedFormPerson FormPersonDetail
        {
            get
            {
                // Yields the lone person only in the single-person case; with several people the
                // view must use CurrentSelectedPersonDetail instead.
                if (HasFormDueForSinglePerson)
                {
                    return Persons.First();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// This is set from outside this code. Nothing here keeps it in step with IsPersonSelected
        /// on the people.
        /// </summary>
        [JsonIgnore]
        public UserDefinedFormPerson CurrentSelectedPersonDetail { get; set; }
        [JsonIgnore]
        public int FormPersonsCount
        {
            get
            {
                // A null Persons list returns 0 rather than throwing. For example, null gives 0,
                // an empty list gives 0 and three people give 3.
                if (Persons == null || !Persons.Any())
                {
                    return 0;
                }

                return Persons.Count;
            }
        }
    }

    public class UserDefinedFormPerson
    {
        public int ID { get; set; }
        public System.Guid PersonGuid { get; set; }
        public string PersonName { get; set; }
        public DateTime? Available { get; set; }
        public DateTime? LastSubmitted { get; set; }
        public List<UserDefinedFormPersonField> PersonFields { get; set; }
        /// <summary>
        /// The server JSON never fills this, so it stays 0 until the app assigns the owning form's
        /// ID.
        /// </summary>
        [JsonIgnore]
        public int FormID { get; set; }
        [JsonIgnore]
        public bool IsPersonSelected { get; set; }
        [JsonIgnore]
        public string PersonTextColor
        {
            get
            {
                // A person who has never submitted gets the first colour, and anyone with a
                // submission date gets the second.
                if (!LastSubmitted.HasValue)
                {
                    return "#B10A26";
                }

                return "#003764";
            }
        }
    }

    public class UserDefinedFormPersonField
    {
        public int FormFieldID { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// This travels with Value in the save payload and is nullable, so an entry may carry no
        /// drop-down item.
        /// </summary>
        public int? DropDownItemID { get; set; }
    }

    public class UserDefinedFormField
    {
        public int ID { get; set; }
        public string Description { get; set; }
        public FormFieldType Type { get; set; }
        public bool Required { get; set; }
        public int? Limit { get; set; }
        public List<UserDefinedDropDownItem> DropDownItems { get; set; }
        [JsonIgnore]
        public object Response { get; set; }
        [JsonIgnore]
        public int? ResponseDropDownID { get; set; }
    }

    public class UserDefinedDropDownItem
    {
        public int ID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// ClassId is app-side only and is never read from or written to the server JSON.
        /// </summary>
        [JsonIgnore]
        public string ClassId { get; set; }
    }
}
