// Stand-in for Unity's engine: Animator (host-built controllers), legacy Animation, AudioSource; state only, advanced per frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal sealed class State
        {
            internal string name;
            internal float length;
            internal string next;
        }

        internal readonly List<State> states = new List<State>();
        internal readonly Dictionary<string, string> triggers = new Dictionary<string, string>();

        public RuntimeAnimatorController()
        {
        }

        // Extra of the stand-in: the host builds controllers in code.
        public RuntimeAnimatorController(string name)
        {
            this.name = name;
        }

        // Extra: a state lasting `length` seconds that moves on to `next` when it ends (null: stays). The first is the default.
        public void AddState(string name, float length = 0f, string next = null)
        {
            states.Add(new State { name = name, length = length, next = next });
        }

        // Extra: SetTrigger(trigger) enters `state`.
        public void AddTrigger(string trigger, string state)
        {
            triggers[trigger] = state;
        }

        internal State Find(string stateName)
        {
            return states.Find(s => s.name == stateName);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string stateName, float length, float normalizedTime)
        {
            this.stateName = stateName;
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        public float length { get; }

        public float normalizedTime { get; }

        /// <summary>
        /// In this stub only the bare state name matches, while Unity's IsName also accepts the
        /// layer-qualified path, such as "Base Layer.Idle".
        /// </summary>
        public bool IsName(string name)
        {
            return stateName != null && stateName == name;
        }
    }

    public sealed class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        string stateName;
        float stateTime;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly List<string> setTriggers = new List<string>();

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                Enter(value != null && value.states.Count > 0 ? value.states[0].name : null);
            }
        }

        void Enter(string state)
        {
            stateName = state;
            stateTime = 0f;
        }

        RuntimeAnimatorController.State Current => controller == null || stateName == null ? null : controller.Find(stateName);

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        /// <summary>
        /// In this stub the layer argument is ignored, because a controller holds one state
        /// machine; in Unity -1 plays the first state with that name, and any other value picks a
        /// layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime = 0f)
        {
            if (controller == null || controller.Find(stateName) == null)
            {
                Debug.LogWarning("Animator.Play: state '" + stateName + "' could not be found.");
                return;
            }
            Enter(stateName);
            stateTime = normalizedTime * controller.Find(stateName).length;
        }

        public void SetTrigger(string name)
        {
            if (!setTriggers.Contains(name))
            {
                setTriggers.Add(name);
            }
            ApplyTriggers();
        }

        public void ResetTrigger(string name)
        {
            setTriggers.Remove(name);
        }

        void ApplyTriggers()
        {
            if (controller == null)
            {
                return;
            }
            foreach (string trigger in setTriggers.ToArray())
            {
                if (controller.triggers.TryGetValue(trigger, out string state) && controller.Find(state) != null)
                {
                    setTriggers.Remove(trigger);
                    Enter(state);
                }
            }
        }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out int value) ? value : 0;

        /// <summary>
        /// In this stub layerIndex is ignored, while Unity returns the state of the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            RuntimeAnimatorController.State state = Current;
            if (state == null)
            {
                return new AnimatorStateInfo(null, 0f, 0f);
            }
            // A zero-length state counts as played through.
            return new AnimatorStateInfo(state.name, state.length, state.length > 0f ? stateTime / state.length : 1f);
        }

        internal override bool Ticks => true;

        internal override void Tick()
        {
            RuntimeAnimatorController.State state = Current;
            if (state == null)
            {
                return;
            }
            stateTime += Time.deltaTime * speed;
            // Follow `next` links; a bounded walk so a loop of zero-length states cannot hang the frame.
            for (int hops = 0; state != null && state.next != null && stateTime >= state.length && hops < 16; hops++)
            {
                float rest = stateTime - state.length;
                Enter(state.next);
                stateTime = rest;
                state = Current;
            }
        }
    }

    public sealed class AnimationClip : Object
    {
        // Unity's is read-only; the setter is an extra so the host can make clips.
        public float length { get; set; }
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4,
    }

    public sealed class AnimationState
    {
        internal AnimationClip clip;
        internal bool playing;
        internal float time;
        internal int startFrame;

        public string name { get; internal set; }

        public float length => clip != null ? clip.length : 0f;

        public float speed { get; set; } = 1f;

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    // A playing state runs until its time leaves [0, length] at its speed (length / |speed| seconds), then stops.
    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationClip defaultClip;

        public AnimationClip clip
        {
            get { return defaultClip; }
            set
            {
                defaultClip = value;
                if (value != null && this[value.name] == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public bool isPlaying => states.Exists(s => s.playing);

        public AnimationState this[string name] => states.Find(s => s.name == name);

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = clip, name = newName });
        }

        public int GetClipCount()
        {
            return states.Count;
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.playing;
        }

        public bool Play()
        {
            return Play(PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            return defaultClip != null && Play(defaultClip.name, mode);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        /// <summary>
        /// In this stub mode is ignored and every other state stops, while Unity's StopSameLayer
        /// leaves states on other layers playing.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState other in states)
            {
                other.playing = false;
            }
            state.playing = true;
            state.startFrame = Engine.frameCount;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in states)
            {
                state.playing = false;
                state.time = 0f;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return states.GetEnumerator();
        }

        internal override bool Ticks => true;

        internal override void Tick()
        {
            foreach (AnimationState state in states)
            {
                if (!state.playing || state.startFrame >= Engine.frameCount)
                {
                    continue;
                }
                state.time += Time.deltaTime * state.speed;
                if (state.speed >= 0f ? state.time >= state.length : state.time <= 0f)
                {
                    state.playing = false;
                    state.time = 0f;
                }
            }
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioBehaviour : Behaviour
    {
    }

    // A looping source plays until stopped; a non-looping one for clip.length seconds (a blank clip: one frame).
    public sealed class AudioSource : AudioBehaviour
    {
        bool playing;
        bool paused;
        float playedTime;
        int startFrame;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        public bool isPlaying => playing && !paused;

        public void Play()
        {
            playing = true;
            paused = false;
            playedTime = 0f;
            startFrame = Engine.frameCount;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            playedTime = 0f;
        }

        public void Pause()
        {
            paused = true;
        }

        public void UnPause()
        {
            paused = false;
        }

        internal override bool Ticks => true;

        internal override void Tick()
        {
            if (!playing || paused || loop || startFrame >= Engine.frameCount)
            {
                return;
            }
            // In this stub the elapsed time ignores pitch, so a clip at pitch 2 still runs for its
            // full length, while in Unity a higher pitch plays it faster.
            playedTime += Time.deltaTime;
            if (clip == null || playedTime >= clip.length)
            {
                playing = false;
                playedTime = 0f;
            }
        }
    }
}
