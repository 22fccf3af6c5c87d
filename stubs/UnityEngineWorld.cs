// Stand-in for the Unity engine (UnityEngine): transforms, plain physics, camera rays, input, Animator,
// particles, GUI labels, UnityEvents and SceneManager. Written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        Quaternion localRot = Quaternion.identity;
        public Quaternion localRotation { get => localRot; set => localRot = value.normalized; }
        public Vector3 localScale { get; set; } = Vector3.one;

        internal void TakeOver(Transform old)
        {
            localPosition = old.localPosition; localRot = old.localRot; localScale = old.localScale;
            parentField = old.parentField;
            if (parentField != null) parentField.children[parentField.children.IndexOf(old)] = this;
            foreach (var c in old.children) { c.parentField = this; children.Add(c); }
            old.children.Clear();
        }

        internal void DetachFromParent()
        {
            parentField?.children.Remove(this);
            parentField = null;
        }

        public Transform parent
        {
            get => parentField;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this || parentField == p) return;
            Vector3 pos = position; Quaternion rot = rotation;
            DetachFromParent();
            parentField = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        public Transform root => parentField == null ? this : parentField.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 position
        {
            // Scale is ignored here: the world position is the parent's position plus its rotated
            // local position. So this setter, TransformPoint and SetParent never use localScale,
            // where Unity scales local offsets by the parent's scale.
            get => parentField == null ? localPosition : parentField.position + parentField.rotation * localPosition;
            set => localPosition = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * (value - parentField.position);
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRot : parentField.rotation * localRot;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * p;

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
    }

    public struct Bounds
    {
        public Vector3 min, max;
        public Bounds(Vector3 center, Vector3 size) { min = center - size * 0.5f; max = center + size * 0.5f; }
        public Vector3 center => (min + max) * 0.5f;
        public Vector3 size => max - min;
        public bool Intersects(Bounds b) =>
            min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector3 center { get; set; }
        internal virtual Vector3 HalfSize => Vector3.one * 0.5f;
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();

        /// <summary>The world box: the rotated local box's bounds.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 h = HalfSize, c = transform.TransformPoint(center);
                Quaternion r = transform.rotation;
                Vector3 ex = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    Vector3 axis = r * new Vector3(i == 0 ? h.x : 0, i == 1 ? h.y : 0, i == 2 ? h.z : 0);
                    ex += new Vector3(Math.Abs(axis.x), Math.Abs(axis.y), Math.Abs(axis.z));
                }
                return new Bounds(c, ex * 2f);
            }
        }

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
        /// <summary>
        /// The point is clamped to the world box from bounds, so for a rotated box or a sphere it
        /// can lie off the collider. Unity returns the nearest point on the collider's real shape.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 p)
        {
            var b = bounds;
            return new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 HalfSize => size * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// The sphere acts as a cube whose half-size is the radius on every axis, for bounds,
        /// contacts and raycasts alike; Unity uses the true sphere.
        /// </summary>
        internal override Vector3 HalfSize => Vector3.one * radius;
    }

    public class ControllerColliderHit
    {
        public CharacterController controller { get; internal set; }
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Vector3 point { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>A box that moves by Move and stands on the ground plane y = 0, a skin width above it.</summary>
    public class CharacterController : Collider
    {
        public float height { get; set; } = 2f;
        public float skinWidth { get; set; } = 0.08f;
        public float radius { get; set; } = 0.5f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        internal override Vector3 HalfSize => new Vector3(radius, height * 0.5f, radius);

        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Vector3 p = start + motion;
            float feet = p.y + center.y - height * 0.5f - skinWidth;
            isGrounded = feet <= 1e-4f;
            if (feet < 0) p.y -= feet;
            transform.position = p;
            velocity = Time.deltaTime > 0 ? (p - start) / Time.deltaTime : Vector3.zero;
            var me = bounds;
            // Other colliders do not stop the move: the controller passes through them and only
            // reports each overlap, where Unity's controller is blocked by them and slides along
            // them.
            foreach (var c in Physics.LiveColliders())
            {
                if (c == this || c.isTrigger || c.gameObject == gameObject) continue;
                if (!me.Intersects(c.bounds)) continue;
                var hit = new ControllerColliderHit { controller = this, collider = c, point = c.ClosestPoint(p), moveDirection = motion.normalized };
                foreach (var b in gameObject.GetComponents<MonoBehaviour>())
                    if (b.enabled) Engine.Call(b, "OnControllerColliderHit", hit);
            }
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }

    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        internal Vector3? moveTo;
        internal Vector3 added;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector3 p) { moveTo = p; }

        /// <summary>The velocity change waits for the next physics step, after the scripts' own FixedUpdate.</summary>
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Impulse: added += f / mass; break;
                case ForceMode.VelocityChange: added += f; break;
                case ForceMode.Acceleration: added += f * Time.fixedDeltaTime; break;
                default: added += f * Time.fixedDeltaTime / mass; break;
            }
        }

        /// <summary>
        /// The body is empty, so torque does nothing here, while Unity's Rigidbody applies it to
        /// the angular velocity.
        /// </summary>
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    /// <summary>Plain physics: axis-aligned boxes, gravity, and the contact messages.</summary>
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        public const int DefaultRaycastLayers = ~(1 << 2);

        internal static void Reset() { touching.Clear(); }

        internal static List<Collider> LiveColliders() =>
            Engine.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live).ToList();

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
            {
                if (rb.moveTo.HasValue) { rb.transform.position = rb.moveTo.Value; rb.moveTo = null; }
                if (rb.isKinematic) continue;
                rb.velocity += rb.added;
                rb.added = Vector3.zero;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
                // Apart from resting on static colliders, bodies are never pushed out of other
                // colliders or out of each other, unlike Unity's physics solver.
                RestOnStatic(rb);
            }
            var cols = LiveColliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject) continue;
                    var ra = a.attachedRigidbody; var rb = b.attachedRigidbody;
                    if (ra != null && ra == rb) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            foreach (var p in now)
            {
                var (a, b) = p;
                bool trigger = a.isTrigger || b.isTrigger;
                if (!touching.Contains(p))
                {
                    // Trigger messages go out even when neither side has a Rigidbody, and of the
                    // collision messages only OnCollisionEnter is ever sent. Unity needs a
                    // Rigidbody or CharacterController on one side for triggers, and it also sends
                    // OnCollisionStay and OnCollisionExit.
                    if (trigger) { SendTrigger(a, b, "OnTriggerEnter"); SendTrigger(b, a, "OnTriggerEnter"); }
                    else if (a.attachedRigidbody != null || b.attachedRigidbody != null) { SendCollision(a, b); SendCollision(b, a); }
                }
                else if (trigger) { SendTrigger(a, b, "OnTriggerStay"); SendTrigger(b, a, "OnTriggerStay"); }
            }
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
            {
                var (a, b) = p;
                if (a.isTrigger || b.isTrigger) { SendTrigger(a, b, "OnTriggerExit"); SendTrigger(b, a, "OnTriggerExit"); }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        // A falling body stops on a solid collider that has no rigidbody of its own (the ground).
        static void RestOnStatic(Rigidbody rb)
        {
            foreach (var mine in rb.GetComponents<Collider>())
            {
                if (!mine.Live || mine.isTrigger) continue;
                foreach (var c in LiveColliders())
                {
                    if (c.isTrigger || c.attachedRigidbody != null || c is CharacterController) continue;
                    Bounds m = mine.bounds, o = c.bounds;
                    if (!m.Intersects(o) || rb.velocity.y > 0) continue;
                    float lift = o.max.y - m.min.y;
                    if (lift > 0 && lift <= m.size.y * 0.5f + 0.5f)
                    {
                        rb.transform.position += new Vector3(0, lift, 0);
                        var v = rb.velocity; v.y = 0; rb.velocity = v;
                    }
                }
            }
        }

        static void Receivers(Collider c, Action<MonoBehaviour> send)
        {
            var gos = new List<GameObject> { c.gameObject };
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) gos.Add(rb.gameObject);
            foreach (var go in gos)
                foreach (var m in go.GetComponents<MonoBehaviour>())
                    if (m.enabled && m.awoken && !m.destroyed && go.activeInHierarchy) send(m);
        }

        static void SendTrigger(Collider self, Collider other, string msg)
        {
            if (self.destroyed || other.destroyed) return;
            Receivers(self, m => Engine.Call(m, msg, other));
        }

        static void SendCollision(Collider self, Collider other)
        {
            if (self.destroyed || other.destroyed) return;
            Bounds a = self.bounds, b = other.bounds;
            Vector3 lo = new Vector3(Math.Max(a.min.x, b.min.x), Math.Max(a.min.y, b.min.y), Math.Max(a.min.z, b.min.z));
            Vector3 hi = new Vector3(Math.Min(a.max.x, b.max.x), Math.Min(a.max.y, b.max.y), Math.Min(a.max.z, b.max.z));
            var col = new Collision { collider = other, contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = (a.center - b.center).normalized } } };
            Receivers(self, m => Engine.Call(m, "OnCollisionEnter", col));
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hit = default;
            float best = maxDistance;
            bool found = false;
            foreach (var c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (RayBox(ray, c.bounds, out float t) && t <= best)
                {
                    best = t; found = true;
                    // The normal is the reversed ray direction, not the normal of the face hit
                    // that Unity reports.
                    hit = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = c, normal = -ray.direction };
                }
            }
            return found;
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);

        // The entry distance of a ray into a box; a ray starting inside does not hit it (its entry lies behind it),
        // one starting on its surface (within a rounding error, as a body resting on it does) hits it at once.
        static bool RayBox(Ray r, Bounds b, out float t)
        {
            t = 0;
            const float e = 1e-4f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], d = r.direction[i];
                if (Math.Abs(d) < 1e-8f) { if (o < b.min[i] || o > b.max[i]) return false; continue; }
                float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmax < Math.Max(tmin, 0)) return false;
            t = Math.Max(tmin, 0);
            return tmin > -e;
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public Vector2 size { get; set; } = new Vector2(100, 100);
        internal bool Overlaps(Vector2 p)
        {
            Vector2 c = (Vector2)transform.position + offset;
            return Math.Abs(p.x - c.x) <= size.x * 0.5f && Math.Abs(p.y - c.y) <= size.y * 0.5f;
        }
    }

    public class BoxCollider2D : Collider2D { }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point) =>
            Engine.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>())
                .FirstOrDefault(c => c.enabled && c.Overlaps(point));
    }

    /// <summary>Draws nothing; gives the main camera and rays from its pose (60 degree field).</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main => Engine.SceneObjects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Ray ViewportPointToRay(Vector3 v)
        {
            float th = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 d = new Vector3((v.x - 0.5f) * 2f * th * aspect, (v.y - 0.5f) * 2f * th, 1f);
            return new Ray(transform.position, transform.rotation * d);
        }

        /// <summary>
        /// The ray starts at the camera's own position; Unity's starts on the near clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0));

    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        Mouse0, Mouse1, Mouse2
    }

    /// <summary>Keys and mouse as fed by the start, with one-frame Down/Up edges.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        static Vector2 mouseDelta, nextDelta;

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear();
            for (int i = 0; i < 3; i++) mouse[i] = mouseDown[i] = mouseUp[i] = false;
            mouseDelta = nextDelta = Vector2.zero;
        }

        /// <summary>Stand-in only: the start presses and releases keys.</summary>
        public static void SetKey(KeyCode k, bool pressed)
        {
            if (pressed && held.Add(k)) down.Add(k);
            if (!pressed && held.Remove(k)) up.Add(k);
        }

        /// <summary>Stand-in only: the start presses and releases mouse buttons.</summary>
        public static void SetMouseButton(int b, bool pressed)
        {
            if (pressed && !mouse[b]) mouseDown[b] = true;
            if (!pressed && mouse[b]) mouseUp[b] = true;
            mouse[b] = pressed;
        }

        /// <summary>Stand-in only: mouse movement during the next frame.</summary>
        public static void MoveMouse(float dx, float dy) { nextDelta += new Vector2(dx, dy); mouseDelta = nextDelta; }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
            mouseDelta = nextDelta = Vector2.zero;
        }

        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetMouseButton(int b) => mouse[b];
        public static bool GetMouseButtonDown(int b) => mouseDown[b];
        public static bool anyKey => held.Count > 0 || mouse.Any(m => m);

        public static float GetAxis(string axis)
        {
            switch (axis)
            {
                // Keys give the raw values -1, 0 or 1 at once, without the smoothing of Unity's
                // default axes. An unknown axis name gives 0 here, where Unity throws an
                // ArgumentException.
                case "Horizontal": return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
                case "Mouse X": return mouseDelta.x;
                case "Mouse Y": return mouseDelta.y;
                default: return 0;
            }
        }

        /// <summary>
        /// Only "Jump" maps to a key here, and any other name gives false. Unity has more default
        /// buttons and throws an ArgumentException for a name not set up in its input settings.
        /// </summary>
        public static bool GetButton(string b) => b == "Jump" && GetKey(KeyCode.Space);
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// Fixed at 1 for every state, unlike Unity, which gives the length of the playing clip.
        /// </summary>
        public float length => 1f;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Keeps its parameters and state; a behaviour attached to a state hears its trigger.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        readonly List<(string state, StateMachineBehaviour b)> behaviours = new List<(string, StateMachineBehaviour)>();
        string state = "Idle";
        float stateTime;
        public float speed { get; set; } = 1f;
        public IReadOnlyDictionary<string, object> Values => values;

        /// <summary>Stand-in only: the scene attaches a behaviour to a state.</summary>
        public void AddBehaviour(string stateName, StateMachineBehaviour b) => behaviours.Add((stateName, b));

        /// <summary>
        /// Uses string.GetHashCode, so the values differ from Unity's. On runtimes that randomize
        /// string hashes, such as .NET Core, they also change from one run to the next.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        public void SetInteger(string n, int v) => values[n] = v;
        public void SetFloat(string n, float v) => values[n] = v;
        public void SetBool(string n, bool v) => values[n] = v;
        public float GetFloat(string n) => values.TryGetValue(n, out var v) && v is float f ? f : 0f;

        public void SetTrigger(string n)
        {
            // A trigger enters the state of the same name at once here. In Unity, the controller's
            // transitions consume the trigger instead.
            values[n] = "trigger";
            Enter(n, 0f);
        }

        void Enter(string s, float t)
        {
            state = s; stateTime = t;
            var info = GetCurrentAnimatorStateInfo(0);
            foreach (var b in behaviours.Where(b => b.state == s).ToList()) b.b.OnStateEnter(this, info, 0);
        }

        public void Play(string s) => Play(s, 0, 0f);
        public void Play(string s, int layer, float normalizedTime) => Enter(s, normalizedTime);
        public void Play(int hash, int layer, float normalizedTime)
        {
            if (hash != StringToHash(state)) state = hash.ToString();
            stateTime = normalizedTime;
        }

        public void SetLayerWeight(int layer, float w) => weights[layer] = w;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { shortNameHash = StringToHash(state), normalizedTime = stateTime };

        void Update() { stateTime += Time.deltaTime * speed; }
    }

    public class Animation : Behaviour { }

    public struct ParticleCollisionEvent
    {
        public Component colliderComponent { get; internal set; }
    }

    /// <summary>Its particles are plainly a box in front of it; colliders they touch hear of it.</summary>
    public class ParticleSystem : Component
    {
        public Vector3 reach { get; set; } = new Vector3(1, 1, 5);

        List<Collider> Touched()
        {
            var box = new Bounds(transform.TransformPoint(new Vector3(0, 0, reach.z * 0.5f)), new Vector3(reach.x, reach.y, reach.z));
            return Physics.LiveColliders().Where(c => c.gameObject != gameObject && c.bounds.Intersects(box)).ToList();
        }

        public int GetCollisionEvents(GameObject other, List<ParticleCollisionEvent> events)
        {
            events.Clear();
            foreach (var c in Touched().Where(c => c.gameObject == other))
                events.Add(new ParticleCollisionEvent { colliderComponent = c });
            return events.Count;
        }

        // Each frame it plays, the objects its particles touch are reported to its scripts.
        internal void Emit()
        {
            if (!gameObject.activeInHierarchy) return;
            foreach (var go in Touched().Select(c => c.gameObject).Distinct().ToList())
                foreach (var m in gameObject.GetComponents<MonoBehaviour>())
                    if (m.enabled && m.awoken) Engine.Call(m, "OnParticleCollision", go);
        }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public class GUISkin
    {
        public GUIStyle label { get; } = new GUIStyle();
        public GUIStyle button { get; } = new GUIStyle();
        public GUIStyle toggle { get; } = new GUIStyle();
        public GUIStyle GetStyle(string name) => name == "button" ? button : name == "toggle" ? toggle : label;
    }

    public class GUILayoutOption { }

    /// <summary>Keeps the labels OnGUI drew in the last frame; a toggle flips when the start clicks its text.</summary>
    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();
        internal static readonly HashSet<string> clicks = new HashSet<string>();
        public static GUISkin skin { get; } = new GUISkin();
        public static IReadOnlyList<string> Labels => labels;

        /// <summary>Stand-in only: a click on the GUI control showing this text, during the next OnGUI.</summary>
        public static void Click(string text) => clicks.Add(text);

        public static void Label(Rect r, string text) => labels.Add(text);
        public static bool Toggle(Rect r, bool value, string text)
        {
            if (clicks.Contains(text)) value = !value;
            labels.Add((value ? "[x] " : "[ ] ") + text);
            return value;
        }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) => GUI.labels.Add(text);
        public static GUILayoutOption Width(float w) => new GUILayoutOption();
        public static void BeginHorizontal(params GUILayoutOption[] o) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] o) { }
        public static void EndVertical() { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) => calls.Add(a);
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => calls.Add(a);
        public void Invoke(T0 arg) { foreach (var c in calls.ToList()) c(arg); }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads a scene the start registered, by build index, at the end of the frame.</summary>
    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static int? pending;

        /// <summary>Stand-in only: the start registers how to build each scene.</summary>
        public static void Register(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        /// <summary>Stand-in only: builds a scene as Unity does when it loads one.</summary>
        public static void Build(int buildIndex)
        {
            Engine.BeginScene();
            scenes[buildIndex].build();
            Engine.EndScene();
        }


        public static void LoadScene(int buildIndex)
        {
            Engine.Log("[scene] loading " + (scenes.TryGetValue(buildIndex, out var s) ? s.name : "#" + buildIndex));
            pending = buildIndex;
        }

        internal static void Reset() { pending = null; }

        internal static void LoadPending()
        {
            if (pending == null) return;
            int i = pending.Value;
            pending = null;
            Engine.UnloadScene();
            // For an index never registered, the current scene is still unloaded and nothing is
            // built, leaving an empty scene. Unity logs an error for such an index and keeps the
            // loaded scene.
            if (scenes.ContainsKey(i)) Build(i);
        }
    }
}
