// Stands in for the Unity engine, which is not on these machines: only the types and members
// that the game calls, with a frame loop and a small ball physics that a host program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 left => new Vector3(-1, 0, 0);
    public static Vector3 right => new Vector3(1, 0, 0);
    public float this[int i] {
        get { return i == 0 ? this.x : i == 1 ? this.y : this.z; }
        set { if (i == 0) this.x = value; else if (i == 1) this.y = value; else this.z = value; }
    }
    public float sqrMagnitude => Dot(this, this);
    public float magnitude => (float)Math.Sqrt(this.sqrMagnitude);
    public Vector3 normalized => this.magnitude > 1e-5f ? this / this.magnitude : zero;
    public static Vector3 Normalize(Vector3 v) => v.normalized;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Reflect(Vector3 v, Vector3 normal) => v - 2 * Dot(v, normal) * normal;
    public static float Angle(Vector3 a, Vector3 b) => (float)(Math.Acos(Math.Clamp(Dot(a.normalized, b.normalized), -1, 1)) * 180 / Math.PI);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    public static Vector3 operator *(float f, Vector3 a) => a * f;
    public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override bool Equals(object o) => o is Vector3 v && this == v;
    public override int GetHashCode() => (this.x, this.y, this.z).GetHashCode();
}

public struct Quaternion {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    public static Quaternion AngleAxis(float angle, Vector3 axis) {
        Vector3 a = axis.normalized * (float)Math.Sin(angle * Math.PI / 360);
        return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(angle * Math.PI / 360));
    }
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    public static Vector3 operator *(Quaternion q, Vector3 v) {
        Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }
}

public struct Color {
    public float r, g, b;
    public static Color red => new Color { r = 1 };
    public static Color green => new Color { g = 1 };
    public static Color blue => new Color { b = 1 };
    public static Color white => new Color { r = 1, g = 1, b = 1 };
}

public struct Bounds {
    public Vector3 center, extents;
    public Bounds(Vector3 center, Vector3 size) { this.center = center; this.extents = size / 2; }
    public Vector3 min => this.center - this.extents;
    public Vector3 max => this.center + this.extents;
}

public struct Ray {
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct RaycastHit {
    public Collider collider;
    public Vector3 point, normal;
    public float distance;
}

public static class Mathf {
    public static int FloorToInt(float f) => (int)Math.Floor(f);
    public static float Max(float a, float b) => Math.Max(a, b);
    public static float Min(float a, float b) => Math.Min(a, b);
}

public static class Random {
    static System.Random random = new System.Random();
    /// <summary>
    /// This never returns max, because System.Random.NextDouble stays below 1, whereas Unity's
    /// float Range can return max.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);
    public static Quaternion rotation => Quaternion.AngleAxis(Range(0f, 360f), new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)));
}

// Nothing is drawn: there is no renderer.
public static class Debug {
    public static void DrawRay(Vector3 start, Vector3 direction, Color color = default, float duration = 0) { }
    public static void DrawLine(Vector3 start, Vector3 end) { }
}

public static class Time {
    public static float time;
    public static float fixedDeltaTime = 0.02f;
}

/// <summary>
/// Only three keys here, with values 0 to 2; Unity's KeyCode has many more keys, with other values.
/// </summary>
public enum KeyCode { G, H, N }

// The host sets the mouse and keys before each frame.
public static class Input {
    public static Vector3 mousePosition;
    public static bool mouseHeld;
    public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
    static bool heldLastFrame;
    /// <summary>
    /// The button number is ignored, so one held flag stands for every button, while Unity tracks
    /// buttons 0, 1 and 2 separately.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => mouseHeld && !heldLastFrame;
    public static bool GetMouseButtonUp(int button) => !mouseHeld && heldLastFrame;
    public static bool GetKey(KeyCode key) => keys.Contains(key);
    internal static void EndFrame() { heldLastFrame = mouseHeld; }
}

public class WaitForSeconds {
    internal float until;
    public WaitForSeconds(float seconds) { this.until = Time.time + seconds; }
}

public static class Application {
    // the host registers each scene as the code that builds its objects
    public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    internal static List<IEnumerator> coroutines = new List<IEnumerator>();
    static string levelToLoad;

    public static void LoadLevel(string name) { levelToLoad = name; }

