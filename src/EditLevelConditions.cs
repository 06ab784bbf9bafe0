using UnityEngine;

/// <summary>
/// The level editor's condition panel; it shows the conditions of the level at levelIndex.
/// </summary>
public class EditLevelConditions : MonoBehaviour
{
    public int levelIndex;
}
