// Stand-in for Xamarin.Essentials.Launcher and Email: the phone prints what it would open.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
                throw new ArgumentNullException(nameof(uri));
            return OpenAsync(new Uri(uri));
        }

        public static Task OpenAsync(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            // Only prints the URI, where Xamarin.Essentials hands it to the system to open.
            Console.WriteLine("[phone] open " + uri.OriginalString);
            return Task.CompletedTask;
        }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            var to = message?.To ?? new List<string>();
            // Prints only the recipients and the subject, where the library opens the device's
            // mail composer.
            Console.WriteLine("[phone] e-mail to " + string.Join(", ", to)
                + (string.IsNullOrEmpty(message?.Subject) ? "" : ", subject " + message.Subject));
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public EmailMessage()
        {
        }

        public EmailMessage(string subject, string body, params string[] to)
        {
            Subject = subject;
            Body = body;
            To = to == null ? new List<string>() : new List<string>(to);
        }

        public string Subject { get; set; }

        public string Body { get; set; }

        public List<string> To { get; set; } = new List<string>();
    }
}
