// Stand-in for the Unity engine's UI (UnityEngine.UI): Text and Toggle; plain, only what the game's scripts call.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;

        public Color color { get; set; } = Color.black;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn { get; set; }
    }
}
