// The engine stand-in's runtime: scenes and their registry, the object lifecycle (Awake, OnEnable,
// Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy), deferred Destroy, Instantiate,
// coroutines, Invoke and the frame loop that the player drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        /// <summary>Seconds of game time one frame advances (before Time.timeScale).</summary>
        public static float FrameStep = 1f / 30f;

        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<GameObject> sceneRoots = new List<GameObject>();
        static readonly List<GameObject> persistentRoots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Scheduled> scheduled = new List<Scheduled>();
        static int building;
        static int pendingScene = -1;
        static float fixedTime;
        internal static int activeScene = -1;
        public static bool QuitRequested { get; internal set; }

        class Scheduled { public float at, repeat = -1; public Action action; public MonoBehaviour owner; public string method; }

        /// <summary>Forgets every object, scene and static engine state: a fresh play session.</summary>
        public static void Reset()
        {
            scenes.Clear(); sceneRoots.Clear(); persistentRoots.Clear(); behaviours.Clear(); pendingDestroy.Clear();
            coroutines.Clear(); scheduled.Clear(); building = 0; pendingScene = -1; activeScene = -1; fixedTime = 0;
            QuitRequested = false; pointerQueue.Clear(); pointer = null; mousePressed = mouseOver = null;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); SceneManager.ResetEvents(); Resources.Reset();
            EventSystems.EventSystem.current = null;
        }

        // ---- scenes ----
        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : "";
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        internal static void RequestScene(int index, string requested)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene '" + requested + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            pendingScene = index;
        }

        /// <summary>Loads a scene at once (the player's start); later loads wait for the end of the frame.</summary>
        public static void LoadSceneNow(string name)
        {
            int index = SceneIndex(name);
            if (index < 0) { RequestScene(index, name); return; }
            DoLoadScene(index);
        }

        static void DoLoadScene(int index)
        {
            foreach (var root in sceneRoots.ToArray()) DestroyNow(root);
            sceneRoots.Clear();
            activeScene = index;
            Time.levelLoadTime = Time.time;
            Build(scenes[index].build);
            SceneManager.RaiseLoaded(SceneManager.GetActiveScene());
        }

        /// <summary>Runs a builder: objects made inside get Awake/OnEnable only once it has finished.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building--; }
            // Awake and OnEnable for objects made inside a builder wait until the outermost Build
            // returns, then run root by root. In Unity, AddComponent or Instantiate on an active
            // object runs Awake and OnEnable before the call returns.
            if (building == 0) foreach (var root in Roots().ToArray()) ActivateTree(root);
        }

        /// <summary>Takes a GameObject out of the scene: a prefab that only Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            RemoveRoot(go);
            return go;
        }

        internal static void AddRoot(GameObject go)
        {
            go.inScene = true;
            if (go.persistent) { if (!persistentRoots.Contains(go)) persistentRoots.Add(go); }
            else if (!sceneRoots.Contains(go)) sceneRoots.Add(go);
        }
        internal static void RemoveRoot(GameObject go)
        {
            sceneRoots.Remove(go); persistentRoots.Remove(go);
            go.inScene = false;
        }
        internal static void MakePersistent(GameObject root)
        {
            // A child object, or one already persistent, is left as it is with no message. Unity
            // logs a warning that DontDestroyOnLoad only works for root GameObjects.
            if (root.transform.parent != null || root.persistent) return;
            sceneRoots.Remove(root);
            root.persistent = true;
            if (root.inScene) persistentRoots.Add(root);
        }

        /// <summary>The scene's roots, then the persistent (DontDestroyOnLoad) roots.</summary>
        public static IEnumerable<GameObject> Roots() => sceneRoots.Where(r => !r.destroyed).Concat(persistentRoots.Where(r => !r.destroyed));

        internal static bool IsLive(GameObject go) => go != null && !go.destroyed && go.transform.root.gameObject.inScene;

        public static IEnumerable<GameObject> AllObjects(bool includeInactive)
        {
            foreach (var root in Roots().ToArray())
                foreach (var go in Tree(root))
                    if (includeInactive || go.activeInHierarchy) yield return go;
        }
        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var g in Tree(child.gameObject)) yield return g;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject)) return AllObjects(includeInactive);
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.all.Where(o => !o.destroyed && type.IsInstanceOfType(o));
            return AllObjects(includeInactive).SelectMany(g => g.GetComponents(type));
        }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour b) behaviours.Add(b);
            if (building > 0 || !IsLive(c.gameObject) || !c.gameObject.activeInHierarchy) return;
            if (c is MonoBehaviour mb) AwakeAndEnable(mb);
        }

        static void AwakeAndEnable(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.onEnabled = true; Call(b, "OnEnable"); }
        }

        static void ActivateTree(GameObject root)
        {
            if (!IsLive(root)) return;
            foreach (var go in Tree(root).ToArray())
            {
                if (!go.activeInHierarchy || go.destroyed) continue;
                foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) if (!b.destroyed) AwakeAndEnable(b);
            }
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (building > 0 || !IsLive(go)) return;
            if (nowActive) { ActivateTree(go); return; }
            foreach (var g in Tree(go).ToArray())
                foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    StopCoroutines(b, c => true);
                    if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                }
        }

        internal static void EnabledChanged(Behaviour beh)
        {
            if (!(beh is MonoBehaviour b) || building > 0 || !IsLive(b.gameObject) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) AwakeAndEnable(b);
            else if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
        }

        /// <summary>OnTransformChildrenChanged to the enabled scripts of a transform whose children changed.</summary>
        internal static void ChildrenChanged(Transform t)
        {
            if (t != null) foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToArray()) if (b.onEnabled) Call(b, "OnTransformChildrenChanged");
        }

        internal static void ReplaceTransform(GameObject go, Transform t)
        {
            var old = go.transform;
            t.m_GameObject = go; t.m_Parent = old.m_Parent; t.children = old.children;
            t.m_LocalPosition = old.m_LocalPosition; t.m_LocalRotation = old.m_LocalRotation; t.m_LocalScale = old.m_LocalScale;
            foreach (var c in t.children) c.m_Parent = t;
            if (old.m_Parent != null) old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = t;
            go.components[0] = t;
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj) { if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj); }

        public static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = Tree(go).ToArray();
                foreach (var g in tree)
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                        if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                foreach (var g in tree)
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                        if (b.awoken && !b.destroyed) Call(b, "OnDestroy");
                var parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform); else RemoveRoot(go);
                foreach (var g in tree)
                {
                    foreach (var c in g.components) { c.destroyed = true; if (c is MonoBehaviour b) Forget(b); }
                    g.destroyed = true;
                }
                ChildrenChanged(parent);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is MonoBehaviour b)
                {
                    if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                    if (b.awoken) Call(b, "OnDestroy");
                    Forget(b);
                }
                c.gameObject?.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Forget(MonoBehaviour b)
        {
            behaviours.Remove(b);
            StopCoroutines(b, c => true);
            scheduled.RemoveAll(s => ReferenceEquals(s.owner, b));
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Component oc)
            {
                var go = (GameObject)Clone(oc.gameObject, parent, worldPositionStays, position, rotation);
                int index = oc.gameObject.components.IndexOf(oc);
                return go.components[index];
            }
            if (!(original is GameObject source))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CloneCopier.CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) ScriptableObject.all.Add(so);
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            building++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (var pair in map)
                    if (pair.Key is Component) CloneCopier.CopyFields(pair.Key, pair.Value, map);
                clone.name = source.name + "(Clone)";
                var t = clone.transform;
                if (parent != null)
                {
                    Vector3 wp = source.transform.position; Quaternion wr = source.transform.rotation;
                    t.m_Parent = parent; parent.children.Add(t);
                    if (worldPositionStays) { t.position = wp; t.rotation = wr; }
                }
                else AddRoot(clone);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
            }
            finally { building--; }
            foreach (var c in map.Values.OfType<MonoBehaviour>()) behaviours.Add(c);
            if (building == 0 && IsLive(clone) && clone.activeInHierarchy) ActivateTree(clone);
            ChildrenChanged(parent);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(true) { name = source.name, tag = source.tag, layer = source.layer };
            go.m_Active = source.activeSelf;
            map[source] = go;
            foreach (var c in source.components)
            {
                if (c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var cg = CloneTree(child.gameObject, map);
                cg.transform.m_Parent = go.transform;
                go.transform.children.Add(cg.transform);
            }
            return go;
        }

        // ---- reflection calls ----
        static readonly Dictionary<(Type, string, Type), MethodInfo> methodCache = new Dictionary<(Type, string, Type), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            var key = (type, name, arg?.GetType());
            if (methodCache.TryGetValue(key, out var cached)) return cached;
            MethodInfo found = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (arg == null ? ps[0].HasDefaultValue || !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))))
                    {
                        if (found == null || (arg != null && ps.Length == 1)) found = m;
                    }
                }
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a message method by name (private too); a returned IEnumerator runs as a coroutine.</summary>
        internal static bool CallMethod(Object target, string name, object arg, bool withArg)
        {
            var m = FindMethod(target.GetType(), name, withArg ? arg : null);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg ?? (m.GetParameters()[0].HasDefaultValue ? m.GetParameters()[0].DefaultValue : null) };
            try
            {
                var result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb && mb.gameObject != null && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        static void Call(MonoBehaviour b, string name) => CallMethod(b, name, null, false);
        internal static void CallAwake(ScriptableObject so) { CallMethod(so, "Awake", null, false); CallMethod(so, "OnEnable", null, false); }

        public static void Broadcast(string message, object arg = null)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.isActiveAndEnabled && IsLive(b.gameObject)) CallMethod(b, message, arg, arg != null);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner && which(c)).ToArray()) { c.done = true; coroutines.Remove(c); }
        }

        static void Step(Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            c.waitingOn = null;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.waitingOn = current;
                if (current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                // End-of-frame waits resume in the order they were made.
                if (current is WaitForEndOfFrame) { coroutines.Remove(c); coroutines.Add(c); }
                return;
            }
        }

        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

        static bool Ready(Coroutine c)
        {
            switch (c.waitingOn)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-5f;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case WaitForEndOfFrame _: return false;
                default: return true;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                if (endOfFrame ? c.waitingOn is WaitForEndOfFrame : (c.steppedFrame != Time.frameCount && Ready(c))) Step(c);
            }
        }

        // ---- Invoke and timed actions ----
        internal static void Schedule(float at, Action action) => scheduled.Add(new Scheduled { at = at, action = action });
        internal static void ScheduleInvoke(MonoBehaviour owner, string method, float delay, float repeat) =>
            scheduled.Add(new Scheduled { at = Time.time + delay, repeat = repeat, owner = owner, method = method });
        internal static void CancelInvoke(MonoBehaviour owner, string method) => scheduled.RemoveAll(s => s.owner == owner && (method == null || s.method == method));

        static void RunScheduled()
        {
            foreach (var s in scheduled.Where(s => Time.time >= s.at - 1e-5f).OrderBy(s => s.at).ToArray())
            {
                if (!scheduled.Contains(s)) continue;
                if (s.repeat > 0) s.at += s.repeat; else scheduled.Remove(s);
                if (s.action != null) s.action();
                else if (!s.owner.destroyed && s.owner.gameObject.activeInHierarchy) CallMethod(s.owner, s.method, null, false);
            }
        }

        // ---- the frame ----
        static IEnumerable<MonoBehaviour> Running() => behaviours.ToArray().Where(b => !b.destroyed && b.awoken && b.isActiveAndEnabled && IsLive(b.gameObject));

        static void RunStarts()
        {
            foreach (var b in Running()) if (!b.started) { b.started = true; Call(b, "Start"); }
        }

        /// <summary>Runs one frame: input, FixedUpdate, Start, Update, Invoke, coroutines, LateUpdate, end of frame, destroys, scene load.</summary>
        public static void Frame()
        {
            // Game time advances by the fixed FrameStep each frame (scaled by Time.timeScale
            // inside Time.Advance), not by measured real time as in Unity. With the default 1/30
            // and a timeScale of 1, thirty frames make one second of Time.time.
            Time.Advance(FrameStep);
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime) { fixedTime -= Time.fixedDeltaTime; foreach (var b in Running()) Call(b, "FixedUpdate"); }
            // Input reaches the scripts as the event system's Update would: after every Start, and
            // what it makes starts before its first Update.
            RunStarts();
            DispatchPointer();
            RunStarts();
            foreach (var b in Running()) if (b.started) Call(b, "Update");
            RunScheduled();
            ResumeCoroutines(false);
            foreach (var b in Running()) if (b.started) Call(b, "LateUpdate");
            ResumeCoroutines(true);
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray(); pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; DoLoadScene(s); }
            Input.EndFrame();
        }

        /// <summary>Sends OnApplicationPause to every running script.</summary>
        public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);

        /// <summary>OnApplicationQuit to every running script, then PlayerPrefs are written.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }
}
