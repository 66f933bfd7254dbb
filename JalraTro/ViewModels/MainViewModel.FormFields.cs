/*
 * Rebuilds the on-screen form in FormFieldsStackLayout from FormDetails.Fields. Each field gets a
 * numbered title row, then an input control chosen by its type, pre-filled from the saved answers
 * of the currently selected person. Each field's Response, and ResponseDropDownID for dropdowns,
 * is reset and then filled at build time; handlers attached to the created controls keep it
 * current afterwards, so the field models hold the answers rather than the controls. Required
 * fields get hidden red message labels whose ClassId encodes the form and field IDs. Dropdowns
 * have no inline picker: a tap fills FormDropdownItems and FormDropdownItemPlaceHolder and sets
 * IsFormDropdownItemsVisible on this view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.LatestVersion;
using JalraTro.Controls;
using JalraTro.Models;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JalraTro.ViewModels
{
    public partial class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// The only await is on a task that is already complete, so all building and handler wiring
        /// finishes before the returned Task is handed back. It reads FormDetails and writes
        /// FormFieldsStackLayout, so both must be set before the call.
        /// </summary>
        private async Task GenerateFormFields()
        {
            // Old inputs and their handlers are dropped before the rebuild, so each field
            // appears only once and a form with no fields shows none.
            FormFieldsStackLayout.Children.Clear();
            // If FormDetails, its Fields, or the field list is empty, the method ends with the
            // layout left cleared.
            if (FormDetails != null && FormDetails.Fields != null && FormDetails.Fields.Any())
            {
                List<UserDefinedFormPersonField> userDefinedFormPersonFields = new List<UserDefinedFormPersonField>();
                // Saved answers are used only when the selected person's ID matches an entry in
                // FormDetails.Persons. Otherwise userDefinedFormPersonFields stays an empty list,
                // and every field starts blank or at its default.
                if (FormDetails.Persons.Any() && FormDetails.Persons.Any(x => x.ID == FormDetails.CurrentSelectedPersonDetail?.ID))
                {
                    // PersonFields may come back null. The lookup below uses ?. so null simply
                    // means there are no saved values.
                    userDefinedFormPersonFields = FormDetails.Persons.FirstOrDefault(x => x.ID == FormDetails.CurrentSelectedPersonDetail.ID)?.PersonFields;
                }

                // i is the 1-based number shown before each title. It is also compared with
                // Fields.Count at the end of the loop so that no divider follows the last field.
                var i = 1;

                foreach (var formItem in FormDetails.Fields)
                {
                    // The saved value is matched on FormFieldID equal to the field's ID. If
                    // several entries match, only the first is used.
                    var personField = userDefinedFormPersonFields?.FirstOrDefault(x => x.FormFieldID == formItem.ID);
                    // No answer carries over from the person shown before.
                    formItem.Response = null;
                    formItem.ResponseDropDownID = null;
                    // Column 0 has Auto width, so the number takes only the space it needs and
                    // stays end-aligned against the title.
                    var fieldNumberLabel = new Xamarin.Forms.Label
                    {
                        Text = $"{i}. ",
                        TextColor = Color.FromHex("#003764"),
                        FontFamily = "Roboto-Regular",
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Xamarin.Forms.Label)),
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                    };

                    var labelFormattedString = new Xamarin.Forms.FormattedString();
                    labelFormattedString.Spans.Add(new Xamarin.Forms.Span
                    {
                        Text = $"{formItem.Description}",
                        ForegroundColor = Color.FromHex("#003764"),
                        FontFamily = "Roboto-Regular"
                    });

                    // A required field gets a red asterisk added as a second span of the same
                    // FormattedString, so it flows right after the description text.
                    if (formItem.Required)
                    {
                        labelFormattedString.Spans.Add(new Xamarin.Forms.Span
                        {
                            Text = "*",
                            ForegroundColor = Color.Red,
                            FontFamily = "Roboto-Regular"
                        });
                    }

                    var fieldTitleLabel = new Xamarin.Forms.Label
                    {
                        FormattedText = labelFormattedString,
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Xamarin.Forms.Label)),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HorizontalTextAlignment = TextAlignment.Start,
                        VerticalOptions = LayoutOptions.StartAndExpand
                    };

                    // Two columns, Auto for the number and Star for the title, let a long
                    // description wrap within the remaining width while the number stays at the
                    // top left.
                    var mainContainer = new Grid
                    {
                        Margin = new Thickness(20, 10),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Center,
                        ColumnSpacing = 0
                    };

                    mainContainer.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    });

                    mainContainer.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = GridLength.Star
                    });

                    mainContainer.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto
                    });

                    mainContainer.Children.Add(fieldNumberLabel, 0, 0);
                    mainContainer.Children.Add(fieldTitleLabel, 1, 0);

                    // The title row is added before the input. For each field the stack therefore
                    // reads: title, input, optional limit counter, optional required message,
                    // divider.
                    FormFieldsStackLayout.Children.Add(mainContainer);


                    // A type not handled below gets only its title row, and its Response stays
                    // null.
                    switch (formItem.Type)
                    {
                        case FormFieldType.Text:
                            var textValue = string.Empty;
                            // Text fields take the saved value as is and record it in Response.
                            // Without a saved value, Response stays null until the user types.
                            if (personField != null)
                            {
                                textValue = !string.IsNullOrEmpty(personField.Value) ? personField.Value : string.Empty;
                                formItem.Response = textValue;
                            }

                            // MaxLength falls back to Int32.MaxValue when there is no Limit. The
                            // bottom margin shrinks to 2 when a counter label will sit directly
                            // underneath.
                            var textInput = new Controls.ExtendedEditor
                            {
                                TextColor = Color.FromHex("#003764"),
                                BackgroundColor = Color.Transparent,
                                FontFamily = "Roboto-Light",
                                Placeholder = LocalizationResourceManager.Current.GetValue("TypeHereLabel"),
                                HeightRequest = 90,
                                CornerRadius = Device.RuntimePlatform == "iOS" ? 4 : 3,
                                BorderWidth = 1,
                                Margin = new Thickness(40, 0d, 40, formItem.Limit != null ? 2 : 15),
                                MaxLength = formItem.Limit == null ? Int32.MaxValue : formItem.Limit.Value,
                                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Controls.ExtendedEditor)),
                                Text = textValue
                            };

                            FormFieldsStackLayout.Children.Add(textInput);

                            // lblLimit and lblTextRequired start as unattached labels, so the
                            // TextChanged handler can touch them with no null checks even when the
                            // field has no limit or is not required. Only the replacement labels
                            // built below are added to the layout.
                            Label lblLimit = new Label();
                            if (formItem.Limit != null)
                            {
                                // The counter starts from the pre-filled text. A saved "Hello"
                                // with Limit 50 shows "5/50".
                                lblLimit = new Xamarin.Forms.Label
                                {
                                    Text = $"{textValue.Length}/{formItem.Limit.Value}"
                                            ,
                                    TextColor = Color.FromHex("#5F5F5F"),
                                    FontFamily = "Roboto-Regular",
                                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Xamarin.Forms.Label)),
                                    HorizontalOptions = LayoutOptions.EndAndExpand,
                                    VerticalOptions = LayoutOptions.StartAndExpand,
                                    Margin = new Thickness(40, 0, 40, 5)
                                };

                                FormFieldsStackLayout.Children.Add(lblLimit);
                            }

                            Label lblTextRequired = new Label();
                            if (formItem.Required)
                            {
                                // The message starts hidden. Its ClassId is
                                // "ValMsg.{form}.{field}", so form 7, field 12 gives
                                // "ValMsg.7.12". The Integer, Float and Date cases build their
                                // messages with the same prefix.
                                lblTextRequired = new Label
                                {
                                    Text = LocalizationResourceManager.Current.GetValue("RequiredFieldValMsgLabel"),
                                    TextColor = Color.FromHex("#FF0000"),
                                    FontFamily = "Roboto-Regular",
                                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Xamarin.Forms.Label)),
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions = LayoutOptions.Center,
                                    Margin = new Thickness(20, formItem.Limit != null ? 5 : 0, 20, 10),
                                    IsVisible = false,
                                    ClassId = $"ValMsg.{FormDetails.ID}.{formItem.ID}"
                                };

                                FormFieldsStackLayout.Children.Add(lblTextRequired);
                            }

                            // The C# foreach variable is fresh on each pass, so this closure
                            // updates its own formItem and labels. Response takes the raw new
                            // text, whitespace included. The message shows for empty or
                            // whitespace-only text, and the counter is rewritten from the new
                            // length; "abc" with Limit 10 gives "3/10".
                            textInput.TextChanged += (s, e) =>
                            {
                                formItem.Response = e.NewTextValue;
                                if (formItem.Required)
                                {
                                    lblTextRequired.IsVisible = string.IsNullOrWhiteSpace(e.NewTextValue);
                                }

                                if (formItem.Limit != null)
                                {
                                    lblLimit.Text = $"{e.NewTextValue?.Length ?? 0}/{formItem.Limit.Value}";
                                    // The counter's bottom margin is 10 while the required message
                                    // is hidden and 0 while it shows, which keeps the spacing
                                    // below the input roughly constant.
                                    lblLimit.Margin = !lblTextRequired.IsVisible ? new Thickness(40, 0, 40, 10) : new Thickness(40, 0, 40, 0);
                                }
                            };
                            break;

                        case FormFieldType.Dropdown:

                            // The dropdown is a tappable horizontal row holding a label and an
                            // icon, not a native picker. The row and its label share the ClassId
                            // "{form}.{field}".
                            var dropdownInputLayout = new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.Center,
                                Orientation = StackOrientation.Horizontal,
                                Spacing = 5,
                                Margin = new Thickness(40, 0, 40, 10),
                                ClassId = $"{FormDetails.ID}.{formItem.ID}"
                            };

                            string dropDownItemValue = string.Empty;
                            // An item with ID -2 acts as a placeholder. Its Name is shown at first
                            // and Response stays null, so nothing counts as chosen until the user
                            // picks. Without it, the first item is preselected and recorded, which
                            // requires DropDownItems to hold at least one item.
                            if (formItem.DropDownItems.Any(x => x.ID == -2))
                            {
                                dropDownItemValue = formItem.DropDownItems.FirstOrDefault(x => x.ID == -2).Name;
                            }
                            else
                            {
                                dropDownItemValue = formItem.DropDownItems[0].Name;
                                formItem.Response = formItem.DropDownItems[0].Name;
                                formItem.ResponseDropDownID = formItem.DropDownItems[0].ID;
                            }

                            // A saved DropDownItemID replaces either default only when it matches
                            // an item in the list. An ID no longer present leaves the default in
                            // place.
                            if (personField != null && personField.DropDownItemID.HasValue)
                            {
                                var personDropDown = formItem.DropDownItems.FirstOrDefault(x => x.ID == personField.DropDownItemID);
                                if (personDropDown != null)
                                {
                                    dropDownItemValue = personDropDown.Name;
                                    formItem.Response = personDropDown.Name;
                                    formItem.ResponseDropDownID = personDropDown.ID;
                                }
                            }

                            // The uppercase transform only changes how the name is drawn. Response
                            // keeps Name exactly as stored.
                            var lblDropdown = new Xamarin.Forms.Label
                            {
                                Text = dropDownItemValue,
                                TextTransform = TextTransform.Uppercase,
                                TextDecorations = TextDecorations.Underline,
                                TextColor = Color.FromHex("#0E68B7"),
                                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Xamarin.Forms.Label)),
                                FontFamily = "Roboto-Regular",
                                ClassId = $"{FormDetails.ID}.{formItem.ID}"
                            };

                            // The glyph comes from the Font Awesome font. iOS resolves it by
                            // family name, while other platforms need the file name plus family.
                            var icon = new Xamarin.Forms.Label
                            {
                                Text = "\uF078",
                                TextColor = Color.FromHex("#0E68B7"),
                                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Xamarin.Forms.Label)),
                                FontFamily = Device.RuntimePlatform == "iOS" ? "Font Awesome 5 Pro" : "fontawesomesolid.otf#Font Awesome 5 Pro"
                            };

                            var tapGesture = new TapGestureRecognizer();
                            tapGesture.NumberOfTapsRequired = 1;
                            // On a tap, the shared list is refilled with this field's items, the
                            // placeholder item with ID -2 excluded. The placeholder text is taken
                            // from that item, or set to empty when there is none. The list is
                            // shown only after both are in place.
                            tapGesture.Tapped += (s, e) =>
                            {
                                IEnumerable<UserDefinedDropDownItem> items = formItem.DropDownItems.Where(x => x.ID != -2);
                                // Select runs lazily, so ToList forces the lambda to run. Without
                                // it, no item would get its ClassId. Each item is stamped with
                                // "{form}.{field}", the same value as this row's ClassId.
                                items.Select(o => { o.ClassId = $"{FormDetails.ID}.{formItem.ID}"; return o; }).ToList();
                                // A new ObservableCollection replaces the property value rather
                                // than editing the old one, so items from a previously tapped
                                // field do not linger.
                                FormDropdownItems = new ObservableCollection<UserDefinedDropDownItem>(items);

                                if (formItem.DropDownItems.Any(x => x.ID == -2))
                                {
                                    FormDropdownItemPlaceHolder = formItem.DropDownItems.FirstOrDefault(x => x.ID == -2).Name;
                                }
                                else
                                {
                                    FormDropdownItemPlaceHolder = string.Empty;
                                }

                                IsFormDropdownItemsVisible = true;
                            };

                            dropdownInputLayout.GestureRecognizers.Add(tapGesture);
                            dropdownInputLayout.Children.Add(lblDropdown);
                            dropdownInputLayout.Children.Add(icon);

                            FormFieldsStackLayout.Children.Add(dropdownInputLayout);

                            // This message uses the "DropDownValMsg." prefix, which sets it apart
                            // from the other fields' "ValMsg." labels. Nothing in this method
                            // changes its visibility after it is created hidden.
                            Label lblDropdownRequired = new Label();
                            if (formItem.Required)
                            {
                                lblDropdownRequired = new Label
                                {
                                    Text = LocalizationResourceManager.Current.GetValue("RequiredFieldWithDropdownValMsgLabel"),
                                    TextColor = Color.FromHex("#FF0000"),
                                    FontFamily = "Roboto-Regular",
                                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Xamarin.Forms.Label)),
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions = LayoutOptions.Center,
                                    Margin = new Thickness(20, 0, 20, 10),
                                    IsVisible = false,
                                    ClassId = $"DropDownValMsg.{FormDetails.ID}.{formItem.ID}"
                                };

                                FormFieldsStackLayout.Children.Add(lblDropdownRequired);
                            }

                            break;

                        case FormFieldType.Integer:
                            // Integer fields are pre-filled with the saved text unchecked. The
                            // digit check applies only to later edits.
                            var intValue = string.Empty;
                            if (personField != null)
                            {
                                intValue = !string.IsNullOrEmpty(personField.Value) ? personField.Value : string.Empty;
                                formItem.Response = intValue;
                            }


                            // Without a Limit, MaxLength is 10 characters.
                            var intInput = new Controls.ExtendedEntry
                            {
                                Keyboard = Keyboard.Numeric,
                                TextColor = Color.FromHex("#003764"),
                                BackgroundColor = Color.Transparent,
                                FontFamily = "Roboto-Light",
                                HeightRequest = 40,
                                CornerRadius = Device.RuntimePlatform == "iOS" ? 4 : 3,
                                BorderWidth = 1,
                                Margin = new Thickness(40, 0, 40, 10),
                                MaxLength = formItem.Limit == null ? 10 : formItem.Limit.Value,
                                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Controls.ExtendedEditor)),
                                Text = intValue
                            };

                            FormFieldsStackLayout.Children.Add(intInput);

                            Label lblIntegerRequired = new Label();
                            if (formItem.Required)
                            {
                                lblIntegerRequired = new Label
                                {
                                    Text = LocalizationResourceManager.Current.GetValue("RequiredFieldValMsgLabel"),
                                    TextColor = Color.FromHex("#FF0000"),
                                    FontFamily = "Roboto-Regular",
                                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Xamarin.Forms.Label)),
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions = LayoutOptions.Center,
                                    Margin = new Thickness(20, 0, 20, 10),
                                    IsVisible = false,
                                    ClassId = $"ValMsg.{FormDetails.ID}.{formItem.ID}"
                                };

                                FormFieldsStackLayout.Children.Add(lblIntegerRequired);
                            }

                            // Response is cleared first, so emptied text leaves it null. A
                            // non-digit edit rolls back: typing "a" after "12" gives "12a", which
                            // fails the check, so Text is set back to "12". That assignment fires
                            // this handler again with "12", which passes.
                            intInput.TextChanged += (s, e) =>
                            {
                                formItem.Response = null;
                                if (!string.IsNullOrWhiteSpace(e.NewTextValue))
                                {
                                    // char.IsDigit rejects '-', '.' and ',', so only non-negative
                                    // whole numbers get through. It accepts Unicode decimal digits
                                    // beyond '0' to '9'.
                                    var isDigit = e.NewTextValue.ToCharArray().All(char.IsDigit);
                                    intInput.Text = isDigit ? e.NewTextValue : e.OldTextValue;
                                    formItem.Response = isDigit ? e.NewTextValue : e.OldTextValue;
                                }

                                if (formItem.Required)
                                {
                                    // Visibility is judged on intInput.Text after any rollback,
                                    // not on the raw new value.
                                    lblIntegerRequired.IsVisible = string.IsNullOrWhiteSpace(intInput.Text);
                                }
                            };
                            break;

                        case FormFieldType.Float:
                            var floatValue = string.Empty;
                            if (personField != null)
                            {
                                floatValue = !string.IsNullOrEmpty(personField.Value) ? personField.Value : string.Empty;
                                formItem.Response = floatValue;
                            }


                            // With a Limit, MaxLength is Limit + 1: Limit 2 gives 3. Without one,
                            // it is 20.
                            var floatInput = new Controls.ExtendedEntry
                            {
                                Keyboard = Keyboard.Numeric,
                                TextColor = Color.FromHex("#003764"),
                                BackgroundColor = Color.Transparent,
                                FontFamily = "Roboto-Light",
                                HeightRequest = 40,
                                CornerRadius = Device.RuntimePlatform == "iOS" ? 4 : 3,
                                BorderWidth = 1,
                                Margin = new Thickness(40, 0, 40, 10),
                                MaxLength = formItem.Limit == null ? 20 : formItem.Limit.Value + 1,
                                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Controls.ExtendedEditor)),
                                Text = floatValue
                            };

                            FormFieldsStackLayout.Children.Add(floatInput);

                            Label lblFloatRequired = new Label();
                            if (formItem.Required)
                            {
                                lblFloatRequired = new Label
                                {
                                    Text = LocalizationResourceManager.Current.GetValue("RequiredFieldValMsgLabel"),
                                    TextColor = Color.FromHex("#FF0000"),
                                    FontFamily = "Roboto-Regular",
                                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Xamarin.Forms.Label)),
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions = LayoutOptions.Center,
                                    Margin = new Thickness(20, 0, 20, 10),
                                    IsVisible = false,
                                    ClassId = $"ValMsg.{FormDetails.ID}.{formItem.ID}"
                                };

                                FormFieldsStackLayout.Children.Add(lblFloatRequired);
                            }

                            // The same rollback approach as the Integer field applies. Setting
                            // Text re-raises this handler with the restored value, which passes
                            // the checks.
                            floatInput.TextChanged += (s, e) =>
                            {
                                var previousText = e.OldTextValue;
                                var currentText = e.NewTextValue;
                                formItem.Response = null;

                                if (!string.IsNullOrWhiteSpace(currentText))
                                {
                                    // Exactly one dot is allowed, with digits on both sides and
                                    // either side possibly empty. "1.5", ".5", "5." and a lone "."
                                    // pass, while "1..5" splits into three parts and is rolled
                                    // back.
                                    if (currentText.Contains("."))
                                    {
                                        // Digits around a single dot; any other text rolls the
                                        // edit back to the previous text.
                                        var isFloat = currentText.Split('.').Length == 2 && currentText.Replace(".", string.Empty).All(char.IsDigit);
                                        formItem.Response = isFloat ? currentText : previousText;
                                        floatInput.Text = isFloat ? currentText : previousText;
                                        if (isFloat && formItem.Limit != null)
                                        {
                                            // Only the part after the dot is counted against
                                            // Limit here. For "3.14159" with Limit 2, the fraction
                                            // is five digits long, so the edit is rolled back to
                                            // the previous text.
                                            var totalFloatValues = currentText.Split('.')[1].Length;

                                            if (totalFloatValues > formItem.Limit.Value)
                                            {
                                                floatInput.Text = previousText;
                                                formItem.Response = previousText;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Text without a dot must be all digits and at most
                                        // MaxLength - 1 characters long. With Limit 2, MaxLength
                                        // is 3, so "12" stays and "123" rolls back. With no Limit,
                                        // up to 19 digits are kept.
                                        var isDigit = currentText.ToCharArray().All(char.IsDigit);

                                        floatInput.Text = isDigit ? currentText.Length > floatInput.MaxLength - 1 ? previousText : currentText : previousText;
                                        formItem.Response = isDigit ? currentText.Length > floatInput.MaxLength - 1 ? previousText : currentText : previousText;
                                    }
                                }

                                if (formItem.Required)
                                {
                                    // As in the Integer case, visibility follows the text left
                                    // after any rollback.
                                    lblFloatRequired.IsVisible = string.IsNullOrWhiteSpace(floatInput.Text);
                                }
                            };
                            break;

                        case FormFieldType.Checkbox:
                            // A checkbox Response is always a bool, false by default, and never
                            // null. A checkbox field gets no required message.
                            var checkedValue = false;
                            formItem.Response = checkedValue;

                            // bool.TryParse accepts "True" or "false" in any letter case. Any
                            // other saved text leaves the box unchecked.
                            if (personField != null && bool.TryParse(personField.Value, out var isChecked))
                            {
                                checkedValue = isChecked;
                                formItem.Response = checkedValue;
                            }


                            var checkbox = new CheckBox
                            {
                                HorizontalOptions = LayoutOptions.Start,
                                VerticalOptions = LayoutOptions.Center,
                                Margin = new Thickness(40, 0, 40, 10),
                                Color = Color.FromHex("#003764"),
                                IsChecked = checkedValue
                            };

                            FormFieldsStackLayout.Children.Add(checkbox);

                            checkbox.CheckedChanged += (s, e) =>
                            {
                                formItem.Response = checkbox.IsChecked;
                            };
                            break;

                        case FormFieldType.Date:
                            // A saved date is parsed with the current culture. On load, Response
                            // holds a DateTime, but the handler below replaces it with a formatted
                            // string.
                            DateTime? dateValue = null;
                            if (personField != null && DateTime.TryParse(personField.Value, out DateTime pDateValue))
                            {
                                dateValue = pDateValue;
                                formItem.Response = dateValue;
                            }

                            // "Today" is the placeholder text shown while NullableDate is null.
                            var datePicker = new Controls.NullableDatePicker
                            {
                                Format = "MM/dd/yyyy",
                                PlaceHolder = "Today",
                                CornerRadius = Device.RuntimePlatform == "iOS" ? 4 : 3,
                                BorderWidth = 1,
                                BackgroundColor = Color.Transparent,
                                TextColor = Color.FromHex("#003764"),
                                Margin = new Thickness(40, 0, 40, 10),
                                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Controls.NullableDatePicker)),
                                NullableDate = dateValue
                            };

                            FormFieldsStackLayout.Children.Add(datePicker);

                            Label lblDateRequired = new Label();
                            if (formItem.Required)
                            {
                                lblDateRequired = new Label
                                {
                                    Text = LocalizationResourceManager.Current.GetValue("RequiredFieldValMsgLabel"),
                                    TextColor = Color.FromHex("#FF0000"),
                                    FontFamily = "Roboto-Regular",
                                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Xamarin.Forms.Label)),
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions = LayoutOptions.Center,
                                    Margin = new Thickness(20, 0, 25, 0),
                                    IsVisible = false,
                                    ClassId = $"ValMsg.{FormDetails.ID}.{formItem.ID}"
                                };

                                FormFieldsStackLayout.Children.Add(lblDateRequired);
                            }

                            // Only changes to NullableDate are acted on, and other property
                            // notifications are ignored. Formatting with InvariantCulture keeps
                            // '/' as the separator under any device culture, for example
                            // "MM/dd/yyyy" with two-digit month and day and a four-digit year.
                            datePicker.PropertyChanged += (sender, args) =>
                            {
                                if (args.PropertyName == nameof(datePicker.NullableDate))
                                {
                                    var date = ((Controls.NullableDatePicker)sender).NullableDate;
                                    formItem.Response = date?.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

                                    // For a field that is not required, lblDateRequired is the
                                    // unattached label from above, so setting it to false here has
                                    // no visible effect.
                                    lblDateRequired.IsVisible = formItem.Required && date == null;
                                }
                            };
                            break;
                    }

                    // Dividers go only between fields: with three fields, the first two are
                    // followed by one and the third is not.
                    if (i < FormDetails.Fields.Count)
                    {
                        FormFieldsStackLayout.Children.Add(new BoxView
                        {
                            Margin = new Thickness(8, 10),
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Color = Color.FromHex("#CCCCCC"),
                            HeightRequest = 0.61
                        });
                    }
                    i++;
                }
            }

            // Task.FromResult is already complete, so this await continues at once and the method
            // ends synchronously.
            await Task.FromResult(true);
        }
    }
}
