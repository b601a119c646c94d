/*
 * Chooses and tracks the player's combat target on each Update. Update checks four slots in order:
 * the harmless NPC or player highlight, the manual pick, an automatically chosen temporary target
 * and a locked target. It then draws a marker on the first of the locked, temporary or harmless
 * targets that is present. Candidates come from FindHighestPriorityActors, which walks tiers of
 * target kinds in an order set by the attack policy and classifies each nearby actor with
 * GetActorType. Tab presses step through those tiers while skipping recently tabbed actors, and
 * clicks go through HandSelectLockedTarget. Init must run before Update, LeaveScene or tabbing,
 * because it creates the tab history and subscribes to attack-mode changes.
 */
using UnityEngine;
using System.Collections.Generic;
using CusProtobuf;

namespace EVVONEX.Core
{
    /// <summary>
    /// One shared instance is reached through Instance and all state lives in its fields, so a
    /// scene change must go through LeaveScene to drop actors from the old scene.
    /// </summary>
    public class BattleTargetManager
    {
        #region 类型定义
        /// <summary>
        /// 目标选择优先级
        /// </summary>
        public enum ETargetType
        {
            Boss, // boss
            Monster, // 怪物
            SameGuildOrTeam, // 同帮队
            DifGuildAndTeam, // 不同帮队
            RedName, // 红名

            DifInvadeSide, // jingji

            InvadeTarget, // 入侵目标

            DefenseTarget, // 防守目标

            /// <summary>
            /// GetActorType returns None for actors that may not be targeted, such as same-camp
            /// actors or actors that are neither players nor monsters; FindActorsByType is never
            /// asked for this kind.
            /// </summary>
            None,

            // 不会去 deal 的类型，必须全部写在后面
            Ignore,
        }

        /// <summary>
        /// 目标复杂运算
        /// </summary>
        public enum ETargetCal
        {
            /// <summary>
            /// The default calculation mode passed to FindActorsByType and GetActorType.
            /// </summary>
            None = 1,
            SameServer,// 服务器相同
        }
        #endregion

        #region 成员定义
        /// <summary>
        /// Set only by OnAtkModeChange. It selects the tier order in FindHighestPriorityActors, the
        /// tier count in GetCurrentIndex and the kinds IsActorTypeAllowedToBeChoosed accepts. It
        /// holds the enum's default value until the first notification arrives.
        /// </summary>
        private EAttackPolicy curAttackPolicy;
        private static BattleTargetManager _instance;
        /// <summary>
        /// The marker shows it only when there is no locked or temporary target, and
        /// ChangeTempTarget clears it whenever a new automatic target is installed.
        /// </summary>
        private Actor harmlessTarget;// 无害目标 可以换，可以设置为空

        /// <summary>
        /// UpdateTempTarget re-chooses this on every Update whenever a candidate is found, so it
        /// can switch to a closer actor from one call to the next.
        /// </summary>
        private Actor tempTarget; // 临时目标 看spec会设置到这里。要不是锁定目标，一定会在这里更新
        private Actor lockedTarget;// 锁定目标 tab键设置或者点击
        /// <summary>
        /// HandSelectLockedTarget(null) clears this together with lockedTarget;
        /// TabChangeLockedTarget removes it from the candidate list so Tab moves away from it.
        /// </summary>
        private Actor manualChooseTarget; // 是否手动设置过目标 需要点击设置, 这个目标是不会退回的
        /// <summary>
        /// GUIDs chosen by recent Tab presses, each with its own timeout. Init creates the list and
        /// Destroy sets it to null.
        /// </summary>
        private List<TabTarget> tabTargetList;
        /// <summary>
        /// Scratch list reused by ClearOutTimeTab so expired entries are removed after iterating
        /// rather than during it; it is emptied at the end of each use.
        /// </summary>
        private List<TabTarget> toDelete = new List<TabTarget>();

        /// <summary>
        /// Caps the tier-search loops in TabChangeLockedTarget. It exceeds the largest tier count
        /// of 5, so it only matters when resultLevel stops advancing, as in the DupGroup branch of
        /// FindHighestPriorityActors that leaves resultLevel unchanged.
        /// </summary>
        private const int maxWhileCount = 7;//while循环最大次数
        /// <summary>
        /// Created lazily by CreateDrawer and may be null, so every use checks it first.
        /// </summary>
        private SelectTargetDrawer selectTargetDrawer;
        /// <summary>
        /// Shared result buffer that FindHighestPriorityActors clears, refills and returns, so the
        /// next search overwrites the list a caller holds.
        /// </summary>
        private List<Actor> localtList = new List<Actor>();
        #endregion

        #region Public

        public EAttackPolicy AttackPolicy
        {
            get { return curAttackPolicy; }
        }

        /// <summary>
        /// Created on first access and kept afterwards; Init is not called here, so callers must
        /// call it separately.
        /// </summary>
        public static BattleTargetManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BattleTargetManager();
                }

