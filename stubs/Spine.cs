// Stand-in for the Spine animation runtime (Spine.Unity): a SkeletonAnimation whose state keeps the
// animation that each track now plays. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        readonly Dictionary<int, string> tracks = new Dictionary<int, string>();

        /// <summary>Queued after the track's current animation; the stand-in has no clock, so it plays at once.</summary>
        public void AddAnimation(int trackIndex, string animationName, bool loop, float delay) { tracks[trackIndex] = animationName; }
        public void SetAnimation(int trackIndex, string animationName, bool loop) { tracks[trackIndex] = animationName; }
        public string GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out string name) ? name : null; }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        [NonSerialized] public readonly AnimationState state = new AnimationState();
    }
}
