// Stand-in for iTween (global namespace): a small replacement for the calls the scripts make. Each tween is an
// iTween component on the target that moves its world position or scales it over the given time after the given
// delay with the named easing, ping-pong looping where asked, landing exactly on its target. A new move stops the
// object's earlier moves, a new scale its earlier scales; time 0 lands at once (after the delay).
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public enum EaseType
{
    linear, spring,
    easeInQuad, easeOutQuad, easeInOutQuad,
    easeInCubic, easeOutCubic, easeInOutCubic,
    easeInQuart, easeOutQuart, easeInOutQuart,
    easeInQuint, easeOutQuint, easeInOutQuint,
    easeInSine, easeOutSine, easeInOutSine,
    easeInExpo, easeOutExpo, easeInOutExpo,
    easeInCirc, easeOutCirc, easeInOutCirc,
    easeInBack, easeOutBack, easeInOutBack,
    easeInElastic, easeOutElastic, easeInOutElastic,
    easeInBounce, easeOutBounce, easeInOutBounce
}

public class iTween : MonoBehaviour
{
    bool scale, relative, pingpong, running;
    Vector3 from, to, by;
    float time, delay;
    EaseType ease;
    double created, legStart;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    // Keys: "x", "y", "z" (world amounts), "time" (default 1), "delay", "easetype" (name or EaseType),
    // "looptype" ("pingpong" goes back and forth for ever).
    public static void MoveBy(GameObject target, Hashtable args)
    {
        Vector3 amount = new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0));
        iTween t = Tween(target, false, target.transform.position + amount, Number(args, "time", 1), Number(args, "delay", 0), Ease(args["easetype"]));
        if (t == null) return;
        t.relative = true;
        t.by = amount;
        t.pingpong = string.Equals(args["looptype"] as string, "pingpong", StringComparison.OrdinalIgnoreCase);
    }

    internal static iTween Tween(GameObject target, bool scale, Vector3 to, float time, float delay, EaseType ease)
    {
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.scale != scale) continue;
            old.enabled = false;
            Destroy(old);
        }
        if (time <= 0 && delay <= 0)
        {
            Set(target.transform, scale, to);
            return null;
        }
        iTween t = target.AddComponent<iTween>();
        t.scale = scale;
        t.to = to;
        t.time = time;
        t.delay = delay;
        t.ease = ease;
        t.created = Engine.clock;
        return t;
    }

    void Update()
    {
        double now = Engine.clock;
        if (!running)
        {
            if (now < created + delay - 1e-6) return;
            running = true;
            legStart = created + delay;
            from = scale ? transform.localScale : transform.position;
            if (relative) to = from + by;
        }
        double p = time <= 0 ? 1 : (now - legStart) / time;
        if (p < 1)
        {
            Set(transform, scale, from + (to - from) * Eased(ease, (float)p));
            return;
        }
        Set(transform, scale, to);
        if (pingpong && time > 0)
        {
            Vector3 f = from;
            from = to;
            to = f;
            legStart += time;
        }
        else
        {
            enabled = false;
            Destroy(this);
        }
    }

    static void Set(Transform t, bool scale, Vector3 v)
    {
        if (scale) t.localScale = v;
        else t.position = v;
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key], CultureInfo.InvariantCulture) : fallback;
    }

    static EaseType Ease(object value)
    {
        if (value is EaseType) return (EaseType)value;
        if (value is string) return (EaseType)Enum.Parse(typeof(EaseType), (string)value, true);
        return EaseType.easeOutExpo;
    }

    // Progress p (0..1) through the easing curve; ease-out and ease-in-out come from each family's ease-in curve.
    static float Eased(EaseType e, float p)
    {
        string n = e.ToString();
        if (n == "linear") return p;
        if (n == "spring") return (float)((Math.Sin(p * Math.PI * (0.2 + 2.5 * p * p * p)) * Math.Pow(1 - p, 2.2) + p) * (1 + 1.2 * (1 - p)));
        if (n.StartsWith("easeInOut")) return p < 0.5f ? In(n.Substring(9), 2 * p) / 2 : 1 - In(n.Substring(9), 2 - 2 * p) / 2;
        if (n.StartsWith("easeIn")) return In(n.Substring(6), p);
        return 1 - In(n.Substring(7), 1 - p);
    }

    static float In(string family, float p)
    {
        switch (family)
        {
            case "Quad": return p * p;
            case "Cubic": return p * p * p;
            case "Quart": return p * p * p * p;
            case "Quint": return p * p * p * p * p;
            case "Sine": return 1 - (float)Math.Cos(p * Math.PI / 2);
            case "Expo": return p == 0 ? 0 : (float)Math.Pow(2, 10 * p - 10);
            case "Circ": return 1 - (float)Math.Sqrt(1 - p * p);
            case "Back": return 2.70158f * p * p * p - 1.70158f * p * p;
            case "Elastic": return p == 0 || p == 1 ? p : -(float)(Math.Pow(2, 10 * p - 10) * Math.Sin((10 * p - 10.75) * 2 * Math.PI / 3));
            default: return 1 - BounceOut(1 - p);
        }
    }

    static float BounceOut(float p)
    {
        const float n = 7.5625f, d = 2.75f;
        if (p < 1 / d) return n * p * p;
        if (p < 2 / d) { p -= 1.5f / d; return n * p * p + 0.75f; }
        if (p < 2.5f / d) { p -= 2.25f / d; return n * p * p + 0.9375f; }
        p -= 2.625f / d;
        return n * p * p + 0.984375f;
    }
}

// iTween's GameObject shorthands used by the scripts (default easing: easeOutExpo).
public static class iTweenExtensions
{
    public static void MoveTo(this GameObject target, Vector3 position, float time, float delay)
    {
        iTween.Tween(target, false, position, time, delay, EaseType.easeOutExpo);
    }

    public static void MoveTo(this GameObject target, Vector3 position, float time, float delay, EaseType easeType)
    {
        iTween.Tween(target, false, position, time, delay, easeType);
    }

    public static void ScaleTo(this GameObject target, Vector3 scale, float time, float delay)
    {
        iTween.Tween(target, true, scale, time, delay, EaseType.easeOutExpo);
    }

    // Sets the scale to the given one and tweens back to the current one.
    public static void ScaleFrom(this GameObject target, Vector3 scale, float time, float delay)
    {
        Vector3 back = target.transform.localScale;
        target.transform.localScale = scale;
        iTween.Tween(target, true, back, time, delay, EaseType.easeOutExpo);
    }
}
