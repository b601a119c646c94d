/*
 * Tests SimulateCatchManager's client-side hit simulation on a World test scene: a skill is cast
 * from the player, fifty frames are run and each watched actor's frames in HurtState are recorded
 * as seconds since the cast. Skill builds a two-hit skill against targetCamp 2 with a 0.1 s attack
 * delay and a 0.1 s release interval, which the theory expects to land at about 0.1 s and 0.2 s.
 * The other tests check the boss, offline-player and level-gap notices an invading cast raises,
 * and that a skill with targetCamp 1 hits nothing.
 */
using System.Collections.Generic;
using CusProtobuf;
using EVVONEX.Config;
using EVVONEX.Core;
using EVVONEX.Library;
using UnityEngine;
using Xunit;

namespace EVVONEX.Tests
{
    public class SimulateCatchTests
    {
        private static SkillEffectEContAfterOp Skill(ESkillRangeType type, float width, float maxDis)
        {
            return new SkillEffectEContAfterOp
            {
                targetCamp = 2,
                catchType = (uint)type,
                width = width,
                maxDis = maxDis,
                atkDelay = 0.1f,
                releaseDT = 0.1f,
                atkTimes = 2,
                hurtDT = new float[] { 0f },
            };
        }

        /// <summary>
        /// Casts from the player facing faceDir and runs a second of frames; gives each actor's
        /// hit times after the cast.
        /// </summary>
        private static Dictionary<Actor, List<float>> Cast(SkillEffectEContAfterOp skill, Vector3 faceDir, params Actor[] watched)
        {
            // Set before casting because the fan and box shapes turn with the facing.
            World.Player.ToFaceDir = faceDir;
            float castTime = Time.time;
            SimulateCatchManager.Instance.CastCatch(new CatchVO { casterID = World.Player.GUID, castTime = castTime, skillRange = skill });
            Dictionary<Actor, List<float>> hits = new Dictionary<Actor, List<float>>();
            foreach (Actor a in watched)
            {
                hits[a] = new List<float>();
            }
            for (int i = 0; i < 50; i++)
            {
                World.Frame();
                foreach (Actor a in watched)
                {
                    // Counted per frame, so an actor that stays hurt across two frames gives two
                    // entries.
                    if (a.ActStateControl.currentState == ECharactorStateECont.HurtState)
                    {
                        hits[a].Add(Time.time - castTime);
                    }
                }
            }
            return hits;
        }

        // A circle of radius (maxDis - minDis) / 2, a 90 degree fan of radius 6, and a box 2 wide
        // and 6 long ahead that turns with the facing; each reaches a target's edge (radius 0.5)
        // and is centred offsetZ from the caster.
        [Theory]
        [InlineData(ESkillRangeType.Circle, 0, 8, 0, 1, -4.4f, 0, 0, 4.6f, 0)]
        [InlineData(ESkillRangeType.Circle, 0, 8, 0, 1, 0, 9.4f, 0, -4.4f, 5)]
        [InlineData(ESkillRangeType.Fan, 90, 12, 0, 1, 1, 5, 5, 1, 0)]
        [InlineData(ESkillRangeType.Fan, 90, 12, 0, 1, 0, 1, 0, 6, -5)]
        [InlineData(ESkillRangeType.Square, 2, 6, 0, 1, 1.4f, 6.4f, 2, 3, 0)]
        [InlineData(ESkillRangeType.Square, 2, 6, 1, 0, 5, 0.9f, 0, 5, 0)]
        public void SkillHitsEnemiesInsideItsShapeAtItsTimes(ESkillRangeType type, float width, float maxDis, float faceX, float faceZ, float inX, float inZ, float outX, float outZ, float offsetZ)
        {
            // Worked cases: the circle with maxDis 8 has radius 4 and reaches 4.5 from its centre,
            // so (-4.4, 0) is hit and (0, 4.6) is not; with offsetZ 5 the centre is (0, 5), so (0,
            // 9.4) is hit. The box 2 wide facing +z spans x from -1 to 1 and z from 0 to 6,
            // reaching 1.5 and 6.5, so (1.4, 6.4) is hit and (2, 3) is not.
            World.Reset();
            Actor inside = World.Monster(inX, inZ);
            Actor outside = World.Monster(outX, outZ);
            SkillEffectEContAfterOp skill = Skill(type, width, maxDis);
            skill.offset = new Vector3(0, 0, offsetZ);

            Dictionary<Actor, List<float>> hits = Cast(skill, new Vector3(faceX, 0, faceZ), inside, outside);

            Assert.Equal(2, hits[inside].Count);
            // Each hit may land up to about a frame after its 0.1 s or 0.2 s time.
            Assert.InRange(hits[inside][0], 0.1f, 0.121f);
            Assert.InRange(hits[inside][1], 0.2f, 0.221f);
            Assert.Empty(hits[outside]);
            // After the second hit, the actor is back to idle within the fifty frames.
            Assert.Equal(ECharactorStateECont.IdleState, inside.ActStateControl.currentState);
        }

