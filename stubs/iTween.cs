// A small working replacement for the iTween plug-in (not the plug-in itself): MoveTo and ScaleTo
// tweens that move or scale their object a little each frame while it is active, and send
// "oncomplete" to the object by name when they end. Keys are case-insensitive.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutExpo
    }

    bool isScale;
    bool isPaused;
    Vector3 from;
    Vector3 to;
    float duration;
    float elapsed;
    EaseType easeType;
    string oncomplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>To "position", over "time" seconds or at "speed" units a second.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false, target.transform.position, (Vector3)args["position"]);
    }

    /// <summary>To "scale" over "time" seconds.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true, target.transform.localScale, (Vector3)args["scale"]);
    }

    static void Launch(GameObject target, Hashtable args, bool isScale, Vector3 from, Vector3 to)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.isScale = isScale;
        tween.from = from;
        tween.to = to;
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : Vector3.Distance(from, to) / Convert.ToSingle(args["speed"]);
        tween.easeType = args.ContainsKey("easetype") ? (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString(), true) : EaseType.linear;
        tween.oncomplete = args["oncomplete"] as string;
    }

    void Update()
    {
        if (isPaused) return;
        elapsed += Time.deltaTime;
        float t = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
        Vector3 value = Vector3.Lerp(from, to, Ease(t));
        if (isScale) transform.localScale = value;
        else transform.position = value;
        if (t < 1) return;
        Engine.DestroyNow(this);
        if (oncomplete != null) gameObject.SendMessage(oncomplete);
    }

    float Ease(float t)
    {
        if (easeType == EaseType.linear || t == 0 || t == 1) return t;
        return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, 10 - 20 * t)) / 2;
    }

    public static void Stop()
    {
        foreach (GameObject o in Engine.Objects) Stop(o);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.components.OfType<iTween>().ToArray()) Engine.DestroyNow(tween);
    }

    public static void Pause() { SetPaused(true); }

    public static void Resume() { SetPaused(false); }

    static void SetPaused(bool paused)
    {
        foreach (GameObject o in Engine.Objects)
        {
            foreach (iTween tween in o.components.OfType<iTween>()) tween.isPaused = paused;
        }
    }
}
