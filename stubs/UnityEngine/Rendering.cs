// Stand-in for the Unity engine (UnityEngine): renderers, Animator, AudioSource, Canvas and CanvasGroup as plain holders (nothing is drawn or heard).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public int sortingLayerID { get; set; }
        [field: SerializeField] public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class SpriteMask : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        [field: SerializeField] public Color startColor { get; set; } = Color.white;
        [field: SerializeField] public Color endColor { get; set; } = Color.white;
        public void Clear() { }
    }

    // Keeps what was asked of it: the states played and the triggers set, in order.
    public class Animator : Behaviour
    {
        [field: SerializeField] public float speed { get; set; } = 1f;
        public string LastPlayed { get; private set; }
        public List<string> Played { get; } = new List<string>();
        public List<string> Triggers { get; } = new List<string>();
        // What the scene's animation clips leave behind, by state name (set by the player): applied when the state plays.
        public Dictionary<string, System.Action> Clips { get; } = new Dictionary<string, System.Action>();

        public void Play(string stateName) => Record(stateName);
        public void Play(int stateNameHash) => Record("#" + stateNameHash);

        private void Record(string state)
        {
            if (clipEvents.ContainsKey(state)) Enter(state);
            LastPlayed = state;
            Played.Add(state);
            if (Clips.TryGetValue(state, out System.Action clip)) clip();
        }

        public void SetTrigger(string name) => Triggers.Add(name);

        // Animation events of the states' clips, as the scene's animation assets hold them (the player sets them):
        // at `time` seconds into a state the clip calls `message` on the scripts of the animator's object.
        // State "" is the one entered when the animator becomes active; UnscaledTime clips run while timeScale is 0.
        private static readonly List<Animator> withEvents = new List<Animator>();
        private readonly Dictionary<string, List<(float time, string message)>> clipEvents = new Dictionary<string, List<(float, string)>>();
        public bool UnscaledTime;
        private string state;
        private float stateTime;
        private int nextEvent;
        private bool wasActive;

        public void AddClipEvent(string stateName, float time, string message)
        {
            if (!clipEvents.TryGetValue(stateName, out var list)) clipEvents[stateName] = list = new List<(float, string)>();
            list.Add((time, message));
            list.Sort((a, b) => a.time.CompareTo(b.time));
            if (!withEvents.Contains(this)) withEvents.Add(this);
        }

        private void Enter(string stateName)
        {
            state = stateName;
            stateTime = 0f;
            nextEvent = 0;
        }

        // Once a frame (after Update and the coroutines): advances the clip of each animator with events and sends those due.
        internal static void RunClipEvents()
        {
            withEvents.RemoveAll(a => !Object.IsAlive(a));
            foreach (Animator a in withEvents.ToArray())
            {
                if (!a.isActiveAndEnabled) { a.wasActive = false; continue; }
                if (!a.wasActive) { a.wasActive = true; a.Enter(""); continue; }
                if (a.state == null || !a.clipEvents.TryGetValue(a.state, out var list)) continue;
                a.stateTime += a.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
                while (a.nextEvent < list.Count && list[a.nextEvent].time <= a.stateTime && a.isActiveAndEnabled)
                    Engine.SendToObject(a.gameObject, list[a.nextEvent++].message);
            }
        }
    }

    // Remembers its settings and whether it is playing; Play calls are counted.
    public class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool mute { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public int priority { get; set; } = 128;
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public int PlayCount { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            PlayCount++;
        }

        public void Stop() => isPlaying = false;
    }

    public class Canvas : Behaviour
    {
        [field: SerializeField] public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        [field: SerializeField] public float alpha { get; set; } = 1f;
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }
}
