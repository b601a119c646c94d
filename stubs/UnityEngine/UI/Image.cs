// Stand-in for the Unity engine: a UI image widget.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
    }
}
