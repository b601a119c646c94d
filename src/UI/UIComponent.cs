using UnityEngine;

namespace EVVONEX.UI
{
	/// <summary>
	/// A view of a UI layout, found by its object's name.
	/// </summary>
	public class UIComponent : MonoBehaviour
	{
		// moves to a screen position
		public void SetGoPos(Vector2 pos)
		{
			transform.position = new Vector3 (pos.x, pos.y, 0);
		}
	}
}
