// Stand-in for the Unity engine's UI (UnityEngine.UI): Text and Toggle, which the level editor only holds.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
    }

    public class Toggle : MonoBehaviour
    {
    }
}
