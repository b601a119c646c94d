// Stand-in for the Unity engine: float math helpers.
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }
}
