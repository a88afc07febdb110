// Stand-in for Unity's Animator: plays the clips a scene gives it (StandIn.AddClip) and calls their animation events; no values are animated.
// A trigger or Play of a clip's state makes it the current state and clip; the clip's time runs with scaled time × speed while the
// Animator is active and enabled, and each event is called when the clip reaches it. The clip without a trigger is the default state,
// played whenever the Animator starts running (activated or enabled); stopped, it forgets its state and clip, as Unity resets it.
// Triggers and states that no clip has are only recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;

        public bool IsName(string name)
        {
            return stateName != null && stateName == name;
        }
    }

    // One animation event of a clip: `function` at `time` seconds into the clip, given the int or the string if it takes one.
    [Serializable]
    internal sealed class ClipEvent
    {
        public string trigger;
        public string state;
        public float time;
        public string function;
        public int intParameter;
        public string stringParameter;
    }

    public sealed class Animator : Behaviour
    {
        internal readonly List<string> triggers = new List<string>();
        internal readonly Dictionary<int, string> states = new Dictionary<int, string>();
        // The controller's clips, as their events (Instantiate copies them).
        internal List<ClipEvent> clips = new List<ClipEvent>();
        // The events of the current clip still to come, and the clip's time.
        private readonly List<ClipEvent> due = new List<ClipEvent>();
        [NonSerialized]
        private float clipTime;
        [NonSerialized]
        private bool running;

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            PlayClip(e => e.trigger == name, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (layer > 0 || !PlayClip(e => e.state == stateName, normalizedTime))
            {
                states[layer < 0 ? 0 : layer] = stateName;
            }
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
        {
            Play(stateName, layer, normalizedTimeOffset);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state;
            states.TryGetValue(layerIndex, out state);
            return new AnimatorStateInfo { stateName = state };
        }

        // Makes the clip whose events match the current one, from normalizedTime of its length (its last event's time) on.
        private bool PlayClip(Func<ClipEvent, bool> match, float normalizedTime)
        {
            List<ClipEvent> clip = clips.Where(match).OrderBy(e => e.time).ToList();
            if (clip.Count == 0)
            {
                return false;
            }
            states[0] = clip[0].state;
            clipTime = normalizedTime * clip[clip.Count - 1].time;
            due.Clear();
            due.AddRange(clip.Where(e => e.time >= clipTime));
            return true;
        }

        // One frame of an Animator that has clips (the frame loop calls it after the coroutines).
        internal void Tick()
        {
            if (!isActiveAndEnabled || gameObject.InAsset)
            {
                if (running)
                {
                    running = false;
                    states.Clear();
                    due.Clear();
                }
                return;
            }
            if (!running)
            {
                running = true;
                if (due.Count == 0)
                {
                    PlayClip(e => e.trigger == null, 0f);
                }
            }
            clipTime += Time.deltaTime * speed;
            while (due.Count > 0 && due[0].time <= clipTime && isActiveAndEnabled && !isDestroyed)
            {
                ClipEvent e = due[0];
                due.RemoveAt(0);
                if (e.function != null)
                {
                    Fire(e);
                }
            }
        }

        // As Unity calls an animation event: on each behaviour of the GameObject that has the function.
        private void Fire(ClipEvent e)
        {
            bool received = false;
            foreach (Component c in gameObject.components.ToArray())
            {
                MethodInfo method = c is MonoBehaviour && !c.isDestroyed ? Receiver(c.GetType(), e.function) : null;
                if (method == null)
                {
                    continue;
                }
                received = true;
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = parameters.Length == 0 ? null
                    : new[] { parameters[0].ParameterType == typeof(string) ? (object)e.stringParameter : e.intParameter };
                try
                {
                    method.Invoke(c, args);
                }
                catch (TargetInvocationException x)
                {
                    PlayerLoop.ReportException(x.InnerException ?? x);
                }
            }
            if (!received)
            {
                Debug.LogError("AnimationEvent '" + e.function + "' on animator " + name + " has no receiver!");
            }
        }

        private static MethodInfo Receiver(Type type, string function)
        {
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    if (m.Name == function && m.GetParameters().Length <= 1)
                    {
                        return m;
                    }
                }
            }
            return null;
        }
    }
}
