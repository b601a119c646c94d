/*
 * Keeps one overhead label per live actor by reconciling a dictionary of actor-to-label entries
 * with ActorManager on every LateUpdate. Actors without a label get one, labels whose actor is
 * destroyed or no longer registered under its GUID are removed, and the remaining labels are
 * updated. Opening a full-screen UI sets isHide: all labels are hidden, their updates stop, and
 * new labels start hidden until the close call shows them again. A label's component is chosen in
 * two steps: actor type to EHUDType, then EHUDType to a component class.
 */
using System.Collections.Generic;
using UnityEngine;
using EVVONEX.Core;

namespace EVVONEX.UI
{
    /// <summary>
    /// One overhead label for each actor in the world, moved after the actors every late update.
    /// </summary>
    public class HUDManager
    {
        private static HUDManager instance;
        /// <summary>
        /// Keyed by the Actor object itself, so a new object that reuses a GUID gets its own entry.
        /// </summary>
        private Dictionary<Actor, OverHeadHUDEntity> hudDic = new Dictionary<Actor, OverHeadHUDEntity>();
        /// <summary>
        /// Gone actors are collected here and removed after the foreach, because changing hudDic
        /// while enumerating it throws. The list is cleared after each pass.
        /// </summary>
        private List<Actor> goneActors = new List<Actor>();
        // true while a full-screen UI covers the scene
        private bool isHide;

        public static HUDManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new HUDManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// New actors get their label, labels of actors that went are destroyed, the others
        /// follow their actors.
        /// </summary>
        public void LateUpdate()
        {
            List<Actor> actors = ActorManager.Instance.GetAllActor();
            for (int i = 0; i < actors.Count; i++)
            {
                Actor actor = actors[i];
                // Destroyed actors that are still in ActorManager's list get no label.
                if (!actor.IsDestroy && !hudDic.ContainsKey(actor))
                {
                    CreateHUD(actor);
                }
            }
            foreach (KeyValuePair<Actor, OverHeadHUDEntity> pair in hudDic)
            {
                Actor actor = pair.Key;
                // Drops the label of an actor that has been replaced. When ActorManager returns a
                // different object for the same GUID, the old label goes here, while the new
                // object already got its label in the first loop.
                if (actor.IsDestroy || ActorManager.Instance.GetActorByUID(actor.GUID) != actor)
                {
                    goneActors.Add(actor);
                }
                else if (!isHide)
                {
                    // While hidden, labels are kept but not moved.
                    pair.Value.hudUI.OnLateProcess();
                }
            }
            for (int i = 0; i < goneActors.Count; i++)
            {
                RemoveHUD(goneActors[i]);
            }
            goneActors.Clear();
        }

        public Vector3 ChangeWorldPosToScreenPos(Vector3 worldPos)
        {
            Camera cam = CamManager.Instance.MainCam;
            // With no main camera, the method returns Vector3.zero instead of a projected point.
            if (cam == null)
            {
                return Vector3.zero;
            }
            return cam.WorldToScreenPoint(worldPos);
        }

        public void DoWhenFullScreenUIOpen()
        {
            isHide = true;
            foreach (OverHeadHUDEntity entity in hudDic.Values)
            {
                entity.hudUI.Hide();
            }
        }

        public void DoWhenFullScreenUIClose()
        {
            isHide = false;
            foreach (OverHeadHUDEntity entity in hudDic.Values)
            {
                entity.hudUI.ResetShow(entity.belongActor);
            }
        }

        private void CreateHUD(Actor actor)
        {
            EHUDType hudType = GetHUDType(actor.ActData.ActorType);
            HUDUIComp hudUI = CreateComp(hudType);
            // An actor type that GetHUDType does not map gives EHUDType.None, so CreateComp
            // returns null and no entry is added. Such an actor is therefore tried again on every
            // LateUpdate.
            if (hudUI == null)
            {
                return;
            }
            OverHeadHUDEntity entity = new OverHeadHUDEntity();
            entity.belongActor = actor;
            entity.hudUI = hudUI;
            entity.hudType = hudType;
            hudDic.Add(actor, entity);
            hudUI.Show(actor);
            // The label is shown first and then hidden, so a label made while a full-screen UI is
            // open matches the others.
            if (isHide)
            {
                hudUI.Hide();
            }
        }

        private void RemoveHUD(Actor actor)
        {
            // Called only with keys found in hudDic during the same pass, so the indexer always
            // finds them.
            OverHeadHUDEntity entity = hudDic[actor];
            hudDic.Remove(actor);
            entity.hudUI.Hide();
            entity.hudUI.OnDestroy();
        }

        /// <summary>
        /// For example, EActorType.Monster gives EHUDType.Monster, which CreateComp turns into a
        /// MonsterOverHeadComp.
        /// </summary>
        private static EHUDType GetHUDType(EActorType actorType)
        {
            switch (actorType)
            {
                case EActorType.OnLinePlayer:
                    return EHUDType.Player;
                case EActorType.Item:
                    return EHUDType.Item;
                case EActorType.Npc:
                    return EHUDType.NPC;
                case EActorType.Monster:
                    return EHUDType.Monster;
                case EActorType.Stone:
                    return EHUDType.Stone;
                case EActorType.Collection:
                    return EHUDType.Collection;
                case EActorType.CountDown:
                    return EHUDType.CountDown;
            }
            return EHUDType.None;
        }

        private static HUDUIComp CreateComp(EHUDType hudType)
        {
            switch (hudType)
            {
                case EHUDType.Player:
                    return new ActorOverHeadComp();
                case EHUDType.Item:
                    return new ItemOverHeadComp();
                case EHUDType.NPC:
                    return new NPCOverHeadComp();
                case EHUDType.Monster:
                    return new MonsterOverHeadComp();
                case EHUDType.Stone:
                    return new StoneOverHeadComp();
                case EHUDType.Collection:
                    return new CollectionOverHeadComp();
                case EHUDType.CountDown:
                    return new CountDownOverHeadComp();
            }
            return null;
        }
    }
}
