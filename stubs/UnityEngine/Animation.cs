// Stand-in for Unity's legacy Animation (not the engine): named clips advance in time and fire their events; of the curves only a GameObject's active flag is applied, nothing else is animated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationClip defaultClip;
        bool defaultPending;   // read before any clip existed: the next Play adopts it
        AnimationState playing;

        public AnimationClip clip
        {
            get
            {
                // Unity returns null when no default clip is set; here reading it makes a blank
                // clip that the next AddClip or Play takes over, keeping any events added to it
                // meanwhile.
                if (defaultClip == null)
                {
                    defaultClip = new AnimationClip();
                    defaultPending = true;
                }
                return defaultClip;
            }
            set
            {
                defaultClip = value;
                defaultPending = false;
            }
        }

        public AnimationState this[string name]
        {
            // An unknown name makes a new state with an empty one-second clip here, where Unity's
            // indexer returns null.
            get { return State(name); }
        }

        public bool isPlaying
        {
            get { return playing != null; }
        }

        AnimationState State(string name)
        {
            if (!states.TryGetValue(name, out AnimationState state))
                states[name] = state = new AnimationState(name, new AnimationClip { name = name });
            return state;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (defaultPending)
            {
                foreach (AnimationEvent e in defaultClip.events)
                    clip.AddEvent(e);
                defaultPending = false;
                defaultClip = null;
            }
            clip.name = newName;
            State(newName).clip = clip;
            if (defaultClip == null)
                defaultClip = clip;
        }

        // Plays from the state's current normalizedTime at its speed (set them before Play to rewind or reverse).
        public void Play(string animation)
        {
            AnimationState state = State(animation);
            if (defaultPending)
            {
                defaultClip.name = animation;
                state.clip = defaultClip;
                defaultPending = false;
            }
            else if (defaultClip == null)
                defaultClip = state.clip;
            playing = state;
        }

        void Update()
        {
            if (playing == null)
                return;
            AnimationState state = playing;
            AnimationClip c = state.clip;
            float len = c.length;
            float prev = state.normalizedTime * len;
            float next = prev + Time.deltaTime * state.speed;
            bool finished = false;
            if (state.speed > 0 && next >= len)
            {
                next = len;
                finished = true;
            }
            else if (state.speed < 0 && next <= 0)
            {
                next = 0;
                finished = true;
            }
            state.normalizedTime = len > 0 ? next / len : state.speed < 0 ? 0 : 1;
            if (finished && playing == state)
                playing = null;
            foreach (KeyValuePair<string, AnimationCurve> curve in c.activeCurves)
                transform.Find(curve.Key).gameObject.SetActive(curve.Value.Evaluate(next) > 0.5f);
            // An event fires when playback passes its time, not at the point it starts from.
            bool forward = next >= prev;
            IEnumerable<AnimationEvent> due = c.events.Where(x =>
                forward ? x.time > prev && x.time <= next : x.time < prev && x.time >= next);
            foreach (AnimationEvent e in forward ? due.OrderBy(x => x.time) : due.OrderByDescending(x => x.time))
                Fire(e);
        }

        void Fire(AnimationEvent e)
        {
            Engine.Dispatch(gameObject, e.functionName, t =>
            {
                if (t == typeof(float)) return e.floatParameter;
                if (t == typeof(int)) return e.intParameter;
                if (t == typeof(string)) return e.stringParameter;
                if (t == typeof(AnimationEvent)) return e;
                return e.objectReferenceParameter;
            });
        }

        internal override Component CloneComponent()
        {
            var copy = (Animation)base.CloneComponent();
            copy.states = states.ToDictionary(s => s.Key, s => new AnimationState(s.Key, s.Value.clip)
            {
                normalizedTime = s.Value.normalizedTime,
                speed = s.Value.speed
            });
            copy.playing = null;
            return copy;
        }
    }

    public class AnimationState
    {
        internal AnimationClip clip;

        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
        }

        public string name { get; private set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1f;

        public float length
        {
            get { return clip.length; }
        }
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        internal readonly Dictionary<string, AnimationCurve> activeCurves = new Dictionary<string, AnimationCurve>();

        /// <summary>
        /// Unity's clip length is read-only and comes from the clip's curves; here it is a settable
        /// value, one second unless changed.
        /// </summary>
        public float length { get; set; } = 1f;

        public AnimationEvent[] events
        {
            get { return eventList.ToArray(); }
            set
            {
                eventList.Clear();
                if (value != null)
                    eventList.AddRange(value);
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            eventList.Add(evt);
        }

        // Keeps a child's "m_IsActive" curve (relative path from the animated object); other curves are not applied.
        public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
        {
            if (type == typeof(GameObject) && propertyName == "m_IsActive")
                activeCurves[relativePath] = curve;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public float floatParameter;
        public int intParameter;
        public string stringParameter;
        public Object objectReferenceParameter;
    }
}
