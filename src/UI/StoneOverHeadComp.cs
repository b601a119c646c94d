/*
 * Shows worship-guild details above an actor. The constructor subscribes SetData to notification
 * 483 at low priority. Show requests the UI instance, records the actor through the base class and
 * fills the fields. Filling reads WorshipManager by the actor's campID and runs only when both the
 * actor and the UI instance exist, so it repeats from Show, the load callback and each
 * notification. OnLateProcess moves the UI to the actor's screen position every frame, and
 * OnDestroy removes the notification listener.
 */
using UnityEngine;
using UnityEngine.UI;
using EVVONEX.Core;
using CusProtobuf;
/// <summary>
/// 功能详述: 宝石 头顶信息UI
/// 创建时间: 2015-11-26
/// </summary>
namespace EVVONEX.UI
{
    public class StoneOverHeadComp : HUDUIComp
    {
        // 膜拜信息头顶
        const string playerhudID = "daily_worship_view";

        /// <summary>
        /// Element IDs inside the loaded UI instance that SetData writes to.
        /// </summary>
        const string guild_name_txt = "guild_name_txt";
        const string player_name_txt = "player_name_txt";
        const string guild_desc_txt = "guild_desc_txt";
        const string honor_img = "honor_img";
        const string server_txt = "server_txt";

        public StoneOverHeadComp()
        {
            // 监听膜拜放生变化
            NotificationManager.Instance.AddListener(483, SetData, EListenerPriority.Low);
        }
        // 资源加载成功回调
        void UILoaded(string compName, UICompInstance compInstance)
        {
            // Stores the instance handed to the load callback and refills it, because the call in
            // Show may run before the UI exists.
            hudComp = compInstance;
            SetData();
        }

        // 设置内容
        void SetData()
        {
            // The actor is null until Show records it, and SetData can arrive by notification
            // before then.
            if (actor == null)
                return;
            if (hudComp != null)
            {
                PWorshipGuild info = WorshipManager.Instance.GetInfo(actor.ActData.campID);
                if (info == null)
                {
                    // With no guild entry for this camp, every field is blanked and the honor
                    // image hidden, so values from an earlier fill do not linger.
                    hudComp.SetTextByID(guild_name_txt, string.Empty);
                    hudComp.SetTextByID(player_name_txt, string.Empty);
                    hudComp.SetTextByID(guild_desc_txt, string.Empty);
                    hudComp.SetTextByID(server_txt, string.Empty);
                    hudComp.SetIDActive(honor_img,false);
                }
                else
                {
                    hudComp.SetTextByID(guild_name_txt, info.guildName);
                    hudComp.SetTextByID(player_name_txt, info.ownerInfo.playerName);
                    hudComp.SetTextByID(guild_desc_txt, info.signature);
                    hudComp.SetTextByID(server_txt, info.serverName);
                    // An image ID above 0 shows that sprite; 0 or a negative ID only hides the
                    // image.
                    int image = WorshipManager.Instance.GetImageId(actor.ActData.campID);
                    hudComp.SetIDActive(honor_img, image > 0);
                    if (image > 0)
                    {
                        hudComp.SetImageSpriteByID(honor_img, image);
                    }
                }
            }
        }

        /// <summary>
        /// Adapter that matches the notification callback signature and ignores its arguments.
        /// </summary>
        void SetData(int id, object obj)
        {
            SetData();
        }

        /// <summary>
        /// 显示角色名称实体信息
        /// </summary>
        /// <param name="actor"></param>
        override public void Show(Actor actor)
        {
            // 申请资源成功后
            hudComp = UICompInstanceManager.Instance.RequestRes(playerhudID, UILoaded, false);
            // 记录如果加在成功需要显示的玩家
            base.Show(actor);
            // 设置玩家名称
            string nickName = actor.ActData.NickName;
            // A missing nickname falls back to "--" before it is stored as the overhead content.
            if (nickName == null)
                nickName = "--";
            overHeadContent = nickName;
            // 设置内容
            SetData();
        }

        override public void OnLateProcess()
        {
            if (actor == null)
                return;
            if (hudComp != null)
            {
                // 设置位置
                Vector3 worlPos = actor.Pos + new Vector3(0, actor.ActData.Height, 0f);
                // The anchor sits the actor's height above its position. The converted screen
                // point drops z before it is used as the UI position.
                Vector3 screenpos = HUDManager.Instance.ChangeWorldPosToScreenPos(worlPos);
                Vector2 newPos = new Vector2(screenpos.x, screenpos.y);
                hudComp.SetGOPos(newPos);
            }
        }

        public override void Hide()
        {
            // The notification listener stays registered after hiding; only OnDestroy removes it.
            base.Hide();
        }

        override public void OnDestroy()
        {
            base.OnDestroy();
            // Without this removal, notification 483 would keep calling SetData on a destroyed
            // component.
            NotificationManager.Instance.RemoveListener(483, SetData);
        }
    }
}   //namespace EVVONEX.UI
