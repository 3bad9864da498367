// Stand-in for the Unity engine: not Unity's code. Scripts, coroutines and delayed calls on scaled
// time, run by the engine loop.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>Resumes a coroutine after that many scaled seconds.</summary>
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A running coroutine, as StartCoroutine returns it.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool finished;
    }

    /// <summary>
    /// A script. Awake, OnEnable, Start and Update are found by name and called by the engine loop.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartRoutine(this, routine, null);
        }

        /// <summary>Starts the named method; only coroutines started by name can be stopped by name.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = EngineLoop.FindMethod(GetType(), methodName);
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            IEnumerator routine = (IEnumerator)method.Invoke(this, args);
            return EngineLoop.StartRoutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            EngineLoop.StopRoutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopRoutines(this, null);
        }

        /// <summary>Calls the named method after that many scaled seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            EngineLoop.ScheduleInvoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            EngineLoop.CancelInvokes(this);
        }
    }
}
