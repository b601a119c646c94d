using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EVVONEX.UI
{
	/// <summary>
	/// One copy of a UI layout. Its views are found by id: the root by the layout's name, the
	/// others by their object's name.
	/// </summary>
	public class UICompInstance
	{
		private CompInsanceKey compKey;
		private GameObject go;
		private Dictionary<string, UIComponent> views = new Dictionary<string, UIComponent> ();

		public UICompInstance(string compName, bool isElement, GameObject go)
		{
			this.compKey = new CompInsanceKey (compName, isElement);
			this.go = go;
			views [compName] = go.GetComponent<UIComponent> ();
			AddViews (go.transform);
		}

		private void AddViews(Transform parent)
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild (i);
				UIComponent view = child.gameObject.GetComponent<UIComponent> ();
				if (view != null)
					views [child.name] = view;
				AddViews (child);
			}
		}

		public CompInsanceKey CompKey
		{
			get { return compKey; }
		}

		public void SetActive(bool active)
		{
			go.SetActive (active);
		}

		/// <summary>
		/// The view with this id, or null.
		/// </summary>
		public UIComponent GetViewByID(string id)
		{
			UIComponent view;
			views.TryGetValue (id, out view);
			return view;
		}

		public ImageView GetImageViewByID(string id)
		{
			return GetViewByID (id) as ImageView;
		}

		// moves the whole component to a screen position
		public void SetGOPos(Vector2 pos)
		{
			go.transform.position = new Vector3 (pos.x, pos.y, 0);
		}

		public void SetPosByID(string id, Vector2 pos)
		{
			UIComponent view = GetViewByID (id);
			if (view != null)
				view.SetGoPos (pos);
		}

		public void SetIDActive(string id, bool active)
		{
			UIComponent view = GetViewByID (id);
			if (view != null)
				view.gameObject.SetActive (active);
		}

		public void SetTextByID(string id, string text)
		{
			UIComponent view = GetViewByID (id);
			if (view != null)
				view.gameObject.GetComponent<Text> ().text = text;
		}

		/// <summary>
		/// A sprite id is the sprite's name in the common atlas.
		/// </summary>
		public void SetImageSpriteByID(string id, int spriteId)
		{
			SetImageSpriteByID (id, spriteId.ToString ());
		}

		public void SetImageSpriteByID(string id, string spriteName)
		{
			ImageView view = GetImageViewByID (id);
			if (view != null)
				view.SetSprite (spriteName);
		}

		public void SetNativeSize(string id)
		{
			ImageView view = GetImageViewByID (id);
			if (view != null)
				view.SetNativeSize ();
		}

		public void Destroy()
		{
			Object.Destroy (go);
		}
	}
}
