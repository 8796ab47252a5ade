// Stand-in for Unity's built-in components and assets: 2D physics (Rigidbody2D, CircleCollider2D),
// the renderers, meshes, sprites, camera, animation, RectTransform and audio. They hold their data
// and draw, animate or sound nothing; the player-loop stand-in moves bodies and reports contacts.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Rigidbody2D, this body has no mass, gravity, drag or body type; the frame
    /// loop only moves it by its velocity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
        /// <summary>
        /// The offset is added without the transform's rotation or scale, which Unity applies to
        /// it.
        /// </summary>
        internal Vector2 Centre => (Vector2)transform.position + offset;
        internal abstract float Radius { get; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// Unity scales a circle's radius by the larger of the object's lossy x and y scale; this
        /// stub uses the raw radius.
        /// </summary>
        internal override float Radius => radius;
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
        /// <summary>
        /// The submesh index is ignored; the triangles replace the whole mesh, where Unity sets
        /// only that submesh.
        /// </summary>
        public void SetTriangles(int[] newTriangles, int submesh) { triangles = newTriangles; }
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        bool own;
        public Mesh sharedMesh { get { return shared; } set { shared = value; own = false; } }
        // As in Unity: the first use of mesh gives this filter its own copy of a shared mesh.
        public Mesh mesh
        {
            get
            {
                if (shared == null) shared = new Mesh();
                else if (!own) shared = new Mesh { name = shared.name, vertices = shared.vertices, triangles = shared.triangles, uv = shared.uv, colors = shared.colors };
                own = true;
                return shared;
            }
            set { shared = value; own = true; }
        }
        internal override void OnCloned() { own = false; }
    }

    public class Material : Object
    {
        public readonly Dictionary<string, Color> colours = new Dictionary<string, Color>();
        public void SetColor(string property, Color colour) { colours[property] = colour; }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Color startColor = Color.white, endColor = Color.white;
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor = Color.black;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
                    if (g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        // An orthographic camera over the whole screen: the ray starts on the camera's plane and looks along its forward.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            float x = (position.x / Screen.width * 2 - 1) * orthographicSize * aspect;
            float y = (position.y / Screen.height * 2 - 1) * orthographicSize;
            return new Ray(transform.position + transform.right * x + transform.up * y, transform.forward);
        }
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// The rect is always centred, as if the pivot were fixed at the middle; Unity places it by
        /// the pivot.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool Play() => clip != null;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // A clip plays to its end, or round and round with loop; no sound is made.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;
        int startFrame;
        public bool isPlaying => playing && (loop || (Engine.frame - startFrame) * Engine.FrameTime < clip.length);
        public void Play() { playing = clip != null; startFrame = Engine.frame; }
        public void Stop() { playing = false; }
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is stored and true returned; Unity returns false for a name that is not an
        /// exposed mixer parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