    // One frame: a pending level load, Start, Update, coroutines, then the physics step.
    public static void Frame() {
        if (levelToLoad != null) {
            GameObject.scene.Clear();
            coroutines.Clear();
            Action build = scenes[levelToLoad];
            levelToLoad = null;
            build();
        }
        // Only Start and Update are sent; Awake, OnEnable, FixedUpdate and LateUpdate never are,
        // unlike Unity.
        List<MonoBehaviour> live = Object.FindObjectsOfType<MonoBehaviour>();
        foreach (MonoBehaviour b in live.Where(b => !b.started)) {
            b.started = true;
            b.Send("Start");
        }
        foreach (MonoBehaviour b in live.Where(b => b.gameObject.activeSelf)) {
            b.Send("Update");
        }
        coroutines.RemoveAll(c => !(c.Current is WaitForSeconds w && w.until > Time.time) && !c.MoveNext());
        // One physics step runs per frame, after Update and the coroutines, and every frame
        // advances the time by the fixed step; Unity steps physics before Update, as many fixed
        // steps as the elapsed time needs.
        Physics.Step(Time.fixedDeltaTime);
        Time.time += Time.fixedDeltaTime;
        Input.EndFrame();
    }
}

public class Object {
    public virtual string name { get; set; }
    public override string ToString() => this.name + " (" + this.GetType().Name + ")";
    public static implicit operator bool(Object o) => o != null;

    /// <summary>
    /// Only a GameObject can be copied here, as the cast throws for anything else, while Unity's
    /// Instantiate also takes a component. Each component is a shallow MemberwiseClone, so
    /// reference fields such as lists and arrays still point at the original's. A behaviour that
    /// has already started keeps started set, so the copy never gets Start, whereas Unity runs
    /// Start on every copy.
    /// </summary>
    public static Object Instantiate(Object original) {
        GameObject from = (GameObject)original, copy = new GameObject(from.name);
        copy.transform.position = from.transform.position;
        copy.transform.rotation = from.transform.rotation;
        foreach (Component c in from.components) {
            Component clone = (Component)c.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.SetActive(from.activeSelf);
        return copy;
    }

    // components on the active objects of the loaded scene
    public static List<T> FindObjectsOfType<T>() => GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToList();
    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
}

public class GameObject : Object {
    public static List<GameObject> scene = new List<GameObject>();
    public List<Component> components = new List<Component>();
    public Transform transform;
    public bool activeSelf = true;

    public GameObject(string name) {
        this.name = name;
        this.transform = new Transform { gameObject = this };
        scene.Add(this);
    }
    public T AddComponent<T>() where T : Component, new() {
        T c = new T { gameObject = this };
        this.components.Add(c);
        return c;
    }
    /// <summary>
    /// The Transform is kept outside components, so GetComponent&lt;Transform&gt; gives null here,
    /// while Unity returns the object's Transform.
    /// </summary>
    public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();
    public void SetActive(bool value) { this.activeSelf = value; }
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform => this.gameObject.transform;
    public override string name { get => this.gameObject.name; set => this.gameObject.name = value; }
    public T GetComponent<T>() => this.gameObject.GetComponent<T>();
}

public class Transform : Component {
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;

