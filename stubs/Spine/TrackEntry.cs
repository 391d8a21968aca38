// Stand-in for spine-csharp's TrackEntry (not the runtime): one playing animation on a track.
namespace Spine
{
    public class TrackEntry
    {
        public string animationName;
        public bool loop;
        public float time;
        public float endTime;
        internal bool eventRaised;

        public override string ToString()
        {
            return animationName;
        }
    }
}
