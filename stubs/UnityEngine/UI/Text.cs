// Stand-in for the Unity engine: a UI text widget.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}
