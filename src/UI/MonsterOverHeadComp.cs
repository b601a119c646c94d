/*
 * Shows a name and HP bar above a monster, or only the name for a collection actor, in the
 * "monstertargethud" layout. Show sets the name and toggles the bar images by actor type. UILoaded
 * stores the instance, caches the bar image in SetData and toggles the images again. OnLateProcess
 * scales the bar to the HP ratio and follows the actor on screen.
 */
using UnityEngine;
using EVVONEX;
using EVVONEX.Core;
using CusProtobuf;
using Text = EVVONEX.Core.TextTable;

namespace EVVONEX.UI
{
    public class MonsterOverHeadComp : HUDUIComp
    {
        private const string textID = "monstargettext";
        private const string picID = "monstargetpic";
        private const string glassID = "monstargetglasspic";
        private const string bgID = "monstargetbgpic";
        private const string playerhudID = "monstertargethud";

        /// <summary>
        /// Bar image cached by SetData, which only UILoaded calls; until then OnLateProcess updates
        /// neither the bar nor the position.
        /// </summary>
        private ImageView imageView;

        public MonsterOverHeadComp()
        {
        }

        private void UILoaded(string compName, UICompInstance compInstance)
        {
            hudComp = compInstance;
            SetData();
            // A layout loaded after Show still needs the bar parts of its actor's kind.
            if (actor != null)
            {
                bool showBar = actor.ActData.ActorType != EActorType.Collection;
                hudComp.SetIDActive(picID, showBar);
                hudComp.SetIDActive(glassID, showBar);
                hudComp.SetIDActive(bgID, showBar);
            }
        }

        private void SetData()
        {
            imageView = hudComp.GetImageViewByID(picID);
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
                nname = string.Empty;
            }
            // Collection actors get their name from CollectionData and no bar. All other types
            // keep the bar and take their name from CheckMonsterSpecialName.
            if (actor.ActData.ActorType == EActorType.Collection)
            {
                nname = CollectionData.GetShowName(actor, nname);
                if (hudComp != null)
                {
                    hudComp.SetIDActive(picID, false);
                    hudComp.SetIDActive(glassID, false);
                    hudComp.SetIDActive(bgID, false);
                }
            }
            else
            {
                nname = OnLineMonsterData.CheckMonsterSpecialName(actor,nname,2);
                if (hudComp != null)
                {
                    hudComp.SetIDActive(picID, true);
                    hudComp.SetIDActive(glassID, true);
                    hudComp.SetIDActive(bgID, true);
                }
            }
            // Kept so SetData can write the name into an instance that loads later.
            overHeadContent = nname;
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
            Vector2 pos = new Vector2(wp.x, wp.y);
            if (imageView != null)
            {
                float curhp = actor.ActData.HP;
                float maxhp = actor.ActData.MaxHP;
                // Ratio of current to maximum HP, e.g. 250/1000 gives 0.25; a MaxHP of 0 gives an
                // empty bar.
                float percent = maxhp > 0 ? curhp/maxhp : 0;
                imageView.SetPercentSize(percent);
                // Position is set inside this block, so it also waits for the cached bar image.
                hudComp.SetGOPos(pos);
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
