/*
 * Shows the name, occupancy state and boss refresh countdown above a collectable totem actor. Show
 * requests the "common_collect_hud" layout only while no instance is held. UILoaded stores the
 * instance, reapplies stored text, subscribes to BossRefreshTimeUpdate and calls Show again. Show
 * fills the name and, when the actor's totem ID has a TotemTable entry, the state text;
 * OnLateProcess follows the actor on screen and rewrites the countdown at most once per second.
 */
using UnityEngine;
using EVVONEX;
using EVVONEX.Core;
using CusProtobuf;
namespace EVVONEX.UI
{
    public class CollectionOverHeadComp : HUDUIComp
    {
        private const string textID = "name_txt";
        private const string clickID = "click_txt";
        private const string timeID = "time_txt";
        private const string playerhudID = "common_collect_hud";
        private const string stateID = "state_txt";
        /// <summary>
        /// Looked up in Show from the actor's totemId. Null means the state, time and click
        /// elements stay hidden and the countdown is not updated.
        /// </summary>
        private TotemECont totemConfig;
        /// <summary>
        /// Time.time of the last countdown write; 0 forces an update on the next frame.
        /// </summary>
        private float lastShowTime = 0f;
        /// <summary>
        /// Static countdown format shared by all instances and built on first use.
        /// </summary>
        private static string addText;
        public CollectionOverHeadComp()
        {
        }

        private void UILoaded(string compName, UICompInstance compInstance)
        {
            hudComp = compInstance;
            SetData();
            // Subscribes on load, and OnDestroy removes it; each notification reruns Show for the
            // current actor.
            NotificationManager.Instance.AddListener(ENotificationInfo.BossRefreshTimeUpdate, Show, EListenerPriority.Low);
            // A layout loaded after Show is filled now.
            Show(actor);
        }

        private void SetData()
        {
            if (!string.IsNullOrEmpty(overHeadContent) && hudComp != null)
            {
                hudComp.SetTextByID(textID, overHeadContent);
            }
        }

        public void Show(int name, object obj)
        {
            Show(actor);
        }
        
        public override void Show(Actor actor)
        {
           
            if (hudComp == null)
            {
                hudComp = UICompInstanceManager.Instance.RequestRes(playerhudID, UILoaded);
            }
            base.Show(actor);
            // Until the layout is loaded there is nothing to fill; UILoaded shows it then.
            if (actor == null || hudComp == null) return;
            this.actor = actor;
            hudComp.SetIDActive(textID, true);
            hudComp.SetIDActive(stateID, false);
            hudComp.SetIDActive(timeID, false);
            hudComp.SetIDActive(clickID, false);
            string nname = actor.ActData.NickName;
            if (nname == null)
            {
                nname = string.Empty;
            }
            nname = CollectionData.GetShowName(actor, nname);
            // ActData is read as CollectionData here, and its totem ID picks the config.
            CollectionData data = actor.ActData as CollectionData;
            totemConfig = TotemTable.GetTotemEContByID((uint)data.totemId);
            if (hudComp != null)
            {
                if (totemConfig != null)
                {
                    // 0 occupants uses unoccupiedText; any other count uses occupiedText.
                    uint textid = data.totemOccupantNum == 0 ? totemConfig.unoccupiedText : totemConfig.occupiedText;
                    string txt = TextTable.GetTextByID((int)textid);
                    if (data.totemOccupantNum > 0)
                    {
                        // With occupants the text is formatted with the current and maximum
                        // counts: 2 of 5 fills its {0} and {1} slots with 2 and 5.
                        txt = string.Format(txt, data.totemOccupantNum,totemConfig.OccupantNum);
                    }
                    hudComp.SetTextByID(stateID, txt);
                    hudComp.SetIDActive(stateID, true);
                    hudComp.SetIDActive(timeID, true);
                    hudComp.SetIDActive(clickID, true);
                }
            }
            // The name is written last, after a null nickname became empty and GetShowName
            // adjusted it.
            hudComp.SetTextByID(textID, nname);
        }

        private string ChangeFloatTimeToDspTimeString(float time)
        {
            // Built once: text 734018 with each %s replaced by {0}, so string.Format can place the
            // HH:MM:SS time.
            if (string.IsNullOrEmpty(addText))
            {
                addText = TextTable.GetTextByID(734018);
                addText = addText.Replace("%s", "{0}");
            }
            return CountDownOverHeadComp.ChangeFloatTimeToDspTime(time, addText);
        }

        public override void ResetShow(Actor actor)
        {
            base.ResetShow(actor);
            Show(actor);
        }

        public override void OnLateProcess()
        {
            if (actor == null)
                return;
            
            Vector3 realHeadPos = actor.Pos + new Vector3(0, actor.ActData.Height, 0);
            Vector3 wp = HUDManager.Instance.ChangeWorldPosToScreenPos(realHeadPos);
            Vector2 pos = new Vector2(wp.x, wp.y);
            if (hudComp != null)
            {
                hudComp.SetGOPos(pos);
            }

            CollectionData data = actor.ActData as CollectionData;
            // Runs on the first frame (lastShowTime 0) and then again once at least 1 second of
            // Time.time has passed.
            if (totemConfig != null && (lastShowTime == 0 ||Time.time - lastShowTime >= 1f))
            {
                // Remaining time comes from BossManager for the actor's collectBossId and is
                // formatted by CountDownOverHeadComp.
                float ltime = BossManager.Instance.GetRefreshTime(data.collectBossId);
                string showtimestr = ChangeFloatTimeToDspTimeString(ltime);
                hudComp.SetTextByID(timeID, showtimestr);
                lastShowTime = Time.time;
            }
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.RemoveListener(ENotificationInfo.BossRefreshTimeUpdate, Show);
        }
    }
}
