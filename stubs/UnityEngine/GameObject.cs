// Stand-in for the Unity engine: a game object holding components.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // live game objects, for Find
        private static List<GameObject> all = new List<GameObject>();

        private List<Component> components = new List<Component>();
        private Transform trans;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            trans = new Transform();
            trans.name = name;
            trans.gameObject = this;
            all.Add(this);
        }

        public Transform transform
        {
            get { return trans; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        /// <summary>
        /// The first active game object with this name, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in all)
            {
                if (go.active && go.name == name)
                {
                    return go;
                }
            }
            return null;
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
            all.Remove(this);
            foreach (Component comp in components.ToArray())
            {
                RemoveComponent(comp);
            }
        }
    }
}
