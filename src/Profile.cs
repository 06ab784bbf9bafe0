using UnityEngine;

public static class Profile
{
    /// <summary>
    /// Opens every level on the map; off unless set in PlayerPrefs.
    /// </summary>
    public static bool IsEnableCheat
    {
        get { return PlayerPrefs.GetInt("Profile.IsEnableCheat", 0) == 1; }
    }
}
