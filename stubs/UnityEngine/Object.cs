// Stand-in for the Unity engine: the base of every engine object.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Copies a game object, with the "(Clone)" suffix on its name.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject copy = (original as GameObject).Clone(null);
            copy.name = original.name + "(Clone)";
            return copy as T;
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }

        /// <summary>
        /// Destroys a game object with its components, or one component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.DestroyAll();
            }
            else if (obj is Component comp && comp.gameObject != null)
            {
                comp.gameObject.RemoveComponent(comp);
            }
        }
    }
}
