/*
 * Schedules local notifications through the UTNotifications plugin on Android and iOS, forwards
 * taps on them to subscribers, and supplies a title and text for each notification key. The static
 * constructor hooks scene changes, notification clicks and application pause, then initializes the
 * plugin, but only on those two platforms. Text lookup checks a string-keyed dictionary first,
 * when one is set, and then a built-in fallback table keyed by the enum.
 */
using System;
using System.Collections.Generic;
using MideRel;
using MideRel.Utils;
using UnityEngine;

public static class NotificationManager
{
    /// <summary>
    /// Keyed by the NotificationTextKey name as produced by ToString; while null,
    /// GetNotificationText goes straight to the fallback table.
    /// </summary>
    private static Dictionary<string, NotificationText> _localNotifications;
    public static event Action<string> OnInitialized;
    /// <summary>
    /// Raised with the tapped notification's id and text.
    /// </summary>
    public static event Action<int, string> OpenedViaNotification;

    public enum NotificationTextKey
    {
        Return1,
        Return2,
        Return3,
        Return4,
        ArmyChestReady,
        ArmyChestUnlock,
        FreeChestReady,
        DailyChestReady,
        EnergyFull,
    }

    /// <summary>
    /// Runs once, before the first use of the class; on any platform other than Android or iOS it
    /// only logs, so no plugin handlers are registered.
    /// </summary>
    static NotificationManager()
    {
        Debug.Log("Initializing NotificationManager");
        if (!IsActive) return;
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnSceneManagerActiveSceneChanged;
        UTNotifications.Manager.Instance.OnNotificationClicked += OnNotificationClicked;
        UTNotifications.Manager.Instance.Initialize(true);
        MideRel.Utils.DalbeNia.HelperGameObject.ApplicationPause += OnApplicationPause;
    }


    static void OnSceneManagerActiveSceneChanged(UnityEngine.SceneManagement.Scene scene1,
        UnityEngine.SceneManagement.Scene scene2)
    {
        // Dropping every subscriber on each scene change means listeners must resubscribe after a
        // scene loads.
        OnInitialized = null;
    }

    /// <summary>
    /// Unity calls this automatically at startup; since it touches the class, the static
    /// constructor has already run. Unlike the constructor, it does not check IsActive.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    public static void Initialize()
    {
        UTNotifications.Manager.Instance.SetNotificationsEnabled(true);
    }

    private static void OnNotificationClicked(UTNotifications.ReceivedNotification receivedNotification)
    {
        OpenedViaNotification?.SafeInvoke(receivedNotification.id, receivedNotification.text);
    }

    /// <summary>
    /// True only for Android and iOS player builds.
    /// </summary>
    private static bool IsActive => UnityEngine.Application.platform == RuntimePlatform.Android || UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer;

    public static void ScheduleNotification(NotificationData notificationData)
    {
        // Compares against local time, so a trigger time even slightly in the past is dropped with
        // a warning rather than scheduled.
        if (DateTime.Now > notificationData.TriggerWhen)
        {
            Debug.LogWarning("Attempted to register notification at the past!");
            return;
        }

        if (UnityEngine.Application.platform == RuntimePlatform.Android ||
            UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Extra key/value data passed to the plugin with every scheduled notification.
            Dictionary<string, string> info = new Dictionary<string, string>
            {
                {"notification_group_summary", "Hyper"},
            };

            // The image URL is attached only on Android and only when non-empty.
            if (!string.IsNullOrEmpty(notificationData.ImageUrl) && UnityEngine.Application.platform == RuntimePlatform.Android)
            {
                info.Add("image_url", notificationData.ImageUrl);
            }
            
            UTNotifications.Manager.Instance.ScheduleNotification(notificationData.TriggerWhen, notificationData.Title,
                notificationData.Text, notificationData.Number, info, null, -1, null);
        }
    }

    static void OnApplicationPause(bool didPause)
    {
    }

    public static string _offlineEarningsNotification;

    public static void SetOfflineEarningsNotification(string cashString)
    {
        // For example, cashString "1.2K" stores "You've earned 1.2K! Collect them now".
        _offlineEarningsNotification = $"You've earned {cashString}! Collect them now";
    }


    private static UTNotifications.ReceivedNotification _cachedReceivedNotification;

    /// <summary>
    /// Clears every pending notification before building a list; does nothing off mobile.
    /// </summary>
    private static void SetupLocalNotifications()
    {
        if (!IsActive) return;
        UTNotifications.Manager.Instance.CancelAllNotifications();

        var notifications = new List<NotificationData>();
        
    }


    /// <summary>
    /// Example: Return2 has no fallback entry, so unless the string-keyed dictionary contains
    /// "Return2", this logs an error and returns the default NotificationText.
    /// </summary>
    public static NotificationText GetNotificationText(NotificationTextKey key)
    {
        NotificationText text;
        if (_localNotifications != null && _localNotifications.TryGetValue(key.ToString(), out text)) return text;
        if (_localNotificationFallback.TryGetValue(key, out text)) return text;
        Debug.LogError($"Couldn't find notification text for {key}");
        return default;
    }

    /// <summary>
    /// Titles and texts containing {0} are format templates that the caller fills in. Return2 is
    /// absent here.
    /// </summary>
    private static Dictionary<NotificationTextKey, NotificationText> _localNotificationFallback =
        new Dictionary<NotificationTextKey, NotificationText>
        {
            {
                NotificationTextKey.Return1, new NotificationText
                {
                    Title = "Help! Monsters are attacking the city!",
                    Text = "🐲 Come back and save it 🐲"
                }
            },
            {
                NotificationTextKey.Return3, new NotificationText
                {
                    Title = "The city needs you!",
                    Text = "🔥 Save it now! 🔥"
                }
            },
            {
                NotificationTextKey.Return4, new NotificationText
                {
                    Title = "Feeling monstrous?!",
                    Text = "🐲 Turn the city to rubble. Destroy now! 🐲"
                }
            },

            {
                NotificationTextKey.ArmyChestReady, new NotificationText
                {
                    Title = "{0} chest ready!",
                    Text = "Your {0} chest is ready! Open now!"
                }
            },
            {
                NotificationTextKey.ArmyChestUnlock, new NotificationText
                {
                    Title = "Uh-oh!",
                    Text = "You forgot to unlock your chest! Unlock now!"
                }
            },
            {
                NotificationTextKey.FreeChestReady, new NotificationText
                {
                    Title = "Free chest!",
                    Text = "🎁 FREE Chest just for you! Open it now! 🎁"
                }
            },
            {
                NotificationTextKey.DailyChestReady, new NotificationText
                {
                    Title = "{0} ready!",
                    Text = "{0} is ready! Open now!"
                }
            },

            {
                NotificationTextKey.EnergyFull, new NotificationText
                {
                    Title = "Full Energy!",
                    Text = "You have full energy! Enter to join the battle!"
                }
            },
        };
}
