// Stand-in for the iTween tween plugin (not served by any registry): Hash, ValueTo, ScaleTo,
// ScaleFrom, MoveFrom, Stop and EaseType. A tween is a component on its target that runs over game
// time on the frame loop and reports "onupdate"/"oncomplete" by SendMessage, as iTween does.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Launch adds one tween component per call, reading time (default 1), delay and easetype from the
/// table and fixing the start and end values; Update spends the delay first, then applies the eased
/// share of elapsed over time, and at the end removes the component and sends oncomplete.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInBack, easeOutBack, easeInOutBack, easeOutCubic, easeOutQuart }

    string kind;
    Hashtable args;
    object from, to;
    float time, delay, elapsed;
    /// <summary>
    /// iTween's own default ease is easeOutExpo, which this stub lacks; here an unset easetype
    /// gives easeOutQuart.
    /// </summary>
    EaseType ease = EaseType.easeOutQuart;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // A trailing odd argument is silently dropped here; iTween logs an error and returns null
        // for an odd count.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[((string)args[i]).ToLower()] = args[i + 1];
        }
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, "value", args);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Launch(target, "scaleto", Hash("scale", scale, "time", time));
    }

    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        Launch(target, "scalefrom", Hash("scale", scale, "time", time));
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Launch(target, "scalefrom", args);
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Launch(target, "movefrom", args);
    }

    /// <summary>Stops and removes every tween running on the target.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.enabled = false;
            Destroy(tween);
        }
    }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.time = args.ContainsKey("time") ? ToFloat(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? ToFloat(args["delay"]) : 0f;
        if (args.ContainsKey("easetype")) tween.ease = (EaseType)args["easetype"];
        Transform t = target.transform;
        switch (kind)
        {
            case "value":
                tween.from = Clean(args["from"]);
                tween.to = Clean(args["to"]);
                break;
            case "scaleto":
                tween.from = t.localScale;
                tween.to = (Vector3)args["scale"];
                break;
            case "scalefrom":
                // Jumps to the given scale now and grows back to the current one.
                tween.to = t.localScale;
                tween.from = (Vector3)args["scale"];
                t.localScale = (Vector3)tween.from;
                break;
            case "movefrom":
                tween.to = t.position;
                tween.from = (Vector3)args["position"];
                t.position = (Vector3)tween.from;
                break;
        }
    }

    // iTween works in floats only: ints and doubles are taken as floats.
    static object Clean(object value)
    {
        if (value is int || value is double) return ToFloat(value);
        return value;
    }

    static float ToFloat(object value)
    {
        return Convert.ToSingle(value);
    }

    void Update()
    {
        if (args == null) return;
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        elapsed += Time.deltaTime;
        float percent = time <= 0 ? 1f : Mathf.Clamp01(elapsed / time);
        Apply(Ease(percent));
        if (percent >= 1f)
        {
            Destroy(this);
            Send("oncomplete", null);
            args = null;
        }
    }

    void Apply(float k)
    {
        object value = Interpolate(from, to, k);
        switch (kind)
        {
            case "value":
                Send("onupdate", value);
                break;
            case "scaleto":
            case "scalefrom":
                transform.localScale = (Vector3)value;
                break;
            case "movefrom":
                transform.position = (Vector3)value;
                break;
        }
    }

    void Send(string key, object value)
    {
        if (!args.ContainsKey(key)) return;
        GameObject receiver = args.ContainsKey(key + "target") ? (GameObject)args[key + "target"] : gameObject;
        if (receiver == null) return;
        if (value == null) receiver.SendMessage((string)args[key], SendMessageOptions.DontRequireReceiver);
        else receiver.SendMessage((string)args[key], value, SendMessageOptions.DontRequireReceiver);
    }

    static object Interpolate(object a, object b, float k)
    {
        if (a is float) return Mathf.LerpUnclamped((float)a, ToFloat(b), k);
        if (a is Vector3) return Vector3.LerpUnclamped((Vector3)a, (Vector3)b, k);
        if (a is Vector2) return Vector2.LerpUnclamped((Vector2)a, (Vector2)b, k);
        return b;
    }

    float Ease(float p)
    {
        const float s = 1.70158f;
        switch (ease)
        {
            case EaseType.easeInBack:
                return p * p * ((s + 1) * p - s);
            case EaseType.easeOutBack:
                p -= 1;
                return p * p * ((s + 1) * p + s) + 1;
            case EaseType.easeInOutBack:
                float s2 = s * 1.525f;
                p *= 2;
                if (p < 1) return 0.5f * (p * p * ((s2 + 1) * p - s2));
                p -= 2;
                return 0.5f * (p * p * ((s2 + 1) * p + s2) + 2);
            case EaseType.easeOutCubic:
                p -= 1;
                return p * p * p + 1;
            case EaseType.easeOutQuart:
                p -= 1;
                return -(p * p * p * p - 1);
            default:
                return p;
        }
    }
}