    public void LookAt(Vector3 target) {
        Vector3 d = (target - this.position).normalized;
        this.rotation = Quaternion.AngleAxis((float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), Vector3.up)
            * Quaternion.AngleAxis((float)(-Math.Asin(d.y) * 180 / Math.PI), Vector3.right);
    }
    public void RotateAround(Vector3 point, Vector3 axis, float angle) {
        Quaternion q = Quaternion.AngleAxis(angle, axis);
        this.position = point + q * (this.position - point);
        this.rotation = q * this.rotation;
    }
}

public class MonoBehaviour : Component {
    internal bool started;
    public void StartCoroutine(IEnumerator routine) {
        if (routine.MoveNext()) {
            Application.coroutines.Add(routine);
        }
    }
    // calls a message method such as Start, Update or OnTriggerEnter, private ones included
    internal void Send(string message, params object[] args) {
        this.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}

// A camera looking straight down: screen (0, 0) lies under its position, x to the right, y up the table.
public class Camera : Component {
    public float pixelsPerUnit = 1;
    /// <summary>
    /// This takes the first active camera, with no check of the MainCamera tag that Unity's
    /// Camera.main looks for.
    /// </summary>
    public static Camera main => Object.FindObjectOfType<Camera>();
    /// <summary>
    /// This is a fixed top-down mapping from the camera's position and pixelsPerUnit that ignores
    /// the camera's rotation, unlike Unity, which projects through the camera's view and
    /// projection.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 p) {
        Vector3 at = this.transform.position;
        return new Vector3(at.x + p.x / this.pixelsPerUnit, at.y - p.z, at.z + p.y / this.pixelsPerUnit);
    }
    public Vector3 WorldToScreenPoint(Vector3 w) {
        Vector3 at = this.transform.position;
        return new Vector3((w.x - at.x) * this.pixelsPerUnit, (w.z - at.z) * this.pixelsPerUnit, at.y - w.y);
    }
    public Ray ScreenPointToRay(Vector3 p) => new Ray(this.ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.down);
}

public class LineRenderer : Component {
    public Vector3[] points = new Vector3[0];
    public void SetVertexCount(int count) { Array.Resize(ref this.points, count); }
    public void SetPosition(int index, Vector3 position) { this.points[index] = position; }
}

public class ParticleSystem : Component {
    public float duration = 1;
    float playedAt = float.NegativeInfinity;
    public void Play() { this.playedAt = Time.time; }
    public bool IsAlive() => Time.time < this.playedAt + this.duration;
}

public abstract class Collider : Component {
    public bool isTrigger;
    public abstract Bounds bounds { get; }
    public Vector3 ClosestPointOnBounds(Vector3 p) {
        Bounds b = this.bounds;
        return new Vector3(Math.Clamp(p.x, b.min.x, b.max.x), Math.Clamp(p.y, b.min.y, b.max.y), Math.Clamp(p.z, b.min.z, b.max.z));
    }
    // how far a sphere of the radius goes along the ray before it touches this collider;
    // false when it misses, or starts inside or touching
    internal abstract bool Cast(Ray ray, float radius, out float distance, out Vector3 normal);
}

public class SphereCollider : Collider {
    public float radius = 0.5f;
    public override Bounds bounds => new Bounds(this.transform.position, Vector3.one * this.radius * 2);
    internal override bool Cast(Ray ray, float radius, out float distance, out Vector3 normal) {
        Vector3 m = ray.origin - this.transform.position;
        float reach = this.radius + radius, b = Vector3.Dot(m, ray.direction), c = m.sqrMagnitude - reach * reach;
        distance = -b - (float)Math.Sqrt(Math.Max(0, b * b - c));
        normal = (m + ray.direction * distance).normalized;
        return c > 1e-6f && b < 0 && b * b >= c;
    }
}

// stands as the box of its bounds: size, centred on its position
public class MeshCollider : Collider {
    public Vector3 size = Vector3.one;
    public override Bounds bounds => new Bounds(this.transform.position, this.size);
    internal override bool Cast(Ray ray, float radius, out float distance, out Vector3 normal) {
        Vector3 min = this.bounds.min - Vector3.one * radius, max = this.bounds.max + Vector3.one * radius;
        float near = 0, far = float.MaxValue;
        int entered = -1;
        for (int i = 0; i < 3; i++) {
            float o = ray.origin[i], d = ray.direction[i];
            if (Math.Abs(d) < 1e-7f) {
                if (o < min[i] || o > max[i]) far = -1;
                continue;
            }
            float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
            if (Math.Min(t1, t2) > near) {
                near = Math.Min(t1, t2);
                entered = i;
            }
            far = Math.Min(far, Math.Max(t1, t2));
        }
        distance = near;
        normal = Vector3.zero;
        if (entered >= 0) normal[entered] = -Math.Sign(ray.direction[entered]);
        return entered >= 0 && near <= far;
    }
}

public class Rigidbody : Component {
    public float mass = 1;
    /// <summary>
    /// Drag starts at 0.8, where Unity's default drag is 0.
    /// </summary>
    public float drag = 0.8f;
    public float maxAngularVelocity = 7;
    public Vector3 velocity, angularVelocity;
    internal bool sleeping;
    internal List<Collider> triggersInside = new List<Collider>();

    public void AddForce(Vector3 force) {
        this.WakeUp();
        this.velocity += force / this.mass * Time.fixedDeltaTime;
    }
    /// <summary>
    /// Torque is divided by mass, not by the inertia tensor as in Unity, and it does not wake the
    /// body as Unity does; Step never applies angularVelocity, so a body never turns.
    /// </summary>
    public void AddTorque(Vector3 torque) { this.angularVelocity += torque / this.mass * Time.fixedDeltaTime; }
    public void Sleep() { this.sleeping = true; }
    public void WakeUp() { this.sleeping = false; }
    public bool IsSleeping() => this.sleeping;
}

public static class Physics {
    public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    const int substeps = 10;
    const float restitution = 0.9f, bounceThreshold = 0.2f, sleepSpeed = 0.05f;
    // as Unity's contact offset: a ball rests just clear of what it leans on, so that casts from it still hit that
    const float gap = 1e-4f;

