// Stand-in for iTween: each tween is one of these components on its target, run on the frame clock after its
// delay; it hands each eased value and its end to the named methods by message (private ones too), then goes.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Value, ShakePosition }

    Kind kind;
    Hashtable args;
    float time = 1f;
    float delay;
    float elapsed;
    string easeType = "easeOutExpo";
    bool isLocal;
    bool shaking;
    Vector3 shakeStart;

    // Tweens a float, Vector3 or Color from "from" to "to", sending each value to the "onupdate" method.
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Value, args);
    }

    // Jolts the object by up to "amount" on each axis, less as the time runs out, then puts it back.
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, Kind.ShakePosition, args);
    }

    // Ends every tween on the target, without their completion.
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.End();
        }
    }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = new Hashtable();
        foreach (DictionaryEntry e in args)
        {
            tween.args[((string)e.Key).ToLowerInvariant()] = e.Value;
        }
        if (tween.args.ContainsKey("time")) tween.time = Convert.ToSingle(tween.args["time"]);
        if (tween.args.ContainsKey("delay")) tween.delay = Convert.ToSingle(tween.args["delay"]);
        if (tween.args.ContainsKey("easetype")) tween.easeType = tween.args["easetype"].ToString();
        if (tween.args.ContainsKey("islocal")) tween.isLocal = (bool)tween.args["islocal"];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        if (kind == Kind.Value)
        {
            Send("onupdate", Value(t >= 1f ? 1f : Ease(t)));
        }
        else
        {
            if (!shaking) shakeStart = isLocal ? transform.localPosition : transform.position;
            shaking = true;
            Vector3 amount = (Vector3)args["amount"] * (1f - t);
            Place(shakeStart + new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z)));
        }
        if (t < 1f) return;
        End();
        Send("oncomplete", args["oncompleteparams"]);
    }

    void End()
    {
        if (shaking) Place(shakeStart);
        shaking = false;
        enabled = false;
        Destroy(this);
    }

    void Place(Vector3 position)
    {
        if (isLocal) transform.localPosition = position;
        else transform.position = position;
    }

    void Send(string callback, object value)
    {
        string method = args[callback] as string;
        if (method == null) return;
        GameObject target = args[callback + "target"] as GameObject ?? gameObject;
        target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    object Value(float f)
    {
        object from = args["from"], to = args["to"];
        if (from is Vector3) return (Vector3)from + ((Vector3)to - (Vector3)from) * f;
        if (from is Color) return (Color)from + ((Color)to - (Color)from) * f;
        return Convert.ToSingle(from) + (Convert.ToSingle(to) - Convert.ToSingle(from)) * f;
    }

    // The share of the way covered at time share t, for the easing curves the game names.
    float Ease(float t)
    {
        switch (easeType)
        {
            case "linear":
                return t;
            case "easeOutQuart":
                return 1f - Mathf.Pow(1f - t, 4f);
            case "easeInOutQuad":
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            default: // easeOutExpo, the curve a tween has when none is named
                return 1f - Mathf.Pow(2f, -10f * t);
        }
    }
}
