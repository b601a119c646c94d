/*
 * Actor data for collection points, set to the Collection type by its constructor, with an
 * optional display name that GetShowName uses in place of the caller's name.
 */
namespace EVVONEX.Core
{
    /// <summary>
    /// A collection point (a totem, or a boss's collectible).
    /// </summary>
    public class CollectionData : ActorData
    {
        public string showName;// shown instead of the name when set
        public int collectBossId;
        public int totemId;
        public int totemOccupantNum;

        public CollectionData()
        {
            ActorType = EActorType.Collection;
        }

        public static string GetShowName(Actor actor, string name)
        {
            // Returns name when the actor's data is not CollectionData or its showName is null or
            // empty; a null actor throws here.
            CollectionData data = actor.ActData as CollectionData;
            if (data != null && !string.IsNullOrEmpty(data.showName))
            {
                return data.showName;
            }
            return name;
        }
    }
}
