// Stand-in for the native services plug-in (VoxelBusters.NativePlugins): sign-in, achievements and
// leaderboard, the alert, cloud storage, local notifications and the badge. Services are not
// rebuilt: each part keeps what it is told so a run can read it back; the alert prints its texts
// and answers with its one button; the cloud holds what the host puts in it.
using System;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;

public static class NPBinding
{
    public static GameServices GameServices { get; private set; }
    public static UI UI { get; private set; }
    public static CloudServices CloudServices { get; private set; }
    public static NotificationService NotificationService { get; private set; }
    public static Utility Utility { get; private set; }

    static NPBinding() => Reset();

    internal static void Reset()
    {
        GameServices = new GameServices();
        UI = new UI();
        CloudServices = new CloudServices();
        NotificationService = new NotificationService();
        Utility = new Utility();
    }
}

namespace VoxelBusters.NativePlugins
{
    public enum eLeaderboardTimeScope { TODAY, WEEK, ALL_TIME }
    public enum eNotificationRepeatInterval { NONE }
    [Flags] public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    public class LocalUser
    {
        /// <summary>Whether the next sign-in succeeds; the host sets it.</summary>
        public bool signInSucceeds = true;
        public bool IsAuthenticated { get; private set; }
        public void Authenticate(Action<bool, string> onCompletion)
        {
            IsAuthenticated = signInSucceeds;
            onCompletion(IsAuthenticated, IsAuthenticated ? null : "sign-in refused");
        }
        public void SignOut(Action<bool, string> onCompletion)
        {
            IsAuthenticated = false;
            onCompletion(true, null);
        }
    }

    public class GameServices
    {
        public readonly LocalUser LocalUser = new LocalUser();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        /// <summary>Steps of each achievement; the host sets them (1 when not set).</summary>
        public readonly Dictionary<string, int> steps = new Dictionary<string, int>();
        public readonly List<string> screensShown = new List<string>();

        public void ReportScoreWithGlobalID(string globalID, long score, Action<bool, string> onCompletion)
        {
            scores[globalID] = score;
            onCompletion(true, null);
        }
        public void ReportProgressWithGlobalID(string globalID, double percentageCompleted, Action<bool, string> onCompletion)
        {
            progress[globalID] = percentageCompleted;
            onCompletion(true, null);
        }
        public int GetNoOfStepsForCompletingAchievement(string globalID) => steps.TryGetValue(globalID, out var n) ? n : 1;
        public void ShowLeaderboardUIWithGlobalID(string globalID, eLeaderboardTimeScope timeScope, Action<string> onCompletion)
        {
            screensShown.Add("leaderboard " + globalID);
            onCompletion(null);
        }
        public void ShowAchievementsUI(Action<string> onCompletion)
        {
            screensShown.Add("achievements");
            onCompletion(null);
        }
    }

    public class UI
    {
        public readonly List<string> alerts = new List<string>();
        public void ShowAlertDialogWithSingleButton(string title, string message, string button, Action<string> onCompletion)
        {
            Console.WriteLine("[alert] " + title + ": " + message + " [" + button + "]");
            alerts.Add(message);
            onCompletion(button);
        }
    }

    public class CloudServices
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public bool HasKey(string key) => values.ContainsKey(key);
        public long GetLong(string key) => values.TryGetValue(key, out var v) ? Convert.ToInt64(v) : 0L;
        public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;
    }

    public class CrossPlatformNotification
    {
        public class iOSSpecificProperties
        {
            public bool HasAction;
            public string AlertAction;
            public int BadgeCount;
        }
        public class AndroidSpecificProperties
        {
            public string ContentTitle, TickerText, LargeIcon;
        }
        public string AlertBody, SoundName;
        public DateTime FireDate;
        public eNotificationRepeatInterval RepeatInterval;
        public iOSSpecificProperties iOSProperties;
        public AndroidSpecificProperties AndroidProperties;
    }

    public class NotificationService
    {
        int lastId;
        public NotificationType registeredTypes;
        public readonly Dictionary<string, CrossPlatformNotification> pending = new Dictionary<string, CrossPlatformNotification>();
        public void RegisterNotificationTypes(NotificationType types) => registeredTypes = types;
        public string ScheduleLocalNotification(CrossPlatformNotification notification)
        {
            string id = (++lastId).ToString();
            pending[id] = notification;
            return id;
        }
        public void CancelLocalNotification(string notificationID) => pending.Remove(notificationID ?? "");
    }

    public class Utility
    {
        public int badgeNumber;
        public void SetApplicationIconBadgeNumber(int badgeNumber) => this.badgeNumber = badgeNumber;
    }
}
