// Stand-in for the Unity engine: renderers, sprites and textures (state only, nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        public override Bounds bounds =>
            sprite == null ? base.bounds : Geometry.WorldBounds(transform, sprite.bounds.center, sprite.bounds.size);
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    // A sprite made with no arguments is 100 x 100 pixels at 100 pixels a unit: one unit square.
    public class Sprite : Object
    {
        public Sprite()
        {
            rect = new Rect(0, 0, 100, 100);
            pivot = new Vector2(50, 50);
            pixelsPerUnit = 100;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width, rect.height, 0) / pixelsPerUnit;
                var center = (new Vector3(rect.width * 0.5f, rect.height * 0.5f, 0) - (Vector3)pivot) / pixelsPerUnit;
                return new Bounds(center, size);
            }
        }
    }
}
