// Stand-in for the iTween library (not the library): path moves and scales over scaled time, then the oncomplete message.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutSine,
        easeInOutSine
    }

    Hashtable args;
    bool isScale;
    bool started;
    bool stopped;
    float delay;
    float time;
    float elapsed;
    EaseType ease;
    bool isLocal;
    Vector3[] path;
    float pathLength;
    Vector3 fromScale;
    Vector3 toScale;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true);
    }

    // Cancels every tween on the object; no oncomplete message is sent.
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Cancel();
        }
    }

    static void Launch(GameObject target, Hashtable args, bool scale)
    {
        // A new tween replaces a running one of the same kind (move or scale).
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.isScale == scale) old.Cancel();
        }
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.isScale = scale;
        tween.delay = args.ContainsKey("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
        // Unity's iTween defaults to easeOutExpo and also takes the ease as a string name; here a
        // missing ease is linear and only an EaseType value is read.
        tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
    }

    void Cancel()
    {
        stopped = true;
        Destroy(this);
    }

    // Reads the start values when the delay is over, as iTween does.
    void Begin()
    {
        started = true;
        time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        if (isScale)
        {
            fromScale = transform.localScale;
            // iTween also takes a Transform as the target scale; here only a Vector3 is read.
            toScale = (Vector3)args["scale"];
            return;
        }
        // With "movetopath" false (the only way the game calls it) the object starts on path[0].
        path = (Vector3[])args["path"];
        pathLength = 0f;
        for (int i = 1; i < path.Length; i++)
        {
            pathLength += Vector3.Distance(path[i - 1], path[i]);
        }
        if (args.ContainsKey("speed"))
        {
            time = pathLength / System.Convert.ToSingle(args["speed"]);
        }
    }

    void Update()
    {
        if (stopped) return;
        if (!started)
        {
            delay -= Time.deltaTime;
            if (delay > 0f) return;
            Begin();
        }
        else
        {
            elapsed += Time.deltaTime;
        }

        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(Ease(t));
        if (t >= 1f) Complete();
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.easeOutSine:
                return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeInOutSine:
                return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            default:
                return t;
        }
    }

    void Apply(float p)
    {
        if (isScale)
        {
            transform.localScale = Vector3.Lerp(fromScale, toScale, p);
            return;
        }
        Vector3 pos = PointAt(p);
        if (isLocal) transform.localPosition = pos;
        else transform.position = pos;
    }

    // Piecewise linear through the path points, p being the fraction of the path length.
    Vector3 PointAt(float p)
    {
        // iTween itself bends a path into a smooth curve through its points; here each segment is
        // a straight line, so positions between the points differ.
        float left = p * pathLength;
        for (int i = 1; i < path.Length; i++)
        {
            float seg = Vector3.Distance(path[i - 1], path[i]);
            if (left <= seg && seg > 0f) return Vector3.Lerp(path[i - 1], path[i], left / seg);
            left -= seg;
        }
        return path[path.Length - 1];
    }

    void Complete()
    {
        stopped = true;
        Destroy(this);
        string message = args["oncomplete"] as string;
        if (message == null) return;
        GameObject receiver = args["oncompletetarget"] as GameObject;
        if (receiver == null) receiver = gameObject;
        if (args.ContainsKey("oncompleteparams"))
        {
            receiver.SendMessage(message, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
