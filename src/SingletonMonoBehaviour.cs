using UnityEngine;

/// <summary>
/// The base of a behaviour that lives once in its scene.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
}
