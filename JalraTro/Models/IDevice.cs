namespace JalraTro.Models
{
    /// <summary>
    /// Implemented by each platform head and handed out by DependencyService.
    /// </summary>
    public interface IDevice
    {
        string GetIdentifier();

        string GetIosToken();
    }

    public interface INotificationsInterface
    {
        bool registeredForNotifications();
    }

    public interface IPostNotificationPermissionService
    {
        void CheckAndRequestPermissions();
    }
}
