namespace CusProtobuf
{
    /// <summary>
    /// State of an actor.
    /// </summary>
    public enum ECharactorStateECont
    {
        IdleState = 0,
        MoveState = 1,
        BattleState = 2,
        HurtState = 3,
        DeadState = 4,
    }
}
