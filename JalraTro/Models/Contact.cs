/*
 * Plain data shapes for a contact's phone numbers and for entries in a call order; each adds a
 * read-only "type: number" display string that Newtonsoft.Json leaves out of serialization.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace JalraTro.Models
{
    public class ContactPhoneNumber
    {
        public string PhoneType { get; set; }
        public string PhoneNumber { get; set; }
        public string PhoneNumberUnformatted { get; set; }
        /// <summary>
        /// Example: type Home and number 123 give "Home: 123".
        /// </summary>
        [JsonIgnore]
        public string PhoneNumberFormatted => $"{PhoneType}: {PhoneNumber}";
    }
    public class CallOrderItem
    {
        public string ContactFullName { get; set; }
        public string Relationship { get; set; }
        public string PhoneType { get; set; }
        public string PhoneNumber { get; set; }
        public string PhoneNumberUnformatted { get; set; }
        [JsonIgnore]
        public string PhoneNumberFormatted => $"{PhoneType}: {PhoneNumber}";
    }
}
