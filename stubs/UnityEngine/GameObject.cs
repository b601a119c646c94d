// Stand-in for the Unity engine: a game object holding components.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Attaches a new component; a MonoBehaviour gets Awake at once and joins the frame loop.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T comp = new T();
            comp.name = name;
            comp.gameObject = this;
            components.Add(comp);
            if (comp is MonoBehaviour mb)
            {
                EngineLoop.Add(mb);
            }
            return comp;
        }

        public T GetComponent<T>()
        {
            foreach (Component comp in components)
            {
                if (comp is T found)
                {
                    return found;
                }
            }
            return default;
        }

        internal void RemoveComponent(Component comp)
        {
            if (components.Remove(comp) && comp is MonoBehaviour mb)
            {
                EngineLoop.Remove(mb);
            }
        }

        internal void DestroyAll()
        {
            foreach (Component comp in components.ToArray())
            {
                RemoveComponent(comp);
            }
        }
    }
}
