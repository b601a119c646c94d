/*
 * Holds the sprites of one UI atlas in a fixed array that is filled when the atlas asset bundle
 * finishes loading. StartLoadRes requests the texture bundle. On load, each sprite is stored under
 * its name with any '@' suffix stripped, and when names collide the first one is kept. The pending
 * sprite requests gathered through CacheRequest are then answered once and dropped. Lookups scan
 * the filled part of the array by name.
 */
using UnityEngine;
using System;
using EVVONEX.Core;

namespace EVVONEX.UI
{
	public class AtlasElement
	{
		public string atlasName;
		public SpriteElement[] spArray;
		public int spriteIndex;
		private bool isLoaded;
		private UISpriteCacheCallback uiCacheCallback;

		public AtlasElement (string atlasName)
		{
			this.atlasName = atlasName;
			this.spriteIndex = 0;
			// Capacity is fixed at 1024; spriteIndex counts the filled slots, and AddSpriteElement
			// writes into the next one without growing the array.
			this.spArray = new SpriteElement[1024];
			this.isLoaded = false;
			this.uiCacheCallback = new UISpriteCacheCallback ();
		}

		public bool IsLoaded {
			get{ return isLoaded;}
		}

		//开始加载图集
		public void StartLoadRes ()
		{
			string path = PathManager.UITexturePath (atlasName);
			ResRequest rr = new ResRequest (path, LoadTextureFinish, true);
			TextureLab.Instance.RequestRes (rr);
		}

		//纹理资源加载完成
		private void LoadTextureFinish (string name, object obj)
		{
			AssetBundle ab = obj as AssetBundle;
			if (ab == null) {
				return;
			}
			Sprite[] spArray = ab.LoadAllAssets<Sprite> ();
			if (spArray == null) {
				return;
			}

			for (int index = 0; index < spArray.Length; index++) {
				Sprite sp = spArray [index];
				string shortName = GetSpriteNameWithoutVersion (sp.name);
				SpriteElement spElement = GetSpriteElement (shortName);
				if (spElement == null) {
					AddSpriteElement (shortName, sp);
				}
			}
			isLoaded = true;
			if (uiCacheCallback != null) {
				uiCacheCallback.Callback (spArray);
				uiCacheCallback = null;
			}

		}

		public static string GetSpriteNameWithoutVersion (string spriteName)
		{
			// Only an '@' after the first character splits the name: "icon@2" gives "icon", while
			// "@icon" is returned unchanged.
			int index = spriteName.IndexOf ('@');
			if (index > 0)
				return spriteName.Substring (0, index);
			return spriteName;
		}

		//统一放置缓存请求
		public void CacheRequest (string spriteName, Action<Sprite> callback)
		{
			this.uiCacheCallback.Add (spriteName, callback);
		}

		//是不是包含完整图集名的缓存请求
		public bool IsThisOneByFullName (string fullName)
		{
			// Takes the part before the first '/' as the atlas name, so "common/btn" checks
			// "common"; a name with no '/' never matches.
			string[] sArray = fullName.Split ('/');
			if (sArray.Length > 1) {
				string an = sArray [0];
				bool isThisOne = IsThisOne (an);
				return isThisOne;
			}
			return false;
		}

		//判断缓存请求是不是该图集请求
		public bool IsThisOne (string an)
		{
			if (string.Equals (an, this.atlasName))
				return true;
			return false;
		}

		//添加一个精灵元素
		private SpriteElement AddSpriteElement (string spriteName, Sprite sprite)
		{
			SpriteElement se = new SpriteElement (spriteName, sprite);
			this.spArray [this.spriteIndex] = se;
			this.spriteIndex++;
			return se;
		}

		//获取精灵元素
		public SpriteElement GetSpriteElement (string spriteName)
		{
			if (this.spriteIndex == 0)
				return null;
			for (int index=0; index<this.spriteIndex; index++) {
				SpriteElement se = this.spArray [index];
				if (se.IsThisOne (spriteName)) {
					return se;
				}
			}
			return null;
		}
	}
}
