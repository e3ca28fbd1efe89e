// Stand-in for the game engine's player loop (no engine runs here): it calls the scripts' messages by
// reflection, steps frames at a fixed deltaTime, runs coroutines, invokes and destroys, and loads
// scenes from the build's scene list. The static Host class is the host API for the start and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Host API: what a start or a test uses to run the game in this stand-in.</summary>
    public static class Host
    {
        /// <summary>Seconds a frame lasts before Time.timeScale.</summary>
        public static float frameTime = 0.02f;

        /// <summary>Called after a level loads, with its index, to make the objects that scene holds.</summary>
        public static Action<int> sceneBuilder;

        /// <summary>Every line Debug.Log printed.</summary>
        public static readonly List<string> log = new List<string>();

        /// <summary>When false, Debug.Log lines are kept but not printed.</summary>
        public static bool echoLog = true;

        /// <summary>Clears every object, the clock, input, GUI, network, PlayerPrefs (an empty store) and the scene.</summary>
        public static void Reset()
        {
            Engine.objects.Clear();
            Engine.pendingDestroys.Clear();
            Engine.invokes.Clear();
            Engine.coroutines.Clear();
            Physics.Reset();
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Network.Reset();
            MasterServer.Reset();
            PlayerPrefs.Use(null);
            Application.Reset();
            Screen.Reset();
            QualitySettings.Reset();
            AudioListener.volume = 1f;
            log.Clear();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step() { Engine.Step(); }

        /// <summary>Runs frames until the count is reached or the game quits.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !Application.quitting; i++) Engine.Step();
        }

        /// <summary>Runs frames until the game time has moved on by the given seconds.</summary>
        public static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1E-4f && !Application.quitting) Engine.Step();
        }

        /// <summary>Loads a level now, as the end of a frame would.</summary>
        public static void LoadLevel(int index)
        {
            Application.LoadLevel(index);
            Engine.LoadPendingLevel();
        }

        /// <summary>The application loses (true) or regains (false) focus: every script gets OnApplicationPause.</summary>
        public static void Pause(bool paused) { Engine.Broadcast("OnApplicationPause", paused); }

        /// <summary>All scripts of the type on objects in the scene.</summary>
        public static List<T> FindAll<T>() where T : Component
        {
            return Engine.objects.Where(o => o.inScene).SelectMany(o => o.components.OfType<T>()).Where(c => !c.destroyed).ToList();
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        /// <summary>The method the script itself declares (public or private), not the empty one of MonoBehaviour.</summary>
        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message on a script; one that returns IEnumerator runs as a coroutine.</summary>
        internal static bool Call(Component target, string name, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null) return false;
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < values.Length; i++)
                values[i] = i < args.Length ? args[i] : (parameters[i].ParameterType.IsValueType ? Activator.CreateInstance(parameters[i].ParameterType) : null);
            object result;
            try
            {
                result = method.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)target, routine);
            return true;
        }

        internal static void Wake(Component component)
        {
            if (component is MonoBehaviour script && !script.awake)
            {
                script.awake = true;
                Call(script, "Awake");
                if (!script.destroyed) Call(script, "Main");
            }
        }

        /// <summary>Scripts get a new instance with their serialized fields copied; engine parts are copied whole.</summary>
        internal static Component CloneComponent(Component original)
        {
            if (!(original is MonoBehaviour)) return original.Copy();
            Component clone = (Component)Activator.CreateInstance(original.GetType());
            foreach (FieldInfo field in SerializedFields(original.GetType()))
            {
                object value = field.GetValue(original);
                if (value is System.Array array) value = array.Clone();
                field.SetValue(clone, value);
            }
            ((Behaviour)clone).enabled = ((Behaviour)original).enabled;
            return clone;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)))
                        yield return f;
        }

        /// <summary>Points fields that refer into the original hierarchy at the copy.</summary>
        internal static void RemapFields(Component component, Dictionary<Object, Object> map)
        {
            for (Type t = component.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(component);
                    if (value is Object obj && map.TryGetValue(obj, out Object mapped)) f.SetValue(component, mapped);
                    else if (value is Object[] array)
                        for (int i = 0; i < array.Length; i++)
                            if (array[i] != null && map.TryGetValue(array[i], out Object item)) array[i] = item;
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            Advance(coroutine);
            if (!coroutine.done) coroutines.Add(coroutine);
            return coroutine;
        }

        /// <summary>Runs a coroutine up to its next wait.</summary>
        private static void Advance(Coroutine coroutine)
        {
            while (coroutine.stack.Count > 0)
            {
                IEnumerator top = coroutine.stack.Peek();
                if (!top.MoveNext())
                {
                    coroutine.stack.Pop();
                    continue;
                }
                object current = top.Current;
                coroutine.frame = Time.frameCount;
                if (current is IEnumerator nested) { coroutine.stack.Push(nested); continue; }
                if (current is WaitForSeconds wait) coroutine.waitingFor = Time.time + wait.seconds;
                else coroutine.waitingFor = current;
                return;
            }
            coroutine.done = true;
        }

        private static bool Ready(Coroutine coroutine)
        {
            if (coroutine.frame == Time.frameCount) return false;
            switch (coroutine.waitingFor)
            {
                case float due: return Time.time >= due - 1E-4f;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        private static bool Alive(MonoBehaviour script) { return !script.destroyed && script.gameObject.inScene; }

        private static List<MonoBehaviour> Scripts()
        {
            return objects.Where(o => o.inScene).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void Each(string message)
        {
            foreach (MonoBehaviour script in Scripts())
                if (script.enabled && script.awake && Alive(script)) Call(script, message);
        }

        internal static void Step()
        {
            Time.Advance();
            foreach (MonoBehaviour script in Scripts())
                if (script.enabled && script.awake && !script.started && Alive(script))
                {
                    script.started = true;
                    Call(script, "Start");
                }
            Each("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!Alive(coroutine.owner)) { coroutines.Remove(coroutine); coroutine.done = true; continue; }
                if (!Ready(coroutine)) continue;
                Advance(coroutine);
                if (coroutine.done) coroutines.Remove(coroutine);
            }
            foreach (PendingInvoke invoke in invokes.ToArray())
            {
                if (Time.time < invoke.due - 1E-4f) continue;
                invokes.Remove(invoke);
                if (Alive(invoke.owner)) Call(invoke.owner, invoke.method);
            }
            Physics.Step();
            Network.Step();
            Each("LateUpdate");
            GUI.BeginFrame();
            Each("OnGUI");
            Input.EndFrame();
            foreach (KeyValuePair<Object, float> pending in pendingDestroys.ToArray())
            {
                if (Time.time < pending.Value - 1E-4f) continue;
                pendingDestroys.Remove(pending);
                DestroyNow(pending.Key);
            }
            LoadPendingLevel();
            if (Application.quitting) PlayerPrefs.Save();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                go.transform.SetParentLocal(null);
                foreach (Component component in go.components) component.destroyed = true;
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        internal static void LoadPendingLevel()
        {
            if (Application.pendingLevel < 0) return;
            int index = Application.pendingLevel;
            Application.pendingLevel = -1;
            foreach (GameObject go in objects.ToArray())
                if (!go.prefab && go.transform.parent == null && !go.keepOnLoad && !go.destroyed) DestroyNow(go);
            Application.loadedLevel = index;
            Host.sceneBuilder?.Invoke(index);
            // The new scene's scripts and the survivors alike, after the new ones woke.
            foreach (MonoBehaviour script in Scripts())
                Call(script, "OnLevelWasLoaded", index);
            // The load ends its frame, so what the new scene destroyed in Awake is gone before any Start.
            foreach (KeyValuePair<Object, float> pending in pendingDestroys.Where(p => p.Value <= Time.time + 1E-4f).ToArray())
            {
                pendingDestroys.Remove(pending);
                DestroyNow(pending.Key);
            }
        }

        /// <summary>Calls a message on every script in the scene.</summary>
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour script in Scripts())
                if (Alive(script)) Call(script, message, args);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1f;
        internal static int frameCount;

        internal static void Reset()
        {
            frameCount = 0;
            time = 0f;
            deltaTime = 0f;
            realtimeSinceStartup = 0f;
            timeScale = 1f;
        }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = Host.frameTime * timeScale;
            time += deltaTime;
            realtimeSinceStartup += Host.frameTime;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        internal static int pendingLevel = -1;
        internal static bool quitting;
        private static List<string> scenes;

        /// <summary>The build's scene list, read from the game's scenes.txt ("index name" a line).</summary>
        private static List<string> Scenes
        {
            get
            {
                if (scenes == null)
                {
                    string path = Path.Combine(AppContext.BaseDirectory, "scenes.txt");
                    scenes = File.ReadAllLines(path).Where(l => l.Trim().Length > 0)
                        .Select(l => l.Trim().Split(new[] { ' ' }, 2)).OrderBy(p => int.Parse(p[0])).Select(p => p[1]).ToList();
                }
                return scenes;
            }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool genuineCheckAvailable { get { return true; } }
        public static bool genuine { get { return false; } }
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get { return Scenes[loadedLevel]; } }
        public static int levelCount { get { return Scenes.Count; } }
        public static bool isLoadingLevel { get { return pendingLevel >= 0; } }

        /// <summary>Host API: true once Quit was called; the host's loop ends after the frame.</summary>
        public static bool quitRequested { get { return quitting; } }

        internal static void Reset()
        {
            pendingLevel = -1;
            quitting = false;
            loadedLevel = 0;
        }

        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= levelCount) { Debug.Log("Level " + index + " is not in the build"); return; }
            pendingLevel = index;
        }

        public static void LoadLevel(string name)
        {
            int index = Scenes.IndexOf(name);
            if (index < 0) { Debug.Log("Level '" + name + "' is not in the build"); return; }
            pendingLevel = index;
        }

        /// <summary>The host's loop ends after this frame; PlayerPrefs are saved then.</summary>
        public static void Quit() { quitting = true; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            Host.log.Add(line);
            if (Host.echoLog) Console.WriteLine(line);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
