/*
 * Plain data for one skill effect: which camp it hits, the shape and size of its hit area around
 * an offset point from the caster, and when and how many times it strikes.
 */
using UnityEngine;

namespace EVVONEX.Config
{
    /// <summary>
    /// A skill effect's hit area and timing.
    /// </summary>
    public class SkillEffectEContAfterOp
    {
        public uint targetCamp;// 2 = enemies
        public uint catchType;// ESkillRangeType
        public float minDis;
        public float maxDis;
        public float width;// fan angle in degrees, or box width
        public Vector3 offset;// hit centre from the caster
        public float atkDelay;// seconds from the cast to the first hit
        public float releaseDT;// seconds between hits
        public uint atkTimes;
        public float[] hurtDT;// seconds after a hit at which the target shows hurt
    }
}
