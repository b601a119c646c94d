/*
 * Pairs a sprite with its name. IsThisOne compares names with case-sensitive ordinal equality, and
 * two nulls count as a match.
 */
using UnityEngine;

namespace EVVONEX.UI
{
	// one sprite of an atlas
	public class SpriteElement
	{
		public string spriteName;
		public Sprite sprite;

		public SpriteElement (string spriteName, Sprite sprite)
		{
			this.spriteName = spriteName;
			this.sprite = sprite;
		}

		public bool IsThisOne (string name)
		{
			return string.Equals (name, spriteName);
		}
	}
}
