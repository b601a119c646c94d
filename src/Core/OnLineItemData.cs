using EVVONEX.UI;

namespace EVVONEX.Core
{
    /// <summary>
    /// A dropped item lying on the ground.
    /// </summary>
    public class OnLineItemData : ActorData
    {
        // name colours by quality: white, green, blue, purple, orange
        private static string[] qualityColors = { ColorString.whiteS, ColorString.greenS, ColorString.blueS, ColorString.purpleS, ColorString.orangeS };

        public int quality;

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
        /// Whether the local player may pick the item up: a living player may.
        /// </summary>
        public EPickUpResault IsItemCanBePickedByPlayer(bool checkOwner)
        {
            Actor player = ActorManager.Instance.Player;
            if (player == null || player.IsDead)
            {
                return EPickUpResault.NoPlayer;
            }
            return EPickUpResault.Success;
        }
    }

    public enum EPickUpResault
    {
        Success,
        NoPlayer,
    }
}
