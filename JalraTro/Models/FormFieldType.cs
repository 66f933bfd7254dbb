/*
 * Kinds of value a form field holds: text, choice, numbers, checkbox, date.
 */
namespace JalraTro.Models
{
    public enum FormFieldType
    {
        Text,
        Dropdown,
        Integer,
        Float,
        Checkbox,
        Date
    }
}
