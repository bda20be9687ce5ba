// Small working replacement for the iTween tween library (not served by any registry):
// only the members that the game's scripts call. Each call adds an iTween component to the
// target object; its Update advances by Time.deltaTime and writes the object's transform.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Working copy of the iTween tween calls used by the game, run by Update instead of the library;
/// its EaseType enum has only linear, easeInOutBack, easeOutBack and easeInElastic, while the
/// public iTween enum has many more curves (the quad, cubic, sine, bounce and spring families among
/// them). Each static call adds an iTween component to the target and stops any unfinished tween of
/// the same kind there. Update reads the start values on the first frame, advances by
/// Time.deltaTime, eases the fraction and writes the transform. A non-looping tween then snaps to
/// its target, destroys itself and sends "oncomplete" by SendMessage.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutBack, easeOutBack, easeInElastic }
    public enum LoopType { none, loop, pingPong }

    string kind;            // move, look, rotate, scale or punch
    bool addScale;          // ScaleAdd rather than ScaleTo
    Hashtable args;
    string tweenName;
    EaseType easeType = EaseType.linear;
    LoopType loopType = LoopType.none;
    float duration = 1f;
    float elapsed;
    bool started;
    bool done;
    Vector3 from;
    Vector3 to;
    Vector3 delta;          // shortest way per euler axis (rotate, look)
    Vector3[] points;       // start position then the path points (move)

    // Key/value pairs into a hashtable whose keys are read without regard to case
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
    public static void LookTo(GameObject target, Hashtable args) { Launch(target, args, "look"); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
    public static void ScaleAdd(GameObject target, Hashtable args) { Launch(target, args, "scale").addScale = true; }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punch"); }

    // Number of running tweens on the object
    public static int Count(GameObject target)
    {
        int count = 0;
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            count += tween.done ? 0 : 1;
        }
        return count;
    }

    // Stops the object's running tweens given this "name"
    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (tween.tweenName == name && !tween.done)
            {
                tween.Stop();
            }
        }
    }

    static iTween Launch(GameObject target, Hashtable args, string kind)
    {
        // A new tween replaces the older ones of the same kind on the object
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.kind == kind && !old.done)
            {
                old.Stop();
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        tween.tweenName = tween.args["name"] as string;
        tween.duration = tween.GetFloat("time", 1f);
        tween.easeType = tween.args["easetype"] is EaseType ease ? ease : EaseType.linear;
        tween.loopType = tween.args["looptype"] is LoopType loop ? loop : LoopType.none;
        return tween;
    }

    void Update()
    {
        if (done)
        {
            return;
        }
        if (!started)
        {
            Begin();
        }
        elapsed += Time.deltaTime;
        float raw = duration > 0f ? elapsed / duration : 1f;
        if (loopType == LoopType.none && raw >= 1f)
        {
            Finish();
            return;
        }
        float pct = loopType == LoopType.loop ? Mathf.Repeat(raw, 1f)
            : loopType == LoopType.pingPong ? Mathf.PingPong(raw, 1f) : raw;
        Apply(kind == "punch" ? pct : Ease(pct));
    }

    // Reads the start values when the tween first runs
    void Begin()
    {
        started = true;
        switch (kind)
        {
            case "move":
                Vector3[] path = args["path"] as Vector3[] ?? new Vector3[] { GetVector("position", transform.position) };
                points = new Vector3[path.Length + 1];
                points[0] = transform.position;
                Array.Copy(path, 0, points, 1, path.Length);
                float speed = GetFloat("speed", 0f);
                if (speed > 0f)
                {
                    duration = PathLength() / speed;
                }
                break;
            case "rotate":
            case "look":
                from = transform.eulerAngles;
                to = kind == "rotate" ? RotateTarget() : LookTarget();
                delta = new Vector3(AngleDelta(from.x, to.x), AngleDelta(from.y, to.y), AngleDelta(from.z, to.z));
                break;
            case "scale":
                from = transform.localScale;
                to = addScale ? from + GetVector("amount", Vector3.zero) : GetVector("scale", from);
                break;
            case "punch":
                from = transform.localScale;
                to = GetVector("amount", Vector3.zero);
                break;
        }
    }

    // Writes the transform at eased fraction f (0 = start, 1 = target)
    void Apply(float f)
    {
        switch (kind)
        {
            case "move":
                transform.position = PathPoint(f);
                break;
            case "rotate":
            case "look":
                transform.eulerAngles = f == 1f ? to : from + delta * f;
                break;
            case "scale":
                transform.localScale = from + (to - from) * f;
                break;
            case "punch":
                // Decaying wobble that ends back at the start scale
                transform.localScale = from + to * (Mathf.Sin(f * 4f * Mathf.PI) * (1f - f));
                break;
        }
    }

    // Snaps to the target, removes itself, then sends "oncomplete"
    void Finish()
    {
        Apply(1f);
        GameObject target = gameObject;
        string onComplete = args["oncomplete"] as string;
        object onCompleteParams = args["oncompleteparams"];
        Stop();
        if (onComplete != null && args.ContainsKey("oncompleteparams"))
        {
            target.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
        }
        else if (onComplete != null)
        {
            target.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
        }
    }

    void Stop()
    {
        done = true;
        Destroy(this);
    }

    void OnDestroy()
    {
        done = true;
    }

    Vector3 RotateTarget()
    {
        Vector3 target = GetVector("rotation", from);
        target.x = GetFloat("x", target.x);
        target.y = GetFloat("y", target.y);
        target.z = GetFloat("z", target.z);
        return target;
    }

    Vector3 LookTarget()
    {
        object target = args["looktarget"];
        Vector3 point = target is Vector3 v ? v
            : target is GameObject go ? go.transform.position
            : target is Component c ? c.transform.position : transform.position;
        Vector3 look = Quaternion.LookRotation(point - transform.position).eulerAngles;
        switch ((args["axis"] as string ?? "").ToLowerInvariant())
        {
            case "x": return new Vector3(look.x, from.y, from.z);
            case "y": return new Vector3(from.x, look.y, from.z);
            case "z": return new Vector3(from.x, from.y, look.z);
            default: return look;
        }
    }

    float PathLength()
    {
        float length = 0f;
        for (int i = 0; i + 1 < points.Length; i++)
        {
            length += Vector3.Distance(points[i], points[i + 1]);
        }
        return length;
    }

    // Point at fraction f of the way along the path (beyond the ends for overshooting eases)
    Vector3 PathPoint(float f)
    {
        float distance = f * PathLength();
        for (int i = 0; i + 1 < points.Length; i++)
        {
            float segment = Vector3.Distance(points[i], points[i + 1]);
            if (distance <= segment || i + 2 == points.Length)
            {
                return points[i] + (points[i + 1] - points[i]) * (segment > 0f ? distance / segment : 1f);
            }
            distance -= segment;
        }
        return points[0];
    }

    float Ease(float t)
    {
        const float s = 1.70158f, s2 = s * 1.525f;
        switch (easeType)
        {
            case EaseType.easeOutBack:
                t -= 1f;
                return t * t * ((s + 1f) * t + s) + 1f;
            case EaseType.easeInOutBack:
                t *= 2f;
                if (t < 1f)
                {
                    return 0.5f * (t * t * ((s2 + 1f) * t - s2));
                }
                t -= 2f;
                return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
            case EaseType.easeInElastic:
                if (t <= 0f || t >= 1f)
                {
                    return t;
                }
                t -= 1f;
                return -(MathF.Pow(2f, 10f * t) * MathF.Sin((t - 0.075f) * 2f * MathF.PI / 0.3f));
            default:
                return t;
        }
    }

    static float AngleDelta(float a, float b)
    {
        float d = Mathf.Repeat(b - a, 360f);
        return d > 180f ? d - 360f : d;
    }

    float GetFloat(string key, float fallback)
    {
        return args[key] != null ? Convert.ToSingle(args[key]) : fallback;
    }

    Vector3 GetVector(string key, Vector3 fallback)
    {
        return args[key] is Vector3 v ? v : fallback;
    }
}
