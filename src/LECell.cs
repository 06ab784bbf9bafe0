using UnityEngine;

/// <summary>
/// Part of the level editor's scene; LevelEditorSceneHandler only holds it.
/// </summary>
public class LECell : MonoBehaviour
{
}
