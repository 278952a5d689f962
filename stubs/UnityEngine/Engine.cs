// Stand-in for Unity's UnityEngine (Unity 4.x API) so the game's scripts run in a console host; not the real engine.
// Engine: the host-side driver (scenes, frames, messages, Instantiate, Destroy, coroutines). Not a Unity type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly SortedDictionary<int, Object> s_All = new SortedDictionary<int, Object>();   // live objects by id = creation order
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
        static readonly List<(string name, bool additive)> s_Loads = new List<(string, bool)>();
        static readonly List<Object> s_Pending = new List<Object>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<AsyncOperation> s_Ops = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static List<Component> s_Batch = new List<Component>();   // created inside Build/Instantiate, awoken at its end
        static int s_Depth;

        public static bool ThrowExceptions { get; set; }
        public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static IEnumerable<GameObject> SceneObjects => s_All.Values.OfType<GameObject>().Where(g => !g.IsPrefab).ToList();

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        public static void RegisterResource(string name, Object obj) { s_Resources[name] = obj; }

        public static GameObject NewPrefab(string name, Transform parent = null)
        {
            var go = new GameObject(name) { m_Prefab = true };
            if (parent != null) go.transform.parent = parent;
            return go;
        }

        public static void Build(Action build)
        {
            s_Depth++;
            try { build(); }
            finally { s_Depth--; }
            if (s_Depth == 0) FlushBatch();
        }

        public static void LoadNow(string name) { Load(name, false); }

        public static void Step(float delta)
        {
            Time.realtimeSinceStartup += delta;
            Time.deltaTime = delta * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Input.NewFrame();
            foreach (Component c in Live()) if (!c.m_Started && Runs(c)) { c.m_Started = true; Send(c, "Start"); }
            foreach (Component c in Live()) if (c.m_Started && Runs(c)) Send(c, "Update");
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_Frame == Time.frameCount) continue;
                if (IsNull(co.m_Owner) || !co.m_Owner.m_GO.activeInHierarchy) co.m_Done = true;
                else if (co.Ready()) Advance(co);
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
            foreach (Component c in Live(false)) if (!c.m_Destroyed) Run(() => c.StubStep(Time.deltaTime, delta));
            foreach (AsyncOperation op in s_Ops.ToArray())
                if (op.m_Frame < Time.frameCount) { s_Ops.Remove(op); op.Complete(); }
            GUI.labels.Clear();
            foreach (Component c in Live()) if (Runs(c)) Send(c, "OnGUI");
            // end of frame: destroys, then level loads
            while (s_Pending.Count > 0) { Object o = s_Pending[0]; s_Pending.RemoveAt(0); DestroyNow(o); }
            while (s_Loads.Count > 0) { var l = s_Loads[0]; s_Loads.RemoveAt(0); Load(l.name, l.additive); }
        }

        public static void Reset()
        {
            bool rethrow = ThrowExceptions;
            ThrowExceptions = false;
            try
            {
                for (int pass = 0; pass < 8 && s_All.Values.Any(o => o is GameObject); pass++)
                    foreach (GameObject g in s_All.Values.OfType<GameObject>().Where(g => g.transform.m_Parent == null).ToList()) DestroyNow(g);
            }
            finally { ThrowExceptions = rethrow; }
            s_All.Clear(); s_Scenes.Clear(); s_Resources.Clear(); s_Loads.Clear(); s_Pending.Clear();
            s_Coroutines.Clear(); s_Ops.Clear(); s_Batch.Clear(); s_Depth = 0;
            Input.Clear(); GUI.labels.Clear();
            Time.timeScale = 1; Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0; Time.frameCount = 0;
            Application.loadedLevelName = ""; Application.quitRequested = false; Application.openedURLs.Clear();
            Screen.SetResolution(1280, 720, true); QualitySettings.SetQualityLevel(3);
        }

        // ---- registry and queries
        internal static void Register(Object o) { s_All[o.m_Id] = o; }
        static bool IsNull(Object o) => Object.IsNull(o);

        static List<Component> Live(bool onlyAwoken = true) =>
            s_All.Values.OfType<Component>().Where(c => c.m_GO != null && !c.m_GO.IsPrefab && (c.m_Awoken || !onlyAwoken)).ToList();
        static bool Runs(Component c) => !c.m_Destroyed && c.m_GO.activeInHierarchy && (c as Behaviour)?.enabled != false;

        // live objects of a type; prefab ones only when 'all'
        internal static IEnumerable<Object> Find(Type type, bool all)
        {
            foreach (Object o in s_All.Values.Where(type.IsInstanceOfType).ToList())
            {
                GameObject go = o is Component ? ((Component)o).m_GO : o as GameObject;
                if (!(o is Component && go == null) && (all || go == null || !go.IsPrefab)) yield return o;
            }
        }

        internal static Object LoadResource(string path)
        {
            Object o;
            if (s_Resources.TryGetValue(path, out o) && !IsNull(o)) return o;
            string dir = Path.Combine(ResourcesFolder, Path.GetDirectoryName(path) ?? ""), file = Path.GetFileName(path);
            string f = Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(n => n, StringComparer.Ordinal)
                .FirstOrDefault(n => Path.GetFileNameWithoutExtension(n) == file) : null;
            return f == null ? null : new TextAsset(File.ReadAllText(f)) { name = file };
        }

        // ---- messages: a parameterless method of that name, any access, most derived type first
        internal static MethodInfo FindMethod(Type t, string name)
        {
            MethodInfo m;
            if (s_Methods.TryGetValue((t, name), out m)) return m;
            for (Type b = t; b != null && m == null; b = b.BaseType) m = b.GetMethod(name, Declared, null, Type.EmptyTypes, null);
            return s_Methods[(t, name)] = m;
        }

        // Runs game code: an exception is logged as Unity does, or rethrown when ThrowExceptions.
        internal static bool Run(Action a)
        {
            try { a(); return true; }
            catch (Exception e)
            {
                if (ThrowExceptions) ExceptionDispatchInfo.Capture(e).Throw();
                Debug.LogError(e.ToString());
                return false;
            }
        }

        static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m != null) Run(() =>
            {
                var r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null) as IEnumerator;
                if (r != null && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine(r);
            });
        }

        // EZ GUI's methodToInvoke
        internal static void CallMethod(MonoBehaviour target, string method)
        {
            MethodInfo m = FindMethod(target.GetType(), method);
            if (m == null) Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
            else Run(() => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null));
        }

        // ---- creation and Awake
        internal static Component AddComponent(GameObject go, Type t)
        {
            if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + t);
                return null;
            }
            if (t == typeof(Transform)) return go.transform;
            for (Type b = t; b != null; b = b.BaseType)
                foreach (RequireComponent r in b.GetCustomAttributes(typeof(RequireComponent), false))
                    foreach (Type req in new[] { r.m_Type0, r.m_Type1 })
                        if (req != null && !req.IsAbstract && go.GetComponent(req) == null) AddComponent(go, req);
            Component c = go.Attach(t);
            if (!go.IsPrefab) AwakeOrBatch(c);
            return c;
        }

        static void AwakeOrBatch(Component c)
        {
            if (s_Depth > 0) s_Batch.Add(c);
            else if (!c.m_Awoken && !c.m_Destroyed && !c.m_GO.IsPrefab && c.m_GO.activeInHierarchy)
            {
                c.m_Awoken = true;
                Send(c, "Awake");
            }
        }

        static void FlushBatch()
        {
            List<Component> list = s_Batch;
            s_Batch = new List<Component>();
            foreach (Component c in list) AwakeOrBatch(c);
        }

        // the components waiting for Awake because their object was inactive
        internal static void AwakeDeferred(GameObject go)
        {
            if (!go.IsPrefab && go.activeInHierarchy)
                foreach (Component c in go.Walk().Where(c => !c.m_Awoken).ToList()) AwakeOrBatch(c);
        }

        // ---- Instantiate
        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is Component ? ((Component)original).m_GO : original as GameObject;
            if (src == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            s_Depth++;
            try
            {
                GameObject root = CopyTree(src, null, map);
                root.m_Name = src.m_Name + "(Clone)";
                root.transform.localPosition = place ? position : src.transform.position;
                root.transform.localRotation = place ? rotation : src.transform.rotation;
                foreach (var kv in map)
                {
                    var c = kv.Key as Component;
                    if (c == null || c is Transform) continue;
                    var dst = (Component)kv.Value;
                    dst.StubCopy(c);
                    // game types: their serialized fields (stand-in types keep their state through StubCopy)
                    for (Type t = c.GetType(); t.Namespace != "UnityEngine"; t = t.BaseType) CopyFields(t, c, dst, map, 0);
                }
            }
            finally { s_Depth--; }
            if (s_Depth == 0) FlushBatch();
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_Name) { m_ActiveSelf = src.m_ActiveSelf };
            Transform t = go.transform, st = src.transform;
            map[src] = go;
            map[st] = t;
            t.m_Parent = parent;
            parent?.m_Children.Add(t);
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Component c in src.m_Comps)
                if (!(c is Transform)) s_Batch.Add((Component)(map[c] = go.Attach(c.GetType())));
            foreach (Transform ch in st.m_Children) CopyTree(ch.m_GO, t, map);
            return go;
        }

        // public or [SerializeField] fields of serializable kinds, as Unity serializes them
        static void CopyFields(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in t.GetFields(Declared))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false)
                    && !f.IsInitOnly && CanSerialize(f.FieldType))
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static bool IsPlain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3)
            || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Rect);

        static bool CanSerialize(Type t)
        {
            if (IsPlain(t) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && CanSerialize(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            Object o = v as Object, m;
            if (v == null || IsPlain(v.GetType())) return v;
            if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out m) ? m : o;   // inside the copy: remapped
            Type t = v.GetType();
            if (t.IsArray)
            {
                Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return r;
            }
            if (v is IList)
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) r.Add(CopyValue(e, map, depth));
                return r;
            }
            if (depth > 7) return null;
            object n = t.IsValueType || t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            for (Type b = t; b != typeof(object) && b != typeof(ValueType); b = b.BaseType) CopyFields(b, v, n, map, depth + 1);
            return n;
        }

        // ---- Destroy and level loads
        internal static void QueueDestroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (!s_Pending.Contains(obj)) s_Pending.Add(obj);
        }

        internal static void DestroyNow(Object o)
        {
            if (IsNull(o) || o.m_Dying || o is Transform) return;
            var go = o as GameObject;
            var c = o as Component;
            if (go != null)
            {
                Transform p = go.transform.m_Parent;
                Kill(go);
                p?.m_Children.Remove(go.transform);
                return;
            }
            o.m_Dying = true;
            if (c != null && c.m_Awoken) Send(c, "OnDestroy");
            c?.m_GO?.m_Comps.Remove(c);
            Unregister(o);
        }

        static void Kill(GameObject go)
        {
            if (go.m_Dying) return;
            go.m_Dying = true;
            foreach (Component c in go.m_Comps.ToArray())
                if (!c.m_Dying) { c.m_Dying = true; if (c.m_Awoken) Send(c, "OnDestroy"); }
            foreach (Transform t in go.transform.m_Children.ToArray()) Kill(t.m_GO);
            foreach (Component c in go.m_Comps) Unregister(c);
            Unregister(go);
        }

        static void Unregister(Object o) { o.m_Dying = o.m_Destroyed = true; s_All.Remove(o.m_Id); }

        internal static void QueueLoad(string name, bool additive) { s_Loads.Add((name, additive)); }

        static void Load(string name, bool additive)
        {
            Action build;
            if (name == null || !s_Scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in SceneObjects.Where(g => g.transform.m_Parent == null && !g.m_Keep)) DestroyNow(go);
                Application.loadedLevelName = name;
            }
            Build(build);
        }

        // ---- coroutines and async operations
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner) { m_Done = true };
            if (routine == null) return co;
            if (!owner.m_GO.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return co;
            }
            co.m_Done = false;
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        // runs the coroutine to its next yield; a yielded IEnumerator runs nested
        static void Advance(Coroutine co)
        {
            co.m_Frame = Time.frameCount;
            co.m_Wait = null;
            while (co.m_Stack.Count > 0)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more = false;
                co.m_Done = true;
                if (!Run(() => more = top.MoveNext())) return;
                co.m_Done = false;
                if (!more) { co.m_Stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator) { co.m_Stack.Push((IEnumerator)cur); continue; }
                co.m_Wait = cur;
                return;
            }
            co.m_Done = true;
        }

        internal static AsyncOperation NewOp(Action onDone)
        {
            var op = new AsyncOperation { m_Frame = Time.frameCount, m_OnDone = onDone };
            s_Ops.Add(op);
            return op;
        }
    }
}
