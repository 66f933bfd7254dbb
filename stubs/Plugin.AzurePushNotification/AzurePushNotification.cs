// Stand-in for the Plugin.AzurePushNotification package: the phone's push service; pushes come from the phone's push/open commands.
using System;
using System.Collections.Generic;

namespace Plugin.AzurePushNotification
{
    public delegate void AzurePushNotificationDataEventHandler(object source, AzurePushNotificationDataEventArgs e);

    public delegate void AzurePushNotificationResponseEventHandler(object source, AzurePushNotificationResponseEventArgs e);

    public class AzurePushNotificationDataEventArgs : EventArgs
    {
        public AzurePushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }

    public class AzurePushNotificationResponseEventArgs : EventArgs
    {
        public AzurePushNotificationResponseEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }

    public interface IAzurePushNotification
    {
        bool IsRegistered { get; }

        string Token { get; }

        event AzurePushNotificationDataEventHandler OnNotificationReceived;

        event AzurePushNotificationResponseEventHandler OnNotificationOpened;
    }

    public static class CrossAzurePushNotification
    {
        public static IAzurePushNotification Current { get; } = new AzurePushNotificationManager();
    }

    public class AzurePushNotificationManager : IAzurePushNotification
    {
        // The phone registers with the notification hub as the app starts; the hub hands it a token for this run.
        public bool IsRegistered => true;

        public string Token { get; } = Guid.NewGuid().ToString("N");

        public event AzurePushNotificationDataEventHandler OnNotificationReceived;

        public event AzurePushNotificationResponseEventHandler OnNotificationOpened;

        // A push arrives on the phone.
        public static void Receive(IDictionary<string, object> data)
        {
            var manager = (AzurePushNotificationManager)CrossAzurePushNotification.Current;
            manager.OnNotificationReceived?.Invoke(manager, new AzurePushNotificationDataEventArgs(data));
        }

        // The user opens a notification.
        public static void Open(IDictionary<string, object> data)
        {
            var manager = (AzurePushNotificationManager)CrossAzurePushNotification.Current;
            manager.OnNotificationOpened?.Invoke(manager, new AzurePushNotificationResponseEventArgs(data));
        }
    }
}
