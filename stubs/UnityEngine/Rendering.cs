// Stand-in for the Unity engine: no rendering, no sound output, input from the host.
// Renderers, sprites, textures, lights and cameras keep the values the game sets; nothing is drawn.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public int width { get; }
        public int height { get; }
        Color[] pixels;
        public void SetPixel(int x, int y, Color color) { (pixels ??= new Color[width * height])[y * width + x] = color; }
        /// <summary>
        /// Coordinates are not clamped or wrapped here, unlike Unity, which applies the wrap mode;
        /// they index the flat array directly.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels == null ? default : pixels[y * width + x]; }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The pivot and pixelsPerUnit are dropped in this stub, unlike Unity, which keeps them
            // on the sprite.
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public class Material : Object
    {
        /// <summary>
        /// The shader is not kept in this stub, unlike Unity.
        /// </summary>
        public Material(Shader shader) { }
        public void SetInt(string name, int value) { }
        public bool SetPass(int pass) { return true; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader here, unlike Unity, which returns null for a name it does not
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public static class GL
    {
        public const int LINES = 1, QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void MultMatrix(Matrix4x4 m) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }
        public int sortingLayerID { get; set; }
    }

    public enum SpriteDrawMode { Simple }
    public enum SpriteTileMode { Continuous }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; }
        public bool flipX { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public SpriteTileMode tileMode { get; set; }
        public Vector2 size { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public enum TextAlignment { Center }
    public enum TextAnchor { MiddleLeft, MiddleCenter, LowerLeft, LowerCenter }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; }
        public TextAlignment alignment { get; set; }
        public TextAnchor anchor { get; set; }
        public int fontSize { get; set; }
        public float characterSize { get; set; }
        public Color color { get; set; }
    }

    public enum LightType { Spot, Point }
    public enum LightRenderMode { ForcePixel, ForceVertex }

    public class Light : Behaviour
    {
        public LightType type { get; set; }
        public LightRenderMode renderMode { get; set; }
        public float intensity { get; set; } = 1;
        public float range { get; set; }
        public float spotAngle { get; set; } = 30;
        public Color color { get; set; }
    }

    public class Animator : Behaviour { }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Emits nothing here, unlike Unity, which adds count particles.
        /// </summary>
        public void Emit(int count) { }
    }

    /// <summary>An orthographic camera looking along +z; screen (0,0) is the bottom left of Screen.width x Screen.height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { SrcAlpha = 5, OneMinusSrcAlpha = 10 }
    public enum CullMode { Off = 0 }
}
