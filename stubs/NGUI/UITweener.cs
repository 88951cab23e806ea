// Replacement of NGUI (the UI library): a tween that runs while enabled, from 0 to 1 over its
// duration (or back), samples its value, and at the end turns itself off and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private float _factor;
    private int _direction = 1;

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        _factor = Mathf.Clamp01(_factor + _direction * (duration > 0f ? delta / duration : 1f));
        Sample(_factor);
        if ((_direction > 0 && _factor >= 1f) || (_direction < 0 && _factor <= 0f))
        {
            enabled = false;
            foreach (EventDelegate handler in onFinished.ToArray())
            {
                handler.Execute();
            }
        }
    }

    public void Play(bool forward)
    {
        _direction = forward ? 1 : -1;
        enabled = true;
    }

    [System.Obsolete("Use PlayForward() instead")]
    public void Play()
    {
        Play(true);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>
    /// Back to the start of the current direction, its value sampled there.
    /// </summary>
    public void ResetToBeginning()
    {
        _factor = _direction > 0 ? 0f : 1f;
        Sample(_factor);
    }

    protected abstract void Sample(float factor);
}
