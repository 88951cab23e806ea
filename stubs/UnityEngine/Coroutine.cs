// Stand-in for the Unity engine (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine: it resumes the next frame after `yield return null`, after that much
    /// scaled time for WaitForSeconds, and when a coroutine it waits on has finished.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly string Name;
        private readonly IEnumerator _routine;
        private object _waitingOn;
        private float _resumeTime;
        private int _frame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Owner = owner;
            _routine = routine;
            Name = name;
        }

        internal void Advance()
        {
            _frame = EngineLoop.FrameCount;
            // An exception thrown by the routine leaves Advance and the frame here, while Unity
            // logs it and ends only that coroutine.
            if (!_routine.MoveNext())
            {
                Stop();
                EngineLoop.Finished(this);
                return;
            }
            _waitingOn = _routine.Current;
            WaitForSeconds wait = _waitingOn as WaitForSeconds;
            if (wait != null)
            {
                _resumeTime = Time.time + wait.Seconds;
            }
            IEnumerator nested = _waitingOn as IEnumerator;
            if (nested != null)
            {
                _waitingOn = EngineLoop.StartCoroutine(Owner, nested, null);
            }
        }

        internal bool Ready()
        {
            if (_waitingOn is WaitForSeconds)
            {
                return Time.time + 1e-5f >= _resumeTime;
            }
            if (_waitingOn is Coroutine other)
            {
                return other.Done;
            }
            return EngineLoop.FrameCount > _frame;
        }

        internal void Stop()
        {
            Done = true;
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
