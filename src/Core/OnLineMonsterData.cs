namespace EVVONEX.Core
{
    public class OnLineMonsterData : ActorData
    {
        public int BossId;// > 0 for a boss
        public string specialName;// shown instead of the name where specialNameType asks
        public int specialNameType;

        public OnLineMonsterData()
        {
            ActorType = EActorType.Monster;
        }

        public bool IsBoss()
        {
            return BossId > 0;
        }

        /// <summary>
        /// The monster's special name when it has one for this display type, else the given name.
        /// </summary>
        public static string CheckMonsterSpecialName(Actor actor, string name, int type)
        {
            OnLineMonsterData data = actor.ActData as OnLineMonsterData;
            if (data != null && data.specialNameType == type && !string.IsNullOrEmpty(data.specialName))
            {
                return data.specialName;
            }
            return name;
        }
    }
}
