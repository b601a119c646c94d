// Stand-in for the Unity engine: an animator playing one placeholder clip of a fixed length. The
// frame loop runs it like a script, so it plays on its own.
namespace UnityEngine
{
    public class Animator : MonoBehaviour
    {
        // length of the placeholder clip, in seconds
        private const float clipLength = 2f;
        private float playTime;

        /// <summary>
        /// Moves the animation on by deltaTime seconds.
        /// </summary>
        public void Update(float deltaTime)
        {
            playTime += deltaTime;
        }

        private void Update()
        {
            Update(Time.deltaTime);
        }

        /// <summary>
        /// The clip's length and how far it has played: 1 is one pass, above 1 past the end.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(clipLength, playTime / clipLength);
        }
    }
}
