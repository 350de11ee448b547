// Stand-in for iTween: each call adds a tween that, after its delay and time, applies its end position or scale,
// sends oncomplete to oncompletetarget (default: its own object), then removes itself. Fades, punches and audio
// fades have no end state to apply.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public float delay;
    public float time = 1f;
    public Vector3? endPosition, endScale;
    public string oncomplete;
    public GameObject oncompletetarget;
    private float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    private static iTween Launch(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        if (args.ContainsKey("time")) tween.time = System.Convert.ToSingle(args["time"]);
        if (args.ContainsKey("delay")) tween.delay = System.Convert.ToSingle(args["delay"]);
        tween.oncomplete = args["oncomplete"] as string;
        tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
        return tween;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Launch(target, Hash("time", time)).endPosition = position;
    }

    public static void MoveBy(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Hash("time", time)).endPosition = target.transform.position + amount;
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Launch(target, Hash("time", time)).endScale = scale;
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time) { Launch(target, Hash("time", time)); }

    public static void FadeFrom(GameObject target, float alpha, float time) { Launch(target, Hash("time", time)); }

    public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, args); }

    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args); }

    public static void AudioFrom(GameObject target, Hashtable args) { Launch(target, args); }

    public static void AudioTo(GameObject target, Hashtable args) { Launch(target, args); }

    /// <summary>
    /// Nothing changes in between: the object keeps its start placement until delay plus time have
    /// passed, while iTween interpolates over that time and applies easetype and the other keys
    /// that are ignored here.
    /// </summary>
    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay + time) return;
        if (endPosition.HasValue) transform.position = endPosition.Value;
        if (endScale.HasValue) transform.localScale = endScale.Value;
        Destroy(this);
        enabled = false;
        if (oncomplete != null && oncompletetarget) oncompletetarget.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
    }
}