    static IEnumerable<RaycastHit> Hits(Ray ray, float radius, float maxDistance) {
        foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
            if (c.Cast(ray, radius, out float distance, out Vector3 normal) && distance <= maxDistance) {
                yield return new RaycastHit { collider = c, distance = distance, normal = normal, point = ray.origin + ray.direction * distance - normal * radius };
            }
        }
    }
    public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => Hits(ray, 0, maxDistance).ToArray();
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => SphereCast(ray, 0, out hit, maxDistance);
    public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance = float.PositiveInfinity) {
        hit = Hits(ray, radius, maxDistance).OrderBy(h => h.distance).FirstOrDefault();
        return hit.collider;
    }

    // Moves the awake balls (bodies with a SphereCollider) in substeps: gravity and drag, then
    // pushes overlaps apart, bounces off static colliders and each other, and reports triggers entered.
    internal static void Step(float dt) {
        List<Rigidbody> bodies = Object.FindObjectsOfType<Rigidbody>();
        List<Collider> statics = Object.FindObjectsOfType<Collider>().Where(c => !c.GetComponent<Rigidbody>()).ToList();
        float h = dt / substeps;
        for (int s = 0; s < substeps; s++) {
            foreach (Rigidbody b in bodies.Where(b => b.gameObject.activeSelf && !b.sleeping)) {
                b.velocity = (b.velocity + gravity * h) * (1 - b.drag * h);
                b.transform.position += b.velocity * h;
            }
            List<Rigidbody> solid = bodies.Where(b => b.gameObject.activeSelf && !b.GetComponent<Collider>().isTrigger).ToList();
            for (int i = 0; i < solid.Count; i++) {
                for (int j = i + 1; j < solid.Count; j++) {
                    if (!solid[i].sleeping || !solid[j].sleeping) Collide(solid[i], solid[j]);
                }
            }
            foreach (Rigidbody b in solid.Where(b => !b.sleeping)) {
                float r = b.GetComponent<SphereCollider>().radius;
                foreach (Collider c in statics.Where(c => !c.isTrigger)) {
                    Vector3 p = b.transform.position, touch = c.ClosestPointOnBounds(p), normal = (p - touch).normalized;
                    float distance = (p - touch).magnitude;
                    if (normal == Vector3.zero) {
                        // centre inside: out through the top
                        normal = Vector3.up;
                        touch.y = c.bounds.max.y;
                    } else if (distance >= r + 2 * gap) {
                        continue;
                    }
                    b.transform.position = touch + normal * Math.Max(distance, r + gap);
                    float vn = Vector3.Dot(b.velocity, normal);
                    if (vn < 0) b.velocity -= normal * vn * (vn < -bounceThreshold ? 1 + restitution : 1);
                }
                List<Collider> inside = statics.Where(c => c.isTrigger && (c.ClosestPointOnBounds(b.transform.position) - b.transform.position).magnitude < r).ToList();
                foreach (Collider trigger in inside.Except(b.triggersInside).ToList()) {
                    // Only the trigger's own behaviours get OnTriggerEnter, only for balls, and
                    // never OnTriggerStay or OnTriggerExit; Unity also sends the message to the
                    // entering body's object.
                    foreach (MonoBehaviour m in trigger.gameObject.components.OfType<MonoBehaviour>()) {
                        m.Send("OnTriggerEnter", b.GetComponent<Collider>());
                    }
                }
                b.triggersInside = inside;
            }
        }
        foreach (Rigidbody b in bodies.Where(b => !b.sleeping && b.velocity.magnitude < sleepSpeed)) {
            b.velocity = Vector3.zero;
            b.Sleep();
        }
    }

    static void Collide(Rigidbody a, Rigidbody b) {
        Vector3 d = b.transform.position - a.transform.position;
        float overlap = a.GetComponent<SphereCollider>().radius + b.GetComponent<SphereCollider>().radius - d.magnitude;
        if (overlap <= 0 || d.magnitude == 0) return;
        Vector3 n = d.normalized;
        a.transform.position -= n * overlap / 2;
        b.transform.position += n * overlap / 2;
        float closing = Vector3.Dot(b.velocity - a.velocity, n);
        if (closing < 0) {
            Vector3 impulse = n * closing * (1 + restitution) / 2;
            a.velocity += impulse;
            b.velocity -= impulse;
        }
        a.WakeUp();
        b.WakeUp();
    }
}
