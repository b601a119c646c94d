namespace EVVONEX.Library
{
    /// <summary>
    /// Shape of a skill's hit area (SkillEffectEContAfterOp.catchType).
    /// </summary>
    public enum ESkillRangeType
    {
        Circle = 1,
        Fan = 2,
        Square = 3,
    }
}
