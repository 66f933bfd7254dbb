/*
 * Shows contact data through a MainViewModel created for LoadType.Contacts. The constructor
 * attaches item and empty-state templates to the named controls before setting that view model,
 * and OnAppearing may reload contacts each time the page is shown.
 */
using JalraTro.ViewModels;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StudentContactsPage : ContentPage
	{
		/// <summary>
		/// A plain cast of BindingContext, so it throws if BindingContext holds another type.
		/// </summary>
		MainViewModel viewModel => (MainViewModel)BindingContext;
		public StudentContactsPage()
		{
			InitializeComponent();

			// The partial files build their templates from the named controls, so they are plugged in
			// only now that InitializeComponent has created them.
			StudentListView.ItemTemplate = CreateStudentTemplate();
			SubNavigationList.ItemTemplate = CreateStudentNavigationItemTemplate();
			BindableLayout.SetItemTemplate(StudentContactMenusList, CreateStudentContactMenuItemTemplate());
			ContactsList.EmptyTextTemplate = CreateNoContactRecordTemplate();
			// The page itself is handed to CallOrderTemplate, and its LoadDataTemplate method
			// builds each call-order item view.
			callOrderList.ItemTemplate = new DataTemplate(new CallOrderTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
			callOrderList.EmptyTextTemplate = NoCallOrderTemplate;
			BindableLayout.SetItemTemplate(StudentPhoneList, PhoneNumberTemplate);

			BindingContext = new MainViewModel(LoadType.Contacts);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Reloads for a parent whose student list is already loaded, or when a sub-navigation
			// entry other than the localized contacts label is selected.
			if ((viewModel.UserData.IsParent && viewModel.StudentList != null)
				|| (!string.IsNullOrWhiteSpace(viewModel.SelectedStudentSubNavigation) && viewModel.SelectedStudentSubNavigation != LocalizationResourceManager.Current.GetValue("ContactsLabel")))
			{
				viewModel.Load(LoadType.Contacts, "-1");
			}
		}
	}
}
