/*
 * A singleton, created on first use, that stores for each task id the NPC the task belongs to and
 * the task's state, in two dictionaries that SetTask keeps in step. The three queries ask whether
 * any task of a given NPC is in one state.
 */
using System.Collections.Generic;

namespace EVVONEX.Core
{
    /// <summary>
    /// The player's tasks and the NPC each one is taken from or handed in to.
    /// </summary>
    public class TaskManager
    {
        private static TaskManager instance;
        private Dictionary<int, int> taskNpc = new Dictionary<int, int>();
        private Dictionary<int, ETaskState> taskState = new Dictionary<int, ETaskState>();

        public static TaskManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TaskManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Stores a task's NPC and state as the server tells them.
        /// </summary>
        public void SetTask(int taskID, int npcID, ETaskState state)
        {
            // Both maps are written together, so every key of taskNpc is also in taskState and the
            // lookup in IsNPCGotTask always finds it. A repeated task id replaces its NPC and
            // state.
            taskNpc[taskID] = npcID;
            taskState[taskID] = state;
        }

        public bool IsNPCGotAcceptableTask(int npcID)
        {
            return IsNPCGotTask(npcID, ETaskState.Acceptable);
        }

        public bool IsNPCGotProcessingTask(int npcID)
        {
            return IsNPCGotTask(npcID, ETaskState.Processing);
        }

        public bool IsNPCGotFinishedTask(int npcID)
        {
            return IsNPCGotTask(npcID, ETaskState.Finished);
        }

        private bool IsNPCGotTask(int npcID, ETaskState state)
        {
            // Scans every task, so the cost grows with the number of tasks; an NPC with no task
            // gives false.
            foreach (KeyValuePair<int, int> pair in taskNpc)
            {
                if (pair.Value == npcID && taskState[pair.Key] == state)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public enum ETaskState
    {
        Acceptable,// can be taken from the NPC
        Processing,
        Finished,// to hand in to the NPC
    }
}
