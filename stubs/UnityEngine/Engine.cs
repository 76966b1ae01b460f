// Stand-in for the Unity engine: the host's side of it, which the start (example/) drives.
// It keeps the scene's objects, wakes components, steps frames, coroutines, deferred destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static AsyncOperation pendingLoad;
        internal static bool building;
        /// <summary>Set when Application.Quit is called.</summary>
        public static bool quitRequested;
        internal static readonly List<KeyValuePair<GameObject, Collider2D>> contacts = new List<KeyValuePair<GameObject, Collider2D>>();
        /// <summary>The copies Object.Instantiate made, for the host to watch what they show; the host empties it.</summary>
        public static readonly List<GameObject> instantiated = new List<GameObject>();

        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;
        /// <summary>Builds a prefab outside every scene and registers it for Resources.Load.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            building = true;
            try { GameObject prefab = build(); roots.Remove(prefab.transform); resources[path] = prefab; }
            finally { building = false; }
        }
        /// <summary>Registers a picture for Resources.Load.</summary>
        public static void RegisterSprite(string path, Sprite sprite) => resources[path] = sprite;

        /// <summary>Forgets every object, coroutine, resource and setting, for a new game in the same process.</summary>
        public static void Reset()
        {
            roots.Clear(); coroutines.Clear(); destroyQueue.Clear(); sceneBuilders.Clear(); resources.Clear(); contacts.Clear(); instantiated.Clear();
            pendingLoad = null; quitRequested = false; Time.timeScale = 1; Input.Clear(); Input.axes.Clear();
        }

        /// <summary>A trigger contact begins or ends, as the physics would report it; while it lasts OnTriggerStay2D comes each frame.
        /// False where there is no contact: the other has no collider, or a contact that is not there ends.</summary>
        public static bool Touch(GameObject go, GameObject other, bool begin)
        {
            var pair = new KeyValuePair<GameObject, Collider2D>(go, other.GetComponent<Collider2D>());
            if (pair.Value == null || contacts.RemoveAll(p => p.Key == go && p.Value == pair.Value) == 0 && !begin) return false;
            if (begin) contacts.Add(pair);
            go.Receive(begin ? "OnTriggerEnter2D" : "OnTriggerExit2D", pair.Value);
            return true;
        }

        /// <summary>Invokes a script's method; an exception in it surfaces as the script's own.</summary>
        public static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }
        public static bool HasPendingCoroutines => coroutines.Exists(c => !c.done) || pendingLoad != null;

        /// <summary>Every object of the loaded scenes, depth first.</summary>
        public static IEnumerable<GameObject> All()
        {
            foreach (var root in roots.ToArray())
                foreach (var go in Walk(root)) yield return go;
        }
        static IEnumerable<GameObject> Walk(Transform t)
        {
            if (t.destroyed) yield break;
            yield return t.gameObject;
            foreach (var child in t.children.ToArray())
                foreach (var go in Walk(child)) yield return go;
        }

        /// <summary>Builds a scene with the registered builder, then wakes its objects, as a scene load does.</summary>
        public static void LoadScene(string name)
        {
            foreach (var root in roots.ToArray()) if (!root.gameObject.keep) DestroyNow(root.gameObject);
            building = true;
            try { sceneBuilders[name](); }
            finally { building = false; }
            SceneManager.active = new Scene(name);
            foreach (var root in roots.ToArray()) Refresh(root.gameObject);
        }

        /// <summary>Brings an object and its children in line with their active state: Awake, OnEnable, OnDisable; a hidden object's coroutines stop
        /// and its trigger contacts end, with OnTriggerExit2D to both sides.</summary>
        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is Behaviour b) Refresh(b);
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
            if (go.activeInHierarchy) return;
            foreach (var co in coroutines) if (co.owner.go == go) co.done = true;
            foreach (var pair in contacts.FindAll(p => p.Key == go || p.Value.go == go))
            {
                contacts.Remove(pair);
                pair.Key.Receive("OnTriggerExit2D", pair.Value);
                pair.Value.go.Receive("OnTriggerExit2D", pair.Key.GetComponent<Collider2D>());
            }
        }
        internal static void Refresh(Behaviour b)
        {
            if (building || b.destroyed) return;
            bool active = b.go.activeInHierarchy;
            if (active && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
            bool on = active && b.enabled;
            if (on == b.wasEnabled || !b.awoken) return;
            b.wasEnabled = on;
            Call(b, on ? "OnEnable" : "OnDisable");
        }

        /// <summary>A script's own method of that name, public or private (with no parameters when types are given).</summary>
        internal static MethodInfo ScriptMethod(Component c, string method, Type[] types)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = types == null ? t.GetMethod(method, flags) : t.GetMethod(method, flags, null, types, null);
                if (m != null) return m;
            }
            return null;
        }

        internal static void Call(Component c, string method)
        {
            MethodInfo m = ScriptMethod(c, method, Type.EmptyTypes);
            if (m == null) return;
            try
            {
                object result = Invoke(m, c, null);
                if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
            }
            catch (Exception e) { Debug.Log(e.GetType().Name + ": " + e.Message + " (" + c.GetType().Name + "." + method + ")\n" + e.StackTrace); }
        }

        /// <summary>One frame: Start, Update, physics, coroutines, destroys, scene loads; then the frame's input is cleared.</summary>
        public static void Frame()
        {
            foreach (var go in new List<GameObject>(All()))
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.isActiveAndEnabled && !b.destroyed && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (var pair in contacts.ToArray()) pair.Key.Receive("OnTriggerStay2D", pair.Value);
            foreach (var go in new List<GameObject>(All()))
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
            foreach (var go in All())
                if (go.activeInHierarchy && go.GetComponent<Rigidbody2D>() is Rigidbody2D rb)
                    go.transform.position += (Vector3)rb.velocity * FrameTime * Time.timeScale;
            float dt = FrameTime * Time.timeScale;
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.wait > 0) { co.wait -= dt; if (co.wait > 1e-4f) continue; }
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var obj in destroyQueue.ToArray()) DestroyNow(obj);
            destroyQueue.Clear();
            if (pendingLoad != null)
            {
                if (pendingLoad.loaded) { pendingLoad.isDone = true; pendingLoad = null; }
                else { LoadScene(pendingLoad.sceneName); pendingLoad.loaded = true; }
            }
            Input.Clear();
        }

        internal static void Step(Coroutine co)
        {
            if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; return; }
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); co.done = true; return; }
            if (!more) { co.done = true; return; }
            switch (co.routine.Current)
            {
                case WaitForSeconds w: co.wait = w.seconds; return;
                case WaitForFixedUpdate _: co.wait = FrameTime; return; // no fixed step while the time scale is 0
                default: co.wait = 0; return;
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                go.SetActive(false);
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform); else roots.Remove(go.transform);
                foreach (var c in go.components) { c.destroyed = true; Call(c, "OnDestroy"); }
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b) b.enabled = false;
                c.go.components.Remove(c);
                c.destroyed = true;
            }
        }

        /// <summary>Deep-copies an object with its children and components; references inside it point at the copies.</summary>
        internal static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            bool wasBuilding = building;
            building = true;
            GameObject copy = CloneTree(src, parent, map);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            building = wasBuilding;
            copy.name = src.name + "(Clone)";
            return copy;
        }
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(src.name) { tag = src.tag, activeSelf_ = src.activeSelf_ };
            copy.transform.SetParent(parent);
            map[src] = copy;
            map[src.transform] = copy.transform;
            var st = (RectTransform)src.transform; var ct = (RectTransform)copy.transform;
            ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
            ct.pivot = st.pivot; ct.anchorMin = st.anchorMin; ct.anchorMax = st.anchorMax; ct.sizeDelta = st.sizeDelta;
            foreach (var c in src.components)
                if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
            foreach (var child in src.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool ours = t.Assembly == typeof(Engine).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!ours && !f.IsPublic) continue;
                    object v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
                    f.SetValue(to, v);
                }
            }
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
        }
    }
}
