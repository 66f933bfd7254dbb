/*
 * Posts the device's notification hub token to the Notifications endpoint and deserializes the
 * reply into a list of Notification items. Notification adds FromSubjectDisplay, a single display
 * line built from the sender and subject.
 */
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalraTro.Services;
using Newtonsoft.Json;

namespace JalraTro.Models
{
    public class NotificationsModel
    {
        public static async Task<NotificationResults> GetNotificationList()
        {
            var model = new
            {
                notificationHubToken = DeviceModel.NotificationHubToken
            };

            return await RestService.PostAsync<NotificationResults>("/WebAPI.mvc/Mobile/JalraTro/Notifications", model);
        }
    }

    public class NotificationResults : IResponseMessage
    {
        public HttpResponseMessage ResponseMessage { get; set; }
        public IList<Notification> Notifications { get; set; }
    }

    public class Notification
    {
        public string NotificationDate {get;set;}
        public string Subject {get;set;}
        public string From { get; set; }
        public string StudentName { get; set; }
        public string Message { get; set; }
        public string NotificationType { get; set; }
        [JsonIgnore]
        public string FromSubjectDisplay 
        {
            get 
            {
                if (string.IsNullOrEmpty(Subject) && string.IsNullOrEmpty(From))
                {
                    return string.Empty;
                }
                // The sender is upper-cased, and ": " is inserted only when both parts are
                // present. From "Office" with Subject "Closed" gives "OFFICE: Closed"; Subject
                // alone gives "Closed"; From alone gives "OFFICE".
                return string.Format("{0}{1}{2}", (From ?? string.Empty).ToUpper(), ((!string.IsNullOrEmpty(Subject) && !string.IsNullOrEmpty(From)) ? ": " : string.Empty), Subject);
            }  
        }
    }
}
