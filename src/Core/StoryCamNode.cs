using UnityEngine;

namespace EVVONEX.Core
{
	//The camera node of a story prefab: the main camera is put on it while the story plays
	public class StoryCamNode : MonoBehaviour
	{
		public float fieldOfView = 45f;
		private StoryCamDealer camDealer = new StoryCamDealer();

		private void Start()
		{
			camDealer.DealCamEnable(this, true);
		}

		private void OnDestroy()
		{
			camDealer.OnDestroy();
		}
	}
}
