/*
 * Shows a name and a countdown to the actor's toDestroyTime in a "tombstone" layout. Show casts
 * ActData to CountDownActorData, requests the layout and writes the name and remaining time.
 * OnLateProcess follows the actor on screen and rewrites the time at most once per second.
 * CollectionOverHeadComp also uses the static formatter ChangeFloatTimeToDspTime.
 */
using UnityEngine;
using EVVONEX;
using EVVONEX.Core;

namespace EVVONEX.UI{
    public class CountDownOverHeadComp : HUDUIComp
    {
        private static string playerhudID = "tombstone";
        private static string titleID = "nametext";
        private static string timeID = "timetext";
        /// <summary>
        /// Time.time of the last time write; 0 forces a write, which is why Hide and OnDestroy
        /// reset it.
        /// </summary>
        private float lastShowTime = 0f;
        
        /// <summary>
        /// Static format cache: {0} followed by text 7036, built on first use and shared by every
        /// instance.
        /// </summary>
        private static string addText;

        public CountDownOverHeadComp()
        {
        }

        private void UILoaded(string compName, UICompInstance compInstance)
        {
            hudComp = compInstance;
            // A layout loaded after Show still needs the name.
            if (!string.IsNullOrEmpty(overHeadContent))
            {
                hudComp.SetTextByID(titleID, overHeadContent);
            }
        }
        
        public override void Show(Actor actor)
        {
            // ActData must be CountDownActorData; any other type makes this cast throw
            // InvalidCastException.
            CountDownActorData actorData = (CountDownActorData)actor.ActData;
            string nname = actorData.NickName;
            hudComp = UICompInstanceManager.Instance.RequestRes(playerhudID, UILoaded);
            base.Show(actor);
            overHeadContent = nname;
            // Remaining seconds are toDestroyTime minus the current Time.time.
            string showtimestr = ChangeFloatTimeToDspTimeString(actorData.toDestroyTime - Time.time);
            if (hudComp != null)
            {
                hudComp.SetTextByID(titleID, overHeadContent);
                hudComp.SetTextByID(timeID, showtimestr);
            }
        }

        /// <summary>
        /// Formats seconds as HH:MM:SS with fractions floored, e.g. 3725.8 gives "01:02:05", then
        /// puts it into the {0} slot of addText. Hours are not capped at 24; a time already past
        /// shows as 00:00:00.
        /// </summary>
        public static string ChangeFloatTimeToDspTime(float time, string addText)
        {
            // Another trace: 59.9 floors to 59, giving 0 hours, 0 minutes and 59 seconds, so
            // 00:00:59.
            int itime = Mathf.FloorToInt(time);
            if (itime < 0) itime = 0;
            int hour = Mathf.FloorToInt(itime / 3600f);
            float ltime = itime % 3600;
            int min = Mathf.FloorToInt(ltime / 60f);
            ltime = ltime % 60;
            int sec = Mathf.FloorToInt(ltime);
            string timestr = hour.ToString("D2") + ":" + min.ToString("D2") + ":" + sec.ToString("D2");
            timestr = string.Format(addText, timestr);
            return timestr;
        }

        private string ChangeFloatTimeToDspTimeString(float time)
        {
            if (string.IsNullOrEmpty(addText))
            {
                addText = "{0}" + TextTable.GetTextByID(7036);
            }
            return ChangeFloatTimeToDspTime(time, addText);
        }
        
        public override void OnLateProcess()
        {
            if (actor == null)
                return;
            if (hudComp != null)
            {
                Vector3 realHeadPos = actor.Pos + new Vector3(0, actor.ActData.Height, 0);
                Vector3 wp = HUDManager.Instance.ChangeWorldPosToScreenPos(realHeadPos);
                Vector2 pos = new Vector2(wp.x, wp.y);
                hudComp.SetGOPos(pos);
            }
            if (hudComp != null)
            {
                // Writes on the first frame after a reset and then once per full second of
                // Time.time.
                if (lastShowTime == 0 || Time.time - lastShowTime >= 1f)
                {
                    CountDownActorData ldata = (CountDownActorData)actor.ActData;
                    float ltime = ldata.toDestroyTime - Time.time;
                    string showtimestr = ChangeFloatTimeToDspTimeString(ltime);
                    hudComp.SetTextByID(timeID, showtimestr);
                    lastShowTime = Time.time;
                }
            }
        }

        public override void Hide()
        {
            lastShowTime = 0f;
            base.Hide();
        }

        public override void OnDestroy()
        {
            lastShowTime = 0f;
            base.OnDestroy();
        }
    }
}
