// Stand-in for Unity's player loop: object registry, life cycle (Awake/Start/Update/coroutines/
// LateUpdate/OnGUI), Instantiate copies, destroys, scene loading and message sending. Unity cannot
// be had here; the console host in example/ drives this loop and builds the scenes from code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        internal static int prefabDepth;
        static int creationCounter;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static object pendingLoad;
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        public static int FrameCount;
        public static bool LogEnabled;
        public static readonly List<string> Errors = new List<string>();
        public static event Action FrameStart;
        public static event Action PhysicsStep;
        public static event Action Resetting;

        internal static void Register(GameObject go) { go.creationOrder = creationCounter++; objects.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(o => !o.destroyed && o.inScene).ToList(); }

        public static void Log(string line) { Console.WriteLine(line); }

        // ---- host and test control surface ----
        /// <summary>Back to a fresh engine: no scene, no objects, no resources, default clocks and input.</summary>
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear(); coroutines.Clear(); pendingDestroys.Clear(); scenes.Clear(); resources.Clear();
            pendingLoad = null; loading = false; prefabDepth = 0; FrameCount = 0; Errors.Clear();
            Time.Reset(); Input.Reset(); PlayerPrefs.Forget(); AudioListener.volume = 1f; GUI.Labels.Clear(); GUI.FontSizes.Clear();
            Application.loadedLevel = -1; Application.loadedLevelName = "";
            Random.InitState(0);
        }
        public static void RegisterScene(int index, string name, Action build) { scenes[index] = (name, build); }
        public static void RegisterResource(string path, Object obj) { resources[path] = obj; }
        internal static Object LoadResource(string path) { resources.TryGetValue(path, out Object o); return o; }

        /// <summary>Builds an object outside every scene (a prefab or inspector reference): no life cycle, no searches find it.</summary>
        public static GameObject BuildPrefab(string name, Action<GameObject> build)
        {
            prefabDepth++;
            try { var go = new GameObject(name); build?.Invoke(go); return go; }
            finally { prefabDepth--; }
        }

        /// <summary>Loads a scene at once (the host's start); in play, Application.LoadLevel queues it.</summary>
        public static void LoadSceneNow(object level)
        {
            // An unregistered scene name makes First throw InvalidOperationException here; Unity
            // instead logs an error and loads nothing.
            int index = level is int i ? i : scenes.First(s => s.Value.name == (string)level).Key;
            var scene = scenes[index];
            foreach (GameObject go in SceneObjects())
                if (!go.transform.root.gameObject.persistent) DestroyNow(go);
            coroutines.RemoveAll(c => c.owner.destroyed);
            int first = creationCounter;
            loading = true;
            Application.loadedLevel = index; Application.loadedLevelName = scene.name;
            try { scene.build(); }
            finally { loading = false; }
            foreach (GameObject go in objects.Where(o => o.creationOrder >= first && !o.destroyed && o.inScene && o.activeInHierarchy).ToList())
                AwakeObject(go);
            foreach (MonoBehaviour b in Behaviours().Where(b => b.gameObject.creationOrder < first).ToList())
                SendMessage(b, "OnLevelWasLoaded", index);
        }

        /// <summary>One frame: start callbacks, physics, Start/Update, coroutines, LateUpdate, OnGUI, destroys, a queued load.</summary>
        public static void Frame()
        {
            Time.Advance();
            FrameStart?.Invoke();
            // One physics step runs per frame here, while Unity runs FixedUpdate and physics zero
            // or more times per frame according to the fixed time step.
            PhysicsStep?.Invoke();
            foreach (MonoBehaviour b in Behaviours().ToList())
                if (!b.started && Live(b)) { b.started = true; SendMessage(b, "Start"); }
            foreach (MonoBehaviour b in Behaviours().ToList()) if (Live(b)) SendMessage(b, "Update");
            RunCoroutines();
            foreach (MonoBehaviour b in Behaviours().ToList()) if (Live(b)) SendMessage(b, "LateUpdate");
            GUI.Labels.Clear(); GUI.FontSizes.Clear();
            // OnGUI is sent once per frame here; Unity calls it at least twice per frame, for the
            // layout and repaint events, and again for each input event.
            foreach (MonoBehaviour b in Behaviours().ToList()) if (Live(b)) SendMessage(b, "OnGUI");
            float now = Time.time;
            foreach (var d in pendingDestroys.Where(d => d.at <= now).ToList()) { pendingDestroys.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
            FrameCount++;
            if (pendingLoad != null) { object l = pendingLoad; pendingLoad = null; LoadSceneNow(l); }
        }

        internal static void QueueLoad(object level) { pendingLoad = level; }

        /// <summary>Sends a message to every behaviour on active scene objects, persistent ones included.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours().ToList()) if (!b.destroyed && b.gameObject.activeInHierarchy) SendMessage(b, message, args);
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && b.awoken; }
        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return SceneObjects().SelectMany(o => o.components.OfType<MonoBehaviour>());
        }

        // ---- life cycle ----
        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
            {
                b.awoken = true;
                SendMessage(b, "Awake");
                if (b.enabled && !b.destroyed) SendMessage(b, "OnEnable");
            }
        }
        static void AwakeObject(GameObject go)
        {
            foreach (Component c in go.components.ToList()) if (go.activeInHierarchy) Awake(c);
        }
        internal static void AwakeHierarchy(GameObject go)
        {
            if (loading || !go.inScene) return;
            var all = new List<GameObject>();
            Gather(go, all);
            foreach (GameObject o in all) if (o.activeInHierarchy) AwakeObject(o);
        }
        static void Gather(GameObject go, List<GameObject> all)
        {
            if (!go.activeSelf) return;
            all.Add(go);
            foreach (Transform t in go.transform.children.ToList()) Gather(t.gameObject, all);
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).ToList();
                m = candidates.FirstOrDefault(x => x.GetParameters().Length == argCount) ?? candidates.FirstOrDefault(x => x.GetParameters().Length == 0)
                    ?? candidates.FirstOrDefault(x => x.GetParameters().Length > argCount && x.GetParameters().Skip(argCount).All(p => p.IsOptional));
            }
            methodCache[key] = m;
            return m;
        }

        /// <summary>Calls a method by name, public or private, as Unity's messages do; an exception is printed and swallowed.</summary>
        public static bool SendMessage(Component target, string message, params object[] args)
        {
            args = args ?? new object[0];
            MethodInfo m = FindMethod(target.GetType(), message, args.Length);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] call = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) call[i] = i < args.Length ? args[i] : ps[i].DefaultValue;
            try
            {
                object r = m.Invoke(target, call);
                if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); }
            return true;
        }

        public static void Report(Exception ex)
        {
            string text = ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace;
            Errors.Add(text);
            Console.WriteLine(text);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }
        internal static void StopCoroutinesIn(GameObject go)
        {
            foreach (Coroutine c in coroutines) if (c.owner.gameObject != null && c.owner.transform.IsChildOf(go.transform)) c.done = true;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case null: return true;
                case float until: return Time.time >= until;
                case Coroutine other: return other.done;
                default: return true;
            }
        }
        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Report(ex); co.done = true; return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                // Only WaitForSeconds and Coroutine are waited on, and any other yielded value
                // resumes on the next frame. So an instruction Unity handles specially, such as
                // WaitForEndOfFrame resuming later in the same frame, acts like yield return null
                // here.
                co.waitFor = y is WaitForSeconds w ? (object)(Time.time + w.seconds) : y as Coroutine;
                return;
            }
            co.done = true;
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float t) { pendingDestroys.Add((obj, Time.time + t)); }
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList())
                {
                    // OnDestroy is sent with no OnDisable before it; Unity first sends OnDisable
                    // to each enabled, awoken behaviour of an active object.
                    if (c is MonoBehaviour b && b.awoken) SendMessage(b, "OnDestroy");
                    c.destroyed = true;
                }
                go.destroyed = true;
                if (go.transform.m_Parent != null) go.transform.m_Parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                // A behaviour destroyed on its own gets no OnDestroy and no OnDisable here; Unity
                // sends it OnDestroy once it has awoken, after OnDisable if it was enabled.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ---- Instantiate ----
        internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // This is a memberwise copy, so reference fields such as lists stay shared with the
            // original, whereas Unity's Instantiate of such an object copies its serialized data.
            if (source == null) { var o = (Object)CloneShallow(original); o.destroyed = false; return o; }
            var map = new Dictionary<object, object>();
            bool wasLoading = loading;
            loading = true;
            int saved = prefabDepth; prefabDepth = 0;
            GameObject copy;
            try
            {
                copy = CopyTree(source, null, map);
                foreach (var pair in map.ToList()) if (pair.Value is Component c) RemapFields(pair.Key, c, map);
            }
            finally { loading = wasLoading; prefabDepth = saved; }
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!loading && copy.activeInHierarchy) AwakeHierarchy(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            map[src] = go;
            go.tag = src.tag; go.layer = src.layer; go.active = src.active;
            if (src.transform is RectTransform) go.ReplaceTransform((Transform)CloneShallowComponent(src.transform));
            Transform t = go.transform;
            map[src.transform] = t;
            t.m_LocalPosition = src.transform.m_LocalPosition; t.m_LocalRotation = src.transform.m_LocalRotation; t.m_LocalScale = src.transform.m_LocalScale;
            if (parent != null) { t.m_Parent = parent; parent.children.Add(t); }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = CloneShallowComponent(c);
                go.AddCopy(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children) CopyTree(child.gameObject, t, map);
            return go;
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }
        static bool UserScript(Type t) { return typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Engine).Assembly; }
        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly) return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        static Component CloneShallowComponent(Component c)
        {
            var nc = (Component)Activator.CreateInstance(c.GetType(), true);
            bool user = UserScript(c.GetType());
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(MonoBehaviour)) continue;
                if (f.DeclaringType == typeof(Transform) && (f.Name == "m_Parent" || f.Name == "children")) continue;
                if (user && f.DeclaringType.Assembly != typeof(Engine).Assembly && !Serialized(f)) continue;
                // Only array and List<> fields get fresh copies later, in Remap; any other
                // reference is shared. So a field holding a plain [Serializable] class still
                // points at the original's instance, and a public field of a type Unity does not
                // serialize, such as a Dictionary, is copied too. Unity deep-copies the former and
                // leaves the latter at its initializer value in the clone.
                f.SetValue(nc, f.GetValue(c));
            }
            return nc;
        }
        static object CloneShallow(object o)
        {
            MethodInfo mw = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return mw.Invoke(o, null);
        }

        static void RemapFields(object original, Component copy, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(copy.GetType()))
            {
                if (f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Transform)) continue;
                object v = f.GetValue(copy);
                object nv = Remap(v, map);
                if (!ReferenceEquals(v, nv)) f.SetValue(copy, nv);
            }
        }
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object && map.TryGetValue(v, out object m)) return m;
            if (v is Array arr && arr.Rank == 1)
            {
                var na = (Array)arr.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) nl.Add(Remap(e, map));
                return nl;
            }
            return v;
        }
    }
}
