// Stand-in for Unity's objects: GameObject, components, transforms, cameras and the assets the scripts
// touch. After Destroy an object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; } = string.Empty;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object b ? this == b : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only GameObjects are copied. Any other Object comes back as the same instance, unlike
        /// Unity, which clones materials, meshes and other objects too.
        /// </summary>
        public static Object Instantiate(Object original) => original is GameObject go ? go.Clone(null, true) : original;
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        /// <summary>
        /// Destruction happens at once, unlike Unity's Destroy, which waits until the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Object obj) => DestroyImmediate(obj);
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && !(c is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.objects.Where(o => !o.destroyed).SelectMany(o => o is T t ? new[] { t } : o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene) Host.objects.Add(this);
        }

        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            foreach (var o in Host.objects)
            {
                if (o.destroyed || o.name != parts[^1]) continue;
                var t = o.transform;
                int i = parts.Length - 2;
                for (; i >= 0 && t.parent != null && t.parent.name == parts[i]; i--) t = t.parent;
                if (i < 0) return o;
            }
            return null;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(new T());
        internal Component AddComponent(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && Host.objects.Contains(this)) Host.Send(mb, "Awake");
            return c;
        }

        internal GameObject Clone(Transform parent, bool top)
        {
            var copy = new GameObject(top ? name + "(Clone)" : name);
            copy.transform.CopyFrom(transform);
            copy.transform.parent = parent;
            foreach (var c in components.Where(c => !(c is Transform)).ToList()) copy.AddComponent(c.CloneFor());
            foreach (var child in transform.children.ToList()) child.gameObject.Clone(copy.transform, false);
            return copy;
        }

        internal void DestroyTree()
        {
            if (Host.objects.Contains(this)) foreach (var b in components.OfType<MonoBehaviour>().ToList()) Host.Send(b, "OnDestroy");
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyTree();
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            transform.parent = null;
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        /// <summary>
        /// MemberwiseClone is shallow, so reference fields such as arrays and lists are shared with
        /// the original. Unity's Instantiate copies serialized fields instead.
        /// </summary>
        internal virtual Component CloneFor() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;

        public Transform parent
        {
            get => _parent;
            // Local position, angles and scale are kept, so the world pose changes with the new
            // parent. Unity's parent setter keeps the world pose. For example, a child at the
            // origin given a parent at (0, 1.4, -1.5) moves to (0, 1.4, -1.5) here.
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal M4 World => (_parent == null ? M4.Identity : _parent.World) * M4.TRS(localPosition, localEulerAngles, localScale);
        internal M4 WorldInverse => M4.InverseTRS(localPosition, localEulerAngles, localScale) * (_parent == null ? M4.Identity : _parent.WorldInverse);

        public Vector3 position
        {
            get => World.Point(Vector3.zero);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Vector3 up => World.Vector(Vector3.up).normalized;
        public Vector3 TransformPoint(Vector3 p) => World.Point(p);
        public Vector3 InverseTransformPoint(Vector3 p) => WorldInverse.Point(p);

        internal void CopyFrom(Transform t) { localPosition = t.localPosition; localEulerAngles = t.localEulerAngles; localScale = t.localScale; }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object waitingOn;
        internal int wakeFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
        internal override Component CloneFor() { var m = (MonoBehaviour)base.CloneFor(); m.started = false; return m; }
    }

    public class Renderer : Component
    {
        Material _material;
        bool ownsMaterial;
        internal string initialMaterial;

        public Material sharedMaterial
        {
            get => _material ??= (initialMaterial == null ? null : Resources.Load(initialMaterial) as Material) ?? new Material((Shader)null) { name = "Default-Material" };
            set { _material = value; ownsMaterial = false; }
        }
        public Material material
        {
            get
            {
                if (!ownsMaterial) { _material = new Material(sharedMaterial); ownsMaterial = true; }
                return _material;
            }
            set => sharedMaterial = value;
        }
        internal override Component CloneFor() { var r = (Renderer)base.CloneFor(); r.ownsMaterial = false; return r; }
    }

    public class Collider : Component
    {
        /// <summary>A Quad's collider: the unit square of its local space at z = 0.</summary>
        internal bool Hit(Ray ray, out RaycastHit hit)
        {
            hit = default;
            var inv = transform.WorldInverse;
            Vector3 o = inv.Point(ray.origin), d = inv.Vector(ray.direction);
            if (Mathf.Abs(d.z) < 1e-9f) return false;
            float t = -o.z / d.z;
            var p = o + d * t;
            if (!(t > 0) || float.IsNaN(p.x) || Mathf.Abs(p.x) > 0.5f || Mathf.Abs(p.y) > 0.5f) return false;
            hit = new RaycastHit { collider = this, point = ray.GetPoint(t), distance = t };
            return true;
        }
    }

    public class MeshFilter : Component
    {
        Mesh _mesh = new Mesh();
        public Mesh mesh { get => _mesh; set => _mesh = value; }
        internal override Component CloneFor() { var f = (MeshFilter)base.CloneFor(); f._mesh = _mesh.Copy(); return f; }
    }

    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];

        public Vector3[] vertices { get => _vertices; set { _vertices = value; normals = new Vector3[value.Length]; } }
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
        public void RecalculateNormals()
        {
            var n = new Vector3[_vertices.Length];
            for (int t = 0; t + 2 < triangles.Length; t += 3)
            {
                Vector3 a = _vertices[triangles[t]], b = _vertices[triangles[t + 1]], c = _vertices[triangles[t + 2]];
                var face = Vector3.Cross(b - a, c - a);
                for (int k = 0; k < 3; k++) n[triangles[t + k]] += face;
            }
            normals = n.Select(v => v.magnitude > 0 ? v.normalized : v).ToArray();
        }
        internal Mesh Copy() => (Mesh)MemberwiseClone();
    }

    public class Shader : Object
    {
        /// <summary>
        /// A Shader is returned for any name, unlike Unity, which gives null when no shader has
        /// that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public int renderQueue = 2000;
        internal Dictionary<string, object> properties = new Dictionary<string, object>();
        internal HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? string.Empty; }
        public Material(Material source)
        {
            name = source.name + " (Instance)";
            shader = source.shader;
            renderQueue = source.renderQueue;
            properties = new Dictionary<string, object>(source.properties);
            keywords = new HashSet<string>(source.keywords);
        }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => properties["_MainTex"] = value; }
        public Color color { get => GetColor("_Color"); set => properties["_Color"] = value; }
        public void SetColor(string name, Color value) => properties[name] = value;
        public Color GetColor(string name) => properties.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
        public void SetTexture(string name, Texture value) => properties[name] = value;
        public Texture GetTexture(string name) => properties.TryGetValue(name, out var v) ? v as Texture : null;
        public void SetFloat(string name, float value) => properties[name] = value;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public override string ToString() => name + string.Concat(properties.Select(p => " " + p.Key + "=" + p.Value));
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public override string ToString() => $"{name} {width}x{height}";
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class WebCamTexture : Texture
    {
        public WebCamTexture() { name = "WebCamTexture"; width = 640; height = 480; }
        public void Play() => Host.Print("WebCamTexture.Play");
        public void Stop() => Host.Print("WebCamTexture.Stop");
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
    }

    public enum TextAlignment { Left, Center, Right }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
        public TextAlignment alignment;
        public TextAnchor anchor;
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        /// <summary>
        /// Play does nothing here; Unity plays the source's clip.
        /// </summary>
        public void Play() { }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>
        /// This returns the first camera found among the scene objects, whatever its tag. Unity
        /// returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        float TanHalf => MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 p)
        {
            // The ray starts at the camera's position, while Unity's ScreenPointToRay starts it on
            // the near clip plane.
            var local = new Vector3((p.x / Screen.width * 2 - 1) * TanHalf * Aspect, (p.y / Screen.height * 2 - 1) * TanHalf, 1);
            var world = transform.World;
            return new Ray(world.Point(Vector3.zero), world.Vector(local));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.WorldInverse.Point(p);
            return new Vector3((c.x / (c.z * TanHalf * Aspect) + 1) * 0.5f * Screen.width, (c.y / (c.z * TanHalf) + 1) * 0.5f * Screen.height, c.z);
        }
    }
}
