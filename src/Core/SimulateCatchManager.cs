/*
 * Simulates area-of-effect catch skills over time and turns each hit into per-target hurt
 * simulations. Callers queue a CatchVO with CastCatch, and Update, called once per frame, fires
 * its repeated hits on schedule. Each hit picks targets through GetTargetsByType and GetAllEnemy,
 * then wraps every target in an ActorHurtSimulate. Those simulations stay in actorSimulateList
 * until their own Update reports they are finished. When the caster is the local player, each hit
 * target is also checked for boss, idle-player and level-gap notifications.
 */
using System;
using System.Collections.Generic;
using EVVONEX.Config;
using EVVONEX.Library;
using UnityEngine;
using Object = UnityEngine.Object;


namespace EVVONEX.Core
{
    public class SimulateCatchManager
    {
        private static SimulateCatchManager instance;
        /// <summary>
        /// Pending catches, each still owing one or more hits; null until Init runs.
        /// </summary>
        private List<CatchVO> cachedCatchVOList;

        /// <summary>
        /// Active hurt simulations, one per target per hit; entries are dropped once their Update
        /// returns true.
        /// </summary>
        private List<ActorHurtSimulate> actorSimulateList;

        /// <summary>
        /// Reused buffer for GetAllEnemy's player-caster case, cleared on each call, so its
        /// contents are only valid until the next call.
        /// </summary>
        private List<Actor> targets;

        /// <summary>
        /// Lazily creates the single shared manager on first access.
        /// </summary>
        public static SimulateCatchManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SimulateCatchManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Must run before CastCatch, since Add on a null list throws; calling it again discards
        /// all pending catches and running simulations.
        /// </summary>
        public void Init()
        {
            cachedCatchVOList = new List<CatchVO>(32);
            actorSimulateList = new List<ActorHurtSimulate>(32);
        }

        /// <summary>
        /// Only queues the catch; no hit happens until a later Update finds its first hit time has
        /// passed.
        /// </summary>
        public void CastCatch(CatchVO cvo)
        {
            cachedCatchVOList.Add(cvo);
        }

        /// <summary>
        /// Advances catch timers and hurt simulations; it returns at once if Init has not run.
        /// </summary>
        public void Update()
        {
            if (cachedCatchVOList == null)
            {
                return;
            }
            if (cachedCatchVOList.Count > 0)
            {
                // Walks backwards so removing the current entry does not shift entries not yet
                // visited.
                for (int i = cachedCatchVOList.Count - 1; i >= 0; i--)
                {
                    CatchVO cvo = cachedCatchVOList[i];
                    SkillEffectEContAfterOp skillRange = cvo.skillRange;
                    // Entries whose skill fails IsSkillForAttack are discarded without ever
                    // firing.
                    bool isSkillForAttack = IsSkillForAttack(skillRange);
                    if (!isSkillForAttack)
                    {
                        cachedCatchVOList.Remove(cvo);
                        continue;
                    }
                    float delay = skillRange.atkDelay;
                    float atkInterval = skillRange.releaseDT;
                    // Hits still owed, e.g. atkTimes 3 with releaseTimes 1 leaves 2; at 0 or below
                    // the entry is removed in the else branch.
                    int remainCatchTimes = (int)(skillRange.atkTimes - cvo.releaseTimes);
                    if (remainCatchTimes > 0)
                    {
                        float passTime = Time.time - cvo.castTime;
                        // Hit n (counting from 0) is due at delay + n × interval after the cast,
                        // e.g. delay 0.5 and interval 0.2 give hits at 0.5, 0.7 and 0.9 s. At most
                        // one hit fires per frame for each catch, so a long frame pushes the next
                        // due hit to the following frame.
                        if (passTime >= delay + atkInterval * cvo.releaseTimes)
                        {
                            CalculateCatch(cvo);
                            cvo.releaseTimes++;
                            // Writes the updated release count back into slot i so the next frame
                            // sees it.
                            cachedCatchVOList[i] = cvo;
                        }
                    }
                    else
                    {
                        cachedCatchVOList.Remove(cvo);
                    }
                }
            }
            if (actorSimulateList.Count > 0)
            {
                //处理所有被攻击对象的被攻击状态
                for (int i = actorSimulateList.Count - 1; i >= 0; i--)
                {
                    ActorHurtSimulate cur = actorSimulateList[i];
                    // ActorHurtSimulate.Update returns true when that target's hurt sequence is
                    // done.
                    bool isFinish = cur.Update();
                    if (isFinish)
                    {
                        actorSimulateList.Remove(cur);
                    }
                }
            }
        }

