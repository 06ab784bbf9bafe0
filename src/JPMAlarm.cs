using UnityEngine;

/// <summary>
/// Stand-in for the phone's local notification service: the scheduled daily reminder is kept as a
/// plain PlayerPrefs value (DailyReminder) for the host to show.
/// </summary>
public static class JPMAlarm
{
    const string RECEIVE_KEY = "JPMAlarm.ReceiveDaily";
    const string REMINDER_KEY = "JPMAlarm.DailyReminder";

    /// <summary>
    /// Whether the player wants the daily reminder; on by default.
    /// </summary>
    public static bool ReceiveDaily
    {
        get { return PlayerPrefs.GetInt(RECEIVE_KEY, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(RECEIVE_KEY, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The time the reminder is set for ("yyyy/MM/dd HH:mm:ss"); null when none is set.
    /// </summary>
    public static string DailyReminder
    {
        get { return PlayerPrefs.GetString(REMINDER_KEY, null); }
    }

    /// <summary>
    /// Sets the reminder for the next daily reward time saved as "dailyRewardDate"; nothing when no
    /// time is saved yet.
    /// </summary>
    public static void RegisterDaily()
    {
        if (PlayerPrefs.HasKey("dailyRewardDate"))
        {
            PlayerPrefs.SetString(REMINDER_KEY, PlayerPrefs.GetString("dailyRewardDate"));
            PlayerPrefs.Save();
        }
    }

    public static void UnregisterDaily()
    {
        PlayerPrefs.DeleteKey(REMINDER_KEY);
        PlayerPrefs.Save();
    }
}
