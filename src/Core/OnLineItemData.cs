namespace EVVONEX.Core
{
    /// <summary>
    /// A dropped item lying on the ground.
    /// </summary>
    public class OnLineItemData : ActorData
    {
        // name colours by quality: white, green, blue, purple, orange
        private static string[] qualityColors = { "#fcf7f6", "#49ff70", "#3fa9ff", "#d25bff", "#ff9a2e" };

        public int quality;
        public long ownerID;// PlayerID of the owner, 0 = anyone may pick it up

        public OnLineItemData()
        {
            ActorType = EActorType.Item;
        }

        public string GetTextColor()
        {
            if (quality < 0 || quality >= qualityColors.Length)
            {
                return qualityColors[0];
            }
            return qualityColors[quality];
        }

        /// <summary>
        /// Whether the local player may pick the item up; checkOwner also asks that the item is
        /// the player's or nobody's.
        /// </summary>
        public EPickUpResault IsItemCanBePickedByPlayer(bool checkOwner)
        {
            Actor player = ActorManager.Instance.Player;
            if (player == null || player.IsDead)
            {
                return EPickUpResault.NoPlayer;
            }
            if (checkOwner && ownerID != 0 && ownerID != player.ActData.PlayerID)
            {
                return EPickUpResault.NotOwner;
            }
            return EPickUpResault.Success;
        }
    }

    public enum EPickUpResault
    {
        Success,
        NoPlayer,
        NotOwner,
    }
}
