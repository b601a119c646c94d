// Stand-in for the Unity engine: a scripted component run by the frame loop.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        private List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>
        /// Runs the routine up to its first yield now; the frame loop resumes it once a frame,
        /// waiting while the yielded AsyncOperation is not done.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
            return new Coroutine();
        }

        // a copy made by Instantiate starts again
        internal void ResetRun()
        {
            started = false;
            coroutines = new List<IEnumerator>();
        }

        internal void StepCoroutines()
        {
            foreach (IEnumerator routine in coroutines.ToArray())
            {
                if (routine.Current is AsyncOperation op && !op.isDone)
                {
                    continue;
                }
                if (!routine.MoveNext())
                {
                    coroutines.Remove(routine);
                }
            }
        }

        /// <summary>
        /// Calls a message such as Update or OnGUI when the script declares it.
        /// </summary>
        internal void SendMessage(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(this, null);
            }
        }
    }

    public sealed class Coroutine
    {
    }
}
