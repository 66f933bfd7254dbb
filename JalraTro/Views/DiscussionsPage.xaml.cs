/*
 * Shows discussions, their messages and their participants, all bound to one MainViewModel created
 * for discussion loading. When the page appears, or Shell navigates to a route containing
 * "discussions", a discussion list that already holds items is cleared and fetched again.
 */
using JalraTro.ViewModels;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalraTro.Models;


namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiscussionsPage : ContentPage
    {
        public DiscussionsPage()
        {
            InitializeComponent();
            // Templates are set before BindingContext is assigned, so the lists already have them
            // when bindings first fill them.
            BindableLayout.SetItemTemplate(DiscussionsList, new DataTemplate(CreateDiscussionTemplate));
            BindableLayout.SetEmptyViewTemplate(DiscussionsList, NoDiscussionsTemplate);
            MessagesList.ItemTemplate = CreateMessageTemplate();
            MessagesList.EmptyTextTemplate = CreateNoMessageFoundTemplate();
            BindableLayout.SetItemTemplate(ParticipantsList, ParticipantNameTemplate);
            BindableLayout.SetEmptyViewTemplate(ParticipantsList, NoParticipantTemplate);
            BindingContext = new MainViewModel(LoadType.Discussion);
            // Shell navigation calls OnAppearing directly, so navigating to a discussions route
            // also runs the reload.
            Shell.Current.Navigating += (sender, e) => 
            {
                if(e.Target.Location.OriginalString.Contains("discussions"))
                {
                    OnAppearing();
                }
            };
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // A null or empty Discussions list causes no fetch.
            if((BindingContext as MainViewModel).Discussions != null)
            {
                if ((BindingContext as MainViewModel).Discussions.Any())
                {
                    (BindingContext as MainViewModel).DiscussionTitleVisibility = false;
                    (BindingContext as MainViewModel).DisplayDiscussionParticipants = false;
                    (BindingContext as MainViewModel).Discussions = null;
                    await (BindingContext as MainViewModel).GetDiscussionRecord();
                }
            }
        }
    }
}
