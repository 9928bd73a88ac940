// Stand-in for the Unity engine (UnityEngine): rendering, audio, animation, particles, physics components and
// text. Plain: they keep the state they are given and draw, play or simulate nothing; a raycast is real geometry, the
// nearest of the box colliders it meets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        /// <summary>
        /// Only the "_Color" property is stored, as the color property; any other name is ignored,
        /// unlike Unity, where SetColor sets whichever shader property is named.
        /// </summary>
        public void SetColor(string property, Color value) { if (property == "_Color") color = value; }
    }

    public class Renderer : Component
    {
        Material[] mats = { new Material() };
        public bool enabled { get; set; } = true;
        public Material material { get { return mats[0]; } set { mats[0] = value; } }
        public Material[] materials { get { return mats; } set { mats = value; } }
        /// <summary>
        /// Visibility follows only the enabled flag, unlike Unity, where a renderer is visible only
        /// while some camera sees it.
        /// </summary>
        public bool isVisible { get { return enabled; } }
    }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        readonly Dictionary<int, Vector3> points = new Dictionary<int, Vector3>();
        /// <summary>
        /// The widths are dropped, unlike Unity, which draws the line at the widths given.
        /// </summary>
        public void SetWidth(float start, float end) { }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { Vector3 p; return points.TryGetValue(index, out p) ? p : Vector3.zero; }
    }
    public class TrailRenderer : Renderer { public float time { get; set; } = 5; }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        // The rigidbody the collider moves with: on its object or the nearest parent's.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    foreach (Component c in t.gameObject.components) if (c is Rigidbody) return (Rigidbody)c;
                return null;
            }
        }
    }
    // A box collider that the scene gives no size (as the missing art's) has no shape, so no ray meets it.
    public class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public Vector3 centerOfMass { get; set; }
        /// <summary>
        /// Neither overload changes velocity, unlike Unity, where an added force moves the body in
        /// the next physics steps.
        /// </summary>
        public void AddForce(Vector3 force) { }
        public void AddForce(Vector3 force, ForceMode mode) { }
    }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>
    /// Every clip lasts zero seconds here, unlike Unity, which gives the clip's length in seconds.
    /// </summary>
    public class AudioClip : Object { public float length { get { return 0; } } }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false when a clip that
        /// does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Play(ulong delay) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { isPlaying = true; }
        public void PlayOneShot(AudioClip clip, float volume) { isPlaying = true; }
    }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1; public static bool pause { get; set; } }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float far { get; set; } = 1000;
        public int cullingMask { get; set; } = -1;
        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
        /// <summary>
        /// The point comes back unchanged, unlike Unity, which projects it through the camera;
        /// ScreenToWorldPoint below does the same.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        /// <summary>
        /// The ray starts at the screen point itself and points along world forward, unlike Unity,
        /// which casts from the camera through that pixel.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(p, Vector3.forward); }
    }
    public class Light : Behaviour { public float intensity { get; set; } = 1; public Color color { get; set; } = Color.white; }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public string playing { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string name) { isPlaying = true; playing = name; return true; }
        public void Stop() { isPlaying = false; }
        // The clips are missing art: none is there to be asked for.
        public AnimationState this[string name] { get { return null; } }
    }
    public class AnimationState : Object { public float length { get; set; } }

    // Linear between its two keys and flat beyond them (Unity's keys also carry tangents, which a linear curve's follow).
    public class AnimationCurve
    {
        float t0, v0, t1, v1;
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };
        }
        public float Evaluate(float time) { return t1 <= t0 ? v0 : v0 + (v1 - v0) * Mathf.Clamp01((time - t0) / (t1 - t0)); }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed { get; set; } = 1;
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        // No animation plays: the root neither moves nor turns.
        public Vector3 deltaPosition { get { return Vector3.zero; } }
        public Quaternion rootRotation { get { return transform.rotation; } }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
    }
    // No animation plays, so no state is ever the one asked for.
    public struct AnimatorStateInfo { public bool IsName(string name) { return false; } }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Simulate(float t) { }
    }
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; }
        public bool enabled { get; set; } = true;
        public void Emit() { }
    }
    public class ParticleAnimator : Component { public bool autodestruct { get; set; } }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }
    // A plane through a point; Raycast gives the distance along the ray where it meets the plane in front of it.
    public struct Plane
    {
        Vector3 normal; float d;
        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; d = -Vector3.Dot(normal, inPoint); }
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            enter = Mathf.Abs(along) < 1e-6f ? 0 : -(Vector3.Dot(ray.origin, normal) + d) / along;
            return Mathf.Abs(along) >= 1e-6f && enter > 0;
        }
    }
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform; } }
    }
    public struct ContactPoint { public Vector3 point, normal; }
    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
        /// <summary>
        /// There is one contact, at the other object's position with a zero normal, unlike Unity,
        /// which gives the real contact points and normals.
        /// </summary>
        public ContactPoint[] contacts { get { return new[] { new ContactPoint { point = gameObject.transform.position } }; } }
    }
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        /// <summary>
        /// Every name gives layer 0, unlike Unity, which gives the layer's index, or -1 for a name
        /// that is not defined.
        /// </summary>
        public static int NameToLayer(string name) { return 0; }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit hit; return Raycast(origin, direction, out hit); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit hit; return Raycast(origin, direction, out hit, distance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.PositiveInfinity); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int mask) { return Raycast(origin, direction, out hit, distance); }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int mask) { return Raycast(ray.origin, ray.direction, out hit, distance); }

        /// <summary>The nearest enabled box collider of an active object that the ray enters within distance (a ray
        /// that starts inside a box does not meet it); every object is on a layer the masks take.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
        {
            hit = default(RaycastHit);
            direction = direction.normalized;
            foreach (GameObject go in Engine.Live())
                foreach (BoxCollider box in go.components.OfType<BoxCollider>())
                {
                    if (!box.enabled || !go.activeInHierarchy || box.size == Vector3.zero) continue;
                    // In the box's own space the ray is still a line, and its parameter stays the world distance.
                    Vector3 o = box.transform.InverseTransformPoint(origin) - box.center;
                    Vector3 d = box.transform.InverseTransformPoint(origin + direction) - box.center - o;
                    float near = 0, far = distance;
                    for (int i = 0; i < 3 && near <= far; i++)
                    {
                        float half = box.size[i] / 2;
                        if (Mathf.Abs(d[i]) < 1e-9f) { if (Mathf.Abs(o[i]) > half) near = far + 1; continue; }
                        float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                        near = Mathf.Max(near, Mathf.Min(t1, t2));
                        far = Mathf.Min(far, Mathf.Max(t1, t2));
                    }
                    // The hit keeps a zero normal, unlike Unity, which gives the surface normal at
                    // the point hit.
                    if (near > 0 && near <= far && (hit.collider == null || near < hit.distance))
                        hit = new RaycastHit { collider = box, distance = near, point = origin + direction * near };
                }
            return hit.collider != null;
        }
        /// <summary>
        /// Both overloads find nothing, unlike Unity, which returns every collider along the ray.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) { return new RaycastHit[0]; }
        /// <summary>
        /// No collider is ever found, unlike Unity, which returns those touching the sphere.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
        public static void IgnoreCollision(Collider a, Collider b) { }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }
    }
}
