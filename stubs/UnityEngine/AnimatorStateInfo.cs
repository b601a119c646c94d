// Stand-in for the Unity engine: the state an animator layer plays.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private float stateLength;
        private float stateTime;

        internal AnimatorStateInfo(float length, float normalizedTime)
        {
            stateLength = length;
            stateTime = normalizedTime;
        }

        public float length
        {
            get { return stateLength; }
        }

        public float normalizedTime
        {
            get { return stateTime; }
        }
    }
}
