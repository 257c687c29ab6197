// Stand-in for UTNotifications (local device notifications): the Manager singleton. It keeps the
// scheduled notifications in a list and prints them; Click(id) stands for the user tapping one.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class Manager
    {
        public static Manager Instance { get; } = new Manager();

        private readonly List<ScheduledNotification> _scheduled = new List<ScheduledNotification>();
        private bool _enabled = true;

        public event Action<ReceivedNotification> OnNotificationClicked;

        public IReadOnlyList<ScheduledNotification> Scheduled => _scheduled;

        /// <summary>
        /// The arguments are only logged and true is always returned, while the real Initialize
        /// sets up the platform's notification service and can return false.
        /// </summary>
        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
        {
            Debug.Log("UTNotifications.Initialize " + willHandleReceivedNotifications);
            return true;
        }

        public void SetNotificationsEnabled(bool enabled)
        {
            Debug.Log("UTNotifications.SetNotificationsEnabled " + enabled);
            _enabled = enabled;
        }

        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id,
            IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1,
            ICollection<Button> buttons = null)
        {
            ScheduleNotification(DateTime.Now.AddSeconds(triggerInSeconds), title, text, id, userData, notificationProfile,
                badgeNumber, buttons);
        }

        // A notification with the same id replaces the earlier one, as on the device.
        public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id,
            IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1,
            ICollection<Button> buttons = null)
        {
            if (!_enabled)
            {
                Debug.Log("UTNotifications: disabled, not scheduled " + id);
                return;
            }
            _scheduled.RemoveAll(n => n.Id == id);
            _scheduled.Add(new ScheduledNotification(id, title, text, triggerDateTime, userData));
            Debug.Log("UTNotifications.ScheduleNotification " + id + " at " + triggerDateTime.ToString("yyyy-MM-dd HH:mm:ss") +
                      ": " + title + " / " + text);
        }

        public void CancelNotification(int id)
        {
            Debug.Log("UTNotifications.CancelNotification " + id);
            _scheduled.RemoveAll(n => n.Id == id);
        }

        public void CancelAllNotifications()
        {
            Debug.Log("UTNotifications.CancelAllNotifications");
            _scheduled.Clear();
        }

        // The user taps the scheduled notification with this id: it leaves the list and is reported.
        public bool Click(int id)
        {
            var notification = _scheduled.Find(n => n.Id == id);
            if (notification == null)
            {
                Debug.Log("UTNotifications: no notification " + id);
                return false;
            }
            _scheduled.Remove(notification);
            Debug.Log("UTNotifications: clicked " + id);
            OnNotificationClicked?.Invoke(new ReceivedNotification(notification.Id, notification.Title, notification.Text,
                notification.UserData));
            return true;
        }
    }

    public class ScheduledNotification
    {
        public readonly int Id;
        public readonly string Title;
        public readonly string Text;
        public readonly DateTime TriggerAt;
        public readonly IDictionary<string, string> UserData;

        public ScheduledNotification(int id, string title, string text, DateTime triggerAt, IDictionary<string, string> userData)
        {
            Id = id;
            Title = title;
            Text = text;
            TriggerAt = triggerAt;
            UserData = userData;
        }
    }

    public class ReceivedNotification
    {
        public readonly int id;
        public readonly string title;
        public readonly string text;
        public readonly IDictionary<string, string> userData;

        public ReceivedNotification(int id, string title, string text, IDictionary<string, string> userData)
        {
            this.id = id;
            this.title = title;
            this.text = text;
            this.userData = userData;
        }
    }

    // A notification action button; callers pass none.
    public class Button
    {
    }
}
