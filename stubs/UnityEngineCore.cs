// Stand-in for the Unity engine (UnityEngine): objects and components, the frame loop, messages,
// coroutines, Time, Debug and Application. Written for this project from what src/ calls; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class HideInInspector : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    public class CreateAssetMenuAttribute : Attribute { public string menuName; }
    public class ExecuteInEditMode : Attribute { }
    public class RequireComponent : Attribute { public RequireComponent(Type t) { } }

    /// <summary>The stand-in's own loop: scene objects, frames, messages, coroutines, destroys.</summary>
    public static class Engine
    {
        public static TextWriter Output = Console.Out;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pendingAwake = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float left)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float left)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        static float fixedAccumulator;

        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => !o.destroyed).ToList();

        public static void Log(string line) => Output.WriteLine(line);

        /// <summary>Stand-in only: other stand-ins clear their one-frame edges here.</summary>
        public static event Action FrameEnded;

        /// <summary>Clears everything, as a fresh start of the game.</summary>
        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); pendingAwake.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            fixedAccumulator = 0; building = false;
            Time.Reset(); Input.Reset(); Physics.Reset(); GUI.labels.Clear(); GUI.clicks.Clear();
            Application.quitRequested = false; SceneManager.Reset();
            // Seeds the random generator with zero on every reset, so each run repeats the same
            // random values; Unity seeds it differently at each start.
            Random.InitState(0);
        }

        /// <summary>While a scene is built, fields are set first; Awake and OnEnable run at the end for all.</summary>
        public static void BeginScene() { building = true; }

        public static void EndScene()
        {
            building = false;
            var list = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (var c in list) if (!c.awoken) c.Activate();
        }

        internal static void Added(Component c)
        {
            if (c.gameObject.isPrefab) return;
            if (building) { pendingAwake.Add(c); return; }
            c.Activate();
        }

        internal static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
            {
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
                if (m != null) break;
            }
            methods[(t, name)] = m;
            return m;
        }

        internal static object Call(object target, string name, params object[] args)
        {
            var m = Method(target.GetType(), name);
            if (m == null) return null;
            try
            {
                var ps = m.GetParameters();
                return m.Invoke(target, ps.Length == 0 ? null : args.Take(ps.Length).ToArray());
            }
            catch (TargetInvocationException e)
            {
                var inner = e.InnerException ?? e;
                Log("[exception] " + inner.GetType().Name + ": " + inner.Message + " in " + target.GetType().Name + "." + name);
                var at = inner.StackTrace?.Split('\n').FirstOrDefault();
                if (at != null) Log("    " + at.Trim());
                return null;
            }
        }

        static IEnumerable<Behaviour> Live()
        {
            foreach (var go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToList())
                    if (c is Behaviour b && !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy) yield return b;
            }
        }

        static void RunStarts()
        {
            foreach (var b in Live())
            {
                if (b.started) continue;
                b.started = true;
                var r = Call(b, "Start");
                if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
        }

        static void Send(string message)
        {
            foreach (var b in Live())
                if (b.started) Call(b, message);
        }

        /// <summary>One frame of 1/50 s of real time.</summary>
        public static void Frame()
        {
            // Every frame advances unscaled time by exactly 0.02 s, whatever
            // Application.targetFrameRate holds; in Unity the frame length follows real elapsed
            // time.
            Time.unscaledDeltaTime = 0.02f;
            Time.unscaledTime += 0.02f;
            Time.frameCount++;
            RunStarts();
            fixedAccumulator += 0.02f * Time.timeScale;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            Send("Update");
            foreach (var ps in SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<ParticleSystem>()).ToList()) ps.Emit();
            StepCoroutines();
            StepInvokes();
            GUI.labels.Clear();
            Send("OnGUI");
            GUI.clicks.Clear();
            StepDestroys();
            SceneManager.LoadPending();
            Input.EndFrame();
            FrameEnded?.Invoke();
        }

        static void StepCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float t) => invokes.Add((mb, name, t));

        static void StepInvokes()
        {
            var due = new List<(MonoBehaviour, string)>();
            for (int i = 0; i < invokes.Count; i++)
            {
                var v = invokes[i];
                v.left -= Time.deltaTime;
                invokes[i] = v;
            }
            foreach (var v in invokes.Where(v => v.left <= 0).ToList())
            {
                invokes.Remove(v);
                if (v.mb != null && v.mb.gameObject.activeInHierarchy) Call(v.mb, v.method);
            }
        }

        internal static void AddDestroy(Object o, float t) { if (!ReferenceEquals(o, null)) destroys.Add((o, t)); }

        static void StepDestroys()
        {
            for (int i = 0; i < destroys.Count; i++)
            {
                var v = destroys[i];
                v.left -= Time.deltaTime;
                destroys[i] = v;
            }
            foreach (var v in destroys.Where(v => v.left <= 1e-6f).ToList())
            {
                destroys.Remove(v);
                DestroyNow(v.obj);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                go.destroyed = true;
                go.transform.DetachFromParent();
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b && b.enabled && b.awoken && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                if (c is Behaviour b2 && b2.awoken) Call(b2, "OnDestroy");
                if (c is MonoBehaviour mb) coroutines.RemoveAll(k => k.owner == mb);
                c.destroyed = true;
                if (!(c is Transform)) c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        /// <summary>Unity's SceneManager unload: every scene object but the kept ones goes.</summary>
        internal static void UnloadScene()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.dontDestroy).ToList()) DestroyNow(go);
            destroys.RemoveAll(d => d.obj == null);
        }

        internal static void Register(GameObject go) { objects.Add(go); }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        static int nextId;
        readonly int id = ++nextId;

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : ReferenceEquals(o, null) && destroyed;
        public override int GetHashCode() => id;
        /// <summary>
        /// Gives the bare name; Unity's ToString appends the object's type in parentheses after the
        /// name.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Engine.AddDestroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.AddDestroy(obj, t);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static Object FindObjectOfType(Type type) =>
            Engine.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .FirstOrDefault(c => type.IsInstanceOfType(c) && !(c is Behaviour b && !b.enabled));
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, null, null, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, null, position, rotation, true);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Cloner.Clone(original, parent, position, rotation, true);

        internal virtual Object ShallowCopy() => (Object)MemberwiseClone();
    }

    /// <summary>Instantiate: the hierarchy with its components, references inside pointed at the copy.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot, bool world)
        {
            // A ScriptableObject copy here is a member-by-member copy that keeps the original name
            // and shares its arrays and lists; Unity's Instantiate copies the serialized data and
            // appends "(Clone)" to the name.
            if (original is ScriptableObject so) return so.ShallowCopy();
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = Engine.building;
            Engine.building = true;
            var copy = CopyTree(srcGo, map);
            copy.name = srcGo.name + "(Clone)";
            Engine.building = wasBuilding;
            foreach (var pair in map.ToList())
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (world)
            {
                copy.transform.position = pos.Value;
                copy.transform.rotation = rot.Value;
            }
            else if (parent == null)
            {
                copy.transform.position = srcGo.transform.position;
                copy.transform.rotation = srcGo.transform.rotation;
            }
            foreach (var c in AllComponents(copy)) Engine.Added(c);
            return original is GameObject ? copy : map[original];
        }

        static IEnumerable<Component> AllComponents(GameObject go)
        {
            foreach (var c in go.components.ToList()) if (!(c is Transform)) yield return c;
            foreach (Transform t in go.transform.children.ToList())
                foreach (var c in AllComponents(t.gameObject)) yield return c;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            map[src] = go;
            map[src.transform] = go.transform;
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfField = src.activeSelf;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform rs) ((RectTransform)go.transform).anchoredPosition = rs.anchoredPosition;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var k = (Component)c.ShallowCopy();
                k.ResetForCopy(go);
                go.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in src.transform.children.ToList())
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
                    else if (v is Array a && !(f.FieldType.GetElementType().IsValueType && f.IsInitOnly))
                    {
                        var b = (Array)a.Clone();
                        for (int i = 0; i < b.Length; i++)
                            if (b.GetValue(i) is Object e && map.TryGetValue(e, out var ne)) b.SetValue(ne, i);
                        f.SetValue(c, b);
                    }
                    else if (v is IList l && v.GetType().IsGenericType && !(v is UnityEventBase))
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in l) nl.Add(e is Object eo && map.TryGetValue(eo, out var ne) ? ne : e);
                        f.SetValue(c, nl);
                    }
                }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool dontDestroy;
        internal bool isPrefabRoot;
        public Transform transform { get; private set; }
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag; Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Register(this);
        }

        /// <summary>Stand-in only: a prefab is an object kept out of the scene, never updated or found.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.isPrefabRoot = true;
            return go;
        }

        internal bool isPrefab => transform.root.gameObject.isPrefabRoot;

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => !destroyed && !isPrefab && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool before = activeInHierarchy;
            var affected = before ? Tree().Where(g => g.activeInHierarchy).ToList() : null;
            activeSelfField = value;
            if (Engine.building || isPrefab) return;
            if (value && activeInHierarchy)
            {
                foreach (var g in Tree().Where(g => g.activeInHierarchy).ToList())
                    foreach (var c in g.components.ToList()) c.Activate();
            }
            else if (!value && before)
            {
                foreach (var g in affected)
                    foreach (var c in g.components.ToList())
                        if (c is Behaviour b && b.awoken)
                        {
                            if (b.enabled) Engine.Call(b, "OnDisable");
                            if (b is MonoBehaviour mb) Engine.coroutines.RemoveAll(k => k.owner == mb);
                        }
            }
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform t in transform.children.ToList())
                foreach (var g in t.gameObject.Tree()) yield return g;
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform) return transform;
                var rt = new RectTransform { gameObject = this };
                rt.TakeOver(transform);
                components[components.IndexOf(transform)] = rt;
                transform = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Serialized.Fill(c);
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null && !(component is Object o && o == null); }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (var g in Tree())
            {
                if (!includeInactive && !g.activeInHierarchy && g != this) continue;
                var c = g.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree().Where(g => includeInactive || g.activeInHierarchy || g == this).SelectMany(g => g.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (var g in Engine.SceneObjects)
            {
                if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                var t = g.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && (!name.StartsWith("/") || t.parent == null)) return g;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.SceneObjects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    /// <summary>Fills null serialized collections and classes, as Unity's deserializer leaves none null.</summary>
    static class Serialized
    {
        internal static void Fill(object o)
        {
            for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(o) != null || f.IsStatic) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (typeof(UnityEventBase).IsAssignableFrom(ft) || ft == typeof(AnimationCurve)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string)
                             && ft.GetCustomAttribute<SerializableAttribute>() != null && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(o, Activator.CreateInstance(ft));
                }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal bool awoken;

        internal virtual void ResetForCopy(GameObject owner) { gameObject = owner; awoken = false; destroyed = false; }

        /// <summary>Awake on first activation, OnEnable each time it becomes active and enabled.</summary>
        internal virtual void Activate() { }

        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type t) => gameObject.GetComponent(t);
        public bool TryGetComponent<T>(out T c) => gameObject.TryGetComponent(out c);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool enabledField = true;
        internal bool started;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (!awoken || !gameObject.activeInHierarchy || Engine.building) return;
                Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }

        internal override void ResetForCopy(GameObject owner) { base.ResetForCopy(owner); started = false; }

        internal override void Activate()
        {
            if (destroyed || !gameObject.activeInHierarchy) return;
            if (!awoken)
            {
                awoken = true;
                Engine.Call(this, "Awake");
            }
            if (enabled && !destroyed && gameObject.activeInHierarchy) Engine.Call(this, "OnEnable");
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        float wait;
        bool realtime;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator e, string name)
        {
            this.owner = owner; routine = e; methodName = name;
            stack.Push(e);
        }

        internal void Step()
        {
            if (owner == null || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (waitFor != null) { if (!waitFor.done) return; waitFor = null; }
            if (wait > 0)
            {
                wait -= realtime ? Time.unscaledDeltaTime : Time.deltaTime;
                if (wait > 1e-6f) return;
                wait = 0;
            }
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Engine.Log("[exception] " + e.GetType().Name + ": " + e.Message + " in coroutine of " + owner.GetType().Name);
                    done = true; return;
                }
                if (!more) { stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator nested) { stack.Push(nested); continue; }
                if (cur is WaitForSeconds ws) { wait = ws.seconds; realtime = false; return; }
                if (cur is WaitForSecondsRealtime wr) { wait = wr.seconds; realtime = true; return; }
                if (cur is Coroutine co) { if (!co.done) { waitFor = co; return; } continue; }
                return;
            }
            done = true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.Method(GetType(), methodName);
            if (m == null) { Engine.Log("[error] Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Begin(e, methodName);
        }

        Coroutine Begin(IEnumerator e, string name)
        {
            var co = new Coroutine(this, e, name);
            if (!gameObject.activeInHierarchy) { Engine.Log("[error] Coroutine couldn't be started because '" + gameObject.name + "' is inactive!"); return co; }
            co.Step();
            if (!co.done) Engine.coroutines.Add(co);
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in Engine.coroutines.Where(c => c.owner == this && c.methodName == methodName)) c.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in Engine.coroutines.Where(c => c.owner == this && c.routine == routine)) c.done = true;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            o.name = typeof(T).Name;
            Serialized.Fill(o);
            return o;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float unscaledDeltaTime { get; internal set; } = 0.02f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        internal static void Reset() { deltaTime = 0.02f; unscaledDeltaTime = 0.02f; time = 0; unscaledTime = 0; timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Log("[error] " + message);
        /// <summary>
        /// Draws nothing in this stub; Unity draws the ray as a line in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        /// <summary>
        /// The value is only stored: the frame loop here never reads it, while Unity uses it to
        /// pace frames.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        internal static bool quitRequested;
        public static bool isQuitting => quitRequested;
        public static void Quit() { quitRequested = true; Engine.Log("[quit]"); }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080; Unity reports the current screen or window resolution.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Texture { }
    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        /// <summary>Stand-in only: the art is missing, a sprite is a named placeholder.</summary>
        public static Sprite Placeholder(string name) => new Sprite { name = name };
    }

    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color { get; set; } = Color.white;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; color = source.color; foreach (var p in source.floats) floats[p.Key] = p.Value; }
        public void SetFloat(string prop, float v) => floats[prop] = v;
        public float GetFloat(string prop) => floats.TryGetValue(prop, out var v) ? v : 0f;
        /// <summary>Stand-in only: the values a screen would show.</summary>
        public IReadOnlyDictionary<string, float> Values => floats;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Draws nothing in this stub; Unity draws the sphere as a gizmo in the editor.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// True whenever the renderer is enabled and its object is active in the hierarchy; Unity's
        /// isVisible is true only while some camera actually renders it.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        Material[] mats = new Material[0];
        public Material material
        {
            get
            {
                // With no material set, a fresh material named after the object is made; otherwise
                // the stored one is returned as is, shared with whoever set it; Unity's material
                // getter hands back a copy owned by this renderer.
                if (mats.Length == 0) mats = new[] { new Material(gameObject.name) };
                return mats[0];
            }
            set { if (mats.Length == 0) mats = new[] { value }; else mats[0] = value; }
        }
        public Material[] materials { get => mats; set => mats = value; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() { keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public int length => keys.Length;

        /// <summary>Linear between keys, held before the first and after the last.</summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            // Interpolates in straight lines between neighbouring keys and has no tangents, so
            // keys (0,0) and (1,10) give 2.5 at t 0.25; Unity evaluates curves with tangent-based
            // interpolation, so eased curves give other values there.
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    var a = keys[i - 1]; var b = keys[i];
                    float span = b.time - a.time;
                    return span <= 0 ? b.value : a.value + (b.value - a.value) * (t - a.time) / span;
                }
            return keys[keys.Length - 1].value;
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }
}
