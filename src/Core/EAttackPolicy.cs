namespace EVVONEX.Core
{
    /// <summary>
    /// Attack mode of the local player; the atkmodechange notification carries the value.
    /// </summary>
    public enum EAttackPolicy : byte
    {
        peace = 0,
        force = 1,
        all = 2,
        invade = 3,
        defense = 4,
    }
}
