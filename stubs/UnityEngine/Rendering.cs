// Stand-in for the Unity engine (UnityEngine): Renderer, SpriteRenderer, Material, Sprite, BoxCollider, Camera and ParticleSystem; plain, only what the game's scripts call.
namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";

        public Material material { get; set; }

        /// <summary>One unit in size.</summary>
        public Bounds bounds => new Bounds { size = Vector3.one };
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class BoxCollider : Component
    {
        public bool enabled { get; set; } = true;

        public Vector3 center { get; set; }
    }

    /// <summary>Screen points are plain linear maps of world points: 100 pixels a unit, the camera at the centre of a 720 x 1280 screen.</summary>
    public class Camera : Behaviour
    {
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var offset = position - transform.position;
            return new Vector3(offset.x * 100f + 360f, offset.y * 100f + 640f, offset.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 360f) / 100f, (position.y - 640f) / 100f, position.z);
        }
    }

    /// <summary>Nothing is drawn.</summary>
    [RequireComponent(typeof(Renderer))]
    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 1f;

        public float startLifetime { get; set; } = 0.5f;

        public Color startColor { get; set; } = Color.white;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
