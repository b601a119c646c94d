using UnityEngine;
using UnityEngine.UI;

namespace EVVONEX.UI
{
	/// <summary>
	/// An image view; its sprite comes from an atlas by name.
	/// </summary>
	public class ImageView : UIComponent
	{
		private Image image;
		// the size laid out in the layout, the whole of a bar
		private Vector2 fullSize;

		private Image Img
		{
			get
			{
				if (image == null)
				{
					image = gameObject.GetComponent<Image> ();
					fullSize = image.size;
				}
				return image;
			}
		}

		/// <summary>
		/// "atlas/sprite", or a sprite of the common atlas; the sprite comes when the atlas is loaded.
		/// </summary>
		public void SetSprite(string spriteName)
		{
			AtlasManager.Instance.GetSprite (spriteName, OnSprite);
		}

		private void OnSprite(Sprite sp)
		{
			Img.sprite = sp;
		}

		public void SetNativeSize()
		{
			Img.SetNativeSize ();
		}

		/// <summary>
		/// Shows that part (0..1) of the width, as a bar.
		/// </summary>
		public void SetPercentSize(float percent)
		{
			Img.size = new Vector2 (fullSize.x * percent, fullSize.y);
		}
	}
}
