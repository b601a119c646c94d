/*
 * A singleton, created on first use, that keeps two listener tables: one keyed by int ids for
 * notifications that carry an object payload, and one keyed by strings for commands. Listeners are
 * stored with a priority and kept sorted, so posting calls them from High to Low, each post
 * working on a copy of the list.
 */
using System.Collections.Generic;

namespace EVVONEX.Core
{
    /// <summary>
    /// Event bus: numeric notifications with a payload, and string commands.
    /// </summary>
    public class NotificationManager
    {
        private static NotificationManager instance;

        /// <summary>
        /// Each list is sorted by ascending priority value, which with the enum's order puts High
        /// first.
        /// </summary>
        private Dictionary<int, List<KeyValuePair<BaseDelegate<int, object>, EListenerPriority>>> listeners = new Dictionary<int, List<KeyValuePair<BaseDelegate<int, object>, EListenerPriority>>>();
        private Dictionary<string, List<KeyValuePair<BaseDelegate<string>, EListenerPriority>>> commandListeners = new Dictionary<string, List<KeyValuePair<BaseDelegate<string>, EListenerPriority>>>();

        public static NotificationManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NotificationManager();
                }
                return instance;
            }
        }

        public void AddListener(int id, BaseDelegate<int, object> handler, EListenerPriority priority)
        {
            Add(listeners, id, handler, priority);
        }

        public void RemoveListener(int id, BaseDelegate<int, object> handler)
        {
            Remove(listeners, id, handler);
        }

        public void PostNotification(int id, object content)
        {
            List<KeyValuePair<BaseDelegate<int, object>, EListenerPriority>> list;
            if (listeners.TryGetValue(id, out list))
            {
                // ToArray copies the list first, so a handler may add or remove listeners while a
                // post runs. A handler removed during the post still runs this time, and one added
                // during it waits for the next post.
                foreach (KeyValuePair<BaseDelegate<int, object>, EListenerPriority> pair in list.ToArray())
                {
                    // Handlers run one after another on the caller's thread, and an exception in
                    // one stops the rest.
                    pair.Key(id, content);
                }
            }
        }

        public void AddCommandListener(string command, BaseDelegate<string> handler, EListenerPriority priority)
        {
            Add(commandListeners, command, handler, priority);
        }

        public void RemoveCommandListener(string command, BaseDelegate<string> handler)
        {
            Remove(commandListeners, command, handler);
        }

        public void PostCommand(string command)
        {
            List<KeyValuePair<BaseDelegate<string>, EListenerPriority>> list;
            if (commandListeners.TryGetValue(command, out list))
            {
                foreach (KeyValuePair<BaseDelegate<string>, EListenerPriority> pair in list.ToArray())
                {
                    pair.Key(command);
                }
            }
        }

        // higher priority listeners are called first
        private static void Add<K, T>(Dictionary<K, List<KeyValuePair<T, EListenerPriority>>> dic, K key, T handler, EListenerPriority priority)
        {
            List<KeyValuePair<T, EListenerPriority>> list;
            if (!dic.TryGetValue(key, out list))
            {
                list = new List<KeyValuePair<T, EListenerPriority>>();
                dic[key] = list;
            }
            // Inserts before the first entry with a lower priority (a larger enum value), so equal
            // priorities keep the order they were added in. With [High, Normal, Normal], a new
            // Normal goes to index 3 and a new High goes to index 1.
            int index = list.FindIndex(pair => pair.Value > priority);
            // Adding the same handler twice stores it twice, so it then runs twice on each post.
            list.Insert(index < 0 ? list.Count : index, new KeyValuePair<T, EListenerPriority>(handler, priority));
        }

        private static void Remove<K, T>(Dictionary<K, List<KeyValuePair<T, EListenerPriority>>> dic, K key, T handler)
        {
            List<KeyValuePair<T, EListenerPriority>> list;
            if (dic.TryGetValue(key, out list))
            {
                // Removes every entry of that handler whatever its priority, using delegate
                // equality, so a delegate with the same method and target matches. An emptied list
                // stays in the table.
                list.RemoveAll(pair => pair.Key.Equals(handler));
            }
        }
    }

    /// <summary>
    /// The declared order gives High 0, Normal 1 and Low 2, which Add compares as numbers;
    /// reordering the members changes the call order.
    /// </summary>
    public enum EListenerPriority
    {
        High,
        Normal,
        Low,
    }
}
