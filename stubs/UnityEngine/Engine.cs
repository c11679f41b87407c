// Stand-in for the Unity engine (UnityEngine): the host's side. Engine keeps the scene, runs frames on a fixed
// time step (mouse messages, Start, Update, coroutines, OnGUI, destroys with OnDestroy, scene loads) and lets
// the start and the tests drive input. Time, Debug, Application and SceneManager live here too. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float TimeStep = 0.02f;
        public static Action<string> Log = Console.WriteLine;
        public static string SceneName { get; private set; } = "";
        public static List<string> GuiLines { get; private set; } = new List<string>();
        internal static event Action FrameStarted;

        internal static double clock;       // Time.time
        internal static bool building;      // a scene builder runs: AddComponent, Instantiate and SetActive call no Awake
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<GameObject> prefabs = new List<GameObject>();
        static readonly List<GameObject> built = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        static readonly object logLock = new object();
        static string sceneToLoad;
        static int frameCount;
        static bool inFrame;

        // input queued for the coming frames (one of each kind per frame), and the current frame's input
        static readonly Queue<GameObject> clicks = new Queue<GameObject>();
        static readonly Queue<KeyCode> keys = new Queue<KeyCode>();
        static readonly Queue<string> guiClicks = new Queue<string>();
        static readonly Queue<string> typed = new Queue<string>();
        static bool hoverQueued, mouseUpNext;
        static GameObject hoverTarget, hovered, clicked;
        static string guiClick, typedText;
        static List<string> guiDrawing = new List<string>();
        internal static bool mouseDown, mouseUp;
        internal static KeyCode key;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public Coroutine handle = new Coroutine();
            public Coroutine waitFor;
            public double at;
            public int frame;
        }

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        // Loaded at the end of the frame in which it is asked for (the next frame when asked between frames).
        public static void LoadScene(string name)
        {
            sceneToLoad = name;
        }

        public static void Frame()
        {
            inFrame = true;
            try { if (FrameStarted != null) FrameStarted(); }
            catch (Exception e) { LogException(e); }
            ApplyInput();
            MouseMessages();
            for (bool again = true; again; )
            {
                again = false;
                foreach (MonoBehaviour b in Scripts())
                {
                    if (b.started || !Runs(b)) continue;
                    if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                    b.started = again = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Scripts())
                if (b.started && Runs(b)) Call(b, "Update");
            ResumeCoroutines();
            guiDrawing = new List<string>();
            // OnGUI gets one pass a frame with a single event: key first, then mouse down, then
            // mouse up, else Repaint. Unity calls OnGUI for Layout and Repaint and again for each
            // input event.
            Event.current = new Event { keyCode = key, type = key != KeyCode.None ? EventType.KeyDown : mouseDown ? EventType.MouseDown : mouseUp ? EventType.MouseUp : EventType.Repaint };
            foreach (MonoBehaviour b in Scripts())
                if (b.started && Runs(b)) Call(b, "OnGUI");
            Event.current = null;
            GuiLines = guiDrawing;
            while (toDestroy.Count > 0)
            {
                Object[] list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            if (sceneToLoad != null) DoLoad();
            clock += TimeStep;
            frameCount++;
            mouseDown = mouseUp = false;
            key = KeyCode.None;
            guiClick = typedText = null;
            clicked = null;
            inFrame = false;
        }

        public static void Run(float seconds)
        {
            if (TimeStep <= 0) throw new InvalidOperationException("Engine.TimeStep must be positive");
            double end = clock + seconds - 1e-7;
            while (clock < end) Frame();
        }

        public static void Reset()
        {
            foreach (GameObject g in scene.Concat(prefabs).ToArray())
                if (!g.destroyed) DestroyTree(g);
            scene.Clear(); prefabs.Clear(); built.Clear(); toDestroy.Clear(); routines.Clear();
            clicks.Clear(); keys.Clear(); guiClicks.Clear(); typed.Clear();
            sceneToLoad = null; building = inFrame = false;
            clock = 0; frameCount = 0;
            hoverQueued = mouseUpNext = mouseDown = mouseUp = false;
            hoverTarget = hovered = clicked = null;
            key = KeyCode.None; guiClick = typedText = null;
            Input.mousePosition = Vector3.zero;
            Event.current = null;
            GuiLines = new List<string>();
            SceneName = "";
            AudioListener.volume = 1f;
            Cursor.texture = null;
        }

        public static GameObject MakePrefab(GameObject go)
        {
            if (go.transform.parent != null) go.transform.SetParent(null);
            MarkPrefab(go);
            prefabs.Add(go);
            return go;
        }

        public static void Click(GameObject go) { clicks.Enqueue(go); }
        public static void Hover(GameObject go) { hoverQueued = true; hoverTarget = go; }
        public static void PressKey(KeyCode key) { keys.Enqueue(key); }
        public static void ClickGui(string label) { guiClicks.Enqueue(label); }
        public static void TypeGui(string text) { typed.Enqueue(text); }

        public static IEnumerable<GameObject> Objects { get { return scene.ToArray(); } }

        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(g => g.name == name);
        }

        // ---- used by the other stand-ins ----

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Scripts())
                if (Runs(b)) Call(b, message, args ?? new object[0]);
        }

        internal static bool Invoke(Component target, string method, object[] args)
        {
            return target != null && Call(target, method, args ?? new object[0]);
        }

        internal static void Write(string line)
        {
            lock (logLock)
            {
                if (Log != null) Log(line);
            }
        }

        public static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Write(e.GetType().Name + ": " + e.Message + (at.Length > 0 ? "\n  " + at : ""));
        }

        internal static void Add(GameObject go)
        {
            scene.Add(go);
            if (building) built.Add(go);
        }

        internal static void MarkPrefab(GameObject go)
        {
            go.prefab = true;
            scene.Remove(go);
            foreach (Transform child in go.transform.children) MarkPrefab(child.gameObject);
        }

        internal static void QueueDestroy(Object o)
        {
            if (!ReferenceEquals(o, null) && !o.destroyed) toDestroy.Add(o);
        }

        // Awake on the not yet awoken scripts of go and its active children.
        internal static void AwakeTree(GameObject go)
        {
            if (building || go.prefab || !go.activeInHierarchy) return;
            AwakeScripts(go);
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void StopInactiveCoroutines()
        {
            foreach (Routine r in routines.ToArray())
                if (!r.owner.gameObject.activeInHierarchy) Finish(r);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it)
        {
            if (it == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Write("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner, it = it };
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static Vector3 ScreenPoint(GameObject go)
        {
            Camera cam = Camera.main;
            Vector3 w = go.transform.position, c = cam != null ? cam.transform.position : Vector3.zero;
            return new Vector3(w.x - c.x, w.y - c.y, 0);
        }

        internal static void Drawn(string text) { guiDrawing.Add(text); }

        internal static bool GuiClicked(string text)
        {
            if (guiClick == null || guiClick != text) return false;
            guiClick = null;
            return true;
        }

        internal static string GuiTyped(string text)
        {
            if (typedText == null) return text;
            string t = typedText;
            typedText = null;
            return t;
        }

        // ---- frame machinery ----

        static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in scene)
                foreach (Component c in g.components)
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && !b.gameObject.prefab && b.gameObject.activeInHierarchy;
        }

        static void AwakeScripts(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.awoken || !go.activeInHierarchy) continue;
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        static void ApplyInput()
        {
            if (mouseUpNext) { mouseUp = true; mouseUpNext = false; }
            if (clicks.Count > 0)
            {
                clicked = clicks.Dequeue();
                mouseDown = mouseUpNext = true;
                if (clicked != null) Input.mousePosition = ScreenPoint(clicked);
            }
            if (keys.Count > 0) key = keys.Dequeue();
            if (guiClicks.Count > 0) guiClick = guiClicks.Dequeue();
            if (typed.Count > 0) typedText = typed.Dequeue();
        }

        static bool HasCollider(GameObject go)
        {
            return go.activeInHierarchy && go.GetComponents<Collider>().Any(c => c.enabled);
        }

        /// <summary>
        /// Of Unity's mouse messages, only OnMouseEnter, OnMouseExit and OnMouseDown are sent here,
        /// never OnMouseOver, OnMouseDrag, OnMouseUp or OnMouseUpAsButton. Their targets come from
        /// Hover and Click rather than a raycast from the mouse, so a collider in front blocks
        /// nothing.
        /// </summary>
        static void MouseMessages()
        {
            if (hoverQueued)
            {
                hoverQueued = false;
                GameObject previous = hovered;
                hovered = hoverTarget != null && HasCollider(hoverTarget) ? hoverTarget : null;
                if (hoverTarget != null) Input.mousePosition = ScreenPoint(hoverTarget);
                if (previous != null && previous != hovered) Send(previous, "OnMouseExit");
                if (hovered != null && hovered != previous) Send(hovered, "OnMouseEnter");
            }
            if (clicked != null && HasCollider(clicked)) Send(clicked, "OnMouseDown");
        }

        static void Send(GameObject go, string message)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && Runs((MonoBehaviour)c)) Call(c, message);
        }

        // Calls the named method (private or inherited too) if the target has it; exceptions are logged.
        static bool Call(Component target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args);
            if (m == null) return false;
            try
            {
                IEnumerator it = m.Invoke(target, m.GetParameters().Length == 0 ? null : args) as IEnumerator;
                if (it != null && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, it);
            }
            catch (Exception e)
            {
                LogException(e);
            }
            return true;
        }

        // The method taking exactly these arguments, else one taking as many, else one taking none.
        static MethodInfo FindMethod(Type type, string name, object[] args)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(mi => mi.Name == name));
                byName[name] = found = list.ToArray();
            }
            MethodInfo sameCount = null, none = null;
            foreach (MethodInfo m in found)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0 && none == null) none = m;
                if (ps.Length != args.Length) continue;
                if (Fits(m, args)) return m;
                if (sameCount == null) sameCount = m;
            }
            return sameCount ?? none;
        }

        // Whether the method takes exactly these arguments (null only where the parameter is not a value type).
        internal static bool Fits(MethodInfo method, object[] args)
        {
            ParameterInfo[] ps = method.GetParameters();
            if (ps.Length != args.Length) return false;
            for (int i = 0; i < ps.Length; i++)
                if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
            return true;
        }

        static void Step(Routine r)
        {
            bool more;
            try { more = r.it.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more) { Finish(r); return; }
            object y = r.it.Current;
            WaitForSeconds wait = y as WaitForSeconds;
            r.at = wait != null ? clock + wait.seconds : 0;
            r.frame = frameCount + (inFrame ? 1 : 0);
            r.waitFor = y is IEnumerator ? StartCoroutine(r.owner, (IEnumerator)y) : y as Coroutine;
        }

        static void Finish(Routine r)
        {
            routines.Remove(r);
            r.handle.done = true;
        }

        static void ResumeCoroutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.handle.done) continue;
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy) { Finish(r); continue; }
                if (r.waitFor != null && !r.waitFor.done) continue;
                if (frameCount < r.frame || clock < r.at - 1e-6) continue;
                Step(r);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject g = o as GameObject;
            Component c = o as Component;
            if (g != null) DestroyTree(g);
            else if (c is Transform) Write("Destroying the transform component is not permitted.");
            else if (c != null) { Destroyed(c); c.gameObject.components.Remove(c); }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.gameObject);
            g.transform.Link(null);
            scene.Remove(g);
            prefabs.Remove(g);
            foreach (Component c in g.components.ToArray()) Destroyed(c);
            g.destroyed = true;
            if (ReferenceEquals(hovered, g)) hovered = null;
        }

        // As in Unity, a script that has awoken gets OnDestroy as it goes.
        static void Destroyed(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.awoken && !b.destroyed) Call(b, "OnDestroy");
            c.destroyed = true;
        }

        static void DoLoad()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            Action build;
            if (!builders.TryGetValue(name, out build))
            {
                Write("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in scene.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.kept) DestroyTree(g);
            SceneName = name;
            built.Clear();
            building = true;
            try { build(); }
            catch (Exception e) { LogException(e); }
            finally { building = false; }
            foreach (GameObject g in built.ToArray())
                if (!g.destroyed && !g.prefab && g.activeInHierarchy) AwakeScripts(g);
            built.Clear();
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.clock; } }
        /// <summary>
        /// Both are always TimeStep here, where Unity's vary with each frame's real length.
        /// </summary>
        public static float deltaTime { get { return Engine.TimeStep; } }
        public static float smoothDeltaTime { get { return Engine.TimeStep; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Write(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Warnings and errors are written just like Log, with nothing to tell them apart, unlike
        /// Unity, which logs them at their own severity.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { Log(message); }
    }

    public static class Application
    {
        /// <summary>
        /// Only writes a line and the frames go on, whereas Unity closes a built player (and
        /// ignores the call in the editor).
        /// </summary>
        public static void Quit() { Engine.Write("Application.Quit"); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        /// <summary>
        /// Unlike Unity's, the returned Scene carries only its name.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene { name = Engine.SceneName }; }
    }
}
