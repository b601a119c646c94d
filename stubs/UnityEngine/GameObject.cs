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

        public GameObject(string name) : this(name, true)
        {
        }

        // A prefab asset is not in the scene: Find does not see it and its scripts do not run.
        private GameObject(string name, bool inScene)
        {
            this.name = name;
            trans = new Transform();
            trans.name = name;
            trans.gameObject = this;
            if (inScene)
            {
                all.Add(this);
            }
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

        /// <summary>
        /// Builds a prefab asset from its text: one line an object, "path/of/object Component ...",
        /// parents before children. A component is named by its type's name.
        /// </summary>
        internal static GameObject LoadPrefab(string text)
        {
            GameObject root = null;
            foreach (string line in text.Split('\n'))
            {
                string[] parts = line.Trim().Split(' ');
                if (parts[0].Length == 0)
                {
                    continue;
                }
                string[] path = parts[0].Split('/');
                GameObject go;
                if (root == null)
                {
                    go = root = new GameObject(path[0], false);
                }
                else
                {
                    Transform parent = root.transform;
                    for (int i = 1; i < path.Length - 1; ++i)
                    {
                        parent = parent.Find(path[i]);
                    }
                    go = new GameObject(path[path.Length - 1], false);
                    go.transform.SetParent(parent);
                }
                for (int i = 1; i < parts.Length; ++i)
                {
                    Component comp = (Component)System.Activator.CreateInstance(FindType(parts[i]));
                    comp.name = go.name;
                    comp.gameObject = go;
                    go.components.Add(comp);
                }
            }
            return root;
        }

        private static System.Type FindType(string typeName)
        {
            foreach (System.Reflection.Assembly assembly in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (System.Type type in assembly.GetTypes())
                {
                    if (type.Name == typeName && typeof(Component).IsAssignableFrom(type))
                    {
                        return type;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A copy in the scene, with copies of the components and the children; scripts get Awake.
        /// </summary>
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.active = active;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = trans.localPosition;
            copy.transform.localRotation = trans.localRotation;
            copy.transform.localScale = trans.localScale;
            foreach (Component comp in components)
            {
                Component compCopy = (Component)comp.Copy();
                compCopy.gameObject = copy;
                copy.components.Add(compCopy);
                if (compCopy is MonoBehaviour mb)
                {
                    mb.ResetRun();
                    EngineLoop.Add(mb);
                }
            }
            for (int i = 0; i < trans.childCount; ++i)
            {
                trans.GetChild(i).gameObject.Clone(copy.transform);
            }
            return copy;
        }

        // The object's own scripts get OnDestroy before its children go, so they can still take
        // a child out of the object first.
        internal void DestroyAll()
        {
            all.Remove(this);
            foreach (Component comp in components.ToArray())
            {
                RemoveComponent(comp);
            }
            for (int i = trans.childCount - 1; i >= 0; --i)
            {
                trans.GetChild(i).gameObject.DestroyAll();
            }
        }
    }
}
