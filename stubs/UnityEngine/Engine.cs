// Stand-in for the Unity engine (UnityEngine): the frame loop, scene loading, coroutines, Invoke and the entry
// (Engine) through which a host or a test does the engine's part: run frames, load scenes, press keys, deliver hits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<Component> placed;
        static string pendingLevel;
        // The scripts a frame's messages go to, taken once when the frame starts.
        static List<MonoBehaviour> frameScripts;

        /// <summary>Builds the named scene's objects (one of Scenes).</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Called when a scene's objects are placed and awake, before OnLevelWasLoaded.</summary>
        public static Action<string> SceneLoaded;
        /// <summary>The scene names in build order (Application.loadedLevel is the index).</summary>
        public static List<string> Scenes = new List<string>();
        /// <summary>What Resources.Load returns, by path.</summary>
        public static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();
        public static float FrameTime = 0.02f;
        internal static bool Loading { get { return placed != null; } }

        class Invocation { public MonoBehaviour owner; public string method; public float at; }

        internal static void Write(string line) { Console.WriteLine(line); }

        /// <summary>Forgets every object, coroutine and timer, and restarts the clock (a fresh start of the game).</summary>
        public static void Reset()
        {
            // The scripts still in play go off first, as on quitting, so they leave the static events they joined.
            foreach (GameObject go in Live().Where(g => g.transform.parent == null && g.activeInHierarchy)) ActiveChanged(go, false);
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
            pendingLevel = null; placed = null;
            Time.time = Time.unscaledTime = Time.timeSinceLevelLoad = 0; Time.frameCount = 0; Time.timeScale = 1;
            Application.loadedLevelName = null;
            Application.isQuitting = false;
            Input.Clear();
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static List<GameObject> Live() { return objects.Where(g => !g.destroyed).ToList(); }
        /// <summary>Every live object, active or not.</summary>
        public static IEnumerable<GameObject> Objects() { return Live(); }
        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        // ---- scene content ----

        /// <summary>Places scene content as Unity's scene loading does: the objects that build makes get their
        /// unset serialized references filled, then Awake and OnEnable run.</summary>
        public static void Place(Action build)
        {
            bool outer = placed == null;
            if (outer) placed = new List<Component>();
            try { build(); }
            finally { if (outer) FinishPlacing(); }
        }

        /// <summary>Scene content that holds only the engine parts it was given: a part the scripts ask it for is not
        /// made blank (a wreck's gun gets its Rigidbody only when the script adds one).</summary>
        public static GameObject Solid(GameObject go) { go.blank = false; return go; }

        static void FinishPlacing()
        {
            List<Component> list = placed;
            for (int i = 0; i < list.Count; i++) Fill(list[i], list);
            placed = null;
            foreach (Component c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static bool IsEnginePart(Type t)
        {
            return t.Assembly == typeof(Engine).Assembly && typeof(Component).IsAssignableFrom(t) && t != typeof(Transform);
        }
        internal static Type Concrete(Type t)
        {
            if (t == typeof(Renderer)) return typeof(MeshRenderer);
            if (t == typeof(Collider)) return typeof(BoxCollider);
            if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return typeof(Transform);
            return t;
        }

        static IEnumerable<FieldInfo> Serialized(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly)
                        yield return f;
        }

        static void Fill(Component c, List<Component> list)
        {
            if (!(c is MonoBehaviour)) return;
            int depth = Depth(c.gameObject);
            foreach (FieldInfo f in Serialized(c.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(c);
                if (t == typeof(string)) { if (value == null) f.SetValue(c, ""); continue; }
                if (t.IsArray && value == null) { f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0)); continue; }
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && value == null) { f.SetValue(c, Activator.CreateInstance(t)); continue; }
                bool isObject = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
                if (!isObject || value is Object && (Object)value) continue;
                if (t.IsAbstract && Concrete(t) == t) continue;
                // Unlike Unity, which leaves an unassigned object reference empty, this stub fills
                // it. It uses the live object whose name matches the field, or else a new blank
                // child named after the field. It skips the field when the owner already sits more
                // than three blank levels deep. A requested Renderer or Collider is added as a
                // MeshRenderer or BoxCollider.
                GameObject named = objects.FirstOrDefault(g => !g.destroyed && !g.placeholder && g.name == f.Name && g != c.gameObject);
                if (named == null && depth > 3) continue;
                GameObject target = named;
                if (target == null)
                {
                    target = new GameObject(f.Name) { blank = true, placeholder = true };
                    target.transform.SetParent(c.transform, false);
                }
                if (t == typeof(GameObject)) { f.SetValue(c, target); continue; }
                Component part = target.components.FirstOrDefault(t.IsInstanceOfType);
                if (part == null)
                {
                    placed = list;
                    part = target.AddComponent(Concrete(t));
                    placed = null;
                }
                f.SetValue(c, part);
            }
        }

        static int Depth(GameObject go)
        {
            int d = 0;
            for (Transform t = go.transform; t.parent != null && t.gameObject.blank && t.parent.gameObject.blank; t = t.parent) d++;
            return d;
        }

        // ---- components and messages ----

        internal static Component Add(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = go;
            c.name = go.name;
            go.components.Add(c);
            if (placed != null) placed.Add(c);
            else if (go.activeInHierarchy) Wake(c);
            return c;
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (!c.destroyed && c is Behaviour && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Transform t in Subtree(go.transform))
                foreach (Component c in t.gameObject.components.ToList())
                {
                    if (nowActive) Wake(c);
                    else if (c.awoken && c is Behaviour && ((Behaviour)c).enabled)
                    {
                        Call(c, "OnDisable");
                        StopCoroutines(c as MonoBehaviour, r => true);
                    }
                }
        }

        // The objects whose activeInHierarchy follows go's: go and the children that are active themselves.
        static IEnumerable<Transform> Subtree(Transform t)
        {
            yield return t;
            foreach (Transform c in t.children.ToList())
                if (c.gameObject.activeSelfFlag)
                    foreach (Transform d in Subtree(c)) yield return d;
        }

        internal static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[key] = m;
            return m;
        }

        /// <summary>Calls the script method of that name, private ones too, as Unity's messages do; false when there is none.</summary>
        public static bool Call(Component c, string method, object arg = null)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return false;
            MethodInfo m = Find(c.GetType(), method);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            try
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)result, method);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (ArgumentException e) { Report(e); }
            return true;
        }

        static void Report(Exception e) { Debug.LogException(e); }

        // ---- the frame ----

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines and Invoke, LateUpdate, OnGUI, then the
        /// end-of-frame destroys and scene load.</summary>
        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledDeltaTime = FrameTime;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.frameCount++;

            frameScripts = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in frameScripts)
                if (b.awoken && !b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // FixedUpdate runs exactly once per frame here, and deltaTime is always FrameTime
            // times timeScale. Unity runs FixedUpdate on its own fixed timestep, zero or more
            // times per frame, and its frame times vary.
            Each("FixedUpdate");
            Resume(r => r is WaitForFixedUpdate);
            Each("Update");
            foreach (NavMeshAgent agent in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<NavMeshAgent>()).Where(a => a.enabled)) agent.Step(Time.deltaTime);
            Resume(r => !(r is WaitForFixedUpdate) && !(r is WaitForEndOfFrame));
            RunInvokes();
            Each("LateUpdate");
            Each("OnGUI");
            Resume(r => r is WaitForEndOfFrame);
            EndFrame();
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < n; i++) Frame();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in frameScripts)
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, message);
        }

        static void EndFrame()
        {
            foreach (var d in doomed.ToList())
                if (d.Value <= Time.time)
                {
                    doomed.Remove(d);
                    DestroyNow(d.Key);
                }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                Load(level);
            }
        }

        // ---- scenes ----

        internal static void LoadLevel(string name) { pendingLevel = name; }

        static void Load(string name)
        {
            if (SceneBuilder == null || !Scenes.Contains(name))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded: this build has no such scene.");
                return;
            }
            foreach (GameObject go in Live())
                if (go.transform.parent == null && !go.persistent) DestroyNow(go);
            Time.timeSinceLevelLoad = 0;
            Application.loadedLevelName = name;
            Place(() => SceneBuilder(name));
            if (SceneLoaded != null) SceneLoaded(name);
            int index = Scenes.IndexOf(name);
            foreach (MonoBehaviour b in Behaviours()) Call(b, "OnLevelWasLoaded", index);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToList()) Unmake(c, active);
                go.destroyed = true;
                go.transform.SetParent(null, false);
                objects.Remove(go);
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                // Destroying a Transform is silently ignored here, whereas Unity refuses it and
                // logs an error.
                if (comp is Transform) return;
                Unmake(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void Unmake(Component c, bool active)
        {
            if (c.awoken && active && c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnDisable");
            if (c.awoken) Call(c, "OnDestroy");
            StopCoroutines(c as MonoBehaviour, r => true);
            invokes.RemoveAll(i => i.owner == c);
            c.destroyed = true;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = null;
            Place(() =>
            {
                copy = Copy(source, null, map);
                foreach (var pair in map.ToList()) if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            });
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            copy.blank = source.blank;
            copy.tag = source.tag;
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in source.components.Skip(1))
            {
                Component n = copy.AddComponent(c.GetType());
                if (c is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
                map[c] = n;
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field is copied, private and non-serialized ones too. Unity's
                    // Instantiate copies only serialized fields. References to anything in the
                    // source hierarchy are redirected to its copy through map.
                    if (f.IsInitOnly || f.DeclaringType.Assembly == typeof(Engine).Assembly && t == typeof(Component)) continue;
                    object v = f.GetValue(from), mapped;
                    f.SetValue(to, v != null && map.TryGetValue(v, out mapped) ? mapped : v);
                }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { owner = owner, root = routine, method = method };
            c.stack.Push(routine);
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            if (owner == null) return;
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); break; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                c.waiting = y;
                c.frame = Time.frameCount;
                c.time = Time.time;
                return;
            }
            c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            object w = c.waiting;
            if (w is WaitForSeconds) return Time.time >= c.time + ((WaitForSeconds)w).seconds - 1e-4f;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is WWW) return ((WWW)w).Await();
            if (w is WaitForEndOfFrame) return true;
            return Time.frameCount > c.frame;
        }

        static void Resume(Func<object, bool> phase)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || !phase(c.waiting) || !Ready(c)) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                Step(c);
                if (c.done) coroutines.Remove(c);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time });
        }
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.OrderBy(i => i.at).ToList())
            {
                if (i.at > Time.time + 1e-4f || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (!i.owner.destroyed && i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method);
            }
        }

        // ---- what the host delivers ----

        /// <summary>Delivers a collision, or a trigger when trigger is set, between two objects to both of them.</summary>
        public static void Hit(GameObject a, GameObject b, bool trigger)
        {
            // No physics runs in this stub: collision and trigger messages arrive only when a host
            // calls Hit or Leave, never from colliders touching.
            string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
            Deliver(a, b, message);
            Deliver(b, a, message);
        }

        /// <summary>Delivers the end of a trigger contact (OnTriggerExit) between two objects to both of them.</summary>
        public static void Leave(GameObject a, GameObject b)
        {
            Deliver(a, b, "OnTriggerExit");
            Deliver(b, a, "OnTriggerExit");
        }

        static void Deliver(GameObject to, GameObject other, string message)
        {
            object arg = message == "OnCollisionEnter" ? new Collision(other) : (object)other.GetComponent<Collider>();
            foreach (Component c in to.components.ToList()) Call(c, message, arg);
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void PressMouse(int button, Vector3 position) { Input.PressMouse(button, position); }
        /// <summary>Holds the left button down at that position (a finger on the screen), or lets it go there.</summary>
        public static void HoldMouse(bool down, Vector3 position) { Input.Hold(down, position); }

        /// <summary>The app goes to the background (paused) or comes back: OnApplicationPause to every active script.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationPause", paused);
        }
    }
}
