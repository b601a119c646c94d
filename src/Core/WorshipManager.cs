using System.Collections.Generic;
using CusProtobuf;

namespace EVVONEX.Core
{
    /// <summary>
    /// Guild worship: the worship statues (stone actors) of the camps.
    /// </summary>
    public class WorshipManager
    {
        private static WorshipManager instance;
        private Actor selecActor;
        private Dictionary<int, PWorshipGuild> infos = new Dictionary<int, PWorshipGuild>();

        public static WorshipManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WorshipManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// The worship statue the player has chosen, or null.
        /// </summary>
        public Actor SelecActor
        {
            get { return selecActor; }
        }

        /// <summary>
        /// Follows the player's choice: a chosen stone is the selected statue, anything else
        /// clears it.
        /// </summary>
        public void UpdateSelecActor()
        {
            Actor manual = BattleTargetManager.Instance.GetManualTarget;
            if (manual != null && manual.ActData.ActorType == EActorType.Stone)
            {
                selecActor = manual;
            }
            else
            {
                selecActor = null;
            }
        }

        /// <summary>
        /// Stores a camp's worship record as the server sends it and tells the statues (483).
        /// </summary>
        public void SetInfo(PWorshipGuild info)
        {
            infos[info.campId] = info;
            NotificationManager.Instance.PostNotification(483, info);
        }

        /// <summary>
        /// The camp's worship record, or null.
        /// </summary>
        public PWorshipGuild GetInfo(int campID)
        {
            PWorshipGuild info;
            infos.TryGetValue(campID, out info);
            return info;
        }

        /// <summary>
        /// The badge sprite id of the camp's guild; 0 when there is no record.
        /// </summary>
        public int GetImageId(int campID)
        {
            PWorshipGuild info = GetInfo(campID);
            if (info == null)
            {
                return 0;
            }
            return info.imageId;
        }
    }
}
