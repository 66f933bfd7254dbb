/*
 * Backs the settings screen's push-notification switches and its version label. IsPushEnabled
 * combines the requested value with Base.AllowNotifications(). The master PushNotifications flag
 * and four category flags read and write UserData. Turning the master off clears every category,
 * and any category change recomputes the master as the OR of all four. Each real change writes
 * UserData back, calls UpdateRegister and raises change notifications for the properties that
 * depend on it.
 */
using JalraTro.Models;
using JalraTro.Shared;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JalraTro.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Stores the effective state: what was requested, AND-ed with Base.AllowNotifications().
        /// </summary>
        bool isPushEnabled;

        public SettingsViewModel()
        {
            // The constructor goes through the setter, so the same rules apply at start-up. A
            // stored false while notifications are allowed also sets PushNotifications to false
            // and shows the alert.
            IsPushEnabled = DeviceModel.IsPushEnabled;
        }

        public bool IsPushEnabled
        {
            get { return isPushEnabled; }
            set
            {
                // For example, value true while AllowNotifications() is false stores false.
                isPushEnabled = value && Base.AllowNotifications();

                // Only an explicit off while notifications are allowed turns the master flag off
                // and tells the user.
                if (!value && Base.AllowNotifications())
                {
                    PushNotifications = value;
                    Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Current.GetValue("NotificationLabel"), LocalizationResourceManager.Current.GetValue("NotificationDisabledSettingMsgLabel"), LocalizationResourceManager.Current.GetValue("OkayLabel"));
                }

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The type is nullable because the getter returns null when UserData is not loaded.
        /// </summary>
        public bool? PushNotifications
        {
            get { return UserData?.PushNotifications; }
            set
            {
                // The setter reads value.Value and UserData without null checks, so it expects
                // both to be present. An unchanged value skips UpdateRegister and all
                // notifications.
                if (value.Value != UserData.PushNotifications)
                {
                    var updatedUserData = UserData;
                    updatedUserData.PushNotifications = value.Value;

                    // Turning the master off clears all four categories, while turning it on
                    // leaves them as they were.
                    if (!value.Value)
                    {
                        updatedUserData.PushAssignmentGraded = false;
                        updatedUserData.PushMarkingPeriodGrades = false;
                        updatedUserData.PushDirectNotification = false;
                        updatedUserData.PushDailyAttendanceNotification = false;
                    }

                    UserData = updatedUserData;
                    UpdateRegister();
                    OnPropertyChanged();
                    // The category properties are notified because the master-off branch may have
                    // changed them.
                    OnPropertyChanged(nameof(PushAssignmentGraded));
                    OnPropertyChanged(nameof(PushMarkingPeriodGrades));
                    OnPropertyChanged(nameof(PushDirectNotification));
                    OnPropertyChanged(nameof(PushDailyAttendanceNotification));
                }
            }
        }

        public bool? PushAssignmentGraded
        {
            get { return UserData?.PushAssignmentGraded; }
            set
            {
                if (value.Value != UserData.PushAssignmentGraded)
                {
                    var updatedUserData = UserData;
                    updatedUserData.PushAssignmentGraded = value.Value;
                    // The master becomes the OR of the four categories. For example, switching on
                    // only this one turns the master on, and switching off the last one that is on
                    // turns the master off.
                    updatedUserData.PushNotifications = updatedUserData.PushAssignmentGraded || updatedUserData.PushMarkingPeriodGrades || updatedUserData.PushDirectNotification || updatedUserData.PushDailyAttendanceNotification;

                    UserData = updatedUserData;
                    UpdateRegister();
                    OnPropertyChanged(nameof(PushNotifications));
                    OnPropertyChanged();
                }
            }
        }

        public bool? PushMarkingPeriodGrades
        {
            get { return UserData?.PushMarkingPeriodGrades; }
            set
            {
                if (value.Value != UserData.PushMarkingPeriodGrades)
                {
                    var updatedUserData = UserData;
                    updatedUserData.PushMarkingPeriodGrades = value.Value;
                    updatedUserData.PushNotifications = updatedUserData.PushAssignmentGraded || updatedUserData.PushMarkingPeriodGrades || updatedUserData.PushDirectNotification || updatedUserData.PushDailyAttendanceNotification;

                    UserData = updatedUserData;
                    UpdateRegister();
                    OnPropertyChanged(nameof(PushNotifications));
                    OnPropertyChanged();
                }
            }
        }

        public bool? PushDirectNotification
        {
            get { return UserData?.PushDirectNotification; }
            set
            {
                if (value.Value != UserData.PushDirectNotification)
                {
                    var updatedUserData = UserData;
                    updatedUserData.PushDirectNotification = value.Value;
                    updatedUserData.PushNotifications = updatedUserData.PushAssignmentGraded || updatedUserData.PushMarkingPeriodGrades || updatedUserData.PushDirectNotification || updatedUserData.PushDailyAttendanceNotification;

                    UserData = updatedUserData;
                    UpdateRegister();
                    OnPropertyChanged(nameof(PushNotifications));
                    OnPropertyChanged();
                }
            }
        }

        public bool? PushDailyAttendanceNotification
        {
            get { return UserData?.PushDailyAttendanceNotification; }
            set
            {
                if (value.Value != UserData.PushDailyAttendanceNotification)
                {
                    var updatedUserData = UserData;
                    updatedUserData.PushDailyAttendanceNotification = value.Value;
                    updatedUserData.PushNotifications = updatedUserData.PushAssignmentGraded || updatedUserData.PushMarkingPeriodGrades || updatedUserData.PushDirectNotification || updatedUserData.PushDailyAttendanceNotification;

                    UserData = updatedUserData;
                    UpdateRegister();
                    OnPropertyChanged(nameof(PushNotifications));
                    OnPropertyChanged();
                }
            }
        }

        public string Version
        {
            // Comes from Xamarin.Essentials AppInfo.VersionString.
            get { return AppInfo.VersionString; }
        }
    }
}
