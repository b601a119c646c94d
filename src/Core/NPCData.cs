/*
 * Actor data for NPCs, set to the Npc type by its constructor, with an npcID.
 */
namespace EVVONEX.Core
{
    public class NPCData : ActorData
    {
        public uint npcID;

        public NPCData()
        {
            ActorType = EActorType.Npc;
        }
    }
}
