// Stand-in for spine-unity's SkeletonExtensions (not the runtime): tint a slot with a Unity colour.
using UnityEngine;

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
        public static void SetColor(this Spine.Slot slot, Color color)
        {
            slot.r = color.r;
            slot.g = color.g;
            slot.b = color.b;
            slot.a = color.a;
        }
    }
}
