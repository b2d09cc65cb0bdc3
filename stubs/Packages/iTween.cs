// Stand-in for iTween (tweening library): MoveBy over time, Stop and Hash.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// One running tween, as a component on the moved object.
public class iTween : MonoBehaviour
{
    private static readonly List<iTween> running = new List<iTween>();

    private Vector3 amount;
    private float duration;
    private float elapsed;
    private Vector3 moved;
    private bool stopped;

    // Moves the object by the "x", "y", "z" amounts (its own axes) over "time" seconds (default 1),
    // easing out.
    public static void MoveBy(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        running.Add(tween);
        tween.amount = new Vector3(Read(args, "x"), Read(args, "y"), Read(args, "z"));
        tween.duration = args.ContainsKey("time") ? Read(args, "time") : 1f;
    }

    // Stops every tween running on the object.
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in running.ToArray())
        {
            if (tween.gameObject == target)
            {
                tween.Finish();
            }
        }
    }

    // Builds the argument table from name, value pairs.
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    private static float Read(Hashtable args, string key)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : 0f;
    }

    private void Update()
    {
        if (stopped)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        // Ease out: fast start, slow end.
        float eased = t * (2f - t);
        Vector3 target = amount * eased;
        transform.Translate(target - moved);
        moved = target;
        if (t >= 1f)
        {
            Finish();
        }
    }

    private void Finish()
    {
        stopped = true;
        running.Remove(this);
        Destroy(this);
    }

    private void OnDestroy()
    {
        running.Remove(this);
    }
}