        [Fact]
        public void PlayerHitsPostBossOfflineAndLevelGapNotices()
        {
            World.Reset(1001, EAttackPolicy.invade);
            // The BossHurt notice below is expected to carry 77, the third argument given here.
            World.Monster(1, 1, 77);
            // An offline (hangup 1) level-50 player on the invading side, placed inside the
            // circle.
            World.Add(new OnLinePlayerData { hangup = 1, Level = 50, invadeID = (int)EInvadeSide.invade }, -1, 1);
            List<object> bossHurt = new List<object>();
            List<string> commands = new List<string>();
            NotificationManager.Instance.AddListener(ENotificationInfo.BossHurt, (id, content) => bossHurt.Add(content), EListenerPriority.Low);
            NotificationManager.Instance.AddCommandListener(NoticeCommand.OFF_LINE_PLAYER_HIT, commands.Add, EListenerPriority.Low);
            NotificationManager.Instance.AddCommandListener(NoticeCommand.LV_DIFF_TOO_MUCH, commands.Add, EListenerPriority.Low);

            // No actors are watched; only the notices matter here.
            Cast(Skill(ESkillRangeType.Circle, 0, 8), Vector3.forward);

            Assert.Contains(77, bossHurt);
            // Two hits, each raising the offline-hit command and then the level-gap command, give
            // four entries.
            Assert.Equal(new[] { NoticeCommand.OFF_LINE_PLAYER_HIT, NoticeCommand.LV_DIFF_TOO_MUCH
                , NoticeCommand.OFF_LINE_PLAYER_HIT, NoticeCommand.LV_DIFF_TOO_MUCH }, commands);

            // A player on the same side (here both outside the invasion) raises neither.
            World.Reset(1001, EAttackPolicy.all);
            Actor sameSide = World.Add(new OnLinePlayerData { hangup = 1, Level = 50 }, -1, 1);
            commands.Clear();
            // Listeners are added again for the second scene before casting.
            NotificationManager.Instance.AddCommandListener(NoticeCommand.OFF_LINE_PLAYER_HIT, commands.Add, EListenerPriority.Low);
            NotificationManager.Instance.AddCommandListener(NoticeCommand.LV_DIFF_TOO_MUCH, commands.Add, EListenerPriority.Low);
            // The same-side player is still hit, so the empty command list is not explained by a
            // miss.
            Assert.NotEmpty(Cast(Skill(ESkillRangeType.Circle, 0, 8), Vector3.forward, sameSide)[sameSide]);
            Assert.Empty(commands);
        }

        [Fact]
        public void SkillNotAimedAtEnemiesHitsNothing()
        {
            World.Reset();
            Actor monster = World.Monster(0, 1);
            SkillEffectEContAfterOp skill = Skill(ESkillRangeType.Circle, 0, 8);
            // Only the target camp differs from a skill that would hit this monster.
            skill.targetCamp = 1;

            Assert.Empty(Cast(skill, Vector3.forward, monster)[monster]);
        }
    }
}
