/*
 * Runs a student search screen whose list templates are built in code and whose state lives in a
 * SearchViewModel. The constructor sets up the templates and view model, then runs an initial
 * search if the view model already holds student text. Appearing on the "search" route resets the
 * selection and refreshes. A Shell navigation between two search locations clears the text and
 * runs the same reset.
 */
using JalraTro.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        public SearchPage()
        {
            InitializeComponent();
            MessagesList.ItemTemplate = CreateMessageTemplate();
            BindableLayout.SetItemTemplate(SchoolLevelCycleDayList, new DataTemplate(new SchoolLevelTemplate().LoadDataTemplate));
            BindableLayout.SetEmptyViewTemplate(SchoolLevelCycleDayList, CreateNoCycleDayDataTemplate());
            BindableLayout.SetItemTemplate(SearchRecordsList, new DataTemplate(LoadStudentResultTemplate));

            // Every later step casts BindingContext to SearchViewModel, so this assignment must
            // come first.
            BindingContext = new SearchViewModel();

            // A fresh empty results collection is set before the refresh runs, and the stored
            // student text is passed as the query.
            if (!String.IsNullOrEmpty(((SearchViewModel)BindingContext).SearchStudentText))
            {
                ((SearchViewModel)BindingContext).SearchText = ((SearchViewModel)BindingContext).SearchStudentText;
                ((SearchViewModel)BindingContext).SearchRecords = new ObservableCollection<Models.StudentLocatorDisplayDetails>();
                ((SearchViewModel)BindingContext).RefreshSearchCommand.Execute(((SearchViewModel)BindingContext).SearchStudentText);
            }

            // The Contains checks match any location containing "search" as a substring. After
            // clearing the text, OnAppearing is called directly so the reset runs without the page
            // reappearing.
            Shell.Current.Navigating += (sender, e) =>
            {
                if (e.Target.Location.OriginalString.Contains("search") &&
                    e.Current.Location.OriginalString.Contains("search"))
                {
                    ((SearchViewModel)BindingContext).SearchText = null;
                    OnAppearing();
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only the "search" route resets state. The refresh gets a null argument here, unlike
            // the constructor's text query.
            if (Shell.Current.CurrentItem.Route == "search")
            {
                ((SearchViewModel)BindingContext).IsPostBack = false;
                ((SearchViewModel)BindingContext).Student = null;
                ((SearchViewModel)BindingContext).RefreshSearchCommand.Execute(null);
                ((SearchViewModel)BindingContext).SetFlyoutMenu(LoadType.Search, false);
            }
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Results are cleared on each edit only while the student search is hidden. The
            // post-back flag is reset in both cases.
            if (!((SearchViewModel)BindingContext).IsStudentSearchVisible)
            {
                ((SearchViewModel)BindingContext).SearchRecords = null;
            }

            ((SearchViewModel)BindingContext).IsPostBack = false;
        }
    }
}
