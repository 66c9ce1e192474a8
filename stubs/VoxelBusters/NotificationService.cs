// Stand-in for VoxelBusters Native Plugins' NotificationService and CrossPlatformNotification (plug-in; not rebuilt): scheduled local notifications are kept in a list and logged.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    public class NotificationService
    {
        static readonly List<CrossPlatformNotification> scheduled = new List<CrossPlatformNotification>();

        /// <summary>Stand-in only: the local notifications scheduled and not cancelled.</summary>
        public static IReadOnlyList<CrossPlatformNotification> ScheduledNotifications { get { return scheduled; } }

        public void RegisterNotificationTypes(NotificationType _notificationTypes)
        {
            UnityEngine.Debug.Log("[NativePlugins] Notifications: registered types " + _notificationTypes);
        }

        /// <summary>
        /// No notification is ever shown; it is only kept and logged. The id comes from the list's
        /// count, so after a cancel the count starts over and earlier ids come back.
        /// </summary>
        public string ScheduleLocalNotification(CrossPlatformNotification _notification)
        {
            if (_notification == null) return null;
            scheduled.Add(_notification);
            UnityEngine.Debug.Log("[NativePlugins] Notifications: scheduled at " + _notification.FireDate.ToString("yyyy-MM-dd HH:mm:ss")
                                  + " (" + _notification.RepeatInterval + ") title=\"" + _notification.AndroidProperties?.ContentTitle
                                  + "\" body=\"" + _notification.AlertBody + "\" tag=" + _notification.AndroidProperties?.Tag);
            return "standin-notification-" + scheduled.Count;
        }

        public void CancelAllLocalNotification()
        {
            UnityEngine.Debug.Log("[NativePlugins] Notifications: cancelled " + scheduled.Count + " scheduled notifications.");
            scheduled.Clear();
        }

        internal void ResetStandIn() { scheduled.Clear(); }
    }

    [Flags]
    public enum NotificationType { None = 0, Alert = 4 }

    public enum eNotificationRepeatInterval { NONE }

    public class CrossPlatformNotification
    {
        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public IDictionary UserInfo { get; set; }
        public iOSSpecificProperties iOSProperties { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }

        public class iOSSpecificProperties
        {
            public bool HasAction { get; set; }
            public string AlertAction { get; set; }
        }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }
            public string TickerText { get; set; }
            public string LargeIcon { get; set; }
            public string Tag { get; set; }
        }
    }
}
