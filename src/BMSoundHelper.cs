using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects and the background music, with both switches kept in PlayerPrefs (on by
/// default). There is no audio here: what plays is recorded for the host to print.
/// </summary>
public static class BMSoundHelper
{
    const string SFX_KEY = "BMSoundHelper.EnableSFX";
    const string BGM_KEY = "BMSoundHelper.EnableBGM";

    /// <summary>
    /// Names of the sounds and music started since the host last cleared it.
    /// </summary>
    public static readonly List<string> Played = new List<string>();

    /// <summary>
    /// The music playing now; null when none.
    /// </summary>
    public static string CurrentBGM { get; private set; }

    static BMSoundHelper()
    {
        Engine.Resetting += () =>
        {
            Played.Clear();
            CurrentBGM = null;
        };
    }

    public static bool EnableSFX
    {
        get { return PlayerPrefs.GetInt(SFX_KEY, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(SFX_KEY, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Turning it off stops the music.
    /// </summary>
    public static bool EnableBGM
    {
        get { return PlayerPrefs.GetInt(BGM_KEY, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(BGM_KEY, value ? 1 : 0);
            PlayerPrefs.Save();
            if (!value)
            {
                CurrentBGM = null;
            }
        }
    }

    public static void Play(string name, bool loop = false, float volume = 1.0f)
    {
        if (EnableSFX)
        {
            Played.Add(name);
        }
    }

    /// <summary>
    /// Starts the music in place of the one playing.
    /// </summary>
    public static void PlayBGM(string name, float delay = 0f, bool loop = true, bool fade = true)
    {
        if (EnableBGM)
        {
            CurrentBGM = name;
            Played.Add(name);
        }
    }

    public static bool IsPlaying(string name)
    {
        return CurrentBGM == name;
    }
}
