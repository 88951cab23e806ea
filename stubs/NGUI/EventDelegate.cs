// Replacement of NGUI (the UI library): a handler a scene wires to a tween's onFinished.
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;
    private readonly MonoBehaviour _target;
    private readonly string _methodName;

    public EventDelegate(Callback callback)
    {
        _callback = callback;
    }

    /// <summary>
    /// A method of a script named as a scene names it.
    /// </summary>
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        _target = target;
        _methodName = methodName;
    }

    public void Execute()
    {
        if (_callback != null)
        {
            _callback();
        }
        else if (_target != null)
        {
            _target.SendMessage(_methodName);
        }
    }
}
