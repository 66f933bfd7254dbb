/*
 * Loads the user-defined forms list. It first resets the form screen's visibility flags so that
 * only the list shows, and it clears FormsCollection. It then fetches the forms from FormModel and
 * reports any error through DisplayPostError. On success, it fills the collection ordered by
 * FormPersonsCount, highest first. IsBusy is set for the whole call.
 */
using JalraTro.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.CommunityToolkit.Helpers;

namespace JalraTro.ViewModels
{
    public partial class MainViewModel : BaseViewModel
    {
        public async System.Threading.Tasks.Task GetForms()
        {
            IsBusy = true;
            FormsTitle = LocalizationResourceManager.Current.GetValue("FormLabel");
            IsFormSuccessVisible = false;
            IsFormsListVisible = true;
            IsFormDropdownItemsVisible = false;
            FormFieldsVisibility = false;
            PersonTitleVisibility = false;
            IsFormPersonsMenuVisible = false;
            FormPersonSelectionVisibility = false;
            DisplayFormContactsConfirmation = false;
            IsContactsNotSelected = false;
            // The collection is cleared before the request, so a failed or empty response leaves
            // an empty list instead of the previous forms.
            FormsCollection = new ObservableCollection<UserDefinedForm>();
            var responseList = await FormModel.GetForms();
            DisplayPostError(responseList.ResponseMessage);

            if (responseList.ResponseMessage.IsSuccessStatusCode)
            {
                if (responseList.Forms != null && responseList.Forms.Any())
                {
                    // Orders the forms by FormPersonsCount, highest first. For example, counts 2,
                    // 5 and 0 display as 5, 2, 0.
                    var forms = responseList.Forms.OrderByDescending(x => x.FormPersonsCount).ToList();
                    FormsCollection = new ObservableCollection<UserDefinedForm>(forms);
                }
            }
            IsBusy = false;
        }
    }
}
