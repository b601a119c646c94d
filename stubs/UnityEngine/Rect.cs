// Stand-in for the Unity engine: a rectangle on the screen, in pixels from the top left.
namespace UnityEngine
{
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }

        public bool Contains(float px, float py)
        {
            return px >= x && px < x + width && py >= y && py < y + height;
        }
    }
}
