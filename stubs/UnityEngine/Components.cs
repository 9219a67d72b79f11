// A stand-in for Unity's engine: the built-in components that src/ reads. Art and sound are
// placeholders with a name; the Animator plays states whose timed events and motion the host sets.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { public Sprite(string name) => this.name = name; }
    public class Material : Object { public Material(string name) => this.name = name; }
    public class AudioClip : Object { public AudioClip(string name) => this.name = name; }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        /// <summary>The active camera named Main Camera.</summary>
        public static Camera main => Engine.ActiveComponents().OfType<Camera>().FirstOrDefault(c => c.name == "Main Camera");
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }
    public class MeshRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        class Clip
        {
            public readonly List<(float time, string method, string arg)> events = new List<(float, string, string)>();
            public Vector3 motion;
            public float motionTime;
        }

        readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Clip clip;
        float stateTime;
        int fired;
        Vector3 motionStart;
        Vector3? restPosition;

        /// <summary>The state entered when the object is enabled or rebound.</summary>
        public string defaultState = "New State";
        public string currentState { get; private set; } = "";
        public IReadOnlyDictionary<string, bool> boolValues => bools;

        Clip ClipOf(string state) => clips.TryGetValue(state, out var c) ? c : clips[state] = new Clip();

        /// <summary>Host: at this time into the state (or the state that a trigger of this name enters), call the method on the object's behaviours.</summary>
        public void AddEvent(string state, float time, string method, string arg = null)
        {
            var events = ClipOf(state).events;
            events.Add((time, method, arg));
            events.Sort((a, b) => a.time.CompareTo(b.time));
        }

        /// <summary>Host: the state moves the object by offset over the given seconds.</summary>
        public void AddMotion(string state, Vector3 offset, float seconds)
        {
            ClipOf(state).motion = offset;
            ClipOf(state).motionTime = seconds;
        }

        public void Play(string stateName) => Enter(stateName);
        public void SetTrigger(string name) => Enter(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;

        /// <summary>Back to the default state with parameters and animated position reset.</summary>
        public void Rebind()
        {
            bools.Clear();
            if (restPosition.HasValue) transform.localPosition = restPosition.Value;
            Enter(defaultState);
        }

        void Enter(string state)
        {
            currentState = state;
            clips.TryGetValue(state, out clip);
            stateTime = 0;
            fired = 0;
            motionStart = transform.localPosition;
            if (clip != null && clip.motionTime > 0 && !restPosition.HasValue) restPosition = motionStart;
        }

        internal override void EngineEnable() => Enter(defaultState);
        internal override void EngineDisable() => clip = null;

        internal override void EngineUpdate()
        {
            var playing = clip;
            if (playing == null) return;
            stateTime += Time.deltaTime;
            if (playing.motionTime > 0) transform.localPosition = motionStart + playing.motion * Mathf.Min(1f, stateTime / playing.motionTime);
            while (clip == playing && fired < playing.events.Count && playing.events[fired].time <= stateTime)
            {
                var e = playing.events[fired++];
                gameObject.SendMessage(e.method, e.arg);
            }
        }
    }
}
