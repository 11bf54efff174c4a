// Stand-in for Unity's Animator and legacy Animation: a clip carries its length and its events,
// and playing it sends each event to the object's scripts at its time.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public sealed class AnimationClip : Object
    {
        public float length;
        [NonSerialized] internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt) => eventList.Add(evt);
    }

    /// <summary>Plays one clip at a time on its object and fires the clip's events as time passes.</summary>
    public abstract class ClipPlayer : Behaviour
    {
        /// <summary>The clip that plays when the object becomes active.</summary>
        public AnimationClip entry;
        [NonSerialized] internal AnimationClip playing;
        [NonSerialized] internal float playTime;
        [NonSerialized] int nextEvent;

        internal void PlayClip(AnimationClip clip)
        {
            playing = clip;
            playTime = 0;
            nextEvent = 0;
        }

        internal override void OnActivation(bool active)
        {
            if (active && entry != null) PlayClip(entry);
            if (!active) playing = null;
        }

        internal void Tick(float dt)
        {
            if (playing == null || !enabled) return;
            playTime += dt;
            AnimationClip clip = playing;
            while (playing == clip && nextEvent < clip.eventList.Count && clip.eventList[nextEvent].time <= playTime + 1e-5f)
                Messages.Send(gameObject, clip.eventList[nextEvent++].functionName, null);
            if (playing == clip && playTime >= clip.length && nextEvent >= clip.eventList.Count) playing = null;
        }
    }

    public sealed class Animator : ClipPlayer
    {
        /// <summary>Clips named after the triggers that start them.</summary>
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetInteger(string name, int value) => parameters[name] = value;

        public void SetTrigger(string name) => Play(name);

        void Play(string name)
        {
            AnimationClip clip = clips.Find(c => c.name == name);
            if (clip != null) PlayClip(clip);
        }
    }

    public sealed class Animation : ClipPlayer
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();

        public void Play() => PlayClip(clip);

        public bool Play(string animation)
        {
            AnimationClip c = clip != null && clip.name == animation ? clip : clips.Find(x => x.name == animation);
            if (c != null) PlayClip(c);
            return c != null;
        }

        public void Stop() => playing = null;
    }
}
