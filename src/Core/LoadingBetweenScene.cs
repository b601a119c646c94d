/*
 * Fills the screen with a loading picture while this component exists. Awake asks LoadingTable for
 * the next image path and loads it through ResourcesHelper. It falls back to a built-in background
 * only when that yields no texture. OnGUI draws whichever texture is set on every GUI pass, and
 * OnDestroy unloads only the fallback texture.
 */
using UnityEngine;
using EVVONEX.Core;
/*
/// <summary>
/// 功能详述:场景跳转时，加载的界面
/// 创建时间：2014-8-30
/// </summary>
*/
namespace EVVONEX.Core
{
    public class LoadingBetweenScene : MonoBehaviour
    {
        private Texture defaultTexture;
        private Texture tempTexture;

        private Rect bgRect = new Rect();

        private void Awake()
        {
            // The full-screen rect is captured once, so a later change of screen size is not
            // picked up.
            bgRect = new Rect(0, 0, Screen.width, Screen.height);
            var path = LoadingTable.FindNextLoadingImg();
            if (!string.IsNullOrEmpty(path))
                tempTexture = ResourcesHelper.Load(path) as Texture;
            if (tempTexture == null)
            {
                defaultTexture = Resources.Load("Loading/tex_login_bg") as Texture;
            }
        }

        private void OnGUI()
        {
            Texture texture = null;
            if (tempTexture != null)
            {
                texture = tempTexture;
            }
            else
            {
                texture = defaultTexture;
            }

            if (texture != null)
            {
                GUI.DrawTexture(bgRect, texture, ScaleMode.ScaleAndCrop);
            }
        }

        private void OnDestroy()
        {
            if (defaultTexture != null)
                Resources.UnloadAsset(defaultTexture);
            if (tempTexture != null)
                tempTexture = null;
        }
    }
}
