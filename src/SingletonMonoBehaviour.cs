using UnityEngine;

/// <summary>
/// The one live instance of T, set when it wakes.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    static T instance;

    public static T Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = (T)this;
    }
}
