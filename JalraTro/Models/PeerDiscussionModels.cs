/*
 * Shapes peer discussion data: a results wrapper holds a list of discussions, and each discussion
 * holds members, messages and a notification count. JsonIgnore properties turn those values into
 * display text. PeerDiscussion derives from BaseCollapsiblePanelModel and also carries its own
 * ResponseMessage. PeerDiscussionMessage turns its timestamp into a relative label, and
 * FlexNet_Update is a plain name, id and status record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Net.Http;
using JalraTro.Services;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.ObjectModel;

namespace JalraTro.Models
{
    public class PeerDiscussionResults : IResponseMessage
    {
        public HttpResponseMessage ResponseMessage { get; set; }
        public List<PeerDiscussion> PeerDiscussions { get; set; }
    }

    public class PeerDiscussion : BaseCollapsiblePanelModel, IResponseMessage
    {
        public HttpResponseMessage ResponseMessage { get; set; }
        public int ID { get; set; }
        public DateTime LastMessage { get; set; }
        public DateTime DateCreated { get; set; }
        public string Title { get; set; }
        public int NotificationCount { get; set; }
        public IList<PeerDiscussionMember> PeerDiscussionMembers { get; set; }
        public IList<PeerDiscussionMessage> PeerDiscussionMessages { get; set; }
        [JsonIgnore]
        public string LastMessageDisplay
        {
            get
            {
                // The date uses the fixed month/day/year pattern, while the time part follows the
                // current culture's short time format and is lower-cased, for example "2:05 pm".
                return string.Format("{0} {1}", LastMessage.ToString("MM/dd/yyyy"), LastMessage.ToShortTimeString().ToLower());
            }
        }
        [JsonIgnore]
        public bool HasNotifications
        {
            get
            {
                return NotificationCount > 0;
            }
        }
        [JsonIgnore]
        public ObservableCollection<PeerDiscussionMember> PeerDiscussionMembersDisplayList
        {
            get
            {
                // A null or empty member list yields null rather than an empty collection.
                // Otherwise each read builds a new ObservableCollection, so changes made to it do
                // not reach PeerDiscussionMembers.
                if (PeerDiscussionMembers == null || !PeerDiscussionMembers.Any())
                {
                    return null;
                }
                else
                {
                    return new ObservableCollection<PeerDiscussionMember>(PeerDiscussionMembers);
                }
            }
        }
    }

    public class PeerDiscussionMember
    {
        public Guid PersonGuid { get; set; }
        public string PersonName { get; set; }
    }

    public class PeerDiscussionMessage
    {
        public DateTime DateTime { get; set; }
        [JsonIgnore]
        public string DisplayDateTime
        {
            get
            {
                // The age is taken from local ticks, and Math.Abs makes a timestamp in the future
                // fall into the same bands as one that far in the past.
                TimeSpan t = new TimeSpan(DateTime.Now.Ticks - DateTime.Ticks);
                double delta = Math.Abs(t.TotalSeconds);

                //Show just the time, if a message is sent within 24 hours
                if (delta < 24 * 60 * 60)
                {
                    return DateTime.ToShortTimeString();
                }

                //Show the word Yesterday, if a message is sent yesterday
                if (delta < 48 * 60 * 60)
                {
                    return "yesterday";
                }

                //Show X number of days, if the message is sent within three days
                if (delta < 72 * 60 * 60)
                {
                    return t.Days.ToString() + " days ago";
                }

                //Else show the date time format as defined below
                return DateTime.ToString("MM/dd/yyyy hh:mm tt");
            }
        }
        public string Text { get; set; }
        public string PersonName { get; set; }
    }
    public class FlexNet_Update
    {
        public string Name { get; set; }
        public string UpdateId { get; set; }
        public string Status { get; set; }
    }

}
