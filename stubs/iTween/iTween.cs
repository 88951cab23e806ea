// Replacement of iTween (the tweening library), written from the game's calls: moves and turns
// an object over time (linear), sends "oncomplete" as a message at the end, and places an object
// along a path. Not iTween's code.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 _fromPosition;
    private Vector3 _toPosition;
    private Vector3 _fromAngles;
    private Vector3 _toAngles;
    private bool _moves;
    private float _time;
    private float _elapsed;
    private string _onComplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>
    /// Moves the object to a world position over time seconds.
    /// </summary>
    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        iTween tween = Launch(target, time, null);
        tween._moves = true;
        tween._fromPosition = target.transform.position;
        tween._toPosition = position;
    }

    /// <summary>
    /// Turns the object to world euler angles over time seconds, the shorter way round.
    /// </summary>
    public static void RotateTo(GameObject target, Vector3 eulerAngles, float time)
    {
        iTween tween = Launch(target, time, null);
        Vector3 from = target.transform.eulerAngles;
        tween._fromAngles = from;
        tween._toAngles = new Vector3(from.x + Mathf.DeltaAngle(from.x, eulerAngles.x),
                                      from.y + Mathf.DeltaAngle(from.y, eulerAngles.y),
                                      from.z + Mathf.DeltaAngle(from.z, eulerAngles.z));
    }

    /// <summary>
    /// Turns the object by "amount" whole turns on each axis over "time" seconds, then sends
    /// "oncomplete".
    /// </summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        float time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        iTween tween = Launch(target, time, args["oncomplete"] as string);
        Vector3 from = target.transform.eulerAngles;
        tween._fromAngles = from;
        tween._toAngles = from + (Vector3)args["amount"] * 360f;
    }

    /// <summary>
    /// Places the object at a fraction (0..1) of the path's length, along its straight segments.
    /// </summary>
    public static void PutOnPath(GameObject target, Vector3[] path, float percent)
    {
        float total = 0f;
        for (int i = 1; i < path.Length; i++)
        {
            total += Vector3.Distance(path[i - 1], path[i]);
        }
        float remaining = Mathf.Clamp01(percent) * total;
        for (int i = 1; i < path.Length; i++)
        {
            float segment = Vector3.Distance(path[i - 1], path[i]);
            if (remaining <= segment || i == path.Length - 1)
            {
                target.transform.position = Vector3.Lerp(path[i - 1], path[i], segment > 0f ? remaining / segment : 1f);
                return;
            }
            remaining -= segment;
        }
        if (path.Length > 0)
        {
            target.transform.position = path[0];
        }
    }

    private static iTween Launch(GameObject target, float time, string onComplete)
    {
        iTween tween = target.AddComponent<iTween>();
        tween._time = time;
        tween._onComplete = onComplete;
        return tween;
    }

    void Update()
    {
        _elapsed += Time.deltaTime;
        float t = _time > 0f ? Mathf.Clamp01(_elapsed / _time) : 1f;
        if (_moves)
        {
            transform.position = Vector3.Lerp(_fromPosition, _toPosition, t);
        }
        else
        {
            transform.rotation = Quaternion.Euler(_fromAngles + (_toAngles - _fromAngles) * t);
        }
        if (t >= 1f)
        {
            Destroy(this);
            if (_onComplete != null)
            {
                gameObject.SendMessage(_onComplete);
            }
        }
    }
}
