// Stand-in for the iTween library, which no registry serves: a small working replacement with the
// members the scripts call.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutBack,
        easeInBack
    }

    public enum LoopType
    {
        none
    }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    // Slides target to the given "y" over "time" seconds of game time.
    public static void MoveTo(GameObject target, Hashtable args) => target.AddComponent<iTween>().StartCoroutine(Move(target.transform, args));

    static IEnumerator Move(Transform transform, Hashtable args)
    {
        float from = transform.position.y, to = Convert.ToSingle(args["y"]);
        float startTime = Time.time, t = 0;
        const float overshoot = 1.70158f;
        while (t < 1)
        {
            yield return null;
            t = Math.Min(1, (Time.time - startTime) / (float)args["time"]);
            float eased = (EaseType)args["easeType"] == EaseType.easeInBack
                ? t * t * ((overshoot + 1) * t - overshoot)
                : (t - 1) * (t - 1) * ((overshoot + 1) * (t - 1) + overshoot) + 1;
            transform.position.y = t < 1 ? from + (to - from) * eased : to;
        }
    }
}
