// Stand-in for the Unity player: the loop that wakes objects, sends their messages, runs
// coroutines, invokes, 2D contacts and scene loads, stepped frame by frame (1/60 s) by the host
// and the tests. Engine is not a Unity class; the host and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static bool building, inFrame;
        static int pendingScene = -1;
        internal static double time;
        internal static int frame;
        /// <summary>Every error and exception logged since the last Reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        class Invocation { public MonoBehaviour owner; public string method; public double time; public int frame; }

        // ---- the host's and the tests' side ----

        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        /// <summary>A prefab: an object outside any scene; it never wakes, and Instantiate copies it into the scene.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        /// <summary>Destroys every object and sets time, input, saved settings and services back to their start.</summary>
        public static void Reset()
        {
            DestroyAll();
            time = 0; frame = 0; pendingScene = -1;
            Time.timeScale = 1;
            Errors.Clear();
            Input.Clear();
            PlayerPrefs.DeleteAll();
            UnityEngine.Social.ResetStandIn();
            AudioListener.pause = false;
            AudioListener.volume = 1;
        }

        public static void Step()
        {
            frame++;
            time += FrameTime * Time.timeScale;
            inFrame = true;
            // Physics runs once per frame before Start and Update, not on Unity's fixed timestep.
            // Bodies move by velocity times the frame's delta time and pass through each other
            // with no collision response.
            Physics();
            List<MonoBehaviour> now = new List<MonoBehaviour>(behaviours);
            foreach (MonoBehaviour b in now)
                if (Runs(b) && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in now) if (Runs(b) && b.started) Send(b, "Update");
            foreach (Invocation i in invocations.ToArray())
                if (i.frame < frame && i.time <= time && invocations.Remove(i) && Alive(i.owner)) Call(i.owner, i.method, new object[0]);
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.resumeFrame <= frame && c.resumeTime <= time) Advance(c);
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour b in now) if (Runs(b) && b.started) Send(b, "LateUpdate");
            inFrame = false;
            Input.Clear();
            if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; LoadScene(s); }
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void PressKey(KeyCode key) => Input.keysDown.Add(key);
        public static void MouseDown(Vector3 screenPosition) { Input.mouseDown = true; Input.mousePosition = screenPosition; }
        public static void Touch(TouchPhase phase, Vector2 screenPosition) =>
            Input.touchList.Add(new Touch { phase = phase, position = screenPosition });

        /// <summary>Loads a registered scene now, or at the end of the frame when asked during one.</summary>
        public static void LoadScene(int index)
        {
            if (inFrame) { pendingScene = index; return; }
            DestroyAll();
            building = true;
            try { scenes[index](); }
            finally { building = false; }
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null && Live(g) && g.activeInHierarchy) Activate(g);
        }

        public static List<GameObject> LiveObjects() => objects.FindAll(Live);

        // ---- the object model's side ----

        internal static void Register(GameObject g) { objects.Add(g); }
        internal static bool Alive(Object o) => Object.Alive(o);
        internal static bool Live(GameObject g) => Alive(g) && !g.transform.root.gameObject.prefab;
        static bool Runs(Behaviour b) => Alive(b) && b.awoken && b.enabled && b.gameObject.activeInHierarchy && Live(b.gameObject);

        internal static void Attach(GameObject g, Component c)
        {
            c.gameObject = g;
            g.components.Add(c);
            if (c is MonoBehaviour m) behaviours.Add(m);
            if (!building && Live(g) && g.activeInHierarchy && c is Behaviour b) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.enabledState && b.gameObject.activeInHierarchy) { b.enabledState = true; Send(b, "OnEnable"); }
        }

        internal static void HierarchyChanged(GameObject g, bool was)
        {
            if (building || !Live(g) || was == g.activeInHierarchy) return;
            if (was) Deactivate(g); else Activate(g);
        }

        static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (c is Behaviour b) Wake(b);
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is Behaviour b && b.enabledState) { b.enabledState = false; Send(b, "OnDisable"); }
                if (c is MonoBehaviour m) StopCoroutines(m, null);
                // Leaving the simulation, a 2D body comes back at rest.
                if (c is Rigidbody2D body) body.velocity = Vector2.zero;
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || !b.awoken || !Live(b.gameObject) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.enabledState) { b.enabledState = true; Send(b, "OnEnable"); }
            else if (!b.enabled && b.enabledState) { b.enabledState = false; Send(b, "OnDisable"); }
        }

        static void DestroyAll()
        {
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && b.enabledState) { b.enabledState = false; Send(b, "OnDisable"); }
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invocations.Clear();
            contacts.Clear();
        }

        // ---- messages ----

        static MethodInfo Find(Type type, string name, int arguments)
        {
            string key = type.FullName + "." + name + "/" + arguments;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            // The most derived declaration wins, private ones included, as with Unity's messages.
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    m => m.Name == name && m.GetParameters().Length == arguments);
            return methods[key] = found;
        }

        static void Send(Behaviour b, string message, params object[] arguments)
        {
            if (b is MonoBehaviour) Call(b, message, arguments);
        }

        /// <summary>Calls a method by name, as Unity's messages, Invoke and StartCoroutine(string) do; an exception is logged and the game goes on.</summary>
        internal static object Call(Behaviour b, string name, object[] arguments)
        {
            MethodInfo m = Find(b.GetType(), name, arguments.Length);
            if (m == null) return null;
            try { return m.Invoke(b, arguments); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        internal static void LogException(Exception e)
        {
            string line = e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim();
            Errors.Add(line);
            Console.WriteLine(line);
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            if (routine == null) return null;
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { c.done = true; LogException(e); return; }
            c.resumeFrame = frame + 1;
            // Only WaitForSeconds waits for time. Any other yielded value, including a nested
            // IEnumerator or Coroutine, WaitForEndOfFrame or WaitForSecondsRealtime, resumes on
            // the next frame. Unity, by contrast, waits for the nested routine to finish or for
            // the matching moment.
            c.resumeTime = c.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner && (methodName == null || c.methodName == methodName)) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) =>
            invocations.Add(new Invocation { owner = owner, method = method, time = time + delay, frame = frame });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

        // ---- 2D physics ----

        static void Physics()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject g in objects.ToArray())
            {
                if (!Live(g) || !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    if (c is Rigidbody2D body) g.transform.position += (Vector3)body.velocity * Time.deltaTime;
                    if (c is Collider2D col && col.enabled) colliders.Add(col);
                }
            }
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    Vector2 d = a.Centre - b.Centre;
                    // Circles overlap only by distance between centres. Layers and the layer
                    // collision matrix, which Unity uses to skip pairs, do not exist here.
                    if (d.magnitude >= a.Radius + b.Radius) continue;
                    touching.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Only the enter message is sent, and only to the collider's own object. Unity
                    // also sends Stay and Exit messages, and it sends them to the object holding
                    // the attached Rigidbody2D as well.
                    SendAll(a.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : (object)new Collision2D(b));
                    SendAll(b.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? a : (object)new Collision2D(a));
                }
            contacts = touching;
        }

        static void SendAll(GameObject g, string message, object argument)
        {
            foreach (Component c in g.components.ToArray()) if (c is Behaviour b) Send(b, message, argument);
        }

        // ---- Instantiate ----

        internal static GameObject Clone(GameObject original, Tuple<Vector3, Quaternion> placement)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            copy.transform.localPosition = placement == null ? original.transform.position : placement.Item1;
            copy.transform.localRotation = placement == null ? original.transform.rotation : placement.Item2;
            copy.transform.localScale = original.transform.lossyScale;
            if (!building && copy.activeInHierarchy) Activate(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            bool wasBuilding = building;
            building = true;
            GameObject to = new GameObject(from.name) { tag = from.tag };
            if (!from.activeSelf) to.SetActive(false);
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localRotation = from.transform.localRotation;
            to.transform.localScale = from.transform.localScale;
            if (parent != null) to.transform.SetParent(parent, false);
            map[from] = to;
            map[from.transform] = to.transform;
            foreach (Component c in from.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                Attach(to, n);
                map[c] = n;
            }
            building = wasBuilding;
            foreach (Transform child in from.transform.children.ToArray()) CopyTree(child.gameObject, to.transform, map);
            return to;
        }

        // Scripts copy their public fields, engine parts all of theirs; references into the copied tree point at the copies.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            bool script = from is MonoBehaviour;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Scripts copy only public fields, as a shallow reference copy. Unity's clone
                    // also copies private fields marked SerializeField and skips public ones
                    // marked NonSerialized. It also gives the clone its own copies of serializable
                    // classes and lists, which here stay shared between original and copy, arrays
                    // apart.
                    if (script && !f.IsPublic) continue;
                    object v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
                    else if (v is Array a)
                    {
                        // The array itself is new, but its elements are copied by reference unless
                        // they map to an object in the copied tree.
                        Array c = (Array)a.Clone();
                        for (int i = 0; i < c.Length; i++)
                            if (c.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) c.SetValue(m, i);
                        v = c;
                    }
                    f.SetValue(to, v);
                }
            to.OnCloned();
        }
    }
}
