// Stand-in for the Unity engine: Host is what the Unity player does around the scripts, for the
// example and the tests to drive: the scene's objects, the frame loop (Awake, OnEnable, Start,
// FixedUpdate, Update, invokes, coroutines, LateUpdate, end of frame), SendMessage, Instantiate's
// copy, input and scene loads. It is no part of Unity's own API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Pending { public MonoBehaviour owner; public string method; public float at, rate; }

        internal static List<GameObject> all = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool buildingAsset;
        static List<Component> deferred;
        static float fixedAccumulator;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Every error and exception the scripts logged (Debug.LogError, a failed SendMessage, an exception in a message).</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Every Debug.Log and Debug.LogWarning line.</summary>
        public static readonly List<string> Logs = new List<string>();
        /// <summary>True once the game asked to quit (Application.Quit).</summary>
        public static bool QuitRequested;
        /// <summary>The frame counter.</summary>
        public static int FrameCount;

        internal static IEnumerable<GameObject> SceneObjects() { return all.Where(g => !g.isAsset && !g.destroyed).ToList(); }

        /// <summary>Forgets every object, input, saved pref, resource and scene state, as a new start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject g in all) g.destroyed = true;
            all.Clear(); pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear();
            deferred = null; buildingAsset = false; fixedAccumulator = 0;
            Errors.Clear(); Logs.Clear(); QuitRequested = false; FrameCount = 0;
            Time.time = 0; Time.deltaTime = 0.02f; Time.timeScale = 1;
            Input.Reset(); PlayerPrefs.Reset(); Resources.registry.Clear(); Application.Reset();
            Screen.Reset(); Cursor.visible = true; Cursor.lockState = CursorLockMode.None;
            EventSystems.EventSystem.current = null; GUI.pressed = null; QualitySettings.level = 2;
            Terrain.activeTerrain = null;
        }

        /// <summary>Objects made from here to EndScene are a scene being loaded: their Awake and OnEnable run at EndScene, after the test or the example has wired their fields.</summary>
        public static void BeginScene() { deferred = new List<Component>(); }
        public static void EndScene()
        {
            List<Component> list = deferred;
            deferred = null;
            foreach (Component c in list)
                if (!c.destroyed && c.gameObject.activeInHierarchy) Enable(c as MonoBehaviour);
        }

        /// <summary>An asset (a prefab): not in the scene, it runs nothing; Instantiate copies it into the scene.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            buildingAsset = true;
            try
            {
                GameObject go = new GameObject(name);
                foreach (Type t in components) go.AddComponent(t);
                return go;
            }
            finally { buildingAsset = false; }
        }
        /// <summary>Makes an object, and its children, an asset.</summary>
        public static void MakeAsset(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants()) t.gameObject.isAsset = true;
        }

        /// <summary>Runs one frame of dt seconds (unscaled).</summary>
        public static void Frame(float dt = 0.02f)
        {
            FrameCount++;
            Input.BeginFrame();
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            // The fixed step here is 0.02 seconds times Time.timeScale, counted in scaled time, so
            // FixedUpdate runs once per 0.02 s of unscaled time whatever the scale. For example,
            // at timeScale 0.5 and dt 0.02, deltaTime is 0.01 and the step is 0.01, so one
            // FixedUpdate runs each frame with deltaTime 0.01. Unity keeps Time.fixedDeltaTime
            // (0.02 by default, settable) in scaled time, so it would run every other frame with
            // 0.02. This stub also has no Time.maximumDeltaTime cap on catch-up steps after a long
            // frame.
            while (fixedAccumulator >= 0.02f * Time.timeScale && Time.timeScale > 0)
            {
                fixedAccumulator -= 0.02f * Time.timeScale;
                float keep = Time.deltaTime;
                Time.deltaTime = 0.02f * Time.timeScale;
                foreach (MonoBehaviour b in Live()) Call(b, "FixedUpdate");
                Time.deltaTime = keep;
            }
            foreach (MonoBehaviour b in Live()) Call(b, "Update");
            foreach (Pending p in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToList())
            {
                if (p.owner.destroyed) { invokes.Remove(p); continue; }
                if (p.rate >= 0) p.at += Math.Max(p.rate, 0.0001f); else invokes.Remove(p);
                Call(p.owner, p.method);
            }
            foreach (Coroutine c in coroutines.ToList())
                if (!(c.wait is WaitForEndOfFrame) && c.resumeAt <= Time.time) Step(c);
            foreach (GameObject g in all.ToArray())
                if (!g.isAsset && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (c is NavMeshAgent a) a.Move(Time.deltaTime);
            Application.TickAsync();
            foreach (MonoBehaviour b in Live()) Call(b, "LateUpdate");
            foreach (Coroutine c in coroutines.ToList())
                if (c.wait is WaitForEndOfFrame) Step(c);
            EndOfFrame();
        }

        /// <summary>Runs frames of dt seconds for the given number of seconds.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
        }
        public static void Frames(int count, float dt = 0.02f) { for (int i = 0; i < count; i++) Frame(dt); }

        /// <summary>Saves the player prefs to their file, as the player does when the game ends.</summary>
        public static void Shutdown() { PlayerPrefs.Save(); }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject g in all.ToArray())
                if (!g.isAsset && g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is MonoBehaviour b && b.enabled && b.started && !b.destroyed) live.Add(b);
            return live;
        }

        static void RunStarts()
        {
            while (true)
            {
                List<MonoBehaviour> todo = new List<MonoBehaviour>();
                foreach (GameObject g in all.ToArray())
                    if (!g.isAsset && g.activeInHierarchy)
                        foreach (Component c in g.components)
                            if (c is MonoBehaviour b && b.enabled && b.awoken && !b.started && !b.destroyed) todo.Add(b);
                if (todo.Count == 0) return;
                foreach (MonoBehaviour b in todo)
                {
                    if (b.destroyed || b.started) continue;
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> d in pendingDestroy.Where(p => p.Value <= Time.time).ToList())
            {
                pendingDestroy.Remove(d);
                DestroyNow(d.Key);
            }
            Application.EndOfFrame();
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (GameObject g in go.transform.SelfAndDescendants().Reverse().Select(t => t.gameObject).ToList())
                {
                    foreach (Component c in g.components.ToList()) RemoveComponent(c);
                    g.destroyed = true;
                    all.Remove(g);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (o is Transform tr) DestroyNow(tr.gameObject);
            else if (o is Component c) { c.gameObject.components.Remove(c); RemoveComponent(c); }
            else o.destroyed = true;
        }

        static void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour b && !c.gameObject.isAsset)
            {
                if (b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
                if (b.awoken) Call(b, "OnDestroy");
                coroutines.RemoveAll(k => k.owner == (object)b);
                invokes.RemoveAll(k => k.owner == (object)b);
            }
            c.destroyed = true;
        }

        // ---- lifecycle -------------------------------------------------------------------------

        internal static void Added(Component c)
        {
            if (c.gameObject.isAsset || !(c is MonoBehaviour b)) return;
            if (deferred != null) { deferred.Add(c); return; }
            if (c.gameObject.activeInHierarchy) Enable(b);
        }

        static void Enable(MonoBehaviour b)
        {
            if (b == null || b.gameObject.isAsset) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.enableCalled && !b.destroyed && b.gameObject.activeInHierarchy) { b.enableCalled = true; Call(b, "OnEnable"); }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            foreach (Transform t in go.transform.SelfAndDescendants().ToList())
            {
                if (t.gameObject.activeInHierarchy != nowActive) continue;
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (nowActive)
                    {
                        if (deferred != null) { if (!deferred.Contains(b)) deferred.Add(b); }
                        else Enable(b);
                    }
                    else
                    {
                        coroutines.RemoveAll(k => k.owner == (object)b);
                        if (b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || !b.awoken || b.gameObject.isAsset || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Enable(b);
            else if (b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
        }

        // ---- calling scripts -------------------------------------------------------------------

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
            methods[key] = m;
            return m;
        }

        static IEnumerable<MethodInfo> Methods(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name) yield return m;
        }

        static void Call(MonoBehaviour b, string name) { Invoke(b, FindMethod(b.GetType(), name, 0), null); }

        static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            if (m == null || b.destroyed) return;
            try
            {
                object r = m.Invoke(b, args);
                if (r is IEnumerator e) b.StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Exception inner = ex.InnerException ?? ex;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + " in " + b.GetType().Name + "." + m.Name + "\n" + inner.StackTrace);
            }
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                List<MethodInfo> found = Methods(b.GetType(), name).ToList();
                if (found.Count == 0) continue;
                received = true;
                MethodInfo one = found.FirstOrDefault(m => m.GetParameters().Length == 1 &&
                    (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
                MethodInfo none = found.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (one != null && (value != null || none == null)) Invoke(b, one, new[] { value });
                else if (none != null) Invoke(b, none, null);
                else Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + ": the value " + (value == null ? "null" : value.GetType().Name) + " does not fit its parameter");
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Step(Coroutine c)
        {
            if (c.done) return;
            if (c.owner.destroyed) { c.done = true; coroutines.Remove(c); return; }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception ex)
            {
                Debug.LogError(ex.GetType().Name + ": " + ex.Message + " in a coroutine of " + c.owner.GetType().Name + "\n" + ex.StackTrace);
                more = false;
            }
            if (!more) { c.done = true; coroutines.Remove(c); return; }
            c.wait = c.routine.Current;
            WaitForSeconds w = c.wait as WaitForSeconds;
            // Only WaitForSeconds delays a coroutine here, and only WaitForEndOfFrame moves it to
            // after LateUpdate. Any other yielded value, including WaitForFixedUpdate or a
            // Coroutine, resumes it on the next frame after Update. Unity resumes
            // WaitForFixedUpdate after the fixed step, and it waits for a yielded Coroutine to
            // finish.
            c.resumeAt = w != null ? Time.time + w.seconds : Time.time;
        }

        // ---- Instantiate ---------------------------------------------------------------------

        internal static Object Clone(Object original)
        {
            if (original is Component comp)
            {
                Dictionary<object, object> m = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                CloneTree(comp.gameObject, m);
                return (Object)m[comp];
            }
            if (original is GameObject go)
            {
                Dictionary<object, object> m = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                return CloneTree(go, m);
            }
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, original.GetType(), typeof(Object), new Dictionary<object, object>(ReferenceEqualityComparer.Instance), true);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject root, Dictionary<object, object> map)
        {
            List<KeyValuePair<Component, Component>> made = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyNode(root, null, map, made);
            copy.name = root.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in made)
            {
                Component from = pair.Key, c = pair.Value;
                bool engine = from.GetType().Namespace != null && from.GetType().Namespace.StartsWith("UnityEngine");
                Type stop = from is MonoBehaviour ? typeof(MonoBehaviour) : from is Behaviour ? typeof(Behaviour) : typeof(Component);
                CopyFields(from, c, from.GetType(), stop, map, engine);
                if (from is Behaviour fb) ((Behaviour)c).SetEnabledSilently(fb.enabled);
            }
            if (copy.activeInHierarchy)
                foreach (Component c in made.Select(p => p.Value)) if (c.gameObject.activeInHierarchy) { if (deferred != null) deferred.Add(c); else Enable(c as MonoBehaviour); }
            return copy;
        }

        static GameObject CopyNode(GameObject from, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> made)
        {
            GameObject go = new GameObject(from.name);
            go.isAsset = false;
            go.tag = from.tag; go.layer = from.layer;
            go.SetActiveSilently(from.activeSelf);
            if (from.transform is RectTransform rt)
            {
                RectTransform nrt = new RectTransform();
                nrt.gameObject = go;
                go.transform.ReplaceWith(nrt);
                nrt.anchoredPosition = rt.anchoredPosition;
            }
            map[from] = go; map[from.transform] = go.transform;
            go.transform.localPosition = from.transform.localPosition;
            go.transform.localRotation = from.transform.localRotation;
            go.transform.localScale = from.transform.localScale;
            if (parent != null) { go.transform.SetParentSilently(parent); }
            foreach (Component c in from.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
                made.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in from.transform.children) CopyNode(child.gameObject, go.transform, map, made);
            return go;
        }

        static bool Serialized(FieldInfo f, bool engine)
        {
            if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly && !engine) return false;
            if (engine) return true;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsArray) return SerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableElement(t.GetGenericArguments()[0]);
            return SerializableElement(t);
        }
        static bool SerializableElement(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.Namespace == "UnityEngine" && t.IsValueType)
                || (t.IsSerializable && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t));
        }

        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<object, object> map, bool engine)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f, engine)) f.SetValue(to, Remap(f.GetValue(from), map, engine));
        }

        static object Remap(object v, Dictionary<object, object> map, bool engine)
        {
            if (v == null) return null;
            object m;
            // The map is shared by the whole cloned tree, so a [Serializable] plain object that
            // two fields point at is copied once and both copies point at the same instance.
            // Unity's serializer, outside [SerializeReference], gives each field its own copy.
            // Unity also fills a null field of such a class with a new instance, where this stub
            // leaves it null.
            if (map.TryGetValue(v, out m)) return m;
            if (v is Object || v is string || v.GetType().IsValueType || v is Delegate) return v;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map, engine), i);
                return n;
            }
            if (v is IList list && t.IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (object e in list) n.Add(Remap(e, map, engine));
                return n;
            }
            if (t.IsSerializable && !(v is IDictionary))
            {
                object n = Activator.CreateInstance(t, true);
                map[v] = n;
                CopyFields(v, n, t, typeof(object), map, engine);
                return n;
            }
            return v;
        }
    }
}