        public void Destroy()
        {
        }

        /// <summary>
        /// Only skills whose targetCamp equals 2 are simulated here.
        /// </summary>
        private bool IsSkillForAttack(SkillEffectEContAfterOp skillEffect)
        {
            if (skillEffect.targetCamp == 2u)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs one hit of a catch: finds the targets, then starts a hurt simulation for each.
        /// </summary>
        private void CalculateCatch(CatchVO cvo)
        {
            Vector2 castPos = Vector2.zero;
            // castPos is filled in by the shape branch that matched, so each result carries that
            // shape's centre.
            Actor[] actors = GetTargetsByType(cvo, ref castPos);
            if (actors != null)
            {
                for (int i = 0; i < actors.Length; i++)
                {
                    Actor curActor = actors[i];
                    // Every target gets its own result object, but all of them share the same
                    // hurtDT array from the skill.
                    CatchResultVO cresult = GetResult(cvo, castPos);
                    float[] hurtDT = cvo.skillRange.hurtDT;
                    ActorHurtSimulate ash = new ActorHurtSimulate(curActor, cresult,hurtDT);
                    actorSimulateList.Add(ash);
                    Actor mainActor = ActorManager.Instance.Player;
                    // The notification checks run only when the local player is the caster.
                    if (mainActor != null && mainActor.GUID == cvo.casterID)
                    {
                        CheckIsBossHurt(curActor);
                        CheckIsOfflinePlayer(mainActor, curActor);
                        CheckIsLvDiffTooMuch(mainActor, curActor);
                    }
                }
            }
        }
        /// <summary>
        /// Posts BossHurt with the boss id when a hit monster's data reports it is a boss.
        /// </summary>
        private void CheckIsBossHurt(Actor actor)
        {
            if (actor.ActData.ActorType == EActorType.Monster)
            {
                OnLineMonsterData monData = actor.ActData as OnLineMonsterData;
                if (monData.IsBoss())
                {
                    NotificationManager.Instance.PostNotification(ENotificationInfo.BossHurt, monData.BossId);
                }
            }
        }
        /// <summary>
        /// Posts OFF_LINE_PLAYER_HIT when the player hits an online player whose hangup flag is 1
        /// and who is on the other invade side.
        /// </summary>
        private void CheckIsOfflinePlayer(Actor player, Actor actor)
        {
            if (actor.ActData.ActorType == EActorType.OnLinePlayer)
            {
                bool isHangup = actor.ActData.hangup == 1;
                // IsSameInvadeside returns an int, and only 1 counts as the same side.
                bool isSameSide = BattleTargetManager.Instance.IsSameInvadeside(player.ActData.invadeID, actor.ActData.invadeID) == 1;
                if (isSameSide)
                {
                    //同阵营
                    return;
                }
                if (isHangup)
                {
                    //攻击有离线玩家
                    NotificationManager.Instance.PostCommand(NoticeCommand.OFF_LINE_PLAYER_HIT);
                }
            }
        }
        /// <summary>
        /// Posts LV_DIFF_TOO_MUCH when the player hits an opposing online player whose level gap
        /// reaches the configured limit. Nothing is posted when LevelManager has no dupConfig.
        /// </summary>
        private void CheckIsLvDiffTooMuch(Actor player, Actor actor)
        {
            if (actor.ActData.ActorType == EActorType.OnLinePlayer)
            {
                int mainplayerlv = player.ActData.Level;
                int actorLv = actor.ActData.Level;
                bool isSameSide = BattleTargetManager.Instance.IsSameInvadeside(player.ActData.invadeID, actor.ActData.invadeID) == 1;
                if (isSameSide)
                {
                    //同阵营
                    return;
                }
                if (LevelManager.Instance.dupConfig != null)
                {
                    uint limit = LevelManager.Instance.dupConfig.lvlDifference;
                    // Inclusive check, e.g. levels 50 and 30 with limit 20 give a gap of 20, and
                    // the command is posted.
                    if (Mathf.Abs(mainplayerlv - actorLv) >= limit)
                    {
                        NotificationManager.Instance.PostCommand(NoticeCommand.LV_DIFF_TOO_MUCH);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the catch's effect, caster and skill data and adds the centre point used for this
        /// hit.
        /// </summary>
        private CatchResultVO GetResult(CatchVO cvo, Vector2 forcePos)
        {
            return new CatchResultVO()
            {
                artFX = cvo.artFX,
                casterID = cvo.casterID,
                forceCenterPos = forcePos,
                skillRange = cvo.skillRange,
            };
        }

        /// <summary>
        /// Picks the live enemies inside the skill's shape on the XZ plane and sets castPos to the
        /// shape's centre. It returns null when the caster is gone, when there are no enemies, or
        /// when the shape type is unknown; in that last case castPos is left unchanged.
        /// </summary>
        private Actor[] GetTargetsByType(CatchVO cvo, ref Vector2 castPos)
        {
            SkillEffectEContAfterOp skillEffect = cvo.skillRange;
            ESkillRangeType catchType = (ESkillRangeType)skillEffect.catchType;
            uint casterID = cvo.casterID;
            Actor caster = ActorManager.Instance.GetActorByUID(casterID);
            if (caster == null)
            {
                return null;
            }
            // Facing is flattened to XZ and normalised, so height does not affect the fan and
            // square tests.
            Vector2 forward = new Vector2(caster.ToFaceDir.x, caster.ToFaceDir.z);
            forward = forward.normalized;
            Vector2 casterPos = new Vector2(caster.Pos.x, caster.Pos.z);
            Vector2 catchPos = casterPos;           
            // For caster types other than monster and online player this is null, so no target is
            // ever caught.
            List<Actor> enemyList = GetAllEnemy(caster);
            if (enemyList == null || enemyList.Count == 0)
            {
                return null;
            }
            Vector3 casterPosition = caster.Pos;

            List<Actor> actorList = new List<Actor>();
            switch (catchType)
            {
                case ESkillRangeType.Circle:
                    {
                        // The radius is half of maxDis minus minDis, e.g. 6 and 2 give 2. A target
                        // of radius 0.5 is then caught if its centre lies within 2.5 of the offset
                        // centre.
                        float radius = (skillEffect.maxDis - skillEffect.minDis) / 2;
                        Vector3 offset = skillEffect.offset;
                        Vector3 catchCenter = casterPosition + offset;
                        catchPos = new Vector2(catchCenter.x, catchCenter.z);
                        castPos = catchPos;
                        for (int i = 0; i < enemyList.Count; i++)
                        {
                            Actor target = enemyList[i];
                            if (target.IsDead)
                                continue;
                            float targetRadius = 0;
                            if (target != null)
                            {
                                targetRadius = target.ActData.Radius;
                            }
                            Vector2 targetPos = new Vector2(target.Pos.x, target.Pos.z);
                            float dis = Vector2.Distance(catchPos, targetPos);
                            if (dis <= radius + targetRadius)
                            {
                                actorList.Add(target);
                            }
                        }
                        return actorList.ToArray();
                    }
                case ESkillRangeType.Fan:
                    {
                        float radius = (skillEffect.maxDis - skillEffect.minDis) / 2;
                        // width is read as the full fan angle in degrees. Vector2.Angle is
                        // unsigned, so width 90 accepts targets up to 45 degrees either side of
                        // the caster's facing.
                        float angle = skillEffect.width;
                        Vector3 offset = skillEffect.offset;
                        Vector3 catchCenter = casterPosition + offset;
                        Vector2 catchCenterPos = new Vector2(catchCenter.x, catchCenter.z);
                        catchPos = new Vector2(catchCenter.x, catchCenter.z);
                        castPos = catchPos;
                        for (int i = 0; i < enemyList.Count; i++)
                        {
                            Actor target = enemyList[i];
                            if (target.IsDead)
                                continue;
                            float targetRadius = 0;
                            if (target != null)
                            {
                                targetRadius = target.ActData.Radius;
                            }
                            Vector2 targetPos = new Vector2(target.Pos.x, target.Pos.z);
                            Vector2 toTargetVec = targetPos - catchCenterPos;
                            float dis = Vector2.Distance(catchCenterPos, targetPos);
                            if (dis <= radius + targetRadius)
                            {
                                // Strict less-than, so a target exactly on the fan's edge angle is
                                // not caught.
                                if (Vector2.Angle(forward, toTargetVec) < angle / 2)
                                {
                                    actorList.Add(target);
                                }
                            }
                        }
                        return actorList.ToArray();
                    }
                case ESkillRangeType.Square:
                    {
                        float width = skillEffect.width;
                        float minDis = skillEffect.minDis;
                        float maxDis = skillEffect.maxDis;
                        Vector3 offset = skillEffect.offset;
                        Vector3 center = casterPosition + offset;
                        Vector2 catchCenter = new Vector2(center.x, center.z);
                        castPos = catchCenter;
                        for (int i = 0; i < enemyList.Count; i++)
                        {
                            Actor target = enemyList[i];
                            if (target.IsDead)
                            {
                                continue;
                            }
                            Vector2 targetPos = new Vector2(target.Pos.x, target.Pos.z);
                            Vector2 realSpacePos = targetPos - catchCenter;

                            // Rotates the target offset so the caster's facing lines up with +Y.
                            // After that, x is the sideways distance and y is the distance ahead
                            // of the centre.
                            Vector2 direction = new Vector2(0, 1);
                            Quaternion rot = Quaternion.FromToRotation(forward, direction);
                            Vector2 resultVec = rot * realSpacePos;
                            float targetRadius = target.ActData.Radius;
                            // The box grows by the target's radius, e.g. width 4, minDis 0, maxDis
                            // 5 and radius 0.5 accept x in [-2.5, 2.5] and y in [-0.5, 5.5].
                            float left = width / 2 + targetRadius;
                            float right = -left;
                            float down = minDis - targetRadius;
                            float up = maxDis + targetRadius;
                            if (resultVec.x < right || resultVec.x > left || resultVec.y < down || resultVec.y > up)
                            {
                                continue;
                            }
                            actorList.Add(target);
                        }
                        return actorList.ToArray();
                    }
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Builds the list of candidate enemies for a caster. Monsters attack every online player,
        /// while online players attack their priority targets plus all monsters.
        /// </summary>
        private List<Actor> GetAllEnemy(Actor actor)
        {
            if (actor == null)
            {
                return null;
            }
            if (actor.ActData == null)
            {
                return null;
            }
            if (targets == null)
            {
                targets = new List<Actor>(64);
            }
            else
            {
                targets.Clear();
            }
            EActorType actorType = actor.ActData.ActorType;
            switch (actorType)
            {
                // Returns ActorManager's own list instead of the targets buffer.
                case EActorType.Monster:
                    List<Actor> onlinelist = ActorManager.Instance.GetActorsByType(EActorType.OnLinePlayer);
                    return onlinelist;
                case EActorType.OnLinePlayer:
                    List<Actor> actors = null;
                    // Under player control the priority search gets null as its actor argument;
                    // otherwise it gets the caster itself.
                    if (actor.IsUnderPlayControl)
                    {
                        int count = 0;
                        actors = BattleTargetManager.Instance.FindHighestPriorityActors(ref count, 0, null);
                        if (actors != null && actors.Count > 0)
                        {
                            targets.AddRange(actors);
                        }
                        //需要剔除ownerAct，以免投石党自由攻击时误会
                        if (targets.Contains(actor))
                        {
                            targets.Remove(actor);
                        }
                    }
                    else
                    {
                        int count = 0;
                        actors = BattleTargetManager.Instance.FindHighestPriorityActors(ref count, 0, actor);
                        if (actors != null && actors.Count > 0)
                        {
                            targets.AddRange(actors);
                        }
                        //需要剔除ownerAct，以免投石党自由攻击时误会
                        if (targets.Contains(actor))
                        {
                            targets.Remove(actor);
                        }
                    }
                    // Monsters are added after the priority targets, whichever branch ran above.
                    List<Actor> monsters = ActorManager.Instance.GetActorsByType(EActorType.Monster);//怪物
                    if (monsters != null && monsters.Count > 0)
                    {
                        targets.AddRange(monsters);
                    }
                    return targets;
            }
            return null;
        }

        /// <summary>
        /// Parses text such as "(1.5,0,-2)": the first and last characters are dropped and the rest
        /// is split on commas. Strings shorter than two characters make Substring throw.
        /// </summary>
        private Vector3 ChangeStringToVector(string str)
        {
            int len = str.Length;
            str = str.Substring(1, len - 2);
            string[] strArr = str.Split(',');
            // Fewer than three parts gives Vector3.zero, and any parts after the third are
            // ignored.
            if (strArr.Length < 3)
            {
                return Vector3.zero;
            }
            float x = 0;
            float y = 0;
            float z = 0;
            for (int i = 0; i < 3; i++)
            {
                string s = strArr[i];
                // float.Parse uses the current culture and throws on text that is not a number.
                float v = float.Parse(s);
                if (i == 0)
                {
                    x = v;
                }
                else if (i == 1)
                {
                    y = v;
                }
                else if (i == 2)
                {
                    z = v;
                }
            }
            Vector3 vec = new Vector3(x, y, z);
            return vec;
        }
    }
}
