using UnityEngine;

/// <summary>
/// Calls into the phone.
/// </summary>
public static class NativeInterface
{
    public static void ApplicationQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Opens the mail app addressed to the given address.
    /// </summary>
    public static void SendFeedback(string address)
    {
        Application.OpenURL("mailto:" + address);
    }
}
