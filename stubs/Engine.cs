// Stand-in for the Unity engine (not Unity itself): objects, components, scenes and the frame loop.
// It holds the objects of the loaded scene and runs frames the way Unity runs them for the game's
// scripts. Engine is the stand-in's own class: the host calls it where Unity would do the work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastInstanceID;
        readonly int instanceID = ++lastInstanceID;
        string objectName;
        internal bool destroyed;

        public string name
        {
            get { Component c = this as Component; return (object)c != null ? c.gameObject.name : objectName; }
            set { Component c = this as Component; if ((object)c != null) c.gameObject.name = value; else objectName = value; }
        }

        public int GetInstanceID() { return instanceID; }

        // As in Unity, an object that was destroyed compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return instanceID; }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject is cloned here; for a component, the null from the cast reaches
            // Clone, while Unity clones the component's object and returns the matching component.
            return Engine.Clone(original as GameObject) as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject clone = Engine.Clone(original as GameObject);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone as T;
        }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            Engine.Root(go).kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        /// <summary>The object is made in the loaded scene; a RectTransform among the types replaces the Transform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            foreach (Type type in components)
            {
                AddComponent(type);
            }
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes; no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public Component AddComponent(Type type)
        {
            // Awake and OnEnable are never called here, unlike Unity, which sends Awake when the
            // component is added to an active object; scripts see their first message at Start in
            // the next frame.
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            if (component is Transform)
            {
                components.Remove(transform);
                components.Insert(0, component);
                transform = (Transform)component;
            }
            else
            {
                components.Add(component);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T) return (T)(object)c;
            }
            return default(T);
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity, whose default skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null) break;
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>Calls the named method on every MonoBehaviour of the object; one that returns IEnumerator runs as a coroutine.</summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Send(b, methodName);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentTransform; } }

        /// <summary>World position: the parent's position plus the local one (no rotation or scale in between).</summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public void Translate(Vector3 translation) { position += translation; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent != null) parent.children.Add(this);
            if (worldPositionStays) position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(Tuple.Create(this, methodName, Engine.time + time));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    /// <summary>
    /// The stand-in's own entry points for the host: registered scenes, running a frame, prefabs.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        static readonly List<Tuple<MonoBehaviour, IEnumerator>> coroutines = new List<Tuple<MonoBehaviour, IEnumerator>>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static HashSet<long> touching = new HashSet<long>();
        static string pendingScene;
        static bool mouseWasDown;
        internal static float time;

        /// <summary>The host's scene builders by scene name; LoadScene runs one.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string SceneName { get; private set; }
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>The objects of the loaded scene and those kept across loads, in the order they were made.</summary>
        public static GameObject[] Objects { get { return objects.ToArray(); } }

        /// <summary>Forgets every object and pending call, as a new start of the program would.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            touching.Clear();
            pendingScene = null;
            mouseWasDown = false;
            SceneName = null;
            QuitRequested = false;
        }

        /// <summary>Makes the object and its children a prefab: an asset outside every scene.</summary>
        public static GameObject Asset(GameObject root)
        {
            foreach (GameObject o in Tree(root))
            {
                objects.Remove(o);
            }
            return root;
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            List<MonoBehaviour> running = Running();
            foreach (MonoBehaviour b in running)
            {
                if (!b.started && IsRunning(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Triggers();
            if (Input.mouseButtons[0] && !mouseWasDown) MouseDown();
            mouseWasDown = Input.mouseButtons[0];
            foreach (MonoBehaviour b in running)
            {
                if (IsRunning(b)) Send(b, "Update");
            }
            foreach (var c in coroutines.ToArray())
            {
                if (c.Item1 == null || !c.Item1.gameObject.activeInHierarchy || !MoveNext(c.Item2)) coroutines.Remove(c);
            }
            foreach (var i in invokes.Where(i => i.Item3 <= time).ToArray())
            {
                invokes.Remove(i);
                if (i.Item1 != null) Send(i.Item1, i.Item2);
            }
            GUI.boxes.Clear();
            foreach (MonoBehaviour b in Running())
            {
                Send(b, "OnGUI");
            }
            foreach (Object o in toDestroy.ToArray())
            {
                DestroyNow(o);
            }
            toDestroy.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject o in objects.Where(o => o.transform.parentTransform == null && !o.kept).ToArray())
                {
                    DestroyNow(o);
                }
                SceneName = name;
                Scenes[name]();
            }
        }

        internal static void LoadScene(string name)
        {
            if (!Scenes.ContainsKey(name))
            {
                Console.WriteLine("Scene '" + name + "' couldn't be loaded: the host has no scene of that name.");
                return;
            }
            pendingScene = name;
        }

        static List<MonoBehaviour> Running()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        static bool IsRunning(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static GameObject Root(GameObject go)
        {
            return go.transform.parentTransform == null ? go : Root(go.transform.parentTransform.gameObject);
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            return new[] { root }.Concat(root.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));
        }

        /// <summary>Calls a message by name, private ones too, as Unity does; an exception is printed and play goes on.</summary>
        internal static void Send(MonoBehaviour target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null) return;
            try
            {
                IEnumerator routine = m.Invoke(target, args) as IEnumerator;
                if (routine != null) StartCoroutine(target, routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            }
            return methods[key] = found;
        }

        static void Report(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (MoveNext(routine)) coroutines.Add(Tuple.Create(owner, routine));
        }

        /// <summary>Every yield, a WWW or WaitForFixedUpdate among them, waits one frame.</summary>
        static bool MoveNext(IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                return false;
            }
        }

        /// <summary>OnTriggerEnter2D on both objects when two BoxCollider2Ds begin to overlap.</summary>
        static void Triggers()
        {
            var colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<long>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
                    now.Add(key);
                    // Any two enabled BoxCollider2Ds fire here; Unity sends trigger messages only
                    // when at least one collider is a trigger and a Rigidbody2D is involved.
                    if (touching.Contains(key) || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                    foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(m, "OnTriggerEnter2D", b);
                    foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(m, "OnTriggerEnter2D", a);
                }
            }
            touching = now;
        }

        /// <summary>OnMouseDown on the first made active object whose BoxCollider2D holds the mouse's world point.</summary>
        static void MouseDown()
        {
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            BoxCollider2D hit = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>())
                .FirstOrDefault(c => c.enabled && Math.Abs(c.transform.position.x + c.offset.x - point.x) * 2 <= c.size.x * c.transform.localScale.x
                    && Math.Abs(c.transform.position.y + c.offset.y - point.y) * 2 <= c.size.y * c.transform.localScale.y);
            if (hit != null) hit.gameObject.SendMessage("OnMouseDown");
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 ca = a.transform.position + (Vector3)a.offset, cb = b.transform.position + (Vector3)b.offset;
            Vector3 sa = a.transform.localScale, sb = b.transform.localScale;
            return Math.Abs(ca.x - cb.x) * 2 < a.size.x * sa.x + b.size.x * sb.x
                && Math.Abs(ca.y - cb.y) * 2 < a.size.y * sa.y + b.size.y * sb.y;
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null) toDestroy.Add(obj);
        }

        /// <summary>Destroys at once, calling OnDestroy; Destroy waits for the frame's end.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            Component component = obj as Component;
            if ((object)component != null)
            {
                if (component is MonoBehaviour) Send((MonoBehaviour)component, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject go = (GameObject)obj;
            foreach (GameObject o in Tree(go).ToArray())
            {
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray()) Send(b, "OnDestroy");
                foreach (Component c in o.components) c.destroyed = true;
                o.destroyed = true;
                objects.Remove(o);
            }
            if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
        }

        /// <summary>
        /// Instantiate: clones the whole tree into the scene. Public and [SerializeField] fields are
        /// copied, with references into the tree pointed at the clone; the rest comes from the
        /// component's constructor.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, null, map);
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                        object value = f.GetValue(pair.Key);
                        Object mapped;
                        if (value is Object && map.TryGetValue((Object)value, out mapped)) value = mapped;
                        f.SetValue(pair.Value, value);
                    }
                }
            }
            clone.name = original.name + "(Clone)";
            return clone;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(original.name);
            go.tag = original.tag;
            go.SetActive(original.activeSelf);
            map[original] = go;
            foreach (Component c in original.components)
            {
                map[c] = c.GetType() == typeof(Transform) ? go.transform : go.AddComponent(c.GetType());
            }
            go.transform.SetParent(parent, false);
            foreach (Transform child in original.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: the host's builder for the name runs after every object not kept is destroyed.</summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
