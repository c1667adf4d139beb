// Stand-in for the Unity engine's player loop (Unity has no public type of this name): the scene
// table, the frame loop, the lifecycle calls found by reflection (private methods included),
// coroutines, Invoke, messages, BoxCollider triggers, Instantiate's deep copy and taps. The start
// program (host/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances by this fixed 1/30 s (times timeScale in deltaTime), however much
        /// real time passes; in Unity deltaTime is the measured length of the last frame.
        /// </summary>
        public const float FrameSeconds = 1f / 30f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<BoxCollider> colliders = new List<BoxCollider>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, KeyValuePair<string, Action>> scenes =
            new Dictionary<string, KeyValuePair<string, Action>>(StringComparer.OrdinalIgnoreCase);
        private static HashSet<long> overlaps = new HashSet<long>();
        private static readonly object Skip = new object();

        internal static string pendingScene;
        internal static int loading;
        internal static int assetBuilding;

        public static string SceneName { get; private set; }
        public static int FrameCount { get; private set; }

        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public int frame;
        }

        /// <summary>Every root object of the scene and the kept ones, in creation order.</summary>
        public static GameObject[] Roots { get { return roots.ToArray(); } }

        /// <summary>Names match without regard to case, as Unity's scene names do.</summary>
        public static void AddScene(string name, Action build) { scenes[name] = new KeyValuePair<string, Action>(name, build); }

        /// <summary>An object outside the scene (a prefab or template): it never wakes, and finds do not see it.</summary>
        public static GameObject NewAsset(string name)
        {
            assetBuilding++;
            try { return new GameObject(name); }
            finally { assetBuilding--; }
        }

        public static void RegisterPrefab(string path, GameObject asset) { Resources.prefabs[path] = asset; }

        /// <summary>Drops every object, tween and timer (for a fresh start in tests).</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) MarkDestroyed(root);
            foreach (GameObject asset in Resources.prefabs.Values) MarkDestroyed(asset);
            roots.Clear(); behaviours.Clear(); colliders.Clear(); coroutines.Clear(); invokes.Clear();
            destroyQueue.Clear(); overlaps.Clear(); Resources.prefabs.Clear(); scenes.Clear();
            pendingScene = null; SceneName = null; FrameCount = 0; loading = 0;
            Time.Reset();
            DG.Tweening.DOTween.KillAll();
        }

        /// <summary>One frame: triggers, Start, Update, coroutines, Invoke, tweens, then Destroy and scene loads.</summary>
        public static void Frame()
        {
            FrameCount++;
            Time.unscaledDeltaTime = FrameSeconds;
            Time.deltaTime = FrameSeconds * Time.timeScale;
            Time.timeValue += Time.deltaTime;

            Triggers();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.startDone && Eligible(b)) { b.startDone = true; Call(b, "Start"); }
            }
            // Only Start and Update are called each frame; Unity also calls FixedUpdate and
            // LateUpdate, which no script gets here.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.startDone && Eligible(b)) Call(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.isDestroyed) { c.done = true; continue; }
                if (FrameCount >= c.resumeFrame && Time.timeValue + 1e-6 >= c.resumeAt) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.owner.isDestroyed) { invokes.Remove(e); continue; }
                if (FrameCount < e.frame || Time.timeValue + 1e-6 < e.due) continue;
                invokes.Remove(e);
                Call(e.owner, e.method);
            }
            DG.Tweening.DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);

            while (destroyQueue.Count > 0)
            {
                Object[] list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadNow(scene);
            }
            behaviours.RemoveAll(b => b.isDestroyed);
            colliders.RemoveAll(c => c.isDestroyed);
        }

        /// <summary>A tap as NGUI gives it: press, release and click, if the object is active and its collider on.</summary>
        public static bool Tap(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            // An object without any collider still gets the tap here; NGUI's UICamera sends these
            // events only to objects whose collider its ray hits.
            Collider collider = go.FindComponent<Collider>();
            if (collider != null && !collider.enabled) return false;
            Send(go, "OnPress", true, true);
            Send(go, "OnPress", false, true);
            Send(go, "OnClick", null, false);
            return true;
        }

        private static bool Eligible(MonoBehaviour b)
        {
            return !b.isDestroyed && b.awakeDone && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out KeyValuePair<string, Action> scene))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded");
                return;
            }
            foreach (GameObject root in roots.ToArray()) if (!root.persistent) DestroyNow(root);
            SceneName = scene.Key;
            loading++;
            try { scene.Value(); }
            finally { loading--; }
            foreach (GameObject root in roots.ToArray()) Refresh(root);
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject root in roots.ToArray())
            {
                foreach (GameObject g in ActiveTree(root)) yield return g;
            }
        }

        private static IEnumerable<GameObject> ActiveTree(GameObject go)
        {
            if (!go.activeSelfValue || go.isDestroyed) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject g in ActiveTree(child.gameObject)) yield return g;
            }
        }

        // ---- lifecycle ----

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is BoxCollider box) colliders.Add(box);
        }

        internal static void Added(Component c)
        {
            if (loading == 0 && c.gameObject.activeInHierarchy) Wake(c);
        }

        /// <summary>Brings the tree's lifecycle in line with its active state: Awake and OnEnable, or OnDisable.</summary>
        internal static void Refresh(GameObject go)
        {
            if (loading > 0 || go.isDestroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (c.isDestroyed) continue;
                if (active) Wake(c);
                else Sleep(c);
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        private static void Wake(Component c)
        {
            if (!c.awakeDone)
            {
                c.awakeDone = true;
                if (c is MonoBehaviour mb)
                {
                    if (mb.GetType().Assembly != typeof(Engine).Assembly) BlankFill(mb);
                    Call(mb, "Awake");
                }
            }
            if (c is Behaviour b && b.enabled && !b.enableCalled && !b.isDestroyed && b.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                Call(b, "OnEnable");
            }
        }

        private static void Sleep(Component c)
        {
            if (c is Behaviour b && b.enableCalled)
            {
                b.enableCalled = false;
                Call(b, "OnDisable");
            }
            // Deactivating the object stops its coroutines, as in Unity (disabling the script does not).
            if (c is MonoBehaviour mb) foreach (Coroutine co in coroutines) if (co.owner == mb) co.done = true;
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (loading > 0 || !b.awakeDone || b.isDestroyed || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.enableCalled) { b.enableCalled = true; Call(b, "OnEnable"); }
            else if (!b.enabled && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
        }

        /// <summary>A reference field that the scene would fill and the scene table left empty gets a blank object named after the field.</summary>
        private static void BlankFill(MonoBehaviour mb)
        {
            foreach (FieldInfo f in SerializedFields(mb.GetType()))
            {
                Type t = f.FieldType;
                bool isObject = t == typeof(GameObject);
                bool isPart = typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Engine).Assembly;
                if ((!isObject && !isPart) || f.IsDefined(typeof(HideInInspector), false)) continue;
                if (f.GetValue(mb) is Object o && o != null) continue;
                // Unity leaves an unassigned reference field null; here it gets this child, or a
                // new part added to it, so a script never sees null in such a field.
                GameObject blank = new GameObject(f.Name);
                blank.transform.SetParent(mb.transform, false);
                f.SetValue(mb, isObject ? blank : t == typeof(Transform) ? blank.transform : (object)blank.AddComponent(t));
            }
        }

        internal static void QueueDestroy(Object o) { destroyQueue.Add(o); }

        private static void DestroyNow(Object o)
        {
            if (o.isDestroyed) return;
            if (o is GameObject go)
            {
                Transform parent = go.transform.parentTransform;
                DestroyTree(go);
                if (parent != null) parent.children.Remove(go.transform);
                else roots.Remove(go);
            }
            else if (o is Component c)
            {
                // A Transform is kept without a word here; Unity logs an error when Destroy is
                // called on a Transform.
                if (c is Transform) return;
                Sleep(c);
                if (c.awakeDone && c is MonoBehaviour mb) Call(mb, "OnDestroy");
                c.isDestroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.isDestroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.isDestroyed) continue;
                Sleep(c);
                if (c.awakeDone && c is MonoBehaviour mb) Call(mb, "OnDestroy");
                c.isDestroyed = true;
            }
            go.isDestroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components) c.isDestroyed = true;
            go.isDestroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.isDestroyed || routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { routine = routine, owner = owner };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception ex)
            {
                LogException(ex);
                c.done = true;
                return;
            }
            c.resumeFrame = FrameCount + 1;
            // Any yield other than WaitForSeconds, such as a nested IEnumerator, a Coroutine or
            // WaitForEndOfFrame, resumes on the next frame here; Unity waits until that nested
            // routine ends, or until the end of the frame.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.timeValue + w.seconds : 0;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.timeValue + time, frame = FrameCount + 1 });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == owner && e.method == method);
        }

        // ---- messages ----

        private static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();

        /// <summary>A method of that name on the script or its bases, private ones included, that fits the argument.</summary>
        internal static MethodInfo FindMessage(Type type, string name, Type argType, bool hasArg)
        {
            string key = type.FullName + "|" + name + "|" + (hasArg ? argType?.FullName ?? "null" : "-");
            if (messageCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo noParams = null, allOptional = null, fitting = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) noParams = noParams ?? m;
                    else if (Array.TrueForAll(ps, p => p.IsOptional)) allOptional = allOptional ?? m;
                    if (hasArg && ps.Length == 1 && (argType == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(argType)))
                    {
                        fitting = fitting ?? m;
                    }
                }
            }
            MethodInfo found = hasArg ? fitting ?? noParams : noParams ?? allOptional;
            messageCache[key] = found;
            return found;
        }

        internal static void Call(Component c, string name)
        {
            if (!(c is MonoBehaviour mb)) return;
            MethodInfo m = FindMessage(mb.GetType(), name, null, false);
            if (m != null) Invoke(mb, m, null);
        }

        /// <summary>Unity's SendMessage for one object: every script with the method; an IEnumerator method starts as a coroutine.</summary>
        internal static bool Send(GameObject go, string name, object value, bool hasValue)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.isDestroyed) continue;
                MethodInfo m = FindMessage(mb.GetType(), name, value?.GetType(), hasValue);
                if (m == null) continue;
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : hasValue && ps.Length == 1 ? new[] { value } : Array.ConvertAll(ps, p => p.DefaultValue);
                Invoke(mb, m, args);
            }
            return received;
        }

        private static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(mb, args) is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException ex)
            {
                LogException(ex.InnerException);
            }
        }

        /// <summary>As Unity does, an exception in a script is logged and the frame goes on.</summary>
        public static void LogException(Exception ex)
        {
            Console.Error.WriteLine("[Exception] " + ex);
        }

        // ---- triggers ----

        private static void Triggers()
        {
            List<BoxCollider> live = colliders.FindAll(c => !c.isDestroyed && c.enabled && c.gameObject.activeInHierarchy);
            Vector3[] centers = live.ConvertAll(c => c.transform.position).ToArray();
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < live.Count; i++)
            {
                // Unity sends OnTriggerEnter only when one of the two colliders is a trigger and a
                // Rigidbody is involved; here any two boxes qualify once one object has such a
                // method.
                if (!HasTriggerScript(live[i].gameObject)) continue;
                for (int j = 0; j < live.Count; j++)
                {
                    BoxCollider a = live[i], b = live[j];
                    if (i == j || a.gameObject == b.gameObject) continue;
                    // Boxes meet here when their centres are closer than half their summed sizes
                    // on x and y alone; Unity's BoxCollider overlaps in 3D and takes its center
                    // offset, rotation and the transform's scale into account.
                    if (Math.Abs(centers[i].x - centers[j].x) * 2f >= a.size.x + b.size.x) continue;
                    if (Math.Abs(centers[i].y - centers[j].y) * 2f >= a.size.y + b.size.y) continue;
                    int ia = a.instanceId, ib = b.instanceId;
                    long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
                    if (!now.Add(key) || overlaps.Contains(key)) continue;
                    Send(a.gameObject, "OnTriggerEnter", b, true);
                    Send(b.gameObject, "OnTriggerEnter", a, true);
                }
            }
            // Only the start of an overlap is reported; Unity also sends OnTriggerStay and
            // OnTriggerExit, which no script gets here.
            overlaps = now;
        }

        private static bool HasTriggerScript(GameObject go)
        {
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb && FindMessage(mb.GetType(), "OnTriggerEnter", typeof(BoxCollider), true) != null) return true;
            }
            return false;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // An Object that is neither a GameObject nor a Component comes back as the same
            // instance here; Unity's Instantiate returns a new copy of it.
            if (source == null) return original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            loading++;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (!(pair.Key is Component from) || from is Transform) continue;
                    foreach (FieldInfo f in SerializedFields(from.GetType()))
                    {
                        object v = CopyValue(f.GetValue(from), map, 0);
                        if (v != Skip) f.SetValue(pair.Value, v);
                    }
                }
                if (parent != null) copy.transform.SetParent(parent, false);
            }
            finally { loading--; }
            Refresh(copy);
            return original is Component ? map[original] : copy;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.activeSelfValue = source.activeSelfValue;
            Transform from = source.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localEulerAngles = from.localEulerAngles;
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.isDestroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in from.children)
            {
                if (!child.gameObject.isDestroyed) CopyTree(child.gameObject, map).transform.SetParent(to, false);
            }
            return copy;
        }

        /// <summary>Values as Unity serializes them: references inside the copied tree point at the copies, [Serializable] classes are copied deep.</summary>
        private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (depth > 10) return Skip;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CopyValue(a.GetValue(i), map, depth + 1);
                    if (e != Skip) r.SetValue(e, i);
                }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    object e = CopyValue(item, map, depth + 1);
                    if (e != Skip) list.Add(e);
                }
                return list;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("System")) return Skip;
            object copy = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in SerializedFields(t))
            {
                object e = CopyValue(f.GetValue(v), map, depth + 1);
                if (e != Skip) f.SetValue(copy, e);
            }
            return copy;
        }

        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Public fields and [SerializeField] ones, down the class's bases.</summary>
        private static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    // Public fields marked [NonSerialized] are copied by Instantiate here; Unity
                    // does not serialize them, so its copies keep the field's initial value.
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                }
            }
            return fieldCache[type] = list;
        }
    }
}
