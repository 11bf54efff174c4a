// Stand-in for UnityEngine.Video: a player plays its clip while its object is active and raises
// loopPointReached at the clip's end.
using System;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public double length;
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public VideoClip clip;
        public event EventHandler loopPointReached;
        [NonSerialized] double played;
        public bool isPlaying { get; private set; }

        internal override void OnActivation(bool active)
        {
            isPlaying = active && clip != null;
            played = 0;
        }

        internal void Tick(float dt)
        {
            if (!isPlaying) return;
            played += dt;
            if (played < clip.length) return;
            isPlaying = false;
            loopPointReached?.Invoke(this);
        }
    }
}
