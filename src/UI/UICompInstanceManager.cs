using System.Collections.Generic;
using UnityEngine;

namespace EVVONEX.UI
{
	public delegate void UICompLoadedCallback(string compName, UICompInstance compInstance);

	// pool of UI component instances
	public class UICompInstanceManager
	{
		private static UICompInstanceManager instance;
		private List<UICompContainer> containers = new List<UICompContainer> ();

		public static UICompInstanceManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new UICompInstanceManager ();
				}
				return instance;
			}
		}

		/// <summary>
		/// Hands out a released instance of the layout, or makes a new one from Resources/UI/compName;
		/// the callback gets it once its layout is loaded. A layout Resources lacks gives null.
		/// </summary>
		public UICompInstance RequestRes(string compName, UICompLoadedCallback callback, bool isElement = true)
		{
			UICompContainer container = GetContainer (new CompInsanceKey (compName, isElement));
			UICompInstance uic = container.TryGetCompInstance ();
			if (uic == null)
			{
				GameObject asset = Resources.Load ("UI/" + compName) as GameObject;
				if (asset == null)
					return null;
				uic = new UICompInstance (compName, isElement, Object.Instantiate (asset));
			}
			uic.SetActive (true);
			callback (compName, uic);
			return uic;
		}

		/// <summary>
		/// Hides the instance and keeps it for the next request of its layout.
		/// </summary>
		public void ReleaseRes(UICompInstance uic)
		{
			uic.SetActive (false);
			GetContainer (uic.CompKey).Enqueue (uic);
		}

		private UICompContainer GetContainer(CompInsanceKey key)
		{
			for (int i = 0; i < containers.Count; i++)
			{
				if (containers [i].IsThis (key))
					return containers [i];
			}
			UICompContainer container = new UICompContainer (key);
			containers.Add (container);
			return container;
		}
	}
}
