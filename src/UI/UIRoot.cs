using UnityEngine;

namespace EVVONEX.UI
{
	/// <summary>
	/// The UI's scale: layouts are made for a screen 720 pixels high.
	/// </summary>
	public class UIRoot
	{
		public static float ScaleFactorBaseOn720
		{
			get
			{
				return Screen.height / 720f;
			}
		}
	}
}
