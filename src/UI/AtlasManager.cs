using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVVONEX.UI
{
	/// <summary>
	/// The UI atlases, each loaded on its first sprite request.
	/// </summary>
	public class AtlasManager
	{
		private const string commonAtlas = "common";
		private static AtlasManager instance;
		private List<AtlasElement> atlases = new List<AtlasElement> ();

		public static AtlasManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new AtlasManager ();
				}
				return instance;
			}
		}

		/// <summary>
		/// fullName is "atlas/sprite", or a sprite name of the common atlas. The callback gets the
		/// sprite (null when the atlas has none), at once when the atlas is loaded, else when it is.
		/// </summary>
		public void GetSprite (string fullName, Action<Sprite> callback)
		{
			if (fullName.IndexOf ('/') < 0)
				fullName = commonAtlas + "/" + fullName;
			int index = fullName.IndexOf ('/');
			string spriteName = fullName.Substring (index + 1);
			AtlasElement atlas = null;
			for (int i = 0; i < atlases.Count; i++) {
				if (atlases [i].IsThisOneByFullName (fullName)) {
					atlas = atlases [i];
					break;
				}
			}
			if (atlas == null) {
				atlas = new AtlasElement (fullName.Substring (0, index));
				atlases.Add (atlas);
				atlas.CacheRequest (spriteName, callback);
				atlas.StartLoadRes ();
			} else if (atlas.IsLoaded) {
				SpriteElement se = atlas.GetSpriteElement (AtlasElement.GetSpriteNameWithoutVersion (spriteName));
				callback (se == null ? null : se.sprite);
			} else {
				atlas.CacheRequest (spriteName, callback);
			}
		}
	}
}
