using EVVONEX.Config;

namespace EVVONEX.Core
{
    /// <summary>
    /// A cast skill area waiting for its hits.
    /// </summary>
    public class CatchVO
    {
        public int artFX;
        public uint casterID;
        public float castTime;// Time.time of the cast
        public int releaseTimes;// hits done
        public SkillEffectEContAfterOp skillRange;
    }
}
