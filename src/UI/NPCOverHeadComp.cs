/*
 * Shows an NPC's name and a task-state icon above its head in the "npchud" layout. Each frame
 * OnLateProcess has CheckNpcState derive the state from TaskManager, then follows the actor on
 * screen. SetData redraws only when that state changed. UILoaded resets the state to None, so the
 * next check always counts as a change and draws the icon on the new instance.
 */
using UnityEngine;
using EVVONEX;
using EVVONEX.Core;
using CusProtobuf;
using Text = EVVONEX.Core.TextTable;

namespace EVVONEX.UI
{
    public class NPCOverHeadComp : HUDUIComp
    {
        private const string textID = "npcname";
        private const string imgID = "npcstate";
        private const string playerhudID = "npchud";
        /// <summary>
        /// Sprite IDs for the CanPick, CanSend and Processing icons, passed to SetImageSpriteByID.
        /// </summary>
        private const int canPickID = 1500010;
        private const int canSendID = 1500011;
        private const int processID = 1500012;
        /// <summary>
        /// Taken from NPCData in Show; it is the key for every TaskManager query.
        /// </summary>
        private int npcID;
        private ENPCOverheadState currentState;

        public NPCOverHeadComp()
        {
        }

        private void UILoaded(string compName, UICompInstance compInstance)
        {
            currentState = ENPCOverheadState.None;
            hudComp = compInstance;
            SetData();
        }

        private void SetData()
        {
            if (hudComp != null)
            {
                hudComp.SetTextByID(textID, overHeadContent);
                // None matches no case and leaves the icon as it is; Hide deactivates it.
                switch (currentState)
                {
                    case ENPCOverheadState.CanPick:
                        hudComp.SetIDActive(imgID, true);
                        hudComp.SetImageSpriteByID(imgID, canPickID);
                        hudComp.SetNativeSize(imgID);
                        break;
                    case ENPCOverheadState.CanSend:
                        hudComp.SetIDActive(imgID, true);
                        hudComp.SetImageSpriteByID(imgID, canSendID);
                        hudComp.SetNativeSize(imgID);
                        break;
                    case ENPCOverheadState.Processing:
                        hudComp.SetIDActive(imgID, true);
                        hudComp.SetImageSpriteByID(imgID, processID);
                        hudComp.SetNativeSize(imgID);
                        break;
                    case ENPCOverheadState.Hide:
                        hudComp.SetIDActive(imgID, false);
                        break;
                }
            }
        }

        public override void Show(Actor actor)
        {
            // ActData must be NPCData; the cast throws InvalidCastException otherwise.
            NPCData ninfo = (NPCData) actor.ActData;
            npcID = (int)ninfo.npcID;
            hudComp = UICompInstanceManager.Instance.RequestRes(playerhudID, UILoaded);
            base.Show(actor);
            string nname = actor.ActData.NickName;
            if (nname == null)
            {
                nname = "--";
            }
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
            CheckNpcState();
            if (hudComp != null)
            {
                Vector3 realHeadPos = actor.Pos + new Vector3(0, actor.ActData.Height, 0);
                Vector3 wp = HUDManager.Instance.ChangeWorldPosToScreenPos(realHeadPos);
                Vector2 pos = new Vector2(wp.x, wp.y);
                hudComp.SetGOPos(pos);
            }
        }

        private void CheckNpcState()
        {
            ENPCOverheadState cState = currentState;
            // Priority order: an acceptable task wins over one in progress, which wins over one
            // ready to hand in. With none, the icon is hidden.
            if (TaskManager.Instance.IsNPCGotAcceptableTask(npcID))
            {
                currentState = ENPCOverheadState.CanPick;
            }
            else if (TaskManager.Instance.IsNPCGotProcessingTask(npcID))
            {
                currentState = ENPCOverheadState.Processing;
            }
            else if (TaskManager.Instance.IsNPCGotFinishedTask(npcID))
            {
                currentState = ENPCOverheadState.CanSend;
            }
            else
            {
                currentState = ENPCOverheadState.Hide;
            }

            // SetData runs only on a change, so text and sprite are not rewritten every frame.
            if (cState != currentState)
            {
                SetData();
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

        /// <summary>
        /// None is the initial and reset value; each other value selects what SetData does with the
        /// icon.
        /// </summary>
        public enum ENPCOverheadState
        {
            None = 0,
            CanPick,
            Processing,
            CanSend,
            Hide,
        }
    }
}
