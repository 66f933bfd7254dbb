/*
 * Holds a student's contact data as JSON-mapped classes: the student's own address and phones,
 * their contacts, and a call-order list pairing a name and relationship with one phone number.
 * Address and PhoneNumber add JsonIgnore getters that format their parts for display. ContactMenu
 * describes a menu entry whose opacity marks the current one.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace JalraTro.Models
{
    public class StudentContact
    {

        public string StudentFullName { get; set; }

        public string Email { get; set; }

        public Address StudentAddress { get; set; }

        public List<PhoneNumber> StudentPhoneNumbers { get; set; }

        public IList<Contact> StudentContacts { get; set; }

        public IList<CallOrder> CallOrderList { get; set; }
    }

    public class Contact
    {

        public string FullName { get; set; }

        public string Relationship { get; set; }

        public string Email { get; set; }

        public string CustodyType { get; set; }

        public string Note { get; set; }

        public bool IsPrimary { get; set; }

        public bool ReceivesMail { get; set; }

        public bool IsPickup { get; set; }

        public bool IsCustodyAlert { get; set; }

        public bool ParentPortal { get; set; }

        public bool RestrictedView { get; set; }

        public Address Address { get; set; }

        public List<PhoneNumber> PhoneNumbers { get; set; }
    }

    public class Address
    {

        public string StreetNumber { get; set; }

        public string StreetName { get; set; }

        public string UnitNumber { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string ZipCode { get; set; }

        [JsonIgnore]
        public string StreetFormatted
        {
            get
            {
                // Both parts are required: "12" and "Oak St" give "12 Oak St", but a null or empty
                // number gives an empty line. UnitNumber and Address2 appear in neither formatted
                // line.
                if (string.IsNullOrEmpty(StreetNumber) || string.IsNullOrEmpty(StreetName))
                {
                    return string.Empty;
                }

                return string.Format("{0} {1}", StreetNumber, StreetName);
            }
        }

        [JsonIgnore]
        public string AddressFormatted
        {
            get
            {
                // All three parts must be present or the line is empty, e.g. "Springfield", "IL",
                // "62701" give "Springfield, IL 62701".
                if (string.IsNullOrEmpty(City) || string.IsNullOrEmpty(State) || string.IsNullOrEmpty(ZipCode))
                {
                    return string.Empty;
                }

                return string.Format("{0}, {1} {2}", City, State, ZipCode);
            }
        }
    }

    public class CallOrder
    {
        public string ContactFullName { get; set; }
        public string Relationship { get; set; }
        public PhoneNumber PhoneNumber { get; set; }
    }

    public class PhoneNumber
    {

        public string PhoneType { get; set; }

        public string PhoneNumberFormatted { get; set; }

        public string PhoneNumberUnformatted { get; set; }

        [JsonIgnore]
        public string PhoneTypeNumberFormatted
        {
            get
            {
                // Returns null rather than an empty string when there is no formatted number.
                // PhoneType is not checked, so a null type still produces ": " before the number.
                if (string.IsNullOrWhiteSpace(PhoneNumberFormatted))
                {
                    return null;
                }
                return string.Format("{0}: {1}", PhoneType, PhoneNumberFormatted);
            }
        }
    }

    public class ContactMenu
    {

        public int ContactMenuId { get; set; }

        public string Name { get; set; }

        public bool IsCurrent { get; set; }

        public double Opacity
        {
            get
            {
                // The current entry is fully opaque, and every other entry is dimmed to 0.65.
                return IsCurrent ? 1 : 0.65;
            }
        }
    }
}
