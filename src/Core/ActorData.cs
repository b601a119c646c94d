/*
 * Holds one actor's state as public fields: identity and health, body size and walking speed with
 * defaults, social ties such as guild, team and camp, and integer display flags. Subclasses set
 * ActorType in their constructors, and IsPlayer reads it back.
 */
namespace EVVONEX.Core
{
    /// <summary>
    /// What the game server tells about an actor.
    /// </summary>
    public class ActorData
    {
        public EActorType ActorType;
        public long PlayerID;
        public string NickName;
        public int Level;
        public long HP;
        public long MaxHP;
        /// <summary>
        /// When no other value is set, an actor is 2 units high, 0.5 units in radius and walks 6
        /// units a second.
        /// </summary>
        public float Height = 2f;
        public float Radius = 0.5f;
        public float Speed = 6f;// walking speed, units a second

        public long guildID;// 0 = none
        public string guildName;
        public long teamID;// 0 = none
        public int campID;// 0 = none
        public int invadeID;// EInvadeSide
        public int serverId;
        public string serverName;

        public int showRedname;// 1 = red name
        public int hangup;// 1 = offline hang-up
        public int dropOwner;// 1 = owns the drop
        public int totemOccpuant;// 1 = occupies a totem
        public int intrusionState;// 1 or 2 shows the energy icon
        public int honorID;
        public string titleName;
        public int marryState;// > 0 = married
        public string partnerName;
        public int riderID;// > 0 = on a rider
        public int transID;// > 0 = transformed

        public bool IsPlayer
        {
            // True only for the OnLinePlayer type; the Npc and Collection subclasses set other
            // types in their constructors, so they give false.
            get { return ActorType == EActorType.OnLinePlayer; }
        }
    }
}
