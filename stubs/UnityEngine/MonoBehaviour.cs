// Stand-in for Unity's MonoBehaviour and coroutines (not the engine): scripts run by the Engine stand-in.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        int lastFrame = -1;
        float waitUntil = float.MinValue;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Resumes the routine once per frame unless it is still waiting.
        internal void Step()
        {
            if (done || lastFrame == Time.frameCount)
                return;
            if (waitFor != null && !waitFor.done)
                return;
            if (Time.time < waitUntil - 1e-4f)
                return;
            lastFrame = Time.frameCount;
            waitFor = null;
            waitUntil = float.MinValue;
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            object current = routine.Current;
            if (current is WaitForSeconds w)
                waitUntil = Time.time + w.seconds;
            else if (current is Coroutine c)
                waitFor = c;
            else if (current is IEnumerator e)
                waitFor = owner.StartCoroutine(e);
        }
    }
}
