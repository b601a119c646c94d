namespace EVVONEX.Core
{
    /// <summary>
    /// An actor that goes away at a set time, such as a tombstone.
    /// </summary>
    public class CountDownActorData : ActorData
    {
        public float toDestroyTime;// on the Time.time clock

        public CountDownActorData()
        {
            ActorType = EActorType.CountDown;
        }
    }
}
