/*
 * Drives the peer discussion screen: its commands load the discussion list, expand one discussion
 * with its messages, post a reply and show or hide the participant panel. GetDiscussionRecord
 * fills Discussions from DiscussionsModel and can open one entry through GetDiscussionsById.
 * GetDiscussionsById fetches that discussion's messages, marks it read and rebuilds the collection
 * so that only it is expanded. On success, SendMessageCommand and GetDiscussionsById both replace
 * Discussions with a new collection and set Discussion to the entry with the matching ID, so the
 * selected item comes from the rebuilt list. IsBusy is raised around the server calls and cleared
 * after them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JalraTro.Models;
using Xamarin.Forms;

namespace JalraTro.ViewModels
{
    public partial class MainViewModel
    {
        //UI Events

        public ICommand DiscussionsCommand
        {
            get
            {
                // Loads or collapses the tapped discussion first, then shows its title in the
                // header. The title is set even when the load fails or the panel was only
                // collapsed.
                return new Command<PeerDiscussion>(async record =>
                {
                    await GetDiscussionsById(record);
                    DiscussionTitle = record.Title;
                    DiscussionTitleVisibility = true;
                });
            }
        }

        public ICommand SendMessageCommand
        {
            get
            {
                return new Command<int>(async discussionId =>
                {
                    // An empty or whitespace-only message ends the command before IsBusy is set,
                    // so nothing is sent.
                    if (string.IsNullOrWhiteSpace(DiscussionMessage))
                    {
                        return;
                    }
                    IsBusy = true;

                    // The discussion is fetched first to learn its members. The reply is addressed
                    // to the first member's PersonGuid, so a discussion with no members gets no
                    // reply.
                    var discussion = await DiscussionsModel.GetDiscussion(discussionId);
                    DisplayPostError(discussion.ResponseMessage);
                    if (discussion.ResponseMessage.IsSuccessStatusCode && discussion != null && discussion.PeerDiscussionMembers != null && discussion.PeerDiscussionMembers.Any())
                    {
                        discussion = await DiscussionsModel.SendDiscussionReply(discussion.PeerDiscussionMembers.First().PersonGuid, DiscussionMessage, discussionId);
                        DisplayPostError(discussion.ResponseMessage);
                        if (discussion.ResponseMessage.IsSuccessStatusCode)
                        {
                            var discussions = Discussions.ToList();

                            // Select is lazy, so the trailing ToList forces the lambda to run; the
                            // returned list is discarded and only the assignments matter. The
                            // replied discussion gets the reply result's last message and messages
                            // and is expanded, while every other entry is collapsed with an empty
                            // message list.
                            discussions.Select(o =>
                            {
                                o.ShowCollapsiblePanel = o.ID == discussionId;
                                o.LastMessage = o.ID == discussionId ? (discussion != null ? discussion.LastMessage : o.LastMessage) : o.LastMessage;
                                o.PeerDiscussionMessages = o.ID == discussionId ? (discussion != null ? discussion.PeerDiscussionMessages : new List<PeerDiscussionMessage>()) : new List<PeerDiscussionMessage>();
                                return o;
                            }).ToList();
                            DiscussionMessage = string.Empty;
                            Discussions = new System.Collections.ObjectModel.ObservableCollection<PeerDiscussion>(discussions);

                            // First expects discussionId to be present in the list and throws
                            // InvalidOperationException otherwise.
                            Discussion = discussions.First(d => d.ID == discussionId);
                        }
                    }

                    IsBusy = false;
                });
            }
        }

        public ICommand DiscussionParticipantsCommand
        {
            get
            {
                return new Command<PeerDiscussion>((discussion) =>
                {
                    Discussion = discussion;
                    DisplayDiscussionParticipants = true;
                });
            }
        }

        public ICommand DiscussionBackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    DiscussionTitleVisibility = false;
                    DisplayDiscussionParticipants = false;
                    // Clearing Discussions before the reload drops the expanded state. The reload
                    // with ID 0 expands an entry only if one has ID 0.
                    Discussions = null;
                    await GetDiscussionRecord(0);
                });
            }
        }

        public ICommand DiscussionParticipantsCloseCommand
        {
            get
            {
                return new Command(() =>
                {
                    DisplayDiscussionParticipants = false;
                });
            }
        }

        /// <summary>
        /// Works as a toggle. An expanded record is only collapsed, with no server call and no busy
        /// flag. A collapsed record is fetched, expanded and marked read.
        /// </summary>
        public async Task GetDiscussionsById(PeerDiscussion record)
        {
            if (record.ShowCollapsiblePanel)
            {
                record.ShowCollapsiblePanel = false;
            }
            else
            {
                IsBusy = true;
                var discussion = await DiscussionsModel.GetDiscussion(record.ID);
                DisplayPostError(discussion.ResponseMessage);
                if (discussion.ResponseMessage.IsSuccessStatusCode)
                {
                    var discussions = Discussions.ToList();
                    discussions.Select(o =>
                    {
                        o.ShowCollapsiblePanel = o.ID == record.ID;
                        o.PeerDiscussionMessages = o.ID == record.ID ? (discussion != null ? discussion.PeerDiscussionMessages : new List<PeerDiscussionMessage>()) : new List<PeerDiscussionMessage>();
                        // Opening a discussion zeroes its own unread count and leaves the other
                        // counts unchanged.
                        o.NotificationCount = o.ID == record.ID ? 0 : o.NotificationCount;
                        return o;
                    }).ToList();

                    DiscussionMessage = string.Empty;
                    UserData.NotificationDiscussionCount = Discussions.Sum(o => o.NotificationCount);

                    // The read mark is sent only after a successful fetch, and its result is not
                    // checked.
                    await DiscussionsModel.DiscussionRead(record.ID);

                    Discussions = new System.Collections.ObjectModel.ObservableCollection<PeerDiscussion>(discussions);

                    Discussion = discussions.First(d => d.ID == record.ID);
                }

                IsBusy = false;
            }
        }

        /// <summary>
        /// Resets Discussions to an empty collection before the request, so a failed or empty
        /// response leaves the list empty rather than stale. An entry whose ID equals discussionId
        /// is then opened through GetDiscussionsById.
        /// </summary>
        public async Task GetDiscussionRecord(int discussionId = 0)
        {
            IsBusy = true;
            Discussions = new System.Collections.ObjectModel.ObservableCollection<PeerDiscussion>();

            PeerDiscussionResults messageResult = await DiscussionsModel.GetDiscussions();
            DisplayPostError(messageResult.ResponseMessage);
            if (messageResult.ResponseMessage.IsSuccessStatusCode && messageResult.PeerDiscussions != null && messageResult.PeerDiscussions.Any())
            {
                Discussions = new System.Collections.ObjectModel.ObservableCollection<PeerDiscussion>(messageResult.PeerDiscussions);
                var selectedDiscussion = Discussions.FirstOrDefault(o => o.ID == discussionId);
                if (selectedDiscussion != null)
                {
                    await GetDiscussionsById(selectedDiscussion);
                }
            }

            IsBusy = false;
        }
}
}
