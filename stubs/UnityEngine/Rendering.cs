// Stand-in for the Unity engine (UnityEngine): Renderer, SpriteRenderer, Material, Sprite, BoxCollider, Camera and ParticleSystem; plain, only what the game's scripts call.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        private Material material1;
        private Vector3 boundsSize = Vector3.one;

        public bool enabled { get; set; } = true;

        public string sortingLayerName { get; set; } = "Default";

        public int sortingOrder { get; set; }

        public Material material
        {
            get { return material1 ?? (material1 = new Material()); }
            set { material1 = value; }
        }

        /// <summary>Centred on the object's world position; the size is one unit unless the host sets it.</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, boundsSize); }
            set { boundsSize = value.size; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class BoxCollider : Component
    {
        public bool enabled { get; set; } = true;

        public Vector3 size { get; set; } = Vector3.one;

        public Vector3 center { get; set; }
    }

    /// <summary>
    /// Screen points are plain linear maps of world points: 100 pixels a unit, the camera's position at
    /// the centre of a 720 x 1280 screen, and z the distance in front of the camera.
    /// </summary>
    public class Camera : Behaviour
    {
        private const float PixelsPerUnit = 100f;
        private static readonly Vector3 ScreenCentre = new Vector3(360f, 640f, 0f);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var offset = position - transform.position;
            return new Vector3(offset.x * PixelsPerUnit + ScreenCentre.x, offset.y * PixelsPerUnit + ScreenCentre.y, offset.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var offset = new Vector3((position.x - ScreenCentre.x) / PixelsPerUnit, (position.y - ScreenCentre.y) / PixelsPerUnit, position.z);
            return transform.position + offset;
        }
    }

    /// <summary>Plays for duration + startLifetime seconds (1 s and 0.5 s unless set); nothing is drawn.</summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        private bool playing;
        private float playedAt;

        public float duration { get; set; } = 1f;

        public float startLifetime { get; set; } = 0.5f;

        public Color startColor { get; set; } = Color.white;

        public bool isPlaying
        {
            get { return playing && Time.time - playedAt < duration + startLifetime; }
        }

        public void Play()
        {
            playing = true;
            playedAt = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
