// A stand-in for the Unity player loop: the host (the player program or a test) registers scene
// builders, then drives frames on a virtual clock and passes taps, keys and pauses in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame advances the clock by exactly this step, so Time.deltaTime is constant here,
        /// unlike Unity, where it follows the real frame rate.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static int defer;
        internal static string activeScene = "";
        internal static double now;

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Routine> invokes = new List<Routine>();
        static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly List<GameObject> taps = new List<GameObject>();
        static string pendingScene;
        internal static bool quitRequested;

        public static int frameCount { get; private set; }
        public static bool hasQuit { get; private set; }
        /// <summary>Exceptions that scripts threw; the engine logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public double resumeAt;
            public int resumeFrame;
            public bool done;
        }

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        /// <summary>The objects at the top of the hierarchy, those kept across loads included.</summary>
        public static IReadOnlyList<GameObject> rootObjects => roots;

        /// <summary>An object kept outside the scene, as a prefab asset is, for Instantiate to copy.</summary>
        public static GameObject NewPrefab(string name)
        {
            var prefab = new GameObject(name) { isAsset = true };
            roots.Remove(prefab);
            return prefab;
        }

        /// <summary>Forgets every object, timer and pause of an earlier play; PlayerPrefs are read again from their file.</summary>
        public static void Reset()
        {
            roots.Clear(); toStart.Clear(); keysUp.Clear(); routines.Clear(); invokes.Clear(); toDestroy.Clear(); taps.Clear(); errors.Clear();
            pendingScene = null; activeScene = ""; quitRequested = hasQuit = false; now = 0; frameCount = 0;
            SceneManager.ClearListeners();
            PlayerPrefs.Reload();
            Debug.logger.logEnabled = true;
        }

        /// <summary>Loads a scene by name and runs its first frame.</summary>
        public static void Play(string scene)
        {
            Application.LoadLevel(scene);
            Frame();
        }

        public static void Tap(GameObject target)
        {
            taps.Add(target);
            Frame();
        }

        public static void ReleaseKey(KeyCode key)
        {
            keysUp.Add(key);
            Frame();
            keysUp.Clear();
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds / FrameTime - 0.001); i > 0 && !hasQuit; i--) Frame();
        }

        public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);

        static void Broadcast(string message, object value = null)
        {
            foreach (var mb in ActiveComponents().OfType<MonoBehaviour>().ToList()) Message(mb, message, value);
        }

        /// <summary>OnApplicationQuit on every behaviour, then PlayerPrefs are written.</summary>
        public static void Quit()
        {
            if (hasQuit) return;
            hasQuit = true;
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void Frame()
        {
            frameCount++;
            now += FrameTime;
            Time.deltaTime = FrameTime;
            Time.time = (float)now;
            foreach (var target in taps.ToList()) SendTap(target);
            taps.Clear();
            foreach (var mb in toStart.ToList())
            {
                if (mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                toStart.Remove(mb);
                Message(mb, "Start");
            }
            foreach (var b in ActiveComponents().OfType<Behaviour>().ToList())
                if (b.isActiveAndEnabled && !(b is MonoBehaviour mb && !mb.started)) Guard(b.EngineUpdate);
            foreach (var r in invokes.ToList())
                if (!r.done && now >= r.resumeAt - 1e-6) { r.done = true; Message(r.owner, r.name); }
            invokes.RemoveAll(r => r.done);
            foreach (var r in routines.ToList())
                if (!r.done && frameCount >= r.resumeFrame && now >= r.resumeAt - 1e-6) Step(r);
            routines.RemoveAll(r => r.done);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (var go in toDestroy.ToList()) DestroyNow(go);
            toDestroy.Clear();
            if (pendingScene != null) LoadScene();
            if (quitRequested) Quit();
        }

        /// <summary>
        /// A tap goes straight to the target's enabled behaviours, with no raycast: in Unity,
        /// OnMouseDown needs a Collider on the object, and OnPointerClick needs an EventSystem
        /// whose raycaster hits it.
        /// </summary>
        static void SendTap(GameObject target)
        {
            if (!target.activeInHierarchy) { Debug.Log("Tap: " + target + " is not active"); return; }
            foreach (var b in target.components.OfType<Behaviour>().ToList())
            {
                if (!b.enabled) continue;
                if (b is MonoBehaviour mb) Message(mb, "OnMouseDown");
                if (b is IPointerClickHandler handler) Guard(() => handler.OnPointerClick(new PointerEventData()));
            }
        }

        internal static void RequestScene(string name)
        {
            if (builders.ContainsKey(name)) pendingScene = name;
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var root in roots.Where(r => !r.dontDestroyOnLoad).ToList()) DestroyNow(root);
            var kept = roots.ToList();
            activeScene = name;
            defer++;
            try { builders[name](); } finally { defer--; }
            foreach (var root in roots.Except(kept).ToList()) Activate(root);
            SceneManager.Loaded(new Scene { name = name });
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                if (!t.gameObject.activeInHierarchy) continue;
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        internal static IEnumerable<Component> ActiveComponents() => ActiveObjects().SelectMany(go => go.components);

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (defer > 0 || wasActive == go.activeInHierarchy) return;
            if (wasActive) Deactivate(go); else Activate(go);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<Behaviour>().ToList()) Activate(b);
            foreach (var child in go.transform.children.ToList()) if (child.gameObject.active) Activate(child.gameObject);
        }

        internal static void Activate(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Guard(b.EngineAwake); }
            if (b.enabled && b.gameObject.activeInHierarchy) Guard(b.EngineEnable);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList())
            {
                if (b.awoken && b.enabled) Guard(b.EngineDisable);
                routines.ForEach(r => r.done |= r.owner == b);
            }
            foreach (var child in go.transform.children.ToList()) if (child.gameObject.active) Deactivate(child.gameObject);
        }

        internal static void DestroyAtEndOfFrame(GameObject go)
        {
            if (go != null) toDestroy.Add(go);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            if (go.transform.parent == null) roots.Remove(go); else go.transform.parent.children.Remove(go.transform);
            var stack = new Stack<Transform>(new[] { go.transform });
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                t.gameObject.destroyed = true;
                invokes.ForEach(r => r.done |= r.owner.gameObject == t.gameObject);
                routines.ForEach(r => r.done |= r.owner.gameObject == t.gameObject);
                t.children.ForEach(stack.Push);
            }
        }

        /// <summary>A copy of the object, its children and its components' fields, as a new root.</summary>
        internal static GameObject Clone(GameObject original)
        {
            defer++;
            GameObject copy;
            try { copy = CloneTree(original, null); } finally { defer--; }
            copy.name = original.name + "(Clone)";
            Activate(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { active = original.active };
            var t = (RectTransform)copy.transform;
            var source = (RectTransform)original.transform;
            t.localPosition = source.localPosition; t.rotation = source.rotation; t.localScale = source.localScale;
            t.sizeDelta = source.sizeDelta; t.anchoredPosition = source.anchoredPosition;
            foreach (var c in original.components.Skip(1)) copy.components.Add(c.CloneFor(copy));
            if (parent != null) t.SetParent(parent, false);
            foreach (var child in source.children) CloneTree(child.gameObject, t);
            return copy;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var k = type; k != null && found == null; k = k.BaseType)
                found = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a method by name, as Unity sends its messages; a string argument is converted to the parameter's type.</summary>
        internal static bool Message(MonoBehaviour target, string name, object value = null)
        {
            var method = FindMethod(target.GetType(), name);
            if (method == null) return false;
            var parameters = method.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                var type = parameters[0].ParameterType;
                args = new[] { value is string s && type != typeof(string) ? Convert(s, type) : value };
            }
            Guard(() => method.Invoke(target, args));
            return true;
        }

        static object Convert(string value, Type type) =>
            type.IsEnum ? Enum.Parse(type, value) : System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                errors.Add(inner);
                Console.WriteLine(inner.GetType().Name + ": " + inner.Message + Environment.NewLine + inner.StackTrace);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            var r = new Routine { owner = owner, body = body, name = name };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            bool more = false;
            Guard(() => more = r.body.MoveNext());
            if (!more) { r.done = true; return; }
            r.resumeFrame = frameCount + 1;
            // Only WaitForSeconds delays a coroutine by time, and any other yielded value resumes
            // it on the next frame. In Unity, yielding a Coroutine waits until that coroutine
            // ends, and yielding an AsyncOperation waits until the operation is done.
            r.resumeAt = r.body.Current is WaitForSeconds w ? now + w.seconds : 0;
        }

        internal static void StopRoutines(MonoBehaviour owner, string name) => routines.ForEach(r => r.done |= r.owner == owner && r.name == name);

        internal static void AddInvoke(MonoBehaviour owner, string name, float time) =>
            invokes.Add(new Routine { owner = owner, name = name, resumeAt = now + time });

        internal static void CancelInvoke(MonoBehaviour owner, string name) => invokes.ForEach(r => r.done |= r.owner == owner && r.name == name);
    }
}
