using UnityEngine;

/// <summary>
/// A pooled object: BMPool calls Reset when it hands the object out and Release when it takes it
/// back.
/// </summary>
public class BMRecycler : MonoBehaviour
{
    public virtual void Reset()
    {
    }

    public virtual void Release()
    {
    }
}
