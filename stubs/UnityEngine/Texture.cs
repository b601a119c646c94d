// Stand-in for the Unity engine: an image asset. There is no renderer, so it holds no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
