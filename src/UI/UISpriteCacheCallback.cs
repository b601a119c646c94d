using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVVONEX.UI
{
	// a sprite request made before its atlas has loaded
	public class UISpriteCacheCallback
	{
		private List<string> spriteNames = new List<string> ();
		private List<Action<Sprite>> callbacks = new List<Action<Sprite>> ();

		public void Add (string spriteName, Action<Sprite> callback)
		{
			spriteNames.Add (spriteName);
			callbacks.Add (callback);
		}

		/// <summary>
		/// Answers each request, in order, with the first sprite of its name (the part before '@'),
		/// or null when the atlas has none.
		/// </summary>
		public void Callback (Sprite[] sprites)
		{
			for (int i = 0; i < spriteNames.Count; i++) {
				Sprite found = null;
				string shortName = AtlasElement.GetSpriteNameWithoutVersion (spriteNames [i]);
				for (int index = 0; index < sprites.Length; index++) {
					if (AtlasElement.GetSpriteNameWithoutVersion (sprites [index].name) == shortName) {
						found = sprites [index];
						break;
					}
				}
				callbacks [i] (found);
			}
			spriteNames.Clear ();
			callbacks.Clear ();
		}
	}
}
