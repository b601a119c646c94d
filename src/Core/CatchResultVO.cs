using EVVONEX.Config;
using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// One hit of a skill on an actor.
    /// </summary>
    public class CatchResultVO
    {
        public int artFX;
        public uint casterID;
        public Vector2 forceCenterPos;// hit centre on the XZ plane
        public SkillEffectEContAfterOp skillRange;
    }
}
