// Stand-in for the Unity engine: work a coroutine can wait on.
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation
    {
        private Task task;

        public AsyncOperation(Task task)
        {
            this.task = task;
        }

        public bool isDone
        {
            get
            {
                return task.IsCompleted;
            }
        }
    }
}
