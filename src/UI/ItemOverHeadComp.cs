/*
 * Shows a colored name label above a dropped item actor, reusing the "playerhud" layout and its
 * "playerhudtext" element. Show builds the label and UILoaded reapplies it to a late-loaded
 * instance. OnLateProcess moves only the text element to the projected head point.
 */
using UnityEngine;
using EVVONEX;
using EVVONEX.Core;
using CusProtobuf;
using Text = EVVONEX.Core.TextTable;

namespace EVVONEX.UI
{
    public class ItemOverHeadComp : HUDUIComp
    {
        private const string textID = "playerhudtext";
        private const string playerhudID = "playerhud";

        public ItemOverHeadComp()
        {
        }

        private void UILoaded(string compName, UICompInstance compInstance)
        {
            hudComp = compInstance;
            SetData();
        }

        private void SetData()
        {
            if (!string.IsNullOrEmpty(overHeadContent) && hudComp != null)
            {
                hudComp.SetTextByID(textID, overHeadContent);
            }
        }

        public override void Show(Actor actor)
        {
            hudComp = UICompInstanceManager.Instance.RequestRes(playerhudID, UILoaded);
            base.Show(actor);
            string nname = actor.ActData.NickName;
            if (nname == null)
            {
                // A null nickname is shown as --.
                nname = "--";
            }
            OnLineItemData oinfo = actor.ActData as OnLineItemData;
            // White by default; item data of type OnLineItemData supplies its own color.
            string color = ColorString.whiteS;
            if (oinfo != null)
            {
                color = oinfo.GetTextColor();
            }
            // Stored so SetData can write it into an instance that finishes loading after Show.
            overHeadContent = string.Format("<color={0}>{1}</color>",color, nname);
            if (hudComp != null)
            {
                hudComp.SetTextByID(textID, overHeadContent);
            }
        }
        
        
        public override void OnLateProcess()
        {
            if (actor == null)
                return;
            Vector3 realHeadPos = actor.Pos + new Vector3(0, actor.ActData.Height, 0);
            Vector3 wp = HUDManager.Instance.ChangeWorldPosToScreenPos(realHeadPos);
            if (hudComp != null)
            {
                Vector2 pos = new Vector2(wp.x, wp.y);
                // Moves only the text element, by ID, rather than the whole layout.
                hudComp.SetPosByID(textID, pos);
            }
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