                return _instance;
            }
        }

        public Actor HarmlessTarget
        {
            get { return harmlessTarget; }
        }


        /// <summary>
        /// Must be called before Update, tabbing or LeaveScene. It creates the tab history list
        /// those methods use and subscribes OnAtkModeChange to attack-mode notifications at low
        /// priority.
        /// </summary>
        public void Init()
        {
            tabTargetList = new List<TabTarget>();

            NotificationManager.Instance.AddListener(
                ENotificationInfo.atkmodechange
                , OnAtkModeChange, EListenerPriority.Low);
        }

        /// <summary>
        /// Sets the tab history to null, so LeaveScene and AddToTabList must not run again until
        /// Init is called.
        /// </summary>
        public void Destroy()
        {
            tabTargetList = null;
            NotificationManager.Instance.RemoveListener
                (ENotificationInfo.atkmodechange
                , OnAtkModeChange);
        }

        /// <summary>
        /// Drops every target reference and the tab history so no actor from the old scene is kept,
        /// and hides the marker. tabTargetList must exist, which Init ensures.
        /// </summary>
        public void LeaveScene()
        {
            harmlessTarget = null;
            tempTarget = null;
            lockedTarget = null;
            manualChooseTarget = null;
            tabTargetList.Clear();
            if (selectTargetDrawer != null)
            {
                selectTargetDrawer.DrawTarget(null);
            }
        }

        /// <summary>
        /// Moves the temporary target into the lock and empties the temporary slot; if tempTarget
        /// is null, the lock is cleared.
        /// </summary>
        private void ChangeLockTargetFromTempTarget()
        {
            lockedTarget = tempTarget;
            tempTarget = null;
        }

        /// <summary>
        /// 设置lock guid 为当前选中
        /// </summary>
        public void SetLocketTarget()
        {
            // UpdateTempTarget runs first so the freshest automatic choice is the one that gets
            // locked.
            UpdateTempTarget();
            ChangeLockTargetFromTempTarget();
        }

        /// <summary>
        /// Prefers the live locked target and falls back to the live temporary one; returns null
        /// when neither exists or both are dead.
        /// </summary>
        public Actor GetTarget()
        {
            Actor target = lockedTarget;
            if (target == null || target.IsDead)
            {
                target = GetTempTarget();
            }
            return target;
        }

        /// <summary>
        /// Hides a dead locked target without clearing the field.
        /// </summary>
        public Actor LockedTarget
        {
            get
            {
                if (lockedTarget == null || lockedTarget.IsDead)
                {
                    return null;
                }
                return lockedTarget;
            }
        }

        public Actor GetTempTarget()
        {
            if (tempTarget == null || tempTarget.IsDead)
            {
                return null;
            }
            return tempTarget;
        }

        public Actor GetManualTarget
        {
            get
            {
                if (manualChooseTarget == null || manualChooseTarget.IsDead)
                {
                    return null;
                }
                return manualChooseTarget;
            }
        }

        /// <summary>
        /// Creates the drawer once and resets it; later calls do nothing while it exists.
        /// </summary>
        public void CreateDrawer()
        {
            if (selectTargetDrawer == null)
            {
                selectTargetDrawer = new SelectTargetDrawer();
                selectTargetDrawer.ResetData();
            }
        }

        /// <summary>
        /// The marker follows the locked target first, then the temporary target, then the harmless
        /// target, and is hidden when none is set. Only null is tested here, not death.
        /// </summary>
        void UpdateEffectPos()
        {
            bool handled = UpateLocketTargetEffect();
            if (!handled)
            {
                handled = UpateTempTargetEffect();
                if (!handled)
                {
                    handled = UpdateNPCTargetEffect();
                    if (!handled)
                    {
                        if (selectTargetDrawer != null)
                        {
                            selectTargetDrawer.DrawTarget(null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true whenever a locked target exists, even when the drawer was only created on
        /// this call and nothing was drawn yet; drawing then happens on the next Update.
        /// </summary>
        bool UpateLocketTargetEffect()
        {
            if (lockedTarget != null)
            {
                if (selectTargetDrawer != null)
                {
                    selectTargetDrawer.DrawTarget(lockedTarget);
                }
                else
                {
                    CreateDrawer();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern as the locked case, applied to the temporary target.
        /// </summary>
        bool UpateTempTargetEffect()
        {
            if (tempTarget != null)
            {
                if (selectTargetDrawer != null)
                {
                    selectTargetDrawer.DrawTarget(tempTarget);
                }
                else
                {
                    CreateDrawer();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern again, applied to the harmless NPC or player highlight.
        /// </summary>
        bool UpdateNPCTargetEffect()
        {
            if (harmlessTarget != null)
            {
                if (selectTargetDrawer != null)
                {
                    selectTargetDrawer.DrawTarget(harmlessTarget);
                }
                else
                {
                    CreateDrawer();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The order matters. Every slot is updated before UpdateEffectPos, so the marker reflects
        /// the slots as they stand after this call. The temporary target is also re-chosen before
        /// the locked target is checked.
        /// </summary>
        public void Update()
        {
            // npc无害目标的更新
            UpdateHarmlessTarget();

            // 手动选择的目标是不是要去掉
            UpdateManualSelectTarget();

            // 判定临时目标
            UpdateTempTarget();

            // 判定锁定目标是不是要去掉
            UpdateLockedTarget();

            // 根据目标设置位置
            UpdateEffectPos();

            // 检查行会祭祀主不在选中列表
            WorshipManager.Instance.UpdateSelecActor();

            // The drawer's own per-call update runs after the marker target has been set.
            if (selectTargetDrawer != null)
            {
                selectTargetDrawer.DrawUpdate();
            }
        }

        /// <summary>
        /// 查找本次选择的对象
        /// </summary>
        public List<Actor> FindHighestPriorityActors( ref int resultLevel
            ,int banLevel = 0
            ,Actor actor = null)
        {
            // Searches tiers of target kinds in the order set by curAttackPolicy and returns the
            // first tier that has any actor, writing its 1-based position to resultLevel. banLevel
            // skips the first banLevel tiers even when they have actors, and the last tier is
            // returned even if empty. Example with policy all and banLevel 2: the red-name and
            // different guild tiers are skipped, so a nearby boss list comes back with resultLevel
            // 3. actor defaults to the main player; null is returned if there is none.
            Actor refActor = actor;
            if (refActor == null)
            {
                refActor = ActorManager.Instance.Player;
                if (refActor == null)
                {
                    return null;
                }
            }

            // Cleared here so that a branch skipping its first search still starts from an empty
            // list; peace skips it when red names are barred.
            localtList.Clear();
            // 特殊处理 - 仙盟战方案
            if (LevelManager.Instance.DupGroup == 4007)
            {
                // This dungeon group bypasses the tier order: every eligible player or monster
                // comes back in one list, and resultLevel is left unchanged.
                localtList = FindActorsByType(ETargetType.Ignore
                    , refActor, localtList);
                return localtList;
            }

            // A policy with no case here falls through to the end and returns the empty list with
            // resultLevel unchanged.
            switch (curAttackPolicy)
            {
                // Order for all: red name, different guild and team, boss, same guild or team,
                // monster (levels 1 to 5).
                case EAttackPolicy.all:
                    localtList = FindActorsByType(ETargetType.RedName
                        , refActor, localtList);
                    if (localtList.Count == 0 || banLevel >= 1)
                    {
                        localtList = FindActorsByType(ETargetType.DifGuildAndTeam
                            , refActor, localtList);
                        if (localtList.Count == 0 || banLevel >= 2)
                        {
                            localtList = FindActorsByType(ETargetType.Boss
                            ,refActor, localtList);

                            if (localtList.Count == 0 || banLevel >= 3)
                            {
                                localtList = FindActorsByType(ETargetType.SameGuildOrTeam
                                    , refActor, localtList);
                                if (localtList.Count == 0 || banLevel >= 4)
                                {
                                    localtList = FindActorsByType(ETargetType.Monster
                                        , refActor, localtList);
                                    resultLevel = 5;
                                    return localtList;
                                }
                                else
                                {
                                    resultLevel = 4;
                                    return localtList;
                                }                                
                            }
                            else
                            {
                                resultLevel = 3;
                                return localtList;
                            }
                        }
                        else
                        {
                            resultLevel = 2;
                            return localtList;
                        }

                    }
                    else
                    {
                        resultLevel = 1;
                        return localtList;
                    }
                // Order for force: red name, different guild and team, boss, monster (levels 1 to
                // 4); players of the same guild or team are never offered.
                case EAttackPolicy.force:
                    localtList = FindActorsByType(ETargetType.RedName, refActor, localtList);
                    if (localtList.Count == 0 || banLevel >= 1)
                    {
                        localtList = FindActorsByType(ETargetType.DifGuildAndTeam
                            , refActor, localtList);
                        if (localtList.Count == 0 || banLevel >= 2)
                        {
                            localtList = FindActorsByType(ETargetType.Boss
                                , refActor, localtList);

                            if (localtList.Count == 0 || banLevel >= 3)
                            {

                                localtList = FindActorsByType(ETargetType.Monster
                                    , refActor, localtList);
                                resultLevel = 4;
                                return localtList;
                            }
                            else
                            {
                                resultLevel = 3;
                                return localtList;
                            }
                        }
                        else
                        {
                            resultLevel = 2;
                            return localtList;
                        }
                    }
                    else
                    {
                        resultLevel = 1;
                        return localtList;
                    }
                // Order for peace: red name when CanSelectRedNameInCurDupType allows it, then
                // boss, then monster (levels 1 to 3). When red names are barred, tier 1 stays
                // empty and the search moves on, so a result of 1 does not occur.
                case EAttackPolicy.peace:
                    if (CanSelectRedNameInCurDupType())
                    {
                        localtList = FindActorsByType(ETargetType.RedName, refActor, localtList);
                    }
                    
                    if (localtList.Count == 0 || banLevel >= 1)
                    {
                        localtList = FindActorsByType(ETargetType.Boss, refActor, localtList);
                        if (localtList.Count == 0 || banLevel >= 2)
                        {
                            localtList = FindActorsByType(ETargetType.Monster, refActor, localtList);
                            resultLevel = 3;
                            return localtList;
                        }
                        else
                        {
                            resultLevel = 2;
                            return localtList;
                        }                        
                    }
                    else
                    {
                        resultLevel = 1;
                        return localtList;
                    }
                // Both sides of an invasion use the same order: opposing invade side, boss,
                // monster (levels 1 to 3).
                case EAttackPolicy.defense:
                case EAttackPolicy.invade:
                    localtList = FindActorsByType(ETargetType.DifInvadeSide, refActor, localtList);
                    if (localtList.Count == 0 || banLevel >= 1)
                    {
                        localtList = FindActorsByType(ETargetType.Boss, refActor, localtList);
                        if (localtList.Count == 0 || banLevel >= 2)
                        {
                            localtList = FindActorsByType(ETargetType.Monster, refActor, localtList);
                            resultLevel = 3;
                            return localtList;
                        }
                        else
                        {
                            resultLevel = 2;
                            return localtList;
                        }
                    }
                    else
                    {
                        resultLevel = 1;
                        return localtList;
                    }
            }
            return localtList;
        }
        #endregion

        #region Private

        /// <summary>
        /// 找到指定类型的 Actor 
        /// </summary>
        List<Actor> FindActorsByType(ETargetType targetType, Actor refActor, List<Actor> outputList, ETargetCal calType = ETargetCal.None)
        {
            // Refills outputList with actors that pass each filter in turn: not player-controlled,
            // tab-selectable, of an actor kind targetType allows, and within
            // Config.playerAutoFindTargetDis. They must also not be reported by CheckIfIsInRange
            // and must be classified by GetActorType as targetType. Ignore accepts any
            // classification.
            outputList.Clear();
            Actor player = ActorManager.Instance.Player;
            if (player == null)
            {
                return outputList;
            }
            // Distance is measured from the main player even when refActor is another actor;
            // refActor only feeds the classification.
            Vector3 playerPos = player.Pos;

            List<Actor> allActor = ActorManager.Instance.GetAllActor();
            if (allActor == null)
            {
                return outputList;
            }
            for (int i = 0; i < allActor.Count; i++)
            {
                Actor act = allActor[i];
                if (act.IsUnderPlayControl)
                {
                    continue;
                }
                if (!act.CanBeTabSelected()) // 可以被选中去发起战斗 才行
                {
                    continue;
                }

                // A cheap actor-kind check that runs before the distance and classification work.
                // It also rejects actors without ActData, which GetActorType reads.
                if (!CanTargetTypeAllow(targetType, act))
                {
                    continue;
                }
                float dis = Vector3.Distance(playerPos, act.Pos);
                if (dis > Config.playerAutoFindTargetDis)
                {
                    continue;
                }


                // Actors for which CheckIfIsInRange is true are never chosen by the automatic
                // search.
                bool isInRange = DupDataManager.Instance.CheckIfIsInRange(act);
                if (isInRange)
                {
                    continue;
                }

                ETargetType type = GetActorType(act, refActor, calType);
                if (type == targetType || targetType == ETargetType.Ignore)
                {
                    outputList.Add(act);
                }
            }
            return outputList;
        }

        /// <summary>
        /// 判断这个 targetType 是否能被目标actor 承载
        /// </summary>
        /// <param name="targetType"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        bool CanTargetTypeAllow(ETargetType targetType,Actor target)
        {
            if (target == null || target.ActData == null)
            {
                return false;
            }

            switch (targetType)
            {
                case ETargetType.Boss:
                case ETargetType.Monster:
                    // Monsters pass when they have no camp (campID 0) or a camp different from the
                    // main player's; a monster with a nonzero camp fails when there is no main
                    // player.
                    if (target.ActData.ActorType == EActorType.Monster)
                    {
                        // 判断阵营是否相同
                        int targetCamp = target.ActData.campID;
                        if (targetCamp == 0)
                        {
                            return true;
                        }
                        else
                        {
                            Actor mainPlayer = ActorManager.Instance.Player;
                            if (mainPlayer != null)
                            {
                                int refCamp = mainPlayer.ActData.campID;
                                if (targetCamp != refCamp)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    break;
                case ETargetType.SameGuildOrTeam:
                case ETargetType.DifGuildAndTeam:
                case ETargetType.RedName:
                    // Every online player passes for the player-related kinds; the finer split
                    // happens in GetActorType.
                    if (target.ActData.ActorType == EActorType.OnLinePlayer)
                    {
                        return true;
                    }
                    break;
                case ETargetType.DifInvadeSide:
                case ETargetType.Ignore:
                    // Invasion and Ignore searches accept both players and monsters.
                    if (target.ActData.ActorType == EActorType.OnLinePlayer
                        || target.ActData.ActorType == EActorType.Monster)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Classifies targetActor relative to refActor. Monsters are Boss or Monster unless they
        /// share a nonzero camp with refActor, which gives None. Players on opposing invade sides
        /// are DifInvadeSide before any camp test. Otherwise camp decides: a shared nonzero camp
        /// gives None, different camps give RedName or DifGuildAndTeam, and when both camps are 0,
        /// guild and team decide. Every other actor kind is None.
        /// </summary>
        ETargetType GetActorType(Actor targetActor, Actor refActor,ETargetCal calType = ETargetCal.None)
        {
            long refGuild = refActor.ActData.guildID;
            long refTeam = refActor.ActData.teamID;
            int refCamp = refActor.ActData.campID;

            switch (targetActor.ActData.ActorType)
            {
                case EActorType.Monster:
                    // The cast assumes monster actors carry OnLineMonsterData.
                    OnLineMonsterData monsterData = targetActor.ActData as OnLineMonsterData;
                    int campId = monsterData.campID;
                    // Results -1 (both camps 0) and 0 (different camps) both make the monster
                    // hostile; only a shared nonzero camp makes it None.
                    switch (IsTheSameCamp(campId, refCamp))
                    {
                        case -1:
                        case 0:
                            if (monsterData.IsBoss())
                            {
                                return ETargetType.Boss;
                            }
                            return ETargetType.Monster;
                        case 1:
                           return ETargetType.None;
                    }

                    break;
                case EActorType.OnLinePlayer:
                    OnLinePlayerData playerData = targetActor.ActData as OnLinePlayerData;
                    long guildID = playerData.guildID;
                    long teamID = playerData.teamID;
                    int camp = playerData.campID;


                    int sameguild = IsTheSameGuild(guildID, refGuild);
                    int sameTeam = IsTheSameTeam(teamID, refTeam);
                    int sameCamp = IsTheSameCamp(camp, refCamp);


                    // Example: a target on the invade side and a reference on defense give 0, so
                    // the target is DifInvadeSide whatever its camp, guild or team.
                    int sameInvadeSide = IsSameInvadeside(targetActor.ActData.invadeID
                        , refActor.ActData.invadeID);

                    if (sameInvadeSide == 0)
                    {
                        return ETargetType.DifInvadeSide;
                    }

                    switch (sameCamp)
                    {
                        // Both camps are 0. A target sharing neither a nonzero guild nor a nonzero
                        // team is RedName when IsRedName holds and red names are allowed, else
                        // DifGuildAndTeam. A shared nonzero guild or team makes it
                        // SameGuildOrTeam. Example: guilds 5 and 5 with teams 0 and 0 give guild
                        // result 1, so SameGuildOrTeam.
                        case -1:
                            if (sameguild == 0 || sameguild == -1)
                            {
                                if (sameTeam == 0 || sameTeam == -1)
                                {
                                    bool redName = IsRedName(targetActor);
                                    if (redName && CanSelectRedNameInCurDupType())
                                    {
                                        return ETargetType.RedName;
                                    }
                                    else
                                    {
                                        return ETargetType.DifGuildAndTeam;
                                    }
                                }                                
                            }
                            if(sameguild == 1 || sameTeam == 1)
                            {
                                // 同队或同帮
                                return ETargetType.SameGuildOrTeam;
                            }
                            break;
                        case 0:
                            // Different camps: the target counts as RedName whenever red names are
                            // allowed, without consulting IsRedName.
                            if (CanSelectRedNameInCurDupType())
                            {
                                return ETargetType.RedName;
                            }
                            else
                            {
                                return ETargetType.DifGuildAndTeam;
                            }
                        case 1:
                            return ETargetType.None;
                    }

                    break;
            }
            return ETargetType.None;
        }
        
        /// <summary>
        /// A target is red-named only if its showRedname flag is 1, the current dungeon type is
        /// Outdoor, and CheckIfIsInRange is false for it.
        /// </summary>
        bool IsRedName(Actor target)
        {
            if (target.ActData.showRedname != 1)
            {
                return false;
            }
            if (LevelManager.Instance.CurDupType != EdupTypeECont.Outdoor)
            {
                return false;
            }
            bool isInRange = DupDataManager.Instance.CheckIfIsInRange(target);
            if (isInRange) // 安全区内的红名不选中
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tri-state comparison: 1 when both IDs are equal and nonzero, -1 when both are 0, and 0
        /// when they differ. Example: 5 and 5 give 1, 0 and 0 give -1, and 5 and 0 give 0.
        /// </summary>
        int IsTheSameGuild(long idA, long idB)
        {
            if (idA == idB)
            {
                if(idA == 0)
                {
                    return -1;
                }
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Same tri-state rule as IsTheSameGuild, applied to team IDs.
        /// </summary>
        int IsTheSameTeam(long idA, long idB)
        {
            if (idA == idB)
            {
                if (idA == 0)
                {
                    return -1;
                }
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Same tri-state rule as IsTheSameGuild, applied to camp IDs.
        /// </summary>
        int IsTheSameCamp(int idA, int idB)
        {
            if (idA == idB) 
            {
                if(idA == 0)
                {
                    return -1;
                }
                return 1;
            }
            return 0;
        }
        //相同服务器：1
        //不是相同服务器：0
        public int IsSameServer(int serverIdA, int serverIdB)
        {
            return serverIdA == serverIdB ? 1 : 0;
        }

        /// <summary>
        /// Returns 0 only when the sides differ and one of them is invade; every other pair gives
        /// 1. Example: invade against defense gives 0, while defense against another side that is
        /// not invade gives 1.
        /// </summary>
        public int IsSameInvadeside(int sideA, int sideB)
        {
            EInvadeSide sa = (EInvadeSide)sideA;
            EInvadeSide sb = (EInvadeSide)sideB;

            if (sa != sb)
            {
                if (sa == EInvadeSide.invade || sb == EInvadeSide.invade)
                {
                    return 0;
                }
            }
            return 1; // 都是invade 或者 都是 defense
        }

        /// <summary>
        /// Maps CrossManager's local-server test to 1 or 0, following the same convention as
        /// IsSameServer.
        /// </summary>
        public int IsInLocalServer(int serverId)
        {
            return CrossManager.Instance.IsLocalServer(serverId) ? 1 : 0;
        }

        /// <summary>
        /// Installing an automatic target drops the harmless highlight, so an Update that finds any
        /// candidate clears an NPC or player selection.
        /// </summary>
        private void ChangeTempTarget(Actor target)
        {
            tempTarget = target;
            harmlessTarget = null;
        }

        /// <summary>
        /// Click entry point. Null clears both the lock and the manual pick, and NPCs go to
        /// OnSelectNPC. Players the policy allows become the locked and manual target; other
        /// players become only the harmless highlight. Monsters the policy forbids are ignored and
        /// leave the current targets as they are. Any other actor kind is locked without a policy
        /// check.
        /// </summary>
        public void HandSelectLockedTarget(Actor actor)
        {
            if (actor != null && actor.ActData.ActorType == EActorType.Npc)
            {
                OnSelectNPC(actor);
            }
            else if (actor != null)
            {
                switch (actor.ActData.ActorType)
                {
                    case EActorType.OnLinePlayer:
                        if (IsActorTypeAllowedToBeClick(actor))
                        {
                            lockedTarget = actor;
                            manualChooseTarget = lockedTarget;
                        }
                        else
                        {
                            OnSelectOtherPlayer(actor);
                        }
                        break;
                    case EActorType.Monster:
                        if (IsActorTypeAllowedToBeClick(actor))
                        {
                            lockedTarget = actor;
                            manualChooseTarget = lockedTarget;
                        }
                        break;
                    default:
                        lockedTarget = actor;
                        manualChooseTarget = lockedTarget;
                        break;
                }
            }
            else
            {
                lockedTarget = null;
                manualChooseTarget = null;
            }
        }

        /// <summary>
        /// Clears the lock and the manual pick before making the NPC the harmless target, so an NPC
        /// click leaves no combat lock behind.
        /// </summary>
        void OnSelectNPC(Actor npc)
        {
            if (npc != null)
            {
                HandSelectLockedTarget(null);
            }
            DoSelectNpc(npc);
        }

        void OnSelectOtherPlayer(Actor actor)
        {
            if (actor == null || actor.ActData.ActorType != EActorType.OnLinePlayer)
            {
                return;
            }
            harmlessTarget = actor;
        }

        /// <summary>
        /// Tab key handler. It drops expired history, then searches tiers one after another,
        /// passing the last resultLevel as banLevel so each pass starts past the tier already
        /// tried. It stops at a tier that still has actors after removing recently tabbed ones and
        /// the current manual or temporary target. If nothing remains only because of the history,
        /// the history is reset and the search is repeated.
        /// </summary>
        public void TabChangeLockedTarget()
        {
            Actor mainPlayer = ActorManager.Instance.Player;
            if (mainPlayer == null)
            {
                return;
            }


            // Expired entries are dropped first so actors whose timeout has passed are offered
            // again.
            ClearOutTimeTab();

            // This is the actor to skip: the manual pick if there is one, else the temporary
            // target, so Tab moves away from what is currently shown.
            Actor target = manualChooseTarget;
            if (target == null)
            {
                target = tempTarget;
            }

            int resultLevel = 0;
            List<Actor> toFindCollection = null;

            // effect records that the tab history hid at least one real candidate, which is the
            // only case where clearing the history can produce a result.
            bool effect = false;
            int whileCount = 0;

            // Stops on a non-empty list, on reaching the policy's last tier (GetCurrentIndex) or
            // after maxWhileCount passes. Example with policy all: if every red name was recently
            // tabbed, the filtered list at level 1 is empty, so the next pass uses banLevel 1 and
            // tries the different guild and team tier.
            while ((toFindCollection == null || toFindCollection.Count == 0)
                && resultLevel < GetCurrentIndex() && whileCount < maxWhileCount)
            {
                List<Actor> actors = FindHighestPriorityActors( ref resultLevel
                    , resultLevel,null);
                int actorCount = actors.Count;
                // Filtering removes entries in place from the shared list, which is why actorCount
                // is read beforehand.
                toFindCollection = FilterActorsByTabList(actors);

                if (actorCount > 0 && toFindCollection.Count != actorCount)
                {
                    effect = true;
                }
                if (toFindCollection.Contains(target))
                {
                    toFindCollection.Remove(target);
                }
                whileCount++;
            }

            if (toFindCollection == null || toFindCollection.Count == 0)
            {
                if (!effect)
                {
                    return;
                }
                // With the history gone every candidate is eligible again, so the search restarts
                // from the first tier.
                tabTargetList.Clear();
                whileCount = 0;
                resultLevel = 0;
                while ((toFindCollection == null || toFindCollection.Count == 0)
                && resultLevel < GetCurrentIndex() && whileCount < maxWhileCount)
                {
                    // Refills the shared list that toFindCollection already is.
                    FindHighestPriorityActors(ref resultLevel, resultLevel);
                    if (toFindCollection.Contains(target))
                    {
                        toFindCollection.Remove(target);
                    }
                    whileCount++;
                }
            }

            if (toFindCollection == null || toFindCollection.Count == 0)
            {
                return;
            }

            // Without a lock the closest candidate is chosen. FindClosestEnemyToPlayer can still
            // return null when the nearest candidate is at or beyond the search distance on the
            // ground plane.
            if (lockedTarget == null)
            {
                Actor act = FindClosestEnemyToPlayer(mainPlayer, toFindCollection);
                if (act != null)
                {
                    AddToTabList(act);
                    HandSelectLockedTarget(act);
                }
            }
            else
            {
                // Steps to the candidate after the locked target in list order. When the locked
                // target is not in the list, for example because it was removed as the manual
                // pick, the closest candidate is used instead.
                Actor act = FindNextEnemyToPlayer(toFindCollection, lockedTarget);
                if (act == null)
                {
                    act = FindClosestEnemyToPlayer(mainPlayer, toFindCollection);
                }
                if (act != null)
                {
                    AddToTabList(act);
                    HandSelectLockedTarget(act);
                }
            }
        }

        /// <summary>
        /// Removes in place every actor whose GUID has an entry in tabTargetList and returns the
        /// same list object; a null or empty list comes back unchanged.
        /// </summary>
        List<Actor> FilterActorsByTabList(List<Actor> inputList)
        {
            if (inputList == null || inputList.Count == 0)
            {
                return inputList;
            }
            if (tabTargetList == null || inputList.Count == 0)
            {
                return inputList;
            }

            // 准备删除
            List<Actor> toDelete = new List<Actor>();
            // Matches are collected first and removed afterwards, so removing entries does not
            // disturb the index loop.
            for (int i = 0; i < inputList.Count; i++)
            {
                Actor actorInlist = inputList[i];
                uint guid = actorInlist.GUID;
                for (int j = 0; j < tabTargetList.Count; j++)
                {
                    TabTarget tab = tabTargetList[j];
                    if (tab.IsThis(guid))
                    {
                        toDelete.Add(actorInlist);
                    }
                }
            }

            for (int i = 0; i < toDelete.Count; i++)
            {
                Actor del = toDelete[i];
                inputList.Remove(del);
            }
            return inputList;
        }

        /// <summary>
        /// An actor already in the history gets its timer restarted instead of a second entry, so
        /// each GUID appears once when added here. tabTargetList must exist, because the final Add
        /// is not guarded.
        /// </summary>
        void AddToTabList(Actor act)
        {
            uint guid = act.GUID;
            if (tabTargetList != null)
            {
                for (int i = 0; i < tabTargetList.Count; i++)
                {
                    TabTarget tab = tabTargetList[i];
                    if (tab.IsThis(guid))
                    {
                        tab.ResetTime();
                        return;
                    }
                }
            }
            TabTarget newTab = new TabTarget(guid);
            tabTargetList.Add(newTab);
        }

        /// <summary>
        /// Expired entries are collected into the toDelete field and removed in a second pass; the
        /// field is emptied afterwards for the next call.
        /// </summary>
        void ClearOutTimeTab()
        {
            if (tabTargetList != null)
            {
                //准备删除
                for (int i = 0; i < tabTargetList.Count; i++)
                {
                    TabTarget tab = tabTargetList[i];
                    if (tab.IsTimeOut())
                    {
                        toDelete.Add(tab);
                    }
                }
                //删除
                for (int i = 0; i < toDelete.Count; i++)
                {
                    TabTarget del = toDelete[i];
                    tabTargetList.Remove(del);
                }
                toDelete.Clear();
            }
        }

        /// <summary>
        /// Returns the tier count of FindHighestPriorityActors for all, force, peace and defense or
        /// invade (5, 4, 3, 3). The tab loop uses it as the last level, so the two must change
        /// together.
        /// </summary>
        int GetCurrentIndex()
        {
            int index;
            switch (curAttackPolicy)
            {
                case EAttackPolicy.all:
                    index = 5;
                    break;
                case EAttackPolicy.force:
                    index = 4;
                    break;
                case EAttackPolicy.peace:
                case EAttackPolicy.defense:
                case EAttackPolicy.invade:
                    index = 3;
                    break;
                // Any other policy yields 0, so neither search loop in TabChangeLockedTarget runs
                // and Tab selects nothing.
                default:
                    index = 0;
                    break;
            }
            return index;
        }

        /// <summary>
        /// Picks the candidate nearest to the player on the x–z plane, ignoring height; on a tie
        /// the earlier candidate in the list wins. The result is returned only if that distance is
        /// below Config.playerAutoFindTargetDis, so an empty list or a candidate exactly at the
        /// limit gives null.
        /// </summary>
        Actor FindClosestEnemyToPlayer(Actor player, List<Actor> toFindCollection)
        {
            if (toFindCollection == null)
            {
                return null;
            }

            float minDis = float.MaxValue;
            Actor result = null;
            for (int i = 0; i < toFindCollection.Count; i++)
            {
                Actor act = toFindCollection[i];

                Vector2 actorPos = new Vector2(act.Pos.x, act.Pos.z);
                Vector2 playerPos = new Vector2(player.Pos.x, player.Pos.z);

                float dis2D = Vector2.Distance(actorPos, playerPos);

                if (dis2D < minDis)
                {
                    minDis = dis2D;
                    result = act;
                }
            }

            if (minDis < Config.playerAutoFindTargetDis)
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first tab-selectable actor after excludeTarget in list order. It returns
        /// null if excludeTarget is absent or nothing selectable follows it, and it does not wrap
        /// to the start. Example: with list A, B, C and excludeTarget B, C is returned if it can be
        /// tab-selected, otherwise null.
        /// </summary>
        Actor FindNextEnemyToPlayer(List<Actor> toFindCollection, Actor excludeTarget)
        {
            if (toFindCollection == null)
            {
                return null;
            }

            int nextIndex = -1;

            for (int i = 0; i < toFindCollection.Count; i++)
            {
                Actor act = toFindCollection[i];
                if (excludeTarget == act)
                {
                    nextIndex = i + 1;
                }
                else if (nextIndex >= 0 && nextIndex == i)
                {
                    if (act.CanBeTabSelected())
                    {
                        return act;
                    }
                    else
                    {
                        nextIndex++;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Clicks accept Npc, Collection and Stone actors under any policy; every other actor must
        /// pass the attack-policy check.
        /// </summary>
        public bool IsActorTypeAllowedToBeClick(Actor actor)
        {
            if (actor == null)
            {
                return false;
            }

            if (actor.ActData.ActorType == EActorType.Npc)
            {
                return true;
            }

            if (actor.ActData.ActorType == EActorType.Collection)
            {
                return true;
            }

            if (actor.ActData.ActorType == EActorType.Stone)
            {
                return true;
            }

            bool isAvalable = IsActorTypeAllowedToBeChoosed(actor);
            return isAvalable;
        }

        /// <summary>
        /// Looks the actor up by ID and applies the policy check; ID 0, or a lookup that yields
        /// null, gives false.
        /// </summary>
        public bool IsActorIDAvalableUnderPolicy(uint id)
        {
            if (id <= 0)
            {
                return false;
            }

            Actor actor = ActorManager.Instance.GetActorByUID(id);
            bool isAvalable =  IsActorTypeAllowedToBeChoosed(actor);
            return isAvalable;
        }

        /// <summary>
        /// Decides whether the current policy allows targeting this actor, using GetActorType
        /// against the main player. peace allows bosses, monsters and red names, plus any online
        /// player in DupGroup 4007. force adds different guild and team and the opposing invade
        /// side. all allows anything not None, including same guild or team. defense and invade
        /// allow bosses, monsters and the opposing invade side.
        /// </summary>
        public bool IsActorTypeAllowedToBeChoosed(Actor actor)
        {
            if (actor == null)
            {
                return false;
            }
            Actor refActor = ActorManager.Instance.Player;
            if (refActor == null)
            {
                return false;
            }
            ETargetType targetType = GetActorType(actor, refActor);
            // Actors that are neither players nor monsters classify as None, so they fail under
            // every policy here.
            switch (AttackPolicy)
            {
                case EAttackPolicy.peace:
                    if (targetType == ETargetType.Boss
                        || targetType == ETargetType.Monster)
                    {
                        return true;
                    }
                    else if (targetType == ETargetType.RedName)
                    {
                        return true;
                    }
                    else
                    {
                        if (actor.ActData.ActorType == EActorType.OnLinePlayer)
                        {
                            if (LevelManager.Instance.DupGroup == 4007)
                            {
                                return true;
                            }
                            return false;
                        }
                    }
                    break;
                case EAttackPolicy.force:
                    if (targetType == ETargetType.Boss
                        || targetType == ETargetType.Monster
                        || targetType == ETargetType.DifGuildAndTeam
                        || targetType == ETargetType.RedName
                        || targetType == ETargetType.DifInvadeSide)
                    {
                        return true;
                    }
                    break;
                case EAttackPolicy.all:
                    if(targetType == ETargetType.None)
                    {
                        return false;
                    }
                    return true;
                case EAttackPolicy.defense:
                case EAttackPolicy.invade:
                    if (targetType == ETargetType.Boss
                      || targetType == ETargetType.Monster
                      || targetType == ETargetType.DifInvadeSide)
                    {
                        return true;
                    }
                    return false;
            }
            return false;
        }

        void OnAtkModeChange(int id, object noticeContent)
        {
            // The payload must be a boxed double. It is narrowed to byte and then to the policy
            // enum, and any other boxed type makes the unboxing throw InvalidCastException.
            EAttackPolicy attackPolicy = (EAttackPolicy)(byte)(double)noticeContent;

            // 防止目标被切换时 错误设置, 目标更切换
            curAttackPolicy = attackPolicy;

            // The policy is stored before these checks because IsActorTypeAllowedToBeChoosed reads
            // it. Targets the new policy forbids are dropped and a new temporary target is
            // searched at once. A slot that is already null also fails the check, which only
            // triggers the search.
            if (!IsActorTypeAllowedToBeChoosed(tempTarget))
            {
                tempTarget = null;
                UpdateTempTarget();
            }
            if (!IsActorTypeAllowedToBeChoosed(lockedTarget))
            {
                lockedTarget = null;
                UpdateLockedTarget();
            }
            if (!IsActorTypeAllowedToBeChoosed(manualChooseTarget))
            {
                manualChooseTarget = null;
            }
        }


        /// <summary>
        /// Handles NPC actors only. The NPC's AI agent, when present, is used as an NPCAIAgent and
        /// told about the click, the NPC becomes the harmless highlight, and a ClickNpc
        /// notification carries its ActData.
        /// </summary>
        void DoSelectNpc(Actor actor)
        {
            if (actor == null || actor.ActData.ActorType != EActorType.Npc)
            {
                return;
            }

            if (actor.aiAgent != null)
            {
                NPCAIAgent npcIA = actor.aiAgent as NPCAIAgent;
                npcIA.OnClick();
            }
            harmlessTarget = actor;
            NotificationManager.Instance.PostNotification
                (ENotificationInfo.ClickNpc, actor.ActData);
        }

        /// <summary>
        /// Red names are barred only under the peace policy when LevelManager.PVPType is 1; every
        /// other combination allows them.
        /// </summary>
        bool CanSelectRedNameInCurDupType()
        {
            if (curAttackPolicy == EAttackPolicy.peace
                && LevelManager.Instance.PVPType == 1)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 目标有效性
        /// <summary>
        /// Only destruction clears the harmless target; distance and death are not checked here.
        /// </summary>
        void UpdateHarmlessTarget()
        {
            if (harmlessTarget != null && harmlessTarget.IsDestroy)
            {
                harmlessTarget = null;
            }
        }
        /// <summary>
        /// 已经手动选择了对象  主角死亡或者目标超出距离时 清除选择
        /// </summary>
        void UpdateManualSelectTarget()
        {
            if (manualChooseTarget == null)
            {
                return;
            }

            Actor mainPlayer = ActorManager.Instance.Player;
            if (mainPlayer == null)
            {
                return;
            }

            // A dead main player clears both the manual pick and the lock; the following check
            // then sees null and does nothing more.
            if (mainPlayer.IsDead)
            {
                HandSelectLockedTarget(null);
            }

            if (manualChooseTarget != null)
            {
                float disToPlayer = Vector3.Distance(manualChooseTarget.Pos, mainPlayer.Pos);
                // Going beyond the search distance also clears lockedTarget, even when it
                // currently holds a different actor from the manual pick.
                if (disToPlayer > Config.playerAutoFindTargetDis)
                {
                    HandSelectLockedTarget(null);
                }
            }
        }

        /// <summary>
        /// Drops the lock when it is beyond Config.playerAutoFindTargetDis, can no longer be
        /// tab-selected, or is forbidden by the current policy. Death is not checked directly here.
        /// </summary>
        void UpdateLockedTarget()
        {
            if (lockedTarget == null)
            {
                return;
            }

            Actor mainPlayer = ActorManager.Instance.Player;
            if (mainPlayer == null)
            {
                return;
            }

            float disToPlayer = Vector3.Distance(lockedTarget.Pos, mainPlayer.Pos);
            if (disToPlayer > Config.playerAutoFindTargetDis)
            {
                lockedTarget = null;
            }
            
            if (lockedTarget != null)
            {
                if (!lockedTarget.CanBeTabSelected() || !IsActorTypeAllowedToBeChoosed(lockedTarget))
                {
                    lockedTarget = null;
                }
            }
        }

        /// <summary>
        /// Drops a dead or out-of-range temporary target, then searches the highest-priority tier
        /// and switches to its closest actor. When the search finds nothing, the previous target is
        /// kept if it is still set, so the slot only changes when a replacement exists.
        /// </summary>
        void UpdateTempTarget()
        {
            Actor mainPlayer = ActorManager.Instance.Player;
            if (mainPlayer == null)
            {
                return;
            }

            if (tempTarget != null && tempTarget.IsDead)
            {
                tempTarget = null;
            }


            // 判定tempTarget
            if (tempTarget != null)
            {
                float dis = Vector3.Distance(tempTarget.Pos, mainPlayer.Pos);
                if (dis > Config.playerAutoFindTargetDis)
                {
                    tempTarget = null;
                }
            }

            // 需要重新选择
            int outResult = 0;
            // This runs on every Update, so the temporary target follows whichever candidate is
            // currently nearest in the best tier.
            List<Actor> hightestPrioList = FindHighestPriorityActors(ref outResult);

            Actor tempTargetResult = FindClosestEnemyToPlayer(mainPlayer, hightestPrioList);
            if (tempTargetResult != null)
            {
                ChangeTempTarget(tempTargetResult);
            }
        }
        #endregion
    }
}
