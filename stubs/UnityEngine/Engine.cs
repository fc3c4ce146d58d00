// Stand-in for the Unity engine's player loop, as the start program (host/) drives it: scenes
// registered by index and name and built in code, frames on a simulated clock (no waiting on the
// wall clock), the pointer and keys as typed input. Not an engine API: the host's side of it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Length of one simulated frame in unscaled seconds.</summary>
        public const float FrameTime = 0.02f;
        internal static float time;
        internal static int frameCount;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static event Action<float> FrameUpdate;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<string, Func<Object>> resourceMakers = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Action> inputs = new List<Action>();
        static GameObject pressed;
        static int? pendingScene;
        static bool inFrame, building;

        /// <summary>Index of the loaded scene; -1 before the first load.</summary>
        public static int LoadedScene { get; private set; } = -1;
        /// <summary>Set by Application.Quit: the host stops.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as Unity does.</summary>
        public static int ErrorCount { get; private set; }

        static Engine() { CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }

        public static void RegisterScene(int index, string name, Action build) => scenes[index] = (name, build);

        /// <summary>Registers what Resources.Load returns for a path; made on first load and kept outside every scene.</summary>
        public static void RegisterResource(string path, Func<Object> make) => resourceMakers[path] = make;

        /// <summary>Takes an object built in a scene out of it, as a prefab that scripts copy with Instantiate.</summary>
        public static T Asset<T>(T go) where T : GameObject
        {
            RemoveRoot(go);
            go.inScene = false;
            return go;
        }

        /// <summary>Ends the loaded scene and clears the clock, input and quit flag; PlayerPrefs are read again from their file.</summary>
        public static void Reset()
        {
            Unload();
            time = 0; frameCount = 0; Time.timeScale = 1f; LoadedScene = -1; pendingScene = null;
            QuitRequested = false; ErrorCount = 0; pressed = null; inputs.Clear();
            PlayerPrefs.Reload();
        }

        internal static Object LoadResource(string path)
        {
            if (resources.TryGetValue(path, out var found)) return found;
            if (!resourceMakers.TryGetValue(path, out var make)) return null;
            building = true;
            try { found = make(); }
            finally { building = false; }
            if (found is GameObject go) Asset(go);
            return resources[path] = found;
        }

        internal static void LoadScene(int index)
        {
            if (!scenes.ContainsKey(index)) throw new ArgumentException("Scene " + index + " is not registered");
            if (inFrame) pendingScene = index;
            else DoLoad(index);
        }
        internal static void LoadScene(string name) => LoadScene(scenes.First(s => s.Value.name == name).Key);

        static void DoLoad(int index)
        {
            Unload();
            LoadedScene = index;
            Debug.Log("Scene " + index + " (" + scenes[index].name + ") loaded");
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (var go in roots.ToList()) if (go.activeInHierarchy) Activated(go);
        }

        static void Unload()
        {
            foreach (var go in roots.ToList()) DestroyNow(go);
            roots.Clear(); coroutines.Clear(); destroys.Clear();
        }

        /// <summary>Runs one frame whose input (a tap's message, a button's click) runs first.</summary>
        public static void Step(Action input)
        {
            inputs.Add(input);
            Step();
        }

        /// <summary>Runs one frame: input, Start, Update, coroutines, tweens, OnGUI, then Destroy and scene loads.</summary>
        public static void Step()
        {
            inFrame = true;
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            foreach (var input in inputs.ToList())
            {
                try { input(); }
                catch (Exception e) { Report(e is TargetInvocationException t ? t.InnerException : e); }
            }
            inputs.Clear();
            var live = Behaviours();
            foreach (var b in live) if (!b.started && Alive(b)) { b.started = true; Send(b, "Start"); }
            foreach (var b in live) if (Alive(b)) Send(b, "Update");
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (!Alive(co.owner)) co.done = true;
                else if (co.Ready) co.Advance();
            }
            coroutines.RemoveAll(c => c.done);
            FrameUpdate?.Invoke(Time.deltaTime);
            Event.current.type = EventType.Repaint;
            foreach (var b in Behaviours()) if (b.started) Send(b, "OnGUI");
            Input.EndFrame();
            foreach (var d in destroys.Where(d => d.at <= time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            inFrame = false;
            if (pendingScene is int next) { pendingScene = null; DoLoad(next); }
        }

        /// <summary>Runs frames for this many unscaled seconds, or until the program quits.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds / FrameTime - 1e-3); i > 0 && !QuitRequested; i--) Step();
        }

        /// <summary>The player's finger touches a world point: OnMouseDown on the collider under it, then one frame.</summary>
        public static void Press(Vector2 world) => Step(() => Pointer("OnMouseDown", world));
        /// <summary>The finger moves to a world point: OnMouseDrag on the pressed collider, then one frame.</summary>
        public static void Drag(Vector2 world) => Step(() => Pointer("OnMouseDrag", world));
        /// <summary>The finger lifts at a world point: OnMouseUp on the pressed collider, then one frame.</summary>
        public static void Release(Vector2 world) => Step(() => Pointer("OnMouseUp", world));

        static void Pointer(string message, Vector2 world)
        {
            var cam = Camera.main;
            Input.mousePosition = cam ? cam.WorldToScreenPoint(world) : (Vector3)world;
            if (message == "OnMouseDown")
            {
                Input.Press();
                pressed = Physics2D.OverlapPointAll(world).Select(c => c.gameObject).LastOrDefault();
            }
            var target = pressed;
            if (message == "OnMouseUp") pressed = null;
            if (target) foreach (var b in target.GetComponents<MonoBehaviour>()) Send(b, message);
        }

        /// <summary>A key goes down for one frame.</summary>
        public static void Key(KeyCode key) => Step(() => Input.keysDown.Add(key));

        /// <summary>Every object of the loaded scene, parents before children.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static bool Alive(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Send(object target, string message)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                messages[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(target, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            ErrorCount++;
            Console.WriteLine("Exception: " + e);
        }

        internal static void AddRoot(GameObject go)
        {
            go.inScene = true;
            if (!roots.Contains(go)) roots.Add(go);
        }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        /// <summary>Awake once, then OnEnable, for a script whose object is active in the scene.</summary>
        internal static void Wake(Component c)
        {
            if (building || !(c is MonoBehaviour b)) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && Alive(b)) Send(b, "OnEnable");
        }

        internal static void Activated(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.GetComponents<Component>()) Wake(c);
            foreach (Transform child in go.transform) Activated(child.gameObject);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (var b in go.GetComponents<MonoBehaviour>())
            {
                if (b.awoken && b.enabled) Send(b, "OnDisable");
                coroutines.ForEach(c => c.done |= c.owner == b);
            }
            foreach (Transform child in go.transform) if (child.gameObject.activeSelf) Deactivated(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, time + delay));

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            var go = obj as GameObject;
            if (go == null)
            {
                var c = (Component)obj;
                if (c is MonoBehaviour b && b.awoken && c.gameObject.activeInHierarchy && b.enabled) Send(b, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (go.activeInHierarchy) Deactivated(go);
            MarkDestroyed(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            RemoveRoot(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }
    }
}
