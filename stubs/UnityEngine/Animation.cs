// Stand-in for the Unity engine: lets the game's scripts run outside Unity; not Unity. Animation is not
// rebuilt beyond clip events: a state plays the clip of its name and sends the clip's events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] internal AnimationClip current;
        [NonSerialized] internal float stateTime;

        /// <summary>Plays the clip of that state from its start, unless it is already playing.</summary>
        public void Play(string stateName)
        {
            if (current != null && current.name == stateName) return;
            current = null;
            stateTime = 0;
            if (runtimeAnimatorController != null)
                current = Array.Find(runtimeAnimatorController.animationClips, c => c.name == stateName);
        }

        /// <summary>Advances the state and sends each event that its time passes, looping clips wrap.</summary>
        internal void Advance(float dt)
        {
            if (current == null || current.length <= 0) return;
            float from = stateTime, to = stateTime + dt * speed;
            stateTime = to;
            foreach (var e in current.events.ToArray())
            {
                if (!current.isLooping)
                {
                    if (e.time > from && e.time <= to) gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
                    continue;
                }
                for (var k = Math.Floor((from - e.time) / current.length) + 1; e.time + k * current.length <= to; k++)
                    gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        public float length;
        public bool isLooping;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }
}
