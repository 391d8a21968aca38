// Stand-in for spine-unity's SkeletonAnimation (not the runtime): owns the state and skeleton, advances the state each frame.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        // How long every animation lasts, in seconds (no animation data exists).
        public static float AnimationLength = 0.5f;

        Spine.AnimationState mState;
        Spine.Skeleton mSkeleton;

        public Spine.AnimationState state
        {
            get
            {
                if (mState == null) mState = new Spine.AnimationState();
                return mState;
            }
        }

        public Spine.Skeleton skeleton
        {
            get
            {
                if (mSkeleton == null) mSkeleton = new Spine.Skeleton();
                return mSkeleton;
            }
        }

        void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}
