/*
 * Runs a form-filling flow in steps, with each step switching on one panel through visibility
 * flags. The refresh command reloads all forms from the server, re-selects the given form by ID
 * and rebuilds its fields. Save-and-continue checks required fields and then opens person
 * selection. Confirmation needs at least one ticked person, and submit sends every field's
 * response with the ticked person IDs. These commands share FormDetails, so the flow expects
 * refresh before the others and confirmation before submit.
 */
using JalraTro.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace JalraTro.ViewModels
{
    public partial class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// Each read of this property builds a new Command, as do the other command properties
        /// below.
        /// </summary>
        public ICommand FormFieldsRefreshCommand => new Command<UserDefinedForm>(async (form) =>
        {
            IsBusy = true;
            IsFormDropdownItemsVisible = false;
            DisplayFormContactsConfirmation = false;

            // The list is emptied before the await, so a failed reload or a missing form leaves it
            // empty.
            FormsCollection = new ObservableCollection<UserDefinedForm>();
            var results = await FormModel.GetForms();
            // The server response is passed on before the success check, so errors are shown even
            // when nothing is updated.
            base.DisplayPostError(results.ResponseMessage);
            if (results.ResponseMessage.IsSuccessStatusCode && results.Forms != null && results.Forms.Any(x => x.ID == form.ID))
            {
                // Forms with the most persons come first: counts 3, 7 and 1 are listed as 7, 3, 1.
                var forms = results.Forms.OrderByDescending(x => x.FormPersonsCount).ToList();
                FormsCollection = new ObservableCollection<UserDefinedForm>(forms);
                // The reloaded list holds this form; one that vanished server-side leaves the
                // fields as they are, as a failed reload does.
                FormDetails = FormsCollection.First(x => x.ID == form.ID);
                FormsTitle = FormDetails.Name;

                // The title is cleared first, so it stays empty when no person was chosen or the
                // chosen one is not in the reloaded list.
                PersonTitle = string.Empty;
                if (FormDetails.Persons != null && FormDetails.Persons.Any() && form.CurrentSelectedPersonDetail != null)
                {
                    // The match is by ID because the reloaded form holds new person objects, and
                    // the earlier choice is carried onto them.
                    var person = FormDetails.Persons.FirstOrDefault(x => x.ID == form.CurrentSelectedPersonDetail.ID);
                    if (person != null)
                    {
                        PersonTitle = person.PersonName;
                        FormDetails.CurrentSelectedPersonDetail = person;
                    }
                }

                // Fields are built after FormDetails is replaced, so they belong to the reloaded
                // form.
                await GenerateFormFields();

                PersonTitleVisibility = true;
                FormFieldsVisibility = true;
                FormPersonSelectionVisibility = false;
                IsContactsNotSelected = false;
            }
            IsBusy = false;
        });

        public ICommand FormSaveContinueCommand => new Command(async () =>
        {
            IsBusy = true;
            if (FormDetails != null && FormDetails.Fields != null && FormDetails.Fields.Any())
            {
                foreach (var formItem in FormDetails.Fields)
                {
                    if (formItem.Required)
                    {
                        if (formItem.Response == null || string.IsNullOrWhiteSpace(formItem.Response.ToString()))
                        {
                            // A field's validation message is found by a ClassId ending in
                            // "ValMsg.{formID}.{fieldID}". Only hidden ones are matched, so
                            // messages already shown are left alone.
                            var view = FormFieldsStackLayout.Children.FirstOrDefault(x => !x.IsVisible && x.ClassId.EndsWith($"ValMsg.{FormDetails.ID}.{formItem.ID}"));
                            if (view != null)
                            {
                                view.IsVisible = true;
                            }
                        }
                    }
                }

                // The step advances only when no required field is blank, using the same blank
                // test as the loop above.
                if (FormDetails.Fields.Where(x => x.Required && (x.Response == null || string.IsNullOrWhiteSpace(x.Response.ToString()))).Count() == 0)
                {
                    // Assumes Persons is set; the person chosen earlier, if any, is preselected.
                    if (FormDetails.Persons.Any(x => x.ID == FormDetails.CurrentSelectedPersonDetail?.ID))
                    {
                        FormDetails.Persons.FirstOrDefault(x => x.ID == FormDetails.CurrentSelectedPersonDetail.ID).IsPersonSelected = true;
                    }

                    // A new collection is handed to the binding rather than changing the old one.
                    FormPersonCollection = new ObservableCollection<UserDefinedFormPerson>(FormDetails.Persons);
                    PersonTitleVisibility = true;
                    FormFieldsVisibility = false;
                    FormPersonSelectionVisibility = true;
                }
            }
            IsBusy = false;
        });

        /// <summary>
        /// This returns from person selection to the fields and clears the no-contacts warning.
        /// </summary>
        public ICommand BackToFormFieldsCommand => new Command(() =>
        {
            PersonTitleVisibility = true;
            FormPersonSelectionVisibility = false;
            FormFieldsVisibility = true;
            IsContactsNotSelected = false;
        });

        public ICommand FormConfirmationCommand => new Command(() =>
        {
            // When one or more persons are ticked, only those are shown for confirmation; with
            // none, the warning is set instead.
            if (FormDetails.Persons.Where(x => x.IsPersonSelected).Count() > 0)
            {
                IsContactsNotSelected = false;
                DisplayFormContactsConfirmation = true;
                FormPersonSelectedCollection = new ObservableCollection<UserDefinedFormPerson>(FormDetails.Persons.Where(x => x.IsPersonSelected));
                return;
            }

            IsContactsNotSelected = true;
        });

        public ICommand DisplayFormContactsConfirmationCloseCommand => new Command(() =>
        {
            DisplayFormContactsConfirmation = false;
        });

        public ICommand FormSubmitCommand => new Command(async () =>
        {
            DisplayFormContactsConfirmation = false;

            // Only the IDs of ticked persons are sent.
            var selectedPersonsID = FormDetails.Persons.Where(x => x.IsPersonSelected).Select(x => x.ID).ToList();
            var formPersonsFields = new List<UserDefinedFormPersonField>();

            // Every field gets an entry, even unanswered ones, whose Value is null, along with its
            // dropdown choice ID.
            foreach (var field in FormDetails.Fields)
            {
                var value = field.Response != null ? field.Response.ToString() : null;
                formPersonsFields.Add(new UserDefinedFormPersonField
                {
                    FormFieldID = field.ID,
                    DropDownItemID = field.ResponseDropDownID,
                    Value = value
                });
            }

            // A save the server refuses shows its error and leaves the person selection open.
            var results = await FormModel.SaveUserDefinedForm(FormDetails.ID, formPersonsFields, selectedPersonsID);
            DisplayPostError(results.ResponseMessage);
            if (!results.ResponseMessage.IsSuccessStatusCode)
            {
                return;
            }

            // On success, both steps are hidden and the success panel is shown.
            PersonTitleVisibility = false;
            FormPersonSelectionVisibility = false;
            IsFormSuccessVisible = true;
        });
    }
}
