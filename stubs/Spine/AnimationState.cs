// Stand-in for spine-csharp's AnimationState (not the runtime): timed tracks; a one-shot raises one Event half way, then ends.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

        public event EventDelegate Event;

        List<TrackEntry> tracks = new List<TrackEntry>();

        // Every animation lasts Spine.Unity.SkeletonAnimation.AnimationLength (there is no skeleton data).
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            TrackEntry entry = new TrackEntry();
            entry.animationName = animationName;
            entry.loop = loop;
            entry.endTime = Spine.Unity.SkeletonAnimation.AnimationLength;
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                entry.time += delta;
                if (entry.loop)
                {
                    if (entry.endTime > 0f) entry.time %= entry.endTime;
                    continue;
                }
                if (!entry.eventRaised && entry.time >= entry.endTime / 2f)
                {
                    entry.eventRaised = true;
                    if (Event != null) Event(this, i, new Spine.Event(entry.animationName));
                }
                // A handler may have set a new animation on this track; that one stays.
                if (entry.time >= entry.endTime && tracks[i] == entry)
                {
                    tracks[i] = null;
                }
            }
        }

        // The name of track 0's animation, "" when the track is empty.
        public override string ToString()
        {
            TrackEntry entry = GetCurrent(0);
            return entry == null ? "" : entry.animationName;
        }
    }
}
