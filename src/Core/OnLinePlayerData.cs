/*
 * Actor data set to the OnLinePlayer type by its constructor, so IsPlayer is true for it.
 */
namespace EVVONEX.Core
{
    public class OnLinePlayerData : ActorData
    {
        public OnLinePlayerData()
        {
            ActorType = EActorType.OnLinePlayer;
        }
    }
}
