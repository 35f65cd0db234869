// Stand-in for Unity's Animator: a current state driven by triggers and parameters, with the
// controller data (states, lengths, loops, speed parameter, clip events) handed in by the scene.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    // A state's clip: its length, whether it loops, the float parameter that scales its speed, the
    // state that follows when it ends (a clip with one plays out before a trigger takes it away), events.
    public class AnimationClip
    {
        public string name;
        public float length = 1f;
        public bool isLooping;
        public string speedParameter;
        public string next;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class RuntimeAnimatorController
    {
        public string defaultState;
        public AnimationClip[] animationClips = new AnimationClip[0];
        // "walk" -> state, or a value: "imageID=3", "isOpen=true"; a trigger leads by default to the state of its name
        public Dictionary<string, string> transitions = new Dictionary<string, string>();
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        /// <summary>
        /// IsName here matches only the bare state name, whereas Unity also accepts the full path
        /// such as "Base Layer.Walk".
        /// </summary>
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public string state;
        public float stateTime;
        string waiting;
        bool entered;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        AnimationClip Clip => runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == state);

        void OnEnable() => Reset();

        internal void Reset()
        {
            state = runtimeAnimatorController?.defaultState;
            stateTime = 0;
            entered = true;
            waiting = null;
        }

        /// <summary>
        /// The layer index is ignored and one state is kept in this stub, unlike Unity, where each
        /// layer has its own current state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };

        /// <summary>
        /// A trigger switches state at once here, or after a non-looping clip that has a following
        /// state ends, unlike Unity, which sets a parameter for transitions to consume.
        /// </summary>
        public void SetTrigger(string name)
        {
            string target = null;
            if (runtimeAnimatorController?.transitions.TryGetValue(name, out target) != true && Has(name)) target = name;
            Go(target);
        }

        public void SetInteger(string name, int value) => Go(Lookup(name + "=" + value));
        public void SetBool(string name, bool value) => Go(Lookup(name + "=" + (value ? "true" : "false")));
        public void SetFloat(string name, float value) => floats[name] = value;

        public void Play(string stateName) => Play(stateName, -1, 0);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (!float.IsInfinity(normalizedTime)) Enter(stateName, normalizedTime * (Clip?.length ?? 1));
            else state = stateName;
        }

        bool Has(string name) => runtimeAnimatorController?.animationClips.Any(c => c.name == name) == true;
        string Lookup(string key) => runtimeAnimatorController != null && runtimeAnimatorController.transitions.TryGetValue(key, out var s) ? s : null;

        void Go(string target)
        {
            if (target == null || target == state) return;
            var clip = Clip;
            if (clip != null && clip.next != null && !clip.isLooping && stateTime < clip.length) waiting = target;
            else Enter(target, 0);
        }

        void Enter(string target, float time)
        {
            state = target;
            stateTime = time;
            entered = true;
            waiting = null;
        }

        internal void Advance(float dt)
        {
            var clip = Clip;
            if (!enabled || clip == null) return;
            float speed = clip.speedParameter == null ? 1 : floats.GetValueOrDefault(clip.speedParameter);
            if (speed == 0) return;
            float from = entered && speed > 0 ? -1e-4f : stateTime;
            entered = false;
            float to = stateTime + dt * speed;
            if (clip.isLooping)
            {
                for (; to >= clip.length; to -= clip.length, from = -1e-4f) Fire(clip, from, clip.length);
                stateTime = to;
                Fire(clip, from, to);
                return;
            }
            stateTime = Mathf.Clamp(to, 0, clip.length);
            Fire(clip, from, stateTime);
            if (stateTime >= clip.length && clip.next != null && state == clip.name) Enter(waiting ?? clip.next, 0);
        }

        // Events whose time the state passed, either way.
        void Fire(AnimationClip clip, float from, float to)
        {
            foreach (var e in clip.events)
                if (from < to ? from < e.time && e.time <= to : to <= e.time && e.time < from)
                    Engine.SendMessage(gameObject, e.functionName);
        }
    }
}
