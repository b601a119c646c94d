// Stand-in for the Unity engine: a sprite, a named rectangle of an atlas texture.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Rect rect { get; internal set; }
    }
}
