// Stand-in for the Unity engine: a UI image widget. Its size stands for its rect transform's
// size, 100x100 when made, as in Unity.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }

        public Vector2 size { get; set; } = new Vector2(100, 100);

        /// <summary>
        /// Takes the sprite's own size; nothing happens without a sprite.
        /// </summary>
        public void SetNativeSize()
        {
            if (sprite != null)
            {
                size = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }
}
