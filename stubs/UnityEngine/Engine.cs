// Stand-in for the Unity engine's player loop: scenes and prefabs registered by the host, the frame
// (Start, Update, coroutines, end of frame, deferred Destroy, scene load), messages found by name,
// and the pointer events the host sends. This is the host-facing part that stubs/Player calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static bool buildingAsset, building;
        internal static int created;
        internal static int frame;
        internal static string sceneToLoad;
        static readonly List<Action> input = new List<Action>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Builds a prefab asset: it is in no scene, no message runs on it and no Find sees it.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            buildingAsset = true;
            try { prefabs[path] = build(); }
            finally { buildingAsset = false; }
        }

        /// <summary>Ends every object, kept ones too, and clears the scene, as a new run of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            input.Clear();
            sceneToLoad = null;
            QuitRequested = false;
            SceneManager.ResetEvents();
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();

        public static IEnumerable<GameObject> Roots => SceneObjects().Where(g => g.transform.parent == null);

        public static void LoadScene(string name)
        {
            foreach (GameObject go in Roots.Where(g => !g.kept).ToList()) DestroyNow(go);
            SceneManager.active = new Scene { name = name };
            int first = objects.Count;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            List<Component> built = objects.Skip(first).Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
            foreach (Component c in Sorted(built)) Awaken(c);
            SceneManager.RaiseLoaded(SceneManager.active);
        }

        /// <summary>Runs one frame of 1/60 s of game time.</summary>
        public static void RunFrame()
        {
            frame++;
            Time.time += 1f / 60f;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            // This loop sends only Start and Update. Unity also sends FixedUpdate and LateUpdate
            // each frame, which never run here.
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) if (b.isActiveAndEnabled && !b.destroyed) Send(b, "Update");
            List<Action> events = input.ToList();
            input.Clear();
            foreach (Action e in events) e();
            foreach (Coroutine c in coroutines.ToList()) if (!(c.wait is WaitForEndOfFrame)) c.Step();
            foreach (Coroutine c in coroutines.ToList()) if (c.wait is WaitForEndOfFrame) c.Step(true);
            coroutines.RemoveAll(c => c.done);
            List<Object> dead = pendingDestroy.ToList();
            pendingDestroy.Clear();
            foreach (Object o in dead) DestroyNow(o);
            objects.RemoveAll(g => g.destroyed);
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        public static void RunSeconds(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60) && !QuitRequested; i++) RunFrame();
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            Sorted(SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .Where(b => b.enabled && b.awoken)).Cast<MonoBehaviour>().ToList();

        static IEnumerable<Component> Sorted(IEnumerable<Component> list) =>
            list.OrderBy(c => c.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0).ThenBy(c => c.order);

        internal static void Wake(GameObject go)
        {
            if (go.asset || building) return;
            foreach (Component c in Sorted(go.GetComponentsInChildren<Component>())) Awaken(c);
        }

        internal static void Wake(Component c) => Awaken(c);

        static void Awaken(Component c)
        {
            if (!c.gameObject.activeInHierarchy || c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed) Send(c, "OnEnable");
        }

        internal static void Disable(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.GetComponentsInChildren<Component>())
            {
                if (c is Behaviour b && b.enabled && c.awoken) Send(c, "OnDisable");
                foreach (Coroutine r in coroutines) if (r.owner == c) r.done = true;
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Component comp)
            {
                if (comp is Behaviour b && b.enabled && comp.awoken && comp.gameObject.activeInHierarchy) Send(comp, "OnDisable");
                if (comp.awoken) Send(comp, "OnDestroy");
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                return;
            }
            GameObject go = (GameObject)o;
            Disable(go);
            foreach (Component c in go.GetComponentsInChildren<Component>(true))
            {
                if (c.awoken) Send(c, "OnDestroy");
                foreach (Coroutine r in coroutines) if (r.owner == c) r.done = true;
            }
            foreach (Component c in go.GetComponentsInChildren<Component>(true)) { c.destroyed = true; c.gameObject.destroyed = true; }
            go.transform.SetParent(null);
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static void Send(Component c, string message)
        {
            if (!messages.TryGetValue((c.GetType(), message), out MethodInfo m))
            {
                for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(c.GetType(), message)] = m;
            }
            if (m == null) return;
            // The return value is dropped, so a Start or other message declared to return
            // IEnumerator never runs its body here. Unity starts such a message as a coroutine.
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        // Pointer input, sent to one object's active and enabled components in the next frame, after
        // the Updates and before the coroutines, as an event system updating last would.
        static IEnumerable<T> Handlers<T>(GameObject go) =>
            go.activeInHierarchy ? go.components.Where(c => !(c is Behaviour b) || b.enabled).OfType<T>().ToList() : Enumerable.Empty<T>();

        /// <summary>
        /// Only the named object's own components get the event. Unity's event system passes it up
        /// to the nearest parent with a handler when the object itself has none.
        /// </summary>
        static void Each<T>(GameObject go, Action<T> call) => input.Add(() =>
        {
            foreach (T h in Handlers<T>(go))
            {
                try { call(h); }
                catch (Exception e) { LogException(e); }
            }
        });

        /// <summary>
        /// Only the click is sent, with no pointer down or up before it, and no raycast decides
        /// which object was hit, unlike Unity's event system.
        /// </summary>
        public static void Click(GameObject go)
        {
            var data = new PointerEventData { position = go.transform.position };
            Each<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            Each<Button>(go, b => b.onClick.Invoke());
        }

        public static void Enter(GameObject go) => Each<IPointerEnterHandler>(go, h => h.OnPointerEnter(new PointerEventData()));

        public static void Exit(GameObject go) => Each<IPointerExitHandler>(go, h => h.OnPointerExit(new PointerEventData()));

        /// <summary>
        /// No IDropHandler on the target is called here, unlike Unity, which sends OnDrop to the
        /// object under the pointer when a drag ends.
        /// </summary>
        public static void Drag(GameObject go, GameObject target)
        {
            var data = new PointerEventData { position = target.transform.position };
            Each<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            Each<IDragHandler>(go, h => h.OnDrag(data));
            Each<IEndDragHandler>(go, h => h.OnEndDrag(data));
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal float waitUntil;
        internal bool done;

        internal void Step(bool endOfFrame = false)
        {
            if (done) return;
            if (owner == null || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (!endOfFrame && waitFrame == Engine.frame && !(wait is WaitForEndOfFrame)) return;
            switch (wait)
            {
                case WaitForSeconds _ when Time.time < waitUntil: return;
                case WaitUntil w when !w.predicate(): return;
                case Coroutine inner when !inner.done: return;
            }
            while (true)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.LogException(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                wait = top.Current;
                waitFrame = Engine.frame;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                if (wait is WaitForSeconds s) waitUntil = Time.time + s.seconds;
                return;
            }
        }
    }
}
