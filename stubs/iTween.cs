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

    // Slides target to the given "x", "y" or "z" over "time" seconds of game time.
    public static void MoveTo(GameObject target, Hashtable args) => target.AddComponent<iTween>().StartCoroutine(Move(target.transform, args));

    static IEnumerator Move(Transform transform, Hashtable args)
    {
        Vector3 from = transform.position;
        Vector3 to = new Vector3 { x = Axis(args, "x", from.x), y = Axis(args, "y", from.y), z = Axis(args, "z", from.z) };
        float startTime = Time.time, t = 0;
        const float overshoot = 1.70158f;
        while (t < 1)
        {
            yield return null;
            t = Math.Min(1, (Time.time - startTime) / (float)args["time"]);
            float eased = (EaseType)args["easeType"] == EaseType.easeInBack
                ? t * t * ((overshoot + 1) * t - overshoot)
                : (t - 1) * (t - 1) * ((overshoot + 1) * (t - 1) + overshoot) + 1;
            transform.position = t < 1 ? new Vector3 { x = from.x + (to.x - from.x) * eased, y = from.y + (to.y - from.y) * eased, z = from.z + (to.z - from.z) * eased } : to;
        }
    }

    static float Axis(Hashtable args, string name, float current) => args.Contains(name) ? Convert.ToSingle(args[name]) : current;
}
