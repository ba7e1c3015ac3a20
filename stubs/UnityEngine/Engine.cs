// Stand-in for the Unity engine: the player loop. Runs the MonoBehaviour messages in Unity's order,
// steps coroutines, destroys at the end of the frame, hands scene loads to the host and fills the
// inspector references a scene leaves empty with blank placeholders (missing art).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static List<MonoBehaviour> deferred;
        static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Timer { public float at; public Action action; public MonoBehaviour owner; public string name; }

        /// <summary>Builds the named scene's objects; set by the host.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>The scenes in build order (index 0 is the first scene).</summary>
        public static string[] BuildScenes = new string[0];
        /// <summary>Called after a scene is built and awake.</summary>
        public static event Action<string> SceneLoaded;
        /// <summary>Exceptions thrown by the game's code, logged as Unity logs them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        // ---- frames
        public static void Frame()
        {
            Time.Advance();
            WWW.Settle();
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started || !mb.isActiveAndEnabled || !mb) continue;
                mb.started = true;
                object r = CallByName(mb, "Start", null);
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.isActiveAndEnabled && mb) CallByName(mb, "Update", null);
            foreach (Timer l in timers.Where(l => l.at <= Time.time).ToList()) { timers.Remove(l); Guard(l.action); }
            Resume(false);
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.isActiveAndEnabled && mb) CallByName(mb, "LateUpdate", null);
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.isActiveAndEnabled && mb) CallByName(mb, "OnGUI", null);
            GUILayout.EndFrame();
            Resume(true);
            FlushDestroy();
            Input.EndFrame();
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s); }
        }

        /// <summary>Runs frames until the given game seconds have passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f) Frame();
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(g => !g.asset && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>Ends the game: destroys every object, DontDestroyOnLoad ones too, and drops coroutines and timers.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear(); coroutines.Clear(); timers.Clear(); destroyQueue.Clear(); Errors.Clear();
            pendingScene = null;
        }

        // ---- scenes
        internal static void RequestScene(string name) { pendingScene = name; }
        internal static string SceneName(int index) { return index >= 0 && index < BuildScenes.Length ? BuildScenes[index] : index.ToString(); }

        public static string ActiveScene { get; private set; } = "";

        /// <summary>Unloads the scene (all but DontDestroyOnLoad) and builds the named one.</summary>
        public static void LoadNow(string name)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            ActiveScene = name;
            Application.loadedLevelName = name;
            var before = new HashSet<GameObject>(objects);
            deferred = new List<MonoBehaviour>();
            try { SceneBuilder?.Invoke(name); }
            finally
            {
                var awake = deferred; deferred = null;
                foreach (GameObject g in objects.Where(g => !before.Contains(g)).ToList())
                    foreach (Component c in g.components.ToList()) FillBlanks(c);
                foreach (MonoBehaviour mb in awake) if (mb && mb.gameObject.activeInHierarchy) Wake(mb);
            }
            SceneLoaded?.Invoke(name);
        }

        // ---- life cycle
        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.gameObject.asset || !c.gameObject.activeInHierarchy) return;
            if (deferred != null) deferred.Add(mb); else Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; CallByName(mb, "Awake", null); }
            if (mb && mb.enabled && mb.gameObject.activeInHierarchy) CallByName(mb, "OnEnable", null);
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            if (g.asset) return;
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (nowActive) { if (deferred != null) deferred.Add(mb); else Wake(mb); }
                else
                {
                    if (mb.awoken && mb.enabled) CallByName(mb, "OnDisable", null);
                    Stop(c => c.owner == mb);
                }
            }
        }

        internal static void QueueDestroy(Object obj) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }

        static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform t in g.transform.Tree().Reverse().ToList())
                {
                    GameObject x = t.gameObject;
                    bool wasActive = x.activeInHierarchy;
                    foreach (Component c in x.components.ToList()) Gone(c, wasActive);
                    x.destroyed = true;
                    objects.Remove(x);
                }
                g.transform.SetParent(null, false);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject, unlike Unity, which
                // refuses to destroy a Transform and logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                Gone(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Gone(Component c, bool wasActive)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (wasActive && mb.enabled) CallByName(mb, "OnDisable", null);
                CallByName(mb, "OnDestroy", null);
            }
            if (c is MonoBehaviour m) { Stop(x => x.owner == m); CancelLater(m, null); }
            c.destroyed = true;
        }

        // ---- messages by name, as Unity finds them (private too)
        internal static object CallByName(MonoBehaviour mb, string name, object arg)
        {
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = mb.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
                methods[key] = m;
            }
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { arg };
            object result = null;
            Guard(() => result = m.Invoke(mb, args));
            return result;
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e);
                Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        // ---- invoke
        internal static void Later(float t, Action a, MonoBehaviour owner = null, string name = null)
        {
            timers.Add(new Timer { at = Time.time + t, action = a, owner = owner, name = name });
        }
        internal static void CancelLater(MonoBehaviour owner, string name) { timers.RemoveAll(l => l.owner == (object)owner && (name == null || l.name == name)); }

        // ---- coroutines
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingOn;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (w)
            {
                case null: return true;
                case WaitForSeconds s: return Time.time >= co.resumeAt - 1e-5f;
                case Coroutine c: return c.done;
                case WWW www: return www.isDone;
                case AsyncOperation op: return op.isDone;
            }
            return true;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator e = co.stack.Peek();
                bool more = false;
                Guard(() => more = e.MoveNext());
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); return; }
                    continue;
                }
                object cur = e.Current;
                if (cur is IEnumerator inner) { co.stack.Push(inner); continue; }
                co.waitingOn = cur;
                if (cur is WaitForSeconds s) co.resumeAt = Time.time + s.seconds;
                if (cur is Coroutine c && c.done) continue;
                return;
            }
        }

        // ---- instantiate
        internal static Transform TransformOf(Object o) { return (o as GameObject)?.transform ?? (o as Component)?.transform; }

        internal static Object Copy(Object original, Transform parent)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null) { Object o = original.Clone(); o.destroyed = false; return o; }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(srcRoot, map);
            copy.name = srcRoot.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Value is Component c) Remap(c, map);
            copy.transform.SetParent(parent, false);
            if (parent == null) { copy.transform.localPosition = srcRoot.transform.position; copy.transform.localRotation = srcRoot.transform.rotation; }
            foreach (Transform t in copy.transform.Tree().ToList())
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Added(mb);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, src.blank);
            dst.SetActiveRaw(src.activeSelf);
            dst.layer = src.layer; dst.tag = src.tag;
            map[src] = dst;
            dst.components.Clear();
            foreach (Component c in src.components)
            {
                var cc = (Component)c.Clone();
                cc.go = dst; cc.destroyed = false;
                if (cc is Transform t) { t.children = new List<Transform>(); t.ClearParent(); }
                if (cc is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
                dst.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children.ToList())
                ((GameObject)CopyTree(child.gameObject, map)).transform.SetParent(dst.transform, false);
            return dst;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && !(o is null) && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
                    else if (v is UnityEventBase ev) f.SetValue(c, ev.Copy());
                    else if (v is Array a && f.FieldType.IsArray)
                    {
                        Array b = (Array)a.Clone();
                        for (int i = 0; i < b.Length; i++) if (b.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) b.SetValue(m, i);
                        f.SetValue(c, b);
                    }
                    else if (v is IList l && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var nl = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object e in l) nl.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                        f.SetValue(c, nl);
                    }
                }
        }

        // ---- blank placeholders
        /// <summary>A blank placeholder: missing art that answers GetChild/Find/GetComponent with blank parts.</summary>
        public static GameObject Blank(string name)
        {
            var g = new GameObject(name, true);
            g.asset = true;
            return g;
        }

        internal static Transform BlankChild(Transform parent, string name)
        {
            var g = new GameObject(name, true);
            g.asset = parent.gameObject.asset;
            g.transform.SetParent(parent, false);
            return g.transform;
        }

        internal static object BlankOf(Type type, string name)
        {
            if (type == typeof(GameObject)) return Blank(name);
            if (typeof(Component).IsAssignableFrom(type))
                return type.IsAbstract ? null : (object)BlankChild(Blank(name + " parent").transform, name).gameObject.GetComponent(type);
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) { var o = (Object)Activator.CreateInstance(type, true); o.name = name; return o; }
            return null;
        }

        /// <summary>Fills the serialized fields a scene would have wired and the host left empty.</summary>
        public static void FillBlanks(object c) { FillBlanks(c, 0); }

        static void FillBlanks(object c, int depth)
        {
            // Nested serializable classes are filled only down to depth 3 here, unlike Unity's
            // serializer, which goes down ten levels.
            if (depth > 3) return;
            Type stop = c is Component ? typeof(Component) : typeof(object);
            for (Type t = c.GetType(); t != stop && t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only public fields are filled here, unlike Unity, which also serializes
                    // private fields marked with SerializeField. Such fields stay as the code left
                    // them.
                    if (f.IsNotSerialized || f.IsInitOnly || !f.IsPublic) continue;
                    if (f.GetCustomAttribute<HideInInspector>() != null) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(c);
                    if (v is Object o ? !(o is null) : v != null)
                    {
                        if (ft.IsClass && ft.IsSerializable && !(v is Object) && ft.Assembly != typeof(string).Assembly) FillBlanks(v, depth + 1);
                        continue;
                    }
                    if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(c, BlankOf(ft, f.Name));
                    else if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray && c is Component owner && owner.gameObject.blank && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                    {
                        // a missing prefab's arrays: blank parts for the indices the code reaches
                        Array a = Array.CreateInstance(ft.GetElementType(), 8);
                        for (int i = 0; i < a.Length; i++) a.SetValue(BlankOf(ft.GetElementType(), f.Name + i), i);
                        f.SetValue(c, a);
                    }
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (typeof(UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft.IsSerializable && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null && ft.Assembly != typeof(string).Assembly)
                    {
                        object n = Activator.CreateInstance(ft);
                        f.SetValue(c, n);
                        FillBlanks(n, depth + 1);
                    }
                }
        }
    }
}
