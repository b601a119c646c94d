// Stand-in for the Unity engine: a perspective camera. Nothing is rendered; it only maps world
// positions to the screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>
        /// Screen pixels of a world position (origin bottom left); z is the depth in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float scale = Screen.height * 0.5f / System.MathF.Tan(fieldOfView * 0.5f * System.MathF.PI / 180f);
            return new Vector3(Screen.width * 0.5f + local.x / local.z * scale, Screen.height * 0.5f + local.y / local.z * scale, local.z);
        }
    }
}
