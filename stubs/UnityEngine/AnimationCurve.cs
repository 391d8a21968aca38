// Stand-in for Unity's AnimationCurve (not the engine): linear between keys, clamped outside them; XmlSerializer reads its keys.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Keyframe
    {
        /// <summary>
        /// Unlike Unity's Keyframe, a key here has no in or out tangents, so nothing can shape the
        /// curve between keys.
        /// </summary>
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }

        public float time { get; set; }
        public float value { get; set; }
    }

    public class AnimationCurve
    {
        Keyframe[] keyList = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])keyList.Clone(); }
            set { keyList = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }
        }

        public float Evaluate(float time)
        {
            if (keyList.Length == 0)
                return 0;
            if (time <= keyList[0].time)
                return keyList[0].value;
            for (int i = 1; i < keyList.Length; i++)
            {
                Keyframe a = keyList[i - 1], b = keyList[i];
                if (time <= b.time)
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
            }
            return keyList[keyList.Length - 1].value;
        }
    }
}
