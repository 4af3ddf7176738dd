// Stand-in for the Unity player loop: object lifetime, messages found by reflection, coroutines,
// Invoke, trigger physics, scene loads and Instantiate. The host (stubs/Host) calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> Roots = new List<GameObject>();
        internal static bool BuildingPrefab;
        static int s_building;
        static List<Coroutine> s_coroutines = new List<Coroutine>();
        static List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static List<(Object obj, float due)> s_destroyLater = new List<(Object, float)>();
        static List<Object> s_destroyQueue = new List<Object>();
        static HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();
        static List<Action> s_nextFrame = new List<Action>();
        static int s_pendingScene = -1;
        static readonly HashSet<string> s_seenErrors = new HashSet<string>();
        static float s_fixedAccumulator;
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Builds the scene of a build index (the host's part of what a .unity file is).</summary>
        public static Action<int> SceneBuilder;
        /// <summary>Every line that Debug and the stand-ins print, since the last Reset.</summary>
        public static readonly List<string> Log = new List<string>();
        public static bool Echo = true;
        public static int ActiveScene { get; internal set; }
        public static bool QuitRequested { get; internal set; }

        class InvokeEntry { public MonoBehaviour owner; public string method; public float due, rate; }

        /// <summary>A clean engine: no objects, time 0, the given PlayerPrefs file.</summary>
        public static void Reset(string playerPrefsPath = null)
        {
            foreach (GameObject go in Roots.ToList()) DestroyNow(go);
            Roots.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroyLater.Clear(); s_destroyQueue.Clear();
            s_contacts.Clear(); s_nextFrame.Clear(); s_pendingScene = -1; s_fixedAccumulator = 0; s_building = 0;
            Log.Clear(); s_seenErrors.Clear(); QuitRequested = false; ActiveScene = 0;
            Resources.Prefabs.Clear(); Resources.Cache.Clear();
            Time.Reset(); Input.Clear(); Platform.Reset();
            PlayerPrefs.Open(playerPrefsPath ?? Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt");
        }

        internal static void Print(string line)
        {
            Log.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        /// <summary>Builds a scene in code: Awake and OnEnable wait until the whole scene stands.</summary>
        public static void LoadSceneNow(int index, bool sendLoaded)
        {
            foreach (GameObject go in Roots.Where(g => !g.m_dontDestroy).ToList()) DestroyNow(go);
            ActiveScene = index;
            var before = new HashSet<GameObject>(Roots);
            s_building++;
            try { SceneBuilder?.Invoke(index); }
            finally { s_building--; }
            foreach (GameObject go in Roots.Where(g => !before.Contains(g)).ToList()) Awaken(go);
            if (sendLoaded)
                foreach (MonoBehaviour mb in Behaviours()) if (mb.isActiveAndEnabled) Call(mb, "OnLevelWasLoaded", index, true);
        }

        /// <summary>Makes prefabs: objects outside the scene that only Instantiate copies.</summary>
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            BuildingPrefab = true;
            try { return build(); }
            finally { BuildingPrefab = false; }
        }

        internal static void RequestScene(int index) => s_pendingScene = index;
        public static void NextFrame(Action a) => s_nextFrame.Add(a);

        // ---- the frame ----

        /// <summary>One frame of dt real seconds.</summary>
        public static void Frame(float dt)
        {
            foreach (Action a in s_nextFrame.ToList()) { s_nextFrame.Remove(a); Guard(a); }
            Time.Advance(dt);
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.m_started && mb.m_awoken && mb.isActiveAndEnabled) { mb.m_started = true; Call(mb, "Start"); }

            s_fixedAccumulator += Time.deltaTime;
            while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixed();
                foreach (MonoBehaviour mb in Behaviours()) if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
                Physics();
                Time.EndFixed();
            }
            foreach (MonoBehaviour mb in Behaviours()) if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in Behaviours()) if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            RunCoroutines(true);

            foreach (var d in s_destroyLater.Where(d => d.due <= Time.time).ToList()) { s_destroyLater.Remove(d); s_destroyQueue.Add(d.obj); }
            foreach (Object o in s_destroyQueue.ToList()) DestroyNow(o);
            s_destroyQueue.Clear();
            if (s_pendingScene >= 0)
            {
                int index = s_pendingScene;
                s_pendingScene = -1;
                LoadSceneNow(index, true);
            }
            Input.EndFrame();
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours()) if (mb.isActiveAndEnabled) Call(mb, "OnApplicationPause", paused, true);
        }

        internal static IEnumerable<GameObject> AllInScene()
        {
            var stack = new Stack<Transform>();
            foreach (GameObject r in Roots.ToList().AsEnumerable().Reverse()) stack.Push(r.transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t.m_destroyed) continue;
                yield return t.gameObject;
                for (int i = t.m_children.Count - 1; i >= 0; i--) stack.Push(t.m_children[i]);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in AllInScene())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        // ---- messages ----

        static MethodInfo Find(Type type, string name, bool withArg)
        {
            if (s_methods.TryGetValue((type, name + withArg), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
            return s_methods[(type, name + withArg)] = m;
        }

        /// <summary>Calls a message by name; an exception is printed as Unity's console does and the frame goes on.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = Find(mb.GetType(), name, withArg);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            try
            {
                if (m.Invoke(mb, args) is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
            return true;
        }

        /// <summary>Printed once each, as the console's Collapse shows a repeated error.</summary>
        internal static void LogException(Exception e)
        {
            // Unity writes every occurrence to the log, and the Console's Collapse only merges
            // them on screen. Here, a repeat with the same type, message and stack trace is
            // dropped from Log and the console output altogether.
            if (!s_seenErrors.Add(e.GetType().Name + e.Message + e.StackTrace)) return;
            Print(e.GetType().Name + ": " + e.Message);
            foreach (string line in (e.StackTrace ?? "").Split('\n').Take(6)) Print("  " + line.Trim());
        }

        internal static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { LogException(e); }
        }

        // ---- lifetime ----

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && s_building == 0 && !c.gameObject.m_asset && c.gameObject.activeInHierarchy)
                Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Call(mb, "Awake");
                if (mb.m_destroyed) return;
                Call(mb, "OnApplicationPause", false, true);
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        static void Awaken(GameObject go)
        {
            if (go.m_destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToList())
                if (c is MonoBehaviour mb && !mb.m_destroyed && go.activeInHierarchy) Wake(mb);
            foreach (Transform child in go.transform.m_children.ToList()) Awaken(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.m_asset || s_building > 0 || wasActive == go.activeInHierarchy) return;
            if (go.activeInHierarchy) Awaken(go);
            else Disabled(go);
        }

        static void Disabled(GameObject go)
        {
            foreach (Component c in go.m_components.ToList())
                if (c is MonoBehaviour mb && mb.m_awoken && mb.enabled) { StopCoroutines(mb); Call(mb, "OnDisable"); }
            foreach (Transform child in go.transform.m_children.ToList())
                if (child.gameObject.m_activeSelf) Disabled(child.gameObject);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            if (t > 0) s_destroyLater.Add((obj, Time.time + t));
            else s_destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_components.ToList()) DestroyComponent(c);
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                Roots.Remove(go);
                go.m_destroyed = true;
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.m_go.m_components.Remove(c); }
            else obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.m_awoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
                StopCoroutines(mb);
                s_invokes.RemoveAll(i => i.owner == mb);
            }
            c.m_destroyed = true;
        }

        // ---- Instantiate ----

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            s_building++;
            GameObject copy;
            try
            {
                copy = CopyTree(src, null, map);
                copy.name = src.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { s_building--; }
            Awaken(copy);
            return original is GameObject ? copy as T : (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            bool prefab = BuildingPrefab;
            BuildingPrefab = false;
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            BuildingPrefab = prefab;
            go.tag = src.tag; go.m_activeSelf = src.m_activeSelf;
            if (parent != null) go.transform.SetParent(parent, false);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.m_components)
            {
                if (c is Transform) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_go = go;
                go.m_components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.m_children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields (every field of the engine's own types).</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool engineType = t.Assembly == typeof(Engine).Assembly;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                // Any UnityEvent field in the clone starts with no listeners, unlike Unity's
                // Instantiate, which copies the persistent listeners set on the original.
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                    return na;
                case IList l when value.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object x in l) nl.Add(Remap(x, map));
                    return nl;
                // Any other reference value, such as an instance of a plain [Serializable] class,
                // is shared by the original and the clone. Unity's Instantiate gives the clone its
                // own deep copy of such a value.
                default: return value;
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_owner = owner };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_coroutines) if (c.m_owner == owner) c.m_done = true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_coroutines.ToList())
            {
                if (co.m_done || co.m_owner == null || !co.m_owner.gameObject.activeInHierarchy) { co.m_done = true; s_coroutines.Remove(co); continue; }
                object w = co.m_waiting;
                bool ready;
                switch (w)
                {
                    case WaitForEndOfFrame _: ready = endOfFrame; break;
                    case WaitForSeconds _: ready = !endOfFrame && Time.time >= co.m_due; break;
                    case WaitForSecondsRealtime _: ready = !endOfFrame && Time.realtimeSinceStartup >= co.m_due; break;
                    case WWW www: ready = !endOfFrame && www.isDone; break;
                    case Coroutine other: ready = !endOfFrame && other.m_done; break;
                    default: ready = !endOfFrame && co.m_frame < Time.frameCount; break;
                }
                if (ready) Step(co);
                if (co.m_done) s_coroutines.Remove(co);
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.m_done = true; return; }
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) co.m_done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is WWW)) { co.m_stack.Push(nested); continue; }
                co.m_waiting = y;
                co.m_frame = Time.frameCount;
                if (y is WaitForSeconds ws) co.m_due = Time.time + ws.m_Seconds;
                if (y is WaitForSecondsRealtime wr) co.m_due = Time.realtimeSinceStartup + wr.m_Seconds;
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            s_invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (InvokeEntry i in s_invokes.ToList())
            {
                if (!s_invokes.Contains(i)) continue;
                if (i.owner == null || !i.owner.gameObject.activeInHierarchy) { s_invokes.Remove(i); continue; }
                if (i.due > Time.time) continue;
                if (i.rate > 0) i.due += i.rate; else s_invokes.Remove(i);
                Call(i.owner, i.method);
            }
        }

        // ---- trigger physics ----

        static void Physics()
        {
            var colliders = new List<Collider>();
            foreach (GameObject go in AllInScene())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (c is Collider col && col.enabled) colliders.Add(col);
            var now = new HashSet<(Collider, Collider)>();
            var rbs = colliders.Select(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Like Unity, a pair is tested only when at least one side has a Rigidbody and
                    // the two do not share one. Unlike Unity, isTrigger is never checked: every
                    // overlapping pair gets OnTriggerEnter and OnTriggerExit. In Unity, two
                    // non-trigger colliders get collision messages instead, and OnTriggerStay is
                    // also sent each step, which this stub never sends.
                    if (rbs[i] == null && rbs[j] == null || rbs[i] == rbs[j]) continue;
                    if (Overlap(colliders[i], colliders[j])) now.Add((colliders[i], colliders[j]));
                }
            var entered = now.Where(p => !s_contacts.Contains(p)).ToList();
            var exited = s_contacts.Where(p => !now.Contains(p) && Alive(p.Item1) && Alive(p.Item2)).ToList();
            s_contacts = now;
            foreach (var (a, b) in entered) { Trigger(a, b, "OnTriggerEnter"); Trigger(b, a, "OnTriggerEnter"); }
            foreach (var (a, b) in exited) { Trigger(a, b, "OnTriggerExit"); Trigger(b, a, "OnTriggerExit"); }
        }

        static bool Alive(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        static void Trigger(Collider self, Collider other, string message)
        {
            if (!Alive(self) || !Alive(other)) return;
            foreach (Component c in self.gameObject.m_components.ToList())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Call(mb, message, other, true);
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
                return Vector3.Distance(sa.WorldCenter, sb.WorldCenter) <= sa.WorldRadius + sb.WorldRadius;
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                Vector3 d = ba.WorldCenter - bb.WorldCenter, ea = ba.WorldHalfSize, eb = bb.WorldHalfSize;
                return Math.Abs(d.x) <= ea.x + eb.x && Math.Abs(d.y) <= ea.y + eb.y && Math.Abs(d.z) <= ea.z + eb.z;
            }
            SphereCollider s = a as SphereCollider ?? b as SphereCollider;
            BoxCollider box = a as BoxCollider ?? b as BoxCollider;
            // Only sphere–sphere, box–box and sphere–box pairs can overlap here; any other
            // collider type gives false, whereas Unity tests every collider shape it has.
            if (s == null || box == null) return false;
            Vector3 c = s.WorldCenter, bc = box.WorldCenter, e = box.WorldHalfSize;
            var closest = new Vector3(Mathf.Clamp(c.x, bc.x - e.x, bc.x + e.x), Mathf.Clamp(c.y, bc.y - e.y, bc.y + e.y), Mathf.Clamp(c.z, bc.z - e.z, bc.z + e.z));
            return Vector3.Distance(closest, c) <= s.WorldRadius;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_waiting;
        internal float m_due;
        internal int m_frame;
        internal bool m_done;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
