// Stand-in for the Unity engine's player loop: scenes, prefabs, messages, coroutines and the
// frame, driven by a host program (the example or the tests) in place of the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 seconds before timeScale, unlike Unity, where frame
        /// length varies. At timeScale 1 this gives one FixedUpdate per frame.
        /// </summary>
        public const float FrameTime = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> pendingDestroys = new List<Object>();
        internal static bool building;
        internal static string pendingScene;
        internal static List<AsyncOperation> loading = new List<AsyncOperation>();
        static List<Routine> routines = new List<Routine>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<string> sceneOrder = new List<string>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double fixedTime;
        static int frame;

        public static string ActiveScene { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static List<string> Drawn { get; } = new List<string>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public int resumeFrame;
        }

        // Registers a scene in build order with the method that builds its objects.
        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name))
                sceneOrder.Add(name);
            scenes[name] = build;
        }

        internal static string SceneName(int index)
        {
            return sceneOrder[index];
        }

        // Makes a GameObject (and its children) an asset: in no scene, with no messages.
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (GameObject g in Hierarchy(go))
            {
                g.isAsset = true;
                objects.Remove(g);
            }
            return go;
        }

        public static void SetLayerName(int layer, string name)
        {
            LayerMask.names[name] = layer;
        }

        // Forgets every object, routine and setting, for a fresh start.
        public static void Reset()
        {
            foreach (GameObject go in objects)
                MarkDestroyed(go);
            objects.Clear();
            pendingDestroys.Clear();
            routines.Clear();
            loading.Clear();
            pendingScene = null;
            ActiveScene = null;
            QuitRequested = false;
            Time.timeScale = 1f;
            Time.time = 0f;
            Cursor.visible = true;
            Screen.currentResolution = Screen.resolutions[1];
            Screen.fullScreen = true;
            QualitySettings.vSyncCount = 1;
            AudioListener.volume = 1f;
            Input.Set(new string[0], new Dictionary<string, float>(), Vector3.zero);
            Input.EndFrame();
            Physics.touching.Clear();
        }

        // Shows a scene at once: the old scene's objects go, but those kept on load.
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.root.gameObject.keptOnLoad)
                    continue;
                MarkDestroyed(go);
                objects.Remove(go);
            }
            int before = objects.Count;
            building = true;
            scenes[name]();
            building = false;
            ActiveScene = name;
            AwakeAll(objects.GetRange(before, objects.Count - before));
        }

        // Runs one frame, as the engine's player loop does. The UI's events come in Update, after
        // Start, as the engine's EventSystem sends them.
        public static void Frame(Action events = null)
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            fixedTime += Time.deltaTime;
            while (fixedTime >= FrameTime - 1e-6)
            {
                fixedTime -= FrameTime;
                Broadcast("FixedUpdate");
                Physics.Step();
            }
            try
            {
                events?.Invoke();
            }
            catch (Exception e)
            {
                Log(e);
            }
            Broadcast("Update");
            RunRoutines();
            Broadcast("LateUpdate");
            // As in the engine, OnGUI runs once to lay out and once to draw in each frame.
            Event.current.type = EventType.Layout;
            Broadcast("OnGUI");
            Drawn.Clear();
            Event.current.type = EventType.Repaint;
            Broadcast("OnGUI");
            foreach (Object o in pendingDestroys.ToArray())
                DestroyNow(o);
            pendingDestroys.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            foreach (AsyncOperation op in loading.ToArray())
            {
                if (op.Step())
                {
                    loading.Remove(op);
                    LoadScene(op.scene);
                }
            }
            Input.EndFrame();
        }

        // The active objects of the shown scenes, in the order they were made.
        public static List<GameObject> ActiveObjects()
        {
            return objects.FindAll(go => go.activeInHierarchy);
        }

        internal static List<GameObject> Hierarchy(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform child in list[i].transform.children)
                    list.Add(child.gameObject);
            return list;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb)
                        list.Add(mb);
            return list;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                Send(mb, message);
        }

        // Runs Awake once for each behaviour of the active objects given.
        internal static void AwakeAll(List<GameObject> gameObjects)
        {
            foreach (GameObject go in gameObjects)
            {
                if (!go.activeInHierarchy || go.isAsset)
                    continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.awoken)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake", null);
                    }
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name)
                        found = m;
            return methods[(type, name)] = found;
        }

        // Sends an engine message to an enabled behaviour on an active object.
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            if (mb.destroyed || mb.gameObject.isAsset || !mb.isActiveAndEnabled)
                return;
            Call(mb, message, args);
        }

        static void Call(MonoBehaviour mb, string message, object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null)
                return;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
        }

        static void Log(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
                routines.Add(routine);
            return new Coroutine();
        }

        static bool Advance(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Log(e);
                return false;
            }
            // Only WaitForSeconds delays a coroutine past the next frame. Any other yielded value,
            // a nested coroutine included, resumes it one frame later, whereas Unity waits for a
            // yielded coroutine to finish.
            routine.resumeFrame = frame + 1;
            routine.resumeAt = routine.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (frame >= r.resumeFrame && Time.time >= r.resumeAt - 1e-4 && !Advance(r))
                    routines.Remove(r);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            if (o is GameObject go)
            {
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                foreach (GameObject g in Hierarchy(go))
                {
                    MarkDestroyed(g);
                    objects.Remove(g);
                }
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
                o.destroyed = true;
        }

        // OnDestroy goes to each behaviour that woke, while it is still whole.
        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    Call(mb, "OnDestroy", null);
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }

        /// <summary>
        /// Read-only here and fixed at FrameTime, whereas Unity lets scripts set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return Host.FrameTime; }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard output, with errors prefixed by "Error:", rather than to Unity's
        /// console and log.
        /// </summary>
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Only raises QuitRequested for the host to act on, whereas in a Unity player Quit closes
        /// the application.
        /// </summary>
        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }
}
